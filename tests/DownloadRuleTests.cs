/*
 * Checks how scene 0 compares the installed asset list with the one the asset server serves. With
 * the same version, nothing is fetched. A new version queues only changed and new files, deletes
 * dropped ones and leaves an entry pointing outside the asset folder unwritten. A folder without
 * the list is emptied and everything is fetched. A 404 is logged and leaves no list saved.
 * Declining the download quits. Tests that change what is served work on a temporary copy and
 * delete it at the end.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using static GameSession;

public class DownloadRuleTests
{
    [Fact]
    public void TheSameVersionSkipsTheDownload()
    {
        using (var game = new GameSession())
        {
            game.StartGame();
            // GameSession installs a copy of the repository's StreamingAssetsWIN and serves the
            // repository root, so both lists match and no task is made.
            Assert.Equal(0, DownloadController.GetInstance().taskCount);
        }
    }

    [Fact]
    public void ANewVersionFetchesChangedAndNewFilesDeletesRemovedOnesAndRefusesPathsOutside()
    {
        string assets;
        string served = CopyOfServed(out assets);
        File.AppendAllText(Path.Combine(assets, "lua/Main.lua"), "\n-- 1.0.1\n");
        Directory.CreateDirectory(Path.Combine(assets, "news"));
        File.WriteAllText(Path.Combine(assets, "news/Extra.txt"), "new");
        // served is the parent of the assets folder, so the entry "../outside.txt" added below
        // reaches a real file on the server.
        File.WriteAllText(Path.Combine(served, "outside.txt"), "out");
        string[] list = File.ReadAllLines(Path.Combine(assets, "assetDatas.txt"));
        // The list's first line is the version and every other line is "path,size". The new list
        // has version 1.0.1, drops ReactionData.json, gives Main.lua its grown size, and adds
        // Extra.txt (3 bytes, "new") plus the outside entry.
        var newList = new[] { "1.0.1" }.Concat(list.Skip(1)
            .Where(l => !l.StartsWith("json/ReactionData.json"))
            .Select(l => l.StartsWith("lua/Main.lua") ? "lua/Main.lua," + new FileInfo(Path.Combine(assets, "lua/Main.lua")).Length : l))
            .Concat(new[] { "news/Extra.txt,3", "../outside.txt,3" });
        File.WriteAllText(Path.Combine(assets, "assetDatas.txt"), string.Join("\r\n", newList) + "\r\n");
        // The installed assets stay the unchanged repository copy, while the changed copy is what
        // the server answers with.
        using (var game = new GameSession(serverRoot: served))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            game.Until(() => Find("DownloadPanel(Clone)/ComfirmLineImage") != null, "the download confirmation");
            // Each queued URL is cut after "WIN/" to its relative path. Unchanged files and the
            // "../" entry do not appear; only the two changed or new files do.
            Assert.Equal(new[] { "lua/Main.lua", "news/Extra.txt" }, DownloadController.GetInstance().requestURLQueue.Select(u => u.Substring(u.IndexOf("WIN/") + 4)));
            // The removed file is already gone while the confirmation is still open, before the
            // player answers.
            Assert.False(File.Exists(Path.Combine(Application.streamingAssetsPath, "json/ReactionData.json")));
            Panel<DownloadPanel>("DownloadPanel").OnYesButton();
            game.Until(() => Panel<LoginPanel>("LoginPanel") != null, "LoginPanel");
            Assert.Equal(File.ReadAllText(Path.Combine(assets, "lua/Main.lua")), File.ReadAllText(Path.Combine(Application.streamingAssetsPath, "lua/Main.lua")));
            Assert.True(File.Exists(Path.Combine(Application.streamingAssetsPath, "news/Extra.txt")));
            // PlayerPath is the parent of the streaming assets folder, so "../outside.txt" would
            // have landed at PlayerPath/outside.txt.
            Assert.False(File.Exists(Path.Combine(game.PlayerPath, "outside.txt")));
            // Polled with Until because the list may be written some frames after LoginPanel
            // opens.
            game.Until(() => File.ReadLines(Path.Combine(Application.streamingAssetsPath, "assetDatas.txt")).First() == "1.0.1", "the saved list");
        }
        Directory.Delete(served, true);
    }

    [Fact]
    public void AFolderWithoutTheListIsClearedAndEverythingFetched()
    {
        using (var game = new GameSession(installAssets: false))
        {
            Directory.CreateDirectory(Application.streamingAssetsPath);
            File.WriteAllText(Path.Combine(Application.streamingAssetsPath, "old.txt"), "old");
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            game.Until(() => Find("DownloadPanel(Clone)/ComfirmLineImage") != null, "the download confirmation");
            Assert.False(File.Exists(Path.Combine(Application.streamingAssetsPath, "old.txt")));
            // Every line of the list except the version line is one file, so the task count is the
            // line count minus one.
            Assert.Equal(File.ReadAllLines(Path.Combine(RepoRoot, "StreamingAssetsWIN/assetDatas.txt")).Length - 1, DownloadController.GetInstance().taskCount);
        }
    }

    [Fact]
    public void AFailedDownloadIsLoggedAndNotTakenForSuccess()
    {
        string assets;
        string served = CopyOfServed(out assets);
        // An entry for a file the server does not have, so its request gets a 404.
        File.AppendAllText(Path.Combine(assets, "assetDatas.txt"), "missing.txt,3\n");
        using (var game = new GameSession(installAssets: false, serverRoot: served))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            game.Until(() => Find("DownloadPanel(Clone)/ComfirmLineImage") != null, "the download confirmation");
            Panel<DownloadPanel>("DownloadPanel").OnYesButton();
            // Output is captured both while the queue drains and during the following half second,
            // so the 404 is caught whenever it is logged.
            string output = Captured(() => game.Until(() => DownloadController.GetInstance().requestURLQueue.Count == 0, "the last request started"));
            output += Captured(() => Wait(game));
            Assert.Contains("404", output);
            Assert.Null(Panel<LoginPanel>("LoginPanel"));
            // No list is saved, so the next start does not take the failed download for a complete
            // one.
            Assert.False(File.Exists(Path.Combine(Application.streamingAssetsPath, "assetDatas.txt")));
        }
        // Without the served list, the list request itself gets a 404 and no download task is
        // created.
        File.Delete(Path.Combine(assets, "assetDatas.txt"));
        using (var game = new GameSession(installAssets: false, serverRoot: served))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            string output = Captured(() => Wait(game));
            Assert.Contains("404", output);
            Assert.Equal(0, DownloadController.GetInstance().taskCount);
        }
        Directory.Delete(served, true);
    }

    /// <summary>A copy of what the asset server serves, for a test to change; returns its root.</summary>
    private static string CopyOfServed(out string assets)
    {
        string served = Path.Combine(Path.GetTempPath(), "served-" + System.Guid.NewGuid().ToString("N"));
        assets = Path.Combine(served, "StreamingAssetsWIN");
        CopyFolder(Path.Combine(RepoRoot, "StreamingAssetsWIN"), assets);
        return served;
    }

    /// <summary>Half a second of frames, time for an answer of the asset server.</summary>
    private static void Wait(GameSession game)
    {
        // 50 frames with about 10 ms of sleep each is roughly half a second of real time. Each
        // RunFrame also advances the game clock by its default 0.02 s, so one second of game time
        // passes.
        for (int i = 0; i < 50; i++)
        {
            game.Frames();
            System.Threading.Thread.Sleep(10);
        }
    }

    [Fact]
    public void DecliningTheDownloadQuits()
    {
        using (var game = new GameSession(installAssets: false))
        {
            UnityEngine.SceneManagement.SceneManager.LoadScene(0);
            game.Until(() => Find("DownloadPanel(Clone)/ComfirmLineImage") != null, "the download confirmation");
            Panel<DownloadPanel>("DownloadPanel").OnNoButton();
            // HasQuit becomes true once the game has called Application.Quit.
            Assert.True(UnityHost.HasQuit);
            // The assets were not installed and the download was declined, so no lua folder
            // exists.
            Assert.False(Directory.Exists(Path.Combine(Application.streamingAssetsPath, "lua")));
        }
    }
}
