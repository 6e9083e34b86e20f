// Stand-in for the Unity engine: DownloadHandlerFile, writing the file (making its folders).
using System.IO;

namespace UnityEngine.Networking
{
    public class DownloadHandlerFile : DownloadHandler
    {
        private readonly string path;

        public DownloadHandlerFile(string path)
        {
            this.path = path;
        }

        internal override void Receive(byte[] data)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
            File.WriteAllBytes(path, data);
        }
    }
}
