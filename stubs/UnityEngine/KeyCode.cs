// Stand-in for the Unity engine: KeyCode (the keys the project reads).
namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Return,
        Tab,
        Escape,
        Space,
        C,
        F,
        R,
        Mouse0,
        Mouse1,
        Mouse2,
    }
}
