/*
 * While enabled, shows the current head-top chat message in place of the username, after passing
 * it through InputCheckTool.SetTextlength with 30. It sizes the bubble by text length, pops it up,
 * and hides itself after 4 seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
[RequireComponent(typeof(Text))]
public class HeadTopTextController : MonoBehaviour
{
    [SerializeField] GameObject usernameText;
    [SerializeField] RectTransform publicChatText;

    private void OnEnable()
    {
        usernameText.SetActive(false);
        GetComponent<Text>().text = InputCheckTool.SetTextlength(30, MessageController.GetInstance().headTopTalk);
        // With fontSize 20: up to 7 characters gives 160x30, 8 to 15 gives 340x30, and longer text
        // gives 340x70 for a taller bubble.
        if (GetComponent<Text>().text.Length <= 7)
        {
            publicChatText.sizeDelta = new Vector2(GetComponent<Text>().fontSize * 8, GetComponent<Text>().fontSize * 1.5f);
        }
        else if (GetComponent<Text>().text.Length > 7 && GetComponent<Text>().text.Length <= 15)
        {
            publicChatText.sizeDelta = new Vector2(GetComponent<Text>().fontSize * 17, GetComponent<Text>().fontSize * 1.5f);
        }
        else
        {
            publicChatText.sizeDelta = new Vector2(GetComponent<Text>().fontSize * 17, GetComponent<Text>().fontSize * 3.5f);
        }
        LeanTween.scale(publicChatText, publicChatText.localScale * 1.25f, 0.2f);
        StartCoroutine("WaitTime");
    }
    IEnumerator WaitTime()
    {
        yield return new WaitForSeconds(4f);
        gameObject.SetActive(false);
    }
    private void OnDisable()
    {
        // Resets the scale so the next enable tweens up by 1.25 from the same size instead of
        // compounding.
        publicChatText.localScale = new Vector3(1, 0.8f, 0.8f);
        usernameText.SetActive(true);
    }
}
