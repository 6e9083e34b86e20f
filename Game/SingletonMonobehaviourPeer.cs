using UnityEngine;

/// <summary>
/// MonoBehaviour singleton base: the first instance to wake is the one GetInstance returns, and it
/// stays recorded while alive; a later duplicate is left for the subclass to destroy.
/// </summary>
public class SingletonMonobehaviourPeer<T> : MonoBehaviour where T : SingletonMonobehaviourPeer<T>
{
    private static T instance;

    /// <summary>
    /// Null before any instance has woken, or once the recorded one is destroyed.
    /// </summary>
    public static T GetInstance()
    {
        return instance;
    }

    protected virtual void Awake()
    {
        if (instance == null)
        {
            instance = (T)this;
        }
    }
}
