/*
 * Runs a first launch end to end without preinstalled assets. Loading scene 0 makes the download
 * controller compare the asset list, show a confirmation and, once confirmed, fetch the listed
 * files before LoginPanel appears. Until waits out each stage, and the end-of-download callback
 * records which listed files are still absent from the streaming assets folder.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests
{
    [Fact]
    public void J1_FirstStartDownloadsTheAssetsThenOpensLogin()
    {
        using (var game = new GameSession(installAssets: false))
        {
            SceneManagerLoad();
            game.Until(() => DownloadController.GetInstance()?.taskCount > 0, "the list compared");
            Assert.Null(GameSession.Find("DownloadPanel(Clone)/ComfirmLineImage"));
            game.Until(() => GameSession.Find("DownloadPanel(Clone)/ComfirmLineImage") != null, "the download confirmation");
            // The first line of assetDatas.txt is not an asset entry, so the expected task count
            // is the line count minus one.
            Assert.Equal(File.ReadAllLines(Path.Combine(GameSession.RepoRoot, "StreamingAssetsWIN/assetDatas.txt")).Length - 1, DownloadController.GetInstance().taskCount);
            GameSession.Panel<DownloadPanel>("DownloadPanel").OnYesButton();
            string[] missingAtTheEnd = null;
            // Each remaining line's first comma-separated field is a relative file name. Any name
            // not found under streamingAssetsPath is collected, so an empty array means the
            // download completed.
            DownloadController.GetInstance().unityActionByEnd += () => missingAtTheEnd = File.ReadAllLines(Path.Combine(GameSession.RepoRoot, "StreamingAssetsWIN/assetDatas.txt"))
                .Skip(1).Select(l => l.Split(',')[0]).Where(f => !File.Exists(Path.Combine(Application.streamingAssetsPath, f))).ToArray();
            game.Until(() => missingAtTheEnd != null, "the end of the download");
            Assert.Empty(missingAtTheEnd);
            game.Until(() => GameSession.Panel<LoginPanel>("LoginPanel") != null, "LoginPanel");
            Assert.True(File.Exists(Path.Combine(Application.streamingAssetsPath, "lua/Main.lua")));
            // All six code dictionaries must be populated once the login panel is reached.
            Assert.Equal(6, new object[] { Main.GetInstance().operationCodeDict, Main.GetInstance().eventCodeDict, Main.parameterCodeDict, Main.GetInstance().gmCodeCollectionDict, Main.GetInstance().userStateDict, Main.GetInstance().returnCodeDict }.Count(d => d != null));
            Assert.Equal("127.0.0.1:5055", GameSession.Peer.ServerAddress);
            // The list itself is expected to end up saved in the streaming assets folder.
            game.Until(() => File.Exists(Path.Combine(Application.streamingAssetsPath, "assetDatas.txt")), "the saved list");
        }
    }

    private static void SceneManagerLoad()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(0);
    }
}
