// Stand-in for Cinemachine: CinemachineFreeLook with its lens and two axes, recording what is set. As
// Cinemachine places the virtual camera in the world itself, the rig keeps the world rotation it
// starts with: turning its parent does not turn it.
using UnityEngine;

namespace Cinemachine
{
    public class CinemachineFreeLook : MonoBehaviour
    {
        public LensSettings m_Lens;
        public AxisState m_XAxis;
        public AxisState m_YAxis;
        private Quaternion heading;

        private void Start()
        {
            heading = transform.rotation;
        }

        private void LateUpdate()
        {
            transform.rotation = heading;
        }
    }
}
