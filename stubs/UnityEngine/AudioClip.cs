// Stand-in for the Unity engine: AudioClip, a blank placeholder for a sound file.
namespace UnityEngine
{
    public class AudioClip : Object
    {
    }
}
