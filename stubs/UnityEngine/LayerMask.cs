// Stand-in for the Unity engine: LayerMask.
namespace UnityEngine
{
    public struct LayerMask
    {
        public int value;

        public static int GetMask(params string[] layerNames)
        {
            // Always 0, unlike Unity, which sets each named layer's bit.
            return 0;
        }

        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
    }
}
