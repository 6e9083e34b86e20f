/*
 * Queues download URLs with their target file names and starts them under a cap on simultaneous
 * connections. RegisterTask enqueues into both queues together, and both ExecuteRequest overloads
 * dequeue from both, so the two stay paired by position. The first overload starts at most one
 * download per call as a coroutine and fires unityActionByEnd once everything has drained. The
 * second starts as many as the cap allows and frees a slot when each request completes. A single
 * instance survives scene loads.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Networking;

public class DownloadController : SingletonMonobehaviourPeer<DownloadController>
{
    public List<UnityWebRequestTask> unityWebRequestTaskList = new List<UnityWebRequestTask>();
    public Queue<string> requestURLQueue = new Queue<string>();
    public Queue<string> fileNameQueue = new Queue<string>();

    public UnityAction<UnityWebRequest> unityActionBySending;
    public UnityAction unityActionByEnd;
    public UnityAction unityActionByOnceEnd;

    [HideInInspector]
    public int connectionCount = 0;
    /// <summary>
    /// Stays 0 until RegisterTask runs, so nothing can start before then; each registration
    /// overwrites it with its own value.
    /// </summary>
    [HideInInspector]
    public int maxConnection = 0;
    [HideInInspector]
    public int taskCount = 0;
    [HideInInspector]
    public int currentTask = 0;
    protected override void Awake()
    {
        base.Awake();
        DontDestroyOnLoad(gameObject);
        // A second copy destroys itself after DontDestroyOnLoad, leaving the existing instance in
        // charge.
        if (GetInstance() != this)
        {
            Destroy(gameObject);
            return;
        }
    }
    public void RegisterTask(string requestURL, string fileName, int maxConnection)
    {
        requestURLQueue.Enqueue(requestURL);
        fileNameQueue.Enqueue(fileName);
        this.maxConnection = maxConnection;
        taskCount += 1;
    }
    public void ExecuteRequest(UnityAction<UnityWebRequest> unityActionBySending, UnityAction unityActionByOnceEnd)
    {
        // Starts at most one download per call, so the queue drains only through repeated calls.
        if (requestURLQueue.Count > 0 && connectionCount < maxConnection)
        {
            connectionCount += 1;
            var requestURL = requestURLQueue.Dequeue();
            var fileName = fileNameQueue.Dequeue();
            UnityWebRequestTask unityWebRequestTask = new UnityWebRequestTask(requestURL, fileName);
            unityWebRequestTaskList.Add(unityWebRequestTask);
            StartCoroutine(unityWebRequestTask.Start(unityActionBySending, unityActionByOnceEnd));
        }
        // Fires once when the queue is empty and the last download has finished, then clears itself.
        if (requestURLQueue.Count == 0 && connectionCount == 0 && unityActionByEnd != null)
        {
            unityActionByEnd.Invoke();
            unityActionByEnd = null;
        }
    }
    // 파일다운 로드 영역
    public void ExecuteRequest()
    {
        // With maxConnection 3 and five queued, three start now; the other two wait for a later
        // call after completions lower connectionCount.
        while (connectionCount < maxConnection && requestURLQueue.Count > 0)
        {
            var requestURL = requestURLQueue.Dequeue();
            var fileName = fileNameQueue.Dequeue();
            connectionCount += 1;
            UnityWebRequestTask unityWebRequestTask = new UnityWebRequestTask(requestURL, fileName);
            unityWebRequestTask.Start(() => { connectionCount--; });
        }
    }

}
public class UnityWebRequestTask : IAwaitable<byte[]>, IDispatchableTask
{
    private UnityWebRequest uwr;
    private TaskCompletionSource<byte[]> completionSource = new TaskCompletionSource<byte[]>();
    public UnityWebRequestTask(string URL, string fileName)
    {
        uwr = UnityWebRequest.Get(URL);
        // DownloadHandlerFile writes the response body to fileName instead of keeping it in
        // memory.
        uwr.downloadHandler = new DownloadHandlerFile(fileName);
    }
    public UnityWebRequestTask(string URL)
    {
        uwr = UnityWebRequest.Get(URL);
    }
    public TaskAwaiter<byte[]> GetAwaiter()
    {
        return completionSource.Task.GetAwaiter();
    }
    public IEnumerator Start(UnityAction<UnityWebRequest> unityActionBySending, UnityAction unityActionByOnceEnd)
    {
        var operation = uwr.SendWebRequest();
        while (uwr.isDone == false) // 진행률을 표시하는 용도로 사용한다.
        {
            unityActionBySending?.Invoke(uwr);
            yield return null;
        }
        if (string.IsNullOrEmpty(uwr.error)) // isDone 은 실패해도 true 이므로 error 로 성공을 본다
        {
            unityActionByOnceEnd?.Invoke();
        }
        else
        {
            // On error only the message is logged; unityActionByOnceEnd is not called.
            Debug.Log(uwr.error);
        }
    }
    // 파일 다운로드용
    public void Start(UnityAction completionAction)
    {
        // The completed event fires on success and failure alike, so the connection slot is
        // released either way.
        uwr.SendWebRequest().completed += operation => { completionAction?.Invoke(); };
    }
}
