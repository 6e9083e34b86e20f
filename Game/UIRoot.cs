using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Added to the Canvas once the game is ready; opens the scene's first panel.
/// </summary>
public class UIRoot : MonoBehaviour
{
    private void Start()
    {
        SingletonMonobehaviourPeer<GameManager>.GetInstance().SceneLoadForUI(SceneManager.GetActiveScene().buildIndex);
    }
}
