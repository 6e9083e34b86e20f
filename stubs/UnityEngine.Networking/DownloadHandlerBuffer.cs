// Stand-in for the Unity engine: DownloadHandlerBuffer.

namespace UnityEngine.Networking
{
    public class DownloadHandlerBuffer : DownloadHandler
    {
    }
}
