/*
 * Checks game rules and small helpers, from settings persistence and input focus to message
 * filtering, pooling, volume and collections. Tests that need Unity objects run inside a
 * GameSession using block, which is disposed when the test ends. Some first call StartGame or
 * EnterRoom, and most call Frames so queued updates run before asserting. Panel, Get, Find and
 * Click come from the static import of GameSession.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using agora_gaming_rtc;
using Common.Tools;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;
using static GameSession;

public class RuleTests
{
    [Fact]
    public void SettingsAreReadBackAndDefaultsWrittenWhenTheFileIsMissingOrBad()
    {
        using (var game = new GameSession())
        {
            GameManager manager = new GameObject("GameManager").AddComponent<GameManager>();
            // The file is read back directly so the asserts check what reached disk, not only the
            // in-memory object.
            string file = Path.Combine(Application.persistentDataPath, "settingData.fun");
            // The test expects this first load to leave a file holding the default allVolume of
            // 60.
            manager.SettingDataLoad();
            Assert.Equal(60, JsonConvert.DeserializeObject<SettingData>(File.ReadAllText(file)).allVolume);

            manager.settingData.allVolume = 20;
            manager.SettingDataSave(manager.settingData);
            // Replacing the in-memory object before loading means the 20 asserted next can only
            // have come from the saved file.
            manager.settingData = new SettingData();
            manager.SettingDataLoad();
            Assert.Equal(20, manager.settingData.allVolume);

            // A malformed file is expected to be treated like a missing one. Load falls back to
            // defaults (allVolume 60) and rewrites the file, which then also holds the default
            // mouseTrackingSpeed of 50.
            File.WriteAllText(file, "{ not json");
            manager.SettingDataLoad();
            Assert.Equal(60, manager.settingData.allVolume);
            Assert.Equal(50, JsonConvert.DeserializeObject<SettingData>(File.ReadAllText(file)).mouseTrackingSpeed);
        }
    }

    [Fact]
    public void TabMovesThroughTheFieldsInKeyOrderAndWraps()
    {
        using (var game = new GameSession())
        {
            EventSystem eventSystem = new GameObject("EventSystem").AddComponent<EventSystem>();
            GameObject[] fields = { new GameObject("a"), new GameObject("b"), new GameObject("c") };
            // Keys 0, 1 and 2 set the tab order, and the init call is expected to select the key-0
            // field straight away.
            InputCheckTool.TabCutPitchOnInit(new Dictionary<int, GameObject> { { 0, fields[0] }, { 1, fields[1] }, { 2, fields[2] } });
            Assert.Same(fields[0], eventSystem.currentSelectedGameObject);
            // Three Tab presses walk from key 0 to 1 to 2 and then wrap back to 0.
            foreach (GameObject expected in new[] { fields[1], fields[2], fields[0] })
            {
                UnityHost.PressKey(KeyCode.Tab);
                // A frame runs between the simulated press and the call so that TabCutPitchOn can
                // see the press.
                game.Frames();
                InputCheckTool.TabCutPitchOn();
                Assert.Same(expected, eventSystem.currentSelectedGameObject);
            }
            // Focus on an object outside the registered set is expected to send TabCutPitchOn back
            // to the first field.
            eventSystem.SetSelectedGameObject(new GameObject("elsewhere"));
            InputCheckTool.TabCutPitchOn();
            Assert.Same(fields[0], eventSystem.currentSelectedGameObject);
        }
    }

    [Fact]
    public void SetTextlengthCutsAndBreaksAfterFifteenCharacters()
    {
        // Fifteen a's plus twenty-five b's make 40 characters. With a limit of 30 the result keeps
        // the first 30 (15 a, 15 b) and breaks the line after the first 15.
        string text = new string('a', 15) + new string('b', 25);
        Assert.Equal(new string('a', 15) + Environment.NewLine + new string('b', 15), InputCheckTool.SetTextlength(30, text));
        // Text shorter than the limit comes back unchanged.
        Assert.Equal("short", InputCheckTool.SetTextlength(30, "short"));
    }

    [Fact]
    public void ABirthdayPassesOnlyMoreThanTwentyYearsAgo()
    {
        using (var game = new GameSession())
        {
            game.StartGame();
            UIManager.Instance.PushPanel("RegisterPanel");
            game.Frames();
            var register = Panel<RegisterPanel>("RegisterPanel");
            // A birthday exactly twenty years before today must still fail (allCheck[3] false),
            // while one day earlier passes. The boundary is therefore strictly more than twenty
            // years.
            DatePickerGroup.selectTime = DateTime.Today.AddYears(-20);
            // A frame lets the panel pick up the new static selectTime before its check array is
            // read.
            game.Frames();
            Assert.False(Get<bool[]>(register, "allCheck")[3]);
            DatePickerGroup.selectTime = DateTime.Today.AddYears(-20).AddDays(-1);
            game.Frames();
            Assert.True(Get<bool[]>(register, "allCheck")[3]);
        }
    }

    [Fact]
    public void TheDatePickersClampTheDayToTheMonthAndListItsDays()
    {
        using (var game = new GameSession())
        {
            game.StartGame();
            UIManager.Instance.PushPanel("RegisterPanel");
            game.Frames();
            Transform group = Find("RegisterPanel(Clone)/DatePickerGroup").transform;
            // Choosing day 31 and then February clamps the day. The expected date keeps year 2000,
            // a leap year, so the result is the 29th rather than the 28th.
            Click(group.Find("DayPicker/GridLayout/31"));
            Click(group.Find("MonthPicker/GridLayout/2"));
            Assert.Equal(new DateTime(2000, 2, 29), DatePickerGroup.selectTime);
            game.Frames();
            // After a frame the day grid holds one cell per day of February 2000.
            Assert.Equal(29, group.Find("DayPicker/GridLayout").childCount);
            // The year grid spans 1930 through 2050 inclusive, which is 121 entries.
            Assert.Equal(2050 - 1930 + 1, group.Find("YearPicker/GridLayout").childCount);
        }
    }

    [Fact]
    public void MessageSwitchesOffDropFriendRequestsAndFriendMessages()
    {
        using (var game = new GameSession())
        {
            game.EnterRoom();
            // With friendRequest at 0 the incoming request is dropped, so no pending application
            // is counted.
            GameManager.GetInstance().settingData.friendRequest = 0;
            game.Raise("EventCode_AddFriend", "NewFriendname", "erin", "SelfInfo", "hello");
            Assert.Equal(0, MessageController.GetInstance().friendApplyCount);
            GameManager.GetInstance().settingData.message = 0;
            // With message at 0 the friend message neither raises the unread count nor adds text.
            // An entry for bob must still exist, because the indexer would throw otherwise.
            game.Raise("EventCode_FriendMessageReceive", "FriendMessage", "\nBob: hello", "Friendname", "bob");
            Assert.Equal(0, MessageController.GetInstance().messageCount);
            Assert.Equal("", MessageController.GetInstance().friendMessageDictionary["bob"].friendMessage.ToString());
        }
    }

    [Fact]
    public void ThePoolReusesReturnedBubblesSkipsDestroyedOnesAndKnowsOnlyItsEmotions()
    {
        using (var game = new GameSession())
        {
            game.StartGame();
            EmotionObjectPool pool = EmotionObjectPool.GetInstance();
            pool.parentPosition = new GameObject("ObjectPoolList").transform;
            Transform where = new GameObject("EmotionPosition").transform;
            // Index 99 has no emotion in the pool, so null comes back instead of an object.
            Assert.Null(pool.GetFromPool(99, where));
            GameObject first = pool.GetFromPool(1, where);
            pool.ReturnPool(1, first);
            // A returned bubble is handed out again instead of a new one being created.
            Assert.Same(first, pool.GetFromPool(1, where));
            pool.ReturnPool(1, first);
            // Destroy takes effect only at the end of the frame, hence Frames before the next
            // request. The pool must then skip the dead entry, create a fresh object and parent it
            // under the requested transform.
            UnityEngine.Object.Destroy(first);
            game.Frames();
            GameObject next = pool.GetFromPool(1, where);
            Assert.NotNull(next);
            Assert.NotSame(first, next);
            Assert.Same(where, next.transform.parent);
        }
    }

    [Fact]
    public void TheStreamsVolumeIsScaledByTheMasterVolume()
    {
        using (var game = new GameSession())
        {
            game.EnterRoom();
            game.Raise("EventCode_GmCommandRTMPStreaming", "GmCommandStreamingURL", "rtmp://127.0.0.1/live", "GmCommandBroadcasterUID", "1234");
            SettingData settingData = GameManager.GetInstance().settingData;
            // A stream volume of 80 at a master volume of 50 percent gives 80 * 50 / 100 = 40 for
            // broadcaster UID 1234, which was raised above.
            settingData.streamingVolume = 80;
            settingData.allVolume = 50;
            // The change notification, not the field writes alone, is what pushes the new volume
            // to the engine.
            GameManager.GetInstance().onSettingValueChange("StreamingVolume");
            IRtcEngine engine = Find("AgoraController").GetComponent<AgoraController>().rtcEngine;
            Assert.Equal(40, engine.UserPlaybackSignalVolume[1234]);
        }
    }

    [Fact]
    public void PartitonArraySplitsByTheThresholdAndAddsTheRestWhenThereIsOne()
    {
        // Ten items split by 3 give three full chunks plus one chunk for the single leftover. Six
        // items give exactly two chunks and no empty extra.
        Assert.Equal(new[] { 3, 3, 3, 1 }, ArrayTool.PartitonArray(Enumerable.Range(0, 10).ToArray(), 3).Select(a => a.Length));
        Assert.Equal(new[] { 3, 3 }, ArrayTool.PartitonArray(Enumerable.Range(0, 6).ToArray(), 3).Select(a => a.Length));
        // A threshold of 0 is expected to throw DivideByZeroException rather than return.
        Assert.Throws<DivideByZeroException>(() => ArrayTool.PartitonArray(new int[1], 0));
    }

    [Fact]
    public void DictToolGivesTheDefaultForAMissingKey()
    {
        var dict = new Dictionary<byte, object> { { 1, "one" } };
        Assert.Equal("one", DictTool.GetValue(dict, (byte)1));
        // A missing key yields default(T): null for object values and 0 for int values.
        Assert.Null(DictTool.GetValue(dict, (byte)2));
        Assert.Equal(0, DictTool.GetValue(new Dictionary<string, int>(), "x"));
    }
}
