// Stand-in for the Unity engine: KeyCode (the keys the project reads).
namespace UnityEngine
{
    public enum KeyCode
    {
        Return,
        Tab,
        Escape,
        Space,
        C,
        F,
        R,
        Mouse0,
        Mouse1,
    }
}
