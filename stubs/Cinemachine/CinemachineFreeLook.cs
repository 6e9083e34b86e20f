// Stand-in for Cinemachine: CinemachineFreeLook with its lens and two axes, recording what is set; no
// camera is moved.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineFreeLook : MonoBehaviour
    {
        public LensSettings m_Lens;
        public AxisState m_XAxis;
        public AxisState m_YAxis;
    }
}
