// Stand-in for the Unity engine: UnityWebRequest doing a real HTTP GET on a worker thread, with
// progress, isDone and error, handing the body to its download handler. The worker is a foreground
// thread, so a started download ends before the process does.
using System.IO;
using System.Net;
using System.Threading;

namespace UnityEngine.Networking
{
    public class UnityWebRequest
    {
        private readonly string url;
        private volatile bool done;
        private float progress;

        public DownloadHandler downloadHandler { get; set; }
        public string error { get; private set; }

        public bool isDone
        {
            get { return done; }
        }

        public float downloadProgress
        {
            get { return progress; }
        }

        private UnityWebRequest(string url)
        {
            this.url = url;
            downloadHandler = new DownloadHandlerBuffer();
        }

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest(uri);
        }

        /// <summary>
        /// Calling this again starts another download here. Unity throws InvalidOperationException
        /// once a request has been sent.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            new Thread(() =>
            {
                var received = new MemoryStream();
                try
                {
                    var request = (HttpWebRequest)WebRequest.Create(url);
                    request.Proxy = null;
                    using (var response = (HttpWebResponse)request.GetResponse())
                    using (Stream body = response.GetResponseStream())
                    {
                        var buffer = new byte[16384];
                        int read;
                        while ((read = body.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            received.Write(buffer, 0, read);
                            if (response.ContentLength > 0) progress = (float)received.Length / response.ContentLength;
                        }
                    }
                    // The handler gets the body only after all of it has arrived, so
                    // DownloadHandlerFile writes its file at the end. Unity's handler writes as
                    // the data comes in.
                    downloadHandler.Receive(received.ToArray());
                    progress = 1;
                }
                catch (WebException e)
                {
                    error = e.Response is HttpWebResponse failed ? "HTTP/1.1 " + (int)failed.StatusCode + " " + failed.StatusDescription : e.Message;
                }
                catch (IOException e)
                {
                    error = e.Message;
                }
                done = true;
                operation.isDone = true;
            }).Start();
            return operation;
        }
    }
}
