/*
 * Drives the login screen and the account panels reached from it, starting from a fresh game
 * start. The tests type into input fields, press buttons or the Return key and advance frames.
 * They then check what request was recorded as sent and how each server result code changes the
 * panel. Each flow shows a request held back until its required fields are filled, then feeds
 * success and failure replies in turn to the same panel.
 */
using System;
using Common;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameSession;

public class LoginTests
{
    /// <summary>
    /// Login with only a username sends nothing. Once the password is filled, Return submits just
    /// like the button and leaves the login button disabled.
    /// </summary>
    [Fact]
    public void J2_LogInSendsBothFieldsAndOpensHomeOnSuccess()
    {
        using (var game = new GameSession())
        {
            game.StartGame();
            var login = Panel<LoginPanel>("LoginPanel");
            Type(login, "usernameIF", "alice");
            login.OnLoginButton();
            Assert.Null(LastSent("OpCode_Login"));

            Type(login, "passwordIF", "secret");
            UnityHost.PressKey(KeyCode.Return);
            game.Frames();
            Assert.Equal("alice", Value(LastSent("OpCode_Login"), "Username"));
            Assert.Equal("secret", Value(LastSent("OpCode_Login"), "Password"));
            Assert.False(Get<Button>(login, "login").interactable);

            // Logined and Failed replies only set hint messages. Success fills the peer from the
            // reply and its SelfInfo profile, then swaps the login panel for home.
            game.Respond("OpCode_Login", "Logined");
            Assert.Equal("アカウントも登録されました", Text(login, "hintMessage"));
            login.OnLoginButton();
            game.Respond("OpCode_Login", "Failed");
            Assert.Equal("ユーザーネームかパスワードが違います", Text(login, "hintMessage"));

            login.OnLoginButton();
            byte[] icon = Picture();
            game.Respond("OpCode_Login", "Success", "IsGameManager", true, "AgoraToken", "token", "Icon", icon, "SelfInfo", JsonConvert.SerializeObject(Profile()));
            PhotonEnginePeer peer = PhotonEnginePeer.GetInstance();
            Assert.True(peer.isGameManager);
            Assert.Equal("token", peer.token);
            Assert.Equal(MyUserID, peer.userID);
            Assert.Equal("Alice", peer.myselfPlayerInfo.PlayerName);
            // Assert.Same shows the icon array from the reply is stored as the same instance.
            Assert.Same(icon, peer.myselfPlayerInfo.Icon);
            Assert.NotNull(Panel<HomePanel>("HomePanel"));
            Assert.Null(Panel<LoginPanel>("LoginPanel"));
        }
    }

    [Fact]
    public void J3_RegisterNeedsEveryFieldGenderAndAnAdultBirthday()
    {
        using (var game = new GameSession())
        {
            game.StartGame();
            Panel<LoginPanel>("LoginPanel").OnRegisterButton();
            var terms = Panel<TermsOfServicePanel>("TermsOfServicePanel");
            // The agree button starts disabled and turns on only after the terms scrollbar is
            // moved to 0.
            game.Frames();
            Assert.False(Get<Button>(terms, "agreedButton").interactable);
            Get<Scrollbar>(terms, "scrollbar").value = 0;
            game.Frames();
            Assert.True(Get<Button>(terms, "agreedButton").interactable);
            terms.OnAgreedButton();
            game.Frames();

            var register = Panel<RegisterPanel>("RegisterPanel");
            // Return with every field empty must not send a register request.
            UnityHost.PressKey(KeyCode.Return);
            game.Frames();
            Assert.Null(LastSent("OpCode_Register"));
            InputField[] fields = Get<InputField[]>(register, "inputFields");
            string[] values = { "dave", "dave@example.com", "pw", "Osaka", "Hello" };
            for (int i = 0; i < values.Length; i++) fields[i].text = values[i];
            // End-edit is raised for the username, email and password fields. Filling them is not
            // enough: the register button stays disabled until a gender is chosen.
            for (int i = 0; i < 3; i++) register.OnIFEndEdit(i);
            game.Frames();
            Assert.False(Get<Button>(register, "registerButton").interactable);
            Get<Button>(register, "maleButton").onClick.Invoke();
            game.Frames();
            Assert.True(Get<Button>(register, "registerButton").interactable);

            Transform group = Find("RegisterPanel(Clone)").transform.Find("DatePickerGroup");
            group.GetComponent<DatePickerGroup>().OnDateButton(0);
            Transform years = group.Find("YearPicker/GridLayout");
            // A birth year ten years before the current year disables registration again, while
            // 1995 enables it. With month and day untouched, the sent birthday is 1 January 1995.
            Click(years.Find((DateTime.Today.Year - 10).ToString()));
            game.Frames();
            Assert.False(Get<Button>(register, "registerButton").interactable);
            Click(years.Find("1995"));
            game.Frames();
            Assert.True(Get<Button>(register, "registerButton").interactable);
            group.GetComponent<DatePickerGroup>().OnDateButton(1);
            Assert.Equal(12, group.Find("MonthPicker/GridLayout").childCount);

            register.OnRegisterButton();
            var sent = LastSent("OpCode_Register");
            Assert.Equal("dave", Value(sent, "Username"));
            Assert.Equal("dave@example.com", Value(sent, "EmailAddress"));
            // An icon is sent even though no picture was picked in this flow.
            Assert.NotEmpty((byte[])Value(sent, "Icon"));
            var info = JsonConvert.DeserializeObject<PlayerInfo>((string)Value(sent, "RegistInfo"));
            // The male button sets the gender string sent inside the RegistInfo JSON.
            Assert.Equal("男性", info.Gender);
            Assert.Equal(new DateTime(1995, 1, 1), info.Birthday);
            Assert.Equal("Osaka", info.Birthplace);

            // Failed keeps the register panel with a name-or-email-taken hint. Success opens the
            // success panel with the returned name and ID (12 here), and its start button returns
            // to login.
            game.Respond("OpCode_Register", "Failed");
            Assert.Equal("名前かメールアドレス既に使用されています", Text(register, "hintMessage"));
            game.Respond("OpCode_Register", "Success", "RegistInfo", JsonConvert.SerializeObject(Profile(12, "Dave")), "Icon", Picture());
            game.Frames();
            var successed = Panel<RegisterSuccessedPanel>("RegisterSuccessedPanel");
            Assert.Equal("Dave", Text(successed, "playerName"));
            Assert.Equal("12", Text(successed, "playerID"));
            successed.OnStartButton();
            Assert.NotNull(Panel<LoginPanel>("LoginPanel"));
        }
    }

    /// <summary>
    /// Change password sends only once username, old and new password are all filled. Success and
    /// Failed replies each set their own hint on the same panel, and back returns to login.
    /// </summary>
    [Fact]
    public void J4_ChangePasswordNeedsAllThreeFields()
    {
        using (var game = new GameSession())
        {
            game.StartGame();
            Panel<LoginPanel>("LoginPanel").OnChangePasswordButton();
            var panel = Panel<ChangePasswordPanel>("ChangePasswordPanel");
            Type(panel, "usernameIF", "alice");
            Type(panel, "oldPasswordIF", "old");
            panel.OnChangeButton();
            Assert.Null(LastSent("OpCode_ChangePassword"));
            Type(panel, "newPasswordIF", "new");
            panel.OnChangeButton();
            Assert.Equal("new", Value(LastSent("OpCode_ChangePassword"), "NewPassword"));
            game.Respond("OpCode_ChangePassword", "Success");
            Assert.Equal("パスワードを変更しました", Text(panel, "hintMessage"));
            game.Respond("OpCode_ChangePassword", "Failed");
            Assert.Equal("ユーザーネームかパスワードが間違います", Text(panel, "hintMessage"));
            panel.OnBackButton();
            Assert.NotNull(Panel<LoginPanel>("LoginPanel"));
        }
    }

    /// <summary>
    /// Sending needs an email address. After a send, the button is disabled and the countdown text
    /// starts at 30.
    /// </summary>
    [Fact]
    public void J5_ResetPasswordMailsAndWaitsThirtySecondsBeforeResending()
    {
        using (var game = new GameSession())
        {
            game.StartGame();
            Panel<LoginPanel>("LoginPanel").OnForgotPasswordButton();
            var panel = Panel<ResetPasswordPanel>("ResetPasswordPanel");
            panel.OnSendButton();
            Assert.Null(LastSent("OpCode_ResetPassword"));
            Type(panel, "mailAddressIF", "alice@example.com");
            panel.OnSendButton();
            Assert.Equal("alice@example.com", Value(LastSent("OpCode_ResetPassword"), "EmailAddress"));
            Assert.Equal("30", Text(panel, "text"));
            Assert.False(Get<Button>(panel, "sendButton").interactable);
            // Return during the countdown must not resend.
            UnityHost.PressKey(KeyCode.Return);
            game.Frames();
            Assert.Single(Sent("OpCode_ResetPassword"));
            // Each RunFrame(1f) advances one second of game time: after 29 the button is still
            // disabled, and the 30th re-enables it.
            for (int i = 0; i < 29; i++) UnityHost.RunFrame(1f);
            Assert.False(Get<Button>(panel, "sendButton").interactable);
            UnityHost.RunFrame(1f);
            Assert.True(Get<Button>(panel, "sendButton").interactable);

            // Non_existent keeps the panel with a no-such-address hint, while Success moves on to
            // the mail-sent panel, whose back leads to login.
            game.Respond("OpCode_ResetPassword", "Non_existent");
            Assert.Equal("メールアドレスが存在しません", Text(panel, "hintMessage"));
            game.Respond("OpCode_ResetPassword", "Success");
            var sended = Panel<ResetPasswordMailSendedPanel>("ResetPasswordMailSendedPanel");
            sended.OnBackButton();
            Assert.NotNull(Panel<LoginPanel>("LoginPanel"));
        }
    }
}
