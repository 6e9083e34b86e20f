// Stand-in for the Unity engine: UnityWebRequestAsyncOperation.

namespace UnityEngine.Networking
{
    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }
}
