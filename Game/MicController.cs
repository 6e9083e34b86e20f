
/*
 * Toggles microphone capture on the shared Agora engine from a talk button and swaps the button
 * sprite to match, index 0 for off and 1 for on; enabling or disabling the component resets it to
 * off.
 */
using UnityEngine;
using UnityEngine.UI;

public class MicController : MonoBehaviour
{
    [SerializeField] private Sprite[] micSprites;

    private int push = -1;
    private AgoraController agoraController;
    private void OnEnable()
    {
        agoraController = GameObject.Find("AgoraController").GetComponent<AgoraController>();
        push = -1;
        agoraController.rtcEngine.EnableLocalAudio(false);
        gameObject.GetComponent<Image>().sprite = micSprites[0];
    }

    private void OnDisable()
    {
        push = -1;
        agoraController.rtcEngine.EnableLocalAudio(false);
        gameObject.GetComponent<Image>().sprite = micSprites[0];
    }

    public void OnTalkButton()
    {
        // push only holds 1 or -1, so negating it alternates between on and off.
        push *= -1;
        if (push == 1)
        {
            //마이크 버튼 누를 시 1
            agoraController.rtcEngine.EnableLocalAudio(true);
            gameObject.GetComponent<Image>().sprite = micSprites[1];
        }
        if (push == -1)
        {
            agoraController.rtcEngine.EnableLocalAudio(false);
            gameObject.GetComponent<Image>().sprite = micSprites[0];
        }
    }
}
