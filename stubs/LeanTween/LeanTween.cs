// Stand-in for LeanTween: the tweens the project starts apply their end value at once.
using UnityEngine;

public class LeanTween
{
    public static void scale(RectTransform rectTrans, Vector3 to, float time)
    {
        rectTrans.localScale = to;
    }
}
