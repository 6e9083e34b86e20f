// Stand-in for LeanTween: the Transform extensions the project calls, applying the end value at once.
using UnityEngine;

/// <summary>
/// These return void here, while LeanTween's extensions return the tween's LTDescr for chaining.
/// </summary>
public static class LeanTweenExt
{
    public static void LeanMoveLocalX(this Transform transform, float to, float time)
    {
        transform.localPosition = new Vector3(to, transform.localPosition.y, transform.localPosition.z);
    }

    public static void LeanMoveLocalY(this Transform transform, float to, float time)
    {
        transform.localPosition = new Vector3(transform.localPosition.x, to, transform.localPosition.z);
    }

    public static void LeanScaleX(this Transform transform, float to, float time)
    {
        transform.localScale = new Vector3(to, transform.localScale.y, transform.localScale.z);
    }

    public static void LeanScaleY(this Transform transform, float to, float time)
    {
        transform.localScale = new Vector3(transform.localScale.x, to, transform.localScale.z);
    }
}
