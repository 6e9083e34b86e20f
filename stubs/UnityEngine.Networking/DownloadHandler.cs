// Stand-in for the Unity engine: DownloadHandler.
using System.Text;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        protected byte[] received = new byte[0];

        public string text
        {
            // Always UTF-8 here; Unity decodes with the response's charset.
            get { return Encoding.UTF8.GetString(received); }
        }

        internal virtual void Receive(byte[] data)
        {
            received = data;
        }
    }
}
