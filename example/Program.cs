/*
 * Starts the game without a window and reports on the console how far startup got. Main registers
 * builders for scene 0 and the first two panel prefabs, loads scene 0, then runs frames about
 * every 10 ms for up to 60 seconds. Each pass looks for DownloadPanel's confirmation line, relays
 * the question to the console once and echoes each new task text. It returns 0 when LoginPanel
 * appears, or 1 on quit or timeout.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part to start the game: sets the player's folders, holds what the built game would
/// load for the first screens (scene 0 and the DownloadPanel and LoginPanel prefabs), and runs
/// frames until LoginPanel is open. The download confirmation is asked on the console.
/// </summary>
public static class Program
{
    public static int Main(string[] args)
    {
        // The first argument, if given, is the player folder. A relative path resolves against the
        // current directory.
        string playerPath = Path.GetFullPath(args.Length > 0 ? args[0] : "GamePlayer");
        UnityHost.SetPaths(playerPath, Path.Combine(playerPath, "StreamingAssets"), Path.Combine(playerPath, "PersistentData"));
        Directory.CreateDirectory(Application.persistentDataPath);
        // Registered before LoadScene(0) so that scene 0 and the panels it opens have their
        // builders.
        RegisterFirstScreens();
        SceneManager.LoadScene(0);

        bool asked = false;
        string shownTask = null;
        // A wall-clock limit checked once per pass, so a startup that never reaches LoginPanel
        // ends with exit code 1 after 60 seconds.
        DateTime deadline = DateTime.Now.AddSeconds(60);
        while (DateTime.Now < deadline && !UnityHost.HasQuit)
        {
            UnityHost.RunFrame();
            System.Threading.Thread.Sleep(10);
            // Unity names instantiated prefab copies with the "(Clone)" suffix, so this finds the
            // live panel.
            GameObject downloadPanel = GameObject.Find("DownloadPanel(Clone)");
            // RegisterFirstScreens starts ComfirmLineImage hidden, so its turning active means
            // DownloadPanel wants confirmation. The asked flag keeps this to a single question.
            if (!asked && downloadPanel != null && downloadPanel.transform.Find("ComfirmLineImage").gameObject.activeSelf)
            {
                asked = true;
                foreach (string url in DownloadController.GetInstance().requestURLQueue) Console.WriteLine("to download: " + url);
                Console.Write("Download " + DownloadController.GetInstance().taskCount + " files? [y/n] ");
                // ReadLine gives null at end of input, which counts as no. " Yes" and "y" both
                // count as yes.
                string answer = Console.ReadLine() ?? "n";
                if (answer.Trim().StartsWith("y", StringComparison.OrdinalIgnoreCase)) downloadPanel.GetComponent<DownloadPanel>().OnYesButton();
                else downloadPanel.GetComponent<DownloadPanel>().OnNoButton();
            }
            // Prints each task text once, as it changes, and only after the question was answered.
            if (downloadPanel != null && downloadPanel.GetComponent<DownloadPanel>().currentText.text != shownTask && asked)
            {
                shownTask = downloadPanel.GetComponent<DownloadPanel>().currentText.text;
                Console.WriteLine("downloading " + shownTask);
            }
            GameObject loginPanel = GameObject.Find("LoginPanel(Clone)");
            if (loginPanel != null)
            {
                global::Main main = global::Main.GetInstance();
                // LoginPanel came up without the confirmation ever showing, so no download was
                // offered.
                if (!asked) Console.WriteLine("Assets are current: nothing to download");
                Console.WriteLine("Lua code tables loaded: " + main.operationCodeDict.Count + " operation codes, " + main.eventCodeDict.Count + " event codes, "
                    + global::Main.parameterCodeDict.Count + " parameter codes, " + main.gmCodeCollectionDict.Count + " GM codes, "
                    + main.userStateDict.Count + " user states, " + main.returnCodeDict.Count + " return codes");
                Console.WriteLine("Photon peer connecting to " + PhotonEnginePeer.Peer.ServerAddress);
                Console.WriteLine("LoginPanel opened");
                return 0;
            }
        }
        Console.WriteLine(UnityHost.HasQuit ? "Quit before LoginPanel opened" : "LoginPanel did not open in time");
        return 1;
    }

    public static void RegisterFirstScreens()
    {
        UnityHost.RegisterScene(0, () =>
        {
            var canvas = new GameObject("Canvas");
            canvas.AddComponent<Canvas>();
            // Set by reflection, which reaches the field whatever its visibility, so
            // EntranceOfGame gets the canvas it sits on.
            PrefabBuilder.Set(canvas.AddComponent<EntranceOfGame>(), "canvasObj", canvas);
            new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
            new GameObject("PointCalculateRequest").AddComponent<PointCalculateRequest>();
        });
        UnityHost.RegisterPrefab("UIPanel/DownloadPanel", () =>
        {
            GameObject panel = PrefabBuilder.Build("DownloadPanel", new[] { typeof(DownloadPanel), typeof(UpdateDownload) });
            // This child is the one Build made for an empty serialized field of the panel's
            // scripts. Hiding it lets Main notice when the panel shows it.
            panel.transform.Find("ComfirmLineImage").gameObject.SetActive(false);
            return panel;
        });
        UnityHost.RegisterPrefab("UIPanel/LoginPanel", () => PrefabBuilder.Build("LoginPanel", new[] { typeof(LoginPanel), typeof(LoginRequest) }));
    }
}
