using System.Windows.Forms;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class OnScreenSizeChange
{
    public static void OnGUI(int width, int height, GameObject pannel)
    {
        // Scale is relative to a 1920x1080 reference, so 960x540 gives 0.5, 0.5 and 1920x1080
        // gives 1, 1 again.
        float x = width / 1920f;
        float y = height / 1080f;

        pannel.GetComponent<Transform>().localScale = new Vector3(x, y, 1);

    }
}
