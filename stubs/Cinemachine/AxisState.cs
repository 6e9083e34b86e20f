// Stand-in for Cinemachine: AxisState.

namespace Cinemachine
{
    public struct AxisState
    {
        public float m_MaxSpeed;
    }
}
