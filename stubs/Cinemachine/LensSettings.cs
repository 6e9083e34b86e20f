// Stand-in for Cinemachine: LensSettings.

namespace Cinemachine
{
    public struct LensSettings
    {
        public float FieldOfView;
    }
}
