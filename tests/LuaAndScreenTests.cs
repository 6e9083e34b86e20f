/*
 * Checks that Lua scripts receive dispatched event and operation codes, that the Lua code tables
 * in `Main` agree with the `Common` enums, and that panels rescale with the screen width. Each
 * test opens its own `GameSession` in a `using` block, so the session is disposed even when an
 * assertion throws.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common;
using UnityEngine;
using Xunit;
using static GameSession;

public class LuaAndScreenTests
{
    [Fact]
    public void J26_LuaCodesGoToTheLuaDispatchersAndUnhandledOnesAreLogged()
    {
        using (var game = new GameSession())
        {
            game.StartGame();
            // The script is written into the streaming assets folder before `DoLuaFile` loads it,
            // so it registers a handler for the quiz command event only.
            File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "lua/QuizHandler.lua"),
                "EventHandlers[EventCode.EventCode_QuizGameCommand] = function(eventData) print('quiz event ' .. eventData.Code) end");
            LuaManager.GetInstance().DoLuaFile("QuizHandler");
            // All three dispatches run inside `Captured`, so their log lines land in one string
            // that the asserts below search.
            string output = Captured(() =>
            {
                game.Raise("EventCode_QuizGameCommand");
                game.Raise("EventCode_Mission");
                game.Respond("OpCode_SyncGameInstance", "Success");
            });
            // The quiz handler prints the numeric code it received. The mission event and the sync
            // response have no Lua handler, so each is expected to log a "No Lua handler" line
            // with its own code.
            Assert.Contains("quiz event 15", output);
            Assert.Contains("No Lua handler for event code 16", output);
            Assert.Contains("No Lua handler for operation code 40", output);
        }
    }

    [Fact]
    public void TheLuaCodeTablesMatchCommonsEnumsNameForNameAndValueForValue()
    {
        using (var game = new GameSession())
        {
            game.StartGame();
            Main main = Main.GetInstance();
            // Each table's values are widened to `long`, so all six tables share one comparable
            // shape whatever the underlying enum type is.
            var tables = new Dictionary<Type, Dictionary<string, long>>
            {
                { typeof(OperationCode), main.operationCodeDict.ToDictionary(p => p.Key, p => (long)p.Value) },
                { typeof(EventCode), main.eventCodeDict.ToDictionary(p => p.Key, p => (long)p.Value) },
                { typeof(ParameterCode), Main.parameterCodeDict.ToDictionary(p => p.Key, p => (long)p.Value) },
                { typeof(GmCodeCollection), main.gmCodeCollectionDict.ToDictionary(p => p.Key, p => (long)p.Value) },
                { typeof(UserState), main.userStateDict.ToDictionary(p => p.Key, p => (long)p.Value) },
                { typeof(ReturnCode), main.returnCodeDict.ToDictionary(p => p.Key, p => (long)p.Value) },
            };
            foreach (var table in tables)
            {
                // The expected map is built from the enum's names. `Convert.ToInt64` turns each
                // parsed member into a `long`, which lets it match the widened table values.
                var expected = Enum.GetNames(table.Key).ToDictionary(n => n, n => Convert.ToInt64(Enum.Parse(table.Key, n)));
                // Both sides are sorted by name before comparing. A missing, extra or renumbered
                // name then fails the test, while dictionary order cannot.
                Assert.Equal(expected.OrderBy(p => p.Key), table.Value.OrderBy(p => p.Key));
            }
        }
    }

    [Fact]
    public void J27_PanelsRescaleByWidthWhileEntered()
    {
        using (var game = new GameSession())
        {
            game.StartGame();
            UnityHost.SetScreenSize(960, 540);
            game.Frames();
            Transform login = Find("LoginPanel(Clone)").transform;
            // At 960 wide the login panel's middle entity has the expected scale of 0.5. That is
            // 960 / 1920, with z kept at 1.
            Assert.Equal(new Vector3(0.5f, 0.5f, 1), login.Find("SizeChangeEntityMiddle").localScale);
            Panel<LoginPanel>("LoginPanel").OnRegisterButton();
            UnityHost.SetScreenSize(1280, 720);
            game.Frames();
            // After registering, the terms panel is expected to track the new 1280 width: 1280 /
            // 1920 ≈ 0.6667, checked to four decimals.
            Assert.Equal(1280 / 1920f, Find("TermsOfServicePanel(Clone)/SizeChangeEntity").transform.localScale.x, 4);
            // The login panel keeps its 0.5 scale from the earlier size, so only the panels still
            // shown are expected to rescale.
            Assert.Equal(new Vector3(0.5f, 0.5f, 1), login.Find("SizeChangeEntityMiddle").localScale);

            var panel = new GameObject("panel");
            // Calling `OnGUI` directly on a bare object checks the width rule alone: 960 gives 0.5
            // and 1920 gives 1.
            OnScreenSizeChange.OnGUI(960, 540, panel);
            Assert.Equal(new Vector3(0.5f, 0.5f, 1), panel.transform.localScale);
            OnScreenSizeChange.OnGUI(1920, 1080, panel);
            Assert.Equal(new Vector3(1, 1, 1), panel.transform.localScale);
        }
    }
}
