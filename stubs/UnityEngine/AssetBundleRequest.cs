// Stand-in for the Unity engine: AssetBundleRequest.

namespace UnityEngine
{
    public class AssetBundleRequest : AsyncOperation
    {
        public Object asset { get; internal set; }
    }
}
