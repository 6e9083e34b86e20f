/// <summary>
/// Keys for setting actions; SoundController registers its volume handler under SEVolume.
/// </summary>
public enum E_SettingFuncType
{
    SEVolume,
    ViewPoint,
    ViewAngle,
    MouseTrackingSpeed,
}
