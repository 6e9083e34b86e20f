/*
 * Keeps the local StreamingAssets folder in step with a remote copy, then hands control to
 * GameManager. Start downloads the remote manifest assetDatas.txt, whose first line is compared
 * whole and whose later lines are "path,value" entries. It registers download tasks with
 * DownloadController for every entry or, when a local manifest with a different first line exists,
 * only for new or changed entries, deleting local files no longer listed. ExecuteDownload attaches
 * this component's handlers to DownloadController and starts the queue; PrintCurrentTask runs
 * after each task and requests more, and EndDownload saves the manifest and calls
 * GameManager.UpdateDownloadCallback. EntranceOfGame creates each manager object on demand.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Networking;
/// <summary>
/// 资源更新下载
/// </summary>
public class UpdateDownload : MonoBehaviour
{
    /// <summary>
    /// Base address for the manifest and every asset; the environment variable, when set, replaces
    /// the built-in default. It must end with a separator, since file names are appended to it
    /// directly.
    /// </summary>
    private readonly string companyDownloadPath = System.Environment.GetEnvironmentVariable("COMPANY_DOWNLOAD_PATH") ?? "http://203.0.113.10:8080/StreamingAssetsWIN/";
    private readonly string personalDownloadPath = System.Environment.GetEnvironmentVariable("PERSONAL_DOWNLOAD_PATH") ?? "http://203.0.113.11:8080/StreamingAssetsWIN/";
    /// <summary>
    /// Local manifest path, set in Start and reused by EndDownload to overwrite the local copy.
    /// </summary>
    private string assetDatasPath;
    /// <summary>
    /// Lines of the local manifest without blank lines; filled only when that file is found.
    /// </summary>
    private List<string> localAssetDataList;
    private DownloadPanel downloadPanel;
    private string downloadPath;
    /// <summary>
    /// 联网比对资源清单，登记需要下载的资源
    /// </summary>
    /// <returns></returns>
    private System.Collections.IEnumerator Start()
    {
        assetDatasPath = Application.streamingAssetsPath + "/" + "assetDatas.txt";
        // All requests in this component go to downloadPath, fixed here.
        downloadPath = companyDownloadPath;
        downloadPanel = GetComponent<DownloadPanel>();
        // With no StreamingAssets folder nothing is cached, so every in-folder entry of the remote
        // manifest is queued.
        if (!Directory.Exists(Application.streamingAssetsPath))
        {
            //流文件下载不存在，重新下载
            UnityWebRequest uwrAssetDatasCache = UnityWebRequest.Get(downloadPath + "assetDatas.txt");
            yield return uwrAssetDatasCache.SendWebRequest();
            if (string.IsNullOrEmpty(uwrAssetDatasCache.error))
            {
                // Splitting on '\n' and then stripping a trailing '\r' accepts both LF and CRLF
                // files; e.g. "a.ab,10\r" becomes "a.ab,10".
                List<string> oriLines = uwrAssetDatasCache.downloadHandler.text.Split('\n').ToList();
                for (int i = 0; i < oriLines.Count; i++)
                {
                    if (oriLines[i].EndsWith("\r"))
                    {
                        oriLines[i] = oriLines[i].Substring(0, oriLines[i].Length - 1);
                    }
                }
                // Blank lines, such as the empty piece after a final newline, would otherwise
                // become entries.
                oriLines.RemoveAll(line => line.Length == 0);
                // Index 0 is the manifest's header line, so entries start at 1; the path is the
                // text before the first comma.
                for (int i = 1; i < oriLines.Count; i++)
                {
                    string[] temp = oriLines[i].Split(',');
                    // Entries resolving outside the folder, such as "../x", are skipped rather
                    // than written.
                    if (!IsInsideStreamingAssets(temp[0]))
                    {
                        continue;
                    }
                    // Only queues the task; nothing transfers until ExecuteDownload runs.
                    SingletonMonobehaviourPeer<DownloadController>.GetInstance().RegisterTask(downloadPath + temp[0], Application.streamingAssetsPath + "/" + temp[0], 1);
                }
                // The panel's ShowComfirmLine is yielded once the queue is built.
                yield return downloadPanel.ShowComfirmLine();
            }
            else
            {
                // On a failed manifest request only the error is logged; no task is queued and
                // GameManager is not called from here.
                Debug.Log(uwrAssetDatasCache.error);
            }
        }
        else
        {
            //检验assetDatas.txt文件是否修改，不修改跳过所有，加载游戏，修改部分资源下载，加载游戏，更新资源，加载游戏
            List<FileInfo> streamingAssetsFiles = new DirectoryInfo(Application.streamingAssetsPath).GetFiles().ToList();
            // Set only when assetDatas.txt is among the folder's top-level files; it selects
            // between comparing manifests and starting over.
            bool isUpdate = false;
            for (int i = 0; i < streamingAssetsFiles.Count; i++)
            {
                if (streamingAssetsFiles[i].Name == "assetDatas.txt")
                {
                    // ReadAllLines already splits CRLF and LF, so only blank lines need removing.
                    localAssetDataList = File.ReadAllLines(assetDatasPath).ToList();
                    localAssetDataList.RemoveAll(line => line.Length == 0);
                    isUpdate = true;
                    break;
                }
            }
            if (isUpdate)
            {
                UnityWebRequest uwrAssetDatasCache = UnityWebRequest.Get(downloadPath + "assetDatas.txt");
                yield return uwrAssetDatasCache.SendWebRequest();
                if (string.IsNullOrEmpty(uwrAssetDatasCache.error))
                {
                    List<string> oriDataLines = uwrAssetDatasCache.downloadHandler.text.Split('\n').ToList();
                    for (int i = 0; i < oriDataLines.Count; i++)
                    {
                        if (oriDataLines[i].EndsWith("\r"))
                        {
                            oriDataLines[i] = oriDataLines[i].Substring(0, oriDataLines[i].Length - 1);
                        }
                    }
                    oriDataLines.RemoveAll(line => line.Length == 0);
                    // Equal first lines are taken to mean nothing changed: no entry is compared
                    // and GameManager continues at once.
                    if (localAssetDataList[0] == oriDataLines[0])
                    {
                        SingletonMonobehaviourPeer<GameManager>.GetInstance().UpdateDownloadCallback();
                        yield return true;
                    }
                    else
                    {
                        // Both manifests become path-to-value maps; a path repeated within one
                        // manifest makes Add throw.
                        Dictionary<string, string> localDirDataDict = new Dictionary<string, string>();
                        for (int i = 1; i < localAssetDataList.Count; i++)
                        {
                            string[] temp = localAssetDataList[i].Split(',');
                            localDirDataDict.Add(temp[0], temp[1]);
                        }
                        Dictionary<string, string> oriDirDataDict = new Dictionary<string, string>();
                        for (int i = 1; i < oriDataLines.Count; i++)
                        {
                            string[] temp = oriDataLines[i].Split(',');
                            oriDirDataDict.Add(temp[0], temp[1]);
                        }
                        // Example: local "a.ab,100" against remote "a.ab,120" queues a.ab again;
                        // local "b.ab" missing remotely is deleted from disk.
                        foreach (string key in localDirDataDict.Keys)
                        {
                            if (!IsInsideStreamingAssets(key))
                            {
                                continue;
                            }
                            //如果目录交集存在
                            if (oriDirDataDict.ContainsKey(key))
                            {
                                //如果长度不一样则替换原有本地资源
                                if (localDirDataDict[key] != oriDirDataDict[key])
                                {
                                    SingletonMonobehaviourPeer<DownloadController>.GetInstance().RegisterTask(downloadPath + key, Application.streamingAssetsPath + "/" + key, 1);
                                }
                            }
                            else
                            {
                                //如果不交集则删除本地文件
                                File.Delete(Application.streamingAssetsPath + "/" + key);
                            }
                        }
                        // Paths only in the remote manifest are new and queued; those in both were
                        // handled above.
                        foreach (string key in oriDirDataDict.Keys)
                        {
                            if (!localDirDataDict.ContainsKey(key) && IsInsideStreamingAssets(key))
                            {
                                SingletonMonobehaviourPeer<DownloadController>.GetInstance().RegisterTask(downloadPath + key, Application.streamingAssetsPath + "/" + key, 1);
                            }
                        }
                        yield return downloadPanel.ShowComfirmLine();
                    }
                }
                else
                {
                    Debug.Log(uwrAssetDatasCache.error);
                }
            }
            else
            {
                //清空文件下载资源
                for (int i = streamingAssetsFiles.Count - 1; i > -1; i--)
                {
                    File.Delete(Application.streamingAssetsPath + "/" + streamingAssetsFiles[i].Name);
                    streamingAssetsFiles.Remove(streamingAssetsFiles[i]);
                }
                UnityWebRequest uwrAssetDatasCache = UnityWebRequest.Get(downloadPath + "assetDatas.txt");
                yield return uwrAssetDatasCache.SendWebRequest();
                if (string.IsNullOrEmpty(uwrAssetDatasCache.error))
                {
                    List<string> oriLines = uwrAssetDatasCache.downloadHandler.text.Split('\n').ToList();
                    for (int i = 0; i < oriLines.Count; i++)
                    {
                        if (oriLines[i].EndsWith("\r"))
                        {
                            oriLines[i] = oriLines[i].Substring(0, oriLines[i].Length - 1);
                        }
                    }
                    oriLines.RemoveAll(line => line.Length == 0);
                    for (int i = 1; i < oriLines.Count; i++)
                    {
                        string[] temp = oriLines[i].Split(',');
                        if (!IsInsideStreamingAssets(temp[0]))
                        {
                            continue;
                        }
                        SingletonMonobehaviourPeer<DownloadController>.GetInstance().RegisterTask(downloadPath + temp[0], Application.streamingAssetsPath + "/" + temp[0], 1);
                    }
                    yield return downloadPanel.ShowComfirmLine();
                }
                else
                {
                    Debug.Log(uwrAssetDatasCache.error);
                }
            }
        }
    }
    /// <summary>
    /// 判断资源相对路径是否位于流文件目录内
    /// </summary>
    private static bool IsInsideStreamingAssets(string relativePath)
    {
        try
        {
            // The trailing separator stops a sibling such as "StreamingAssetsOld" from passing the
            // prefix test.
            string basePath = Path.GetFullPath(Application.streamingAssetsPath).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            // GetFullPath collapses ".." segments, and Path.Combine returns a rooted relativePath
            // unchanged, so "../x" or an absolute path lands outside base.
            string fullPath = Path.GetFullPath(Path.Combine(basePath, relativePath));
            return fullPath.StartsWith(basePath, System.StringComparison.Ordinal);
        }
        catch (System.Exception)
        {
            // Paths that cannot be resolved, such as ones with invalid characters, count as
            // outside.
            return false;
        }
    }
    /// <summary>
    /// 传递UnityWebRequest信息
    /// </summary>
    /// <param name="unityWebRequest"></param>
    private void PrintProgress(UnityWebRequest unityWebRequest)
    {
        // downloadProgress runs from 0 to 1; 0.456 shows as "LOADING 45%" because the cast
        // truncates.
        downloadPanel.text_p.text = "LOADING " + ((int)(unityWebRequest.downloadProgress * 100f)).ToString() + "%";
        downloadPanel.currentSlider.value = unityWebRequest.downloadProgress;
    }
    /// <summary>
    /// 下载全部完成后，保存最新的assetDatas.txt，并进入游戏
    /// </summary>
    private void EndDownload()
    {
        // Saving the remote manifest over the local one lets the next launch find matching first
        // lines and skip downloading.
        UnityWebRequest unityWebRequest = UnityWebRequest.Get(downloadPath + "assetDatas.txt");
        unityWebRequest.downloadHandler = new DownloadHandlerFile(assetDatasPath);
        unityWebRequest.SendWebRequest();
        SingletonMonobehaviourPeer<GameManager>.GetInstance().UpdateDownloadCallback();
    }
    /// <summary>
    /// 打印当前任务
    /// </summary>
    private void PrintCurrentTask()
    {
        // Runs after each finished task: one connection is freed, and the running count is the
        // total minus the tasks still queued plus one.
        SingletonMonobehaviourPeer<DownloadController>.GetInstance().connectionCount--;
        SingletonMonobehaviourPeer<DownloadController>.GetInstance().currentTask = SingletonMonobehaviourPeer<DownloadController>.GetInstance().taskCount - SingletonMonobehaviourPeer<DownloadController>.GetInstance().requestURLQueue.Count + 1;
        // Example: 10 tasks with 7 still queued gives 4, shown as "4 / 10"; an empty queue gives
        // 11, which is not shown.
        if (SingletonMonobehaviourPeer<DownloadController>.GetInstance().currentTask <= SingletonMonobehaviourPeer<DownloadController>.GetInstance().taskCount)
        {
            downloadPanel.currentText.text = SingletonMonobehaviourPeer<DownloadController>.GetInstance().currentTask.ToString() + " / " + SingletonMonobehaviourPeer<DownloadController>.GetInstance().taskCount;
        }
        // Calling ExecuteRequest again with the same handlers keeps the queue draining after each
        // completion.
        SingletonMonobehaviourPeer<DownloadController>.GetInstance().ExecuteRequest(SingletonMonobehaviourPeer<DownloadController>.GetInstance().unityActionBySending, SingletonMonobehaviourPeer<DownloadController>.GetInstance().unityActionByOnceEnd);
    }
    /// <summary>
    /// 执行下载
    /// </summary>
    public void ExecuteDownload()
    {
        // The three handlers are attached before the first ExecuteRequest, so progress, each
        // task's end and the final end all reach this component.
        SingletonMonobehaviourPeer<DownloadController>.GetInstance().unityActionBySending += PrintProgress;
        SingletonMonobehaviourPeer<DownloadController>.GetInstance().unityActionByEnd += EndDownload;
        SingletonMonobehaviourPeer<DownloadController>.GetInstance().unityActionByOnceEnd += PrintCurrentTask;
        SingletonMonobehaviourPeer<DownloadController>.GetInstance().ExecuteRequest(SingletonMonobehaviourPeer<DownloadController>.GetInstance().unityActionBySending, SingletonMonobehaviourPeer<DownloadController>.GetInstance().unityActionByOnceEnd);
    }
}

/// <summary>
/// Creates each manager on its own new GameObject only when GetInstance returns null for that type.
/// </summary>
public class EntranceOfGame : MonoBehaviour
{
    [SerializeField] GameObject canvasObj;
    void Awake()
    {
        if (SingletonMonobehaviourPeer<GameManager>.GetInstance() == null)
        {
            GameObject gameManagerObj = new GameObject("GameManager");
            gameManagerObj.AddComponent<GameManager>();
        }
        if (SingletonMonobehaviourPeer<AssetBundleManager>.GetInstance() == null)
        {
            GameObject assetBundleManagerObj = new GameObject("AssetBundleManager");
            assetBundleManagerObj.AddComponent<AssetBundleManager>();
        }
        if (SingletonMonobehaviourPeer<LuaManager>.GetInstance() == null)
        {
            GameObject luaManagerObj = new GameObject("LuaManager");
            luaManagerObj.AddComponent<LuaManager>();
        }
        if (SingletonMonobehaviourPeer<DownloadController>.GetInstance() == null)
        {
            GameObject downloadControllerObj = new GameObject("DownloadController");
            downloadControllerObj.AddComponent<DownloadController>();
        }
        if (SingletonMonobehaviourPeer<SoundController>.GetInstance() == null)
        {
            GameObject soundControllerObj = new GameObject("SoundController");
            soundControllerObj.AddComponent<SoundController>();
        }
        if (SingletonMonobehaviourPeer<MessageController>.GetInstance() == null)
        {
            GameObject messageControllObj = new GameObject("MessageController");
            messageControllObj.AddComponent<MessageController>();
        }
        if (SingletonMonobehaviourPeer<EmotionObjectPool>.GetInstance() == null)
        {
            GameObject emotionObjectPoolObj = new GameObject("EmotionObjectPoolController");
            emotionObjectPoolObj.AddComponent<EmotionObjectPool>();
        }
        // UIRoot is added to the canvas only when a GameManager is found and its isFirst flag is
        // false.
        if (SingletonMonobehaviourPeer<GameManager>.GetInstance() != null && !SingletonMonobehaviourPeer<GameManager>.GetInstance().isFirst)
        {
            canvasObj.AddComponent<UIRoot>();
        }
    }
}
