using UnityEngine;
#if (UNITY_2018_3_OR_NEWER && UNITY_ANDROID)
using UnityEngine.Android;
#endif

public class PermissionHelper
{
    public static void RequestMicrophontPermission()
    {
#if (UNITY_2018_3_OR_NEWER && UNITY_ANDROID)
        Permission.RequestUserPermission(Permission.Microphone);
#elif (UNITY_2018_3_OR_NEWER && UNITY_IPHONE)
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.RequestUserAuthorization(UserAuthorization.Microphone);
        }
#endif
    }

    public static void RequestCameraPermission()
    {
#if (UNITY_2018_3_OR_NEWER && UNITY_ANDROID)
        Permission.RequestUserPermission(Permission.Camera);
#elif (UNITY_2018_3_OR_NEWER && UNITY_IPHONE)
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            Application.RequestUserAuthorization(UserAuthorization.WebCam);
        }
#endif
    }
}
