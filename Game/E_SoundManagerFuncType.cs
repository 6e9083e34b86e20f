/// <summary>
/// Keys under which SoundController registers its initialize, play, stop, pause and resume
/// handlers.
/// </summary>
public enum E_SoundManagerFuncType
{
    Initalize,
    Play,
    Stop,
    Pause,
    Resume,
}
