// Stand-in for the Unity engine: UIBehaviour.
namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }
}
