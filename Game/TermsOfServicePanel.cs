/*
 * Shows the terms of service with the agree button locked until the player moves the scrollbar
 * from value 1 to value 0, then leads on to registration or back to login. Start disables the
 * button and sets the scrollbar to 1; Update enables the button once the value reaches exactly 0
 * and never disables it again.
 */
using UnityEngine;
using UnityEngine.UI;

public class TermsOfServicePanel : MonoBehaviour, IPanelBase
{
    [SerializeField]
    private Button agreedButton;

    [SerializeField]
    private Button backButton;

    [SerializeField]
    private Scrollbar scrollbar;

    [SerializeField]
    private GameObject sizeChangeEntity;

    private float currentWidth;
    private float currentHight;

    private System.Action<float, float, GameObject> OnSizeValueChangeAction;

    private void OnSizeValueChange(float width, float hight, GameObject gameObject)
    {
        // Scales by screen width against 1920; e.g. 1920 wide gives 1.
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(width / 1920f, width / 1920f, 1);
    }

    private void OnGUI()
    {
        if (currentWidth != Screen.width || currentHight != Screen.height)
        {
            if (OnSizeValueChangeAction != null)
            {
                OnSizeValueChange(Screen.width, Screen.height, sizeChangeEntity);
            }

            this.currentWidth = Screen.width;
            this.currentHight = Screen.height;
        }
    }

    private void Start()
    {
        agreedButton.GetComponent<Button>().interactable = false;
        // Start runs once per object, so entering the panel again later does not relock the button
        // or reset the scroll.
        scrollbar.GetComponent<Scrollbar>().value = 1;
    }

    private void Update()
    {
        if(scrollbar.GetComponent<Scrollbar>().value == 0)
        {
            agreedButton.GetComponent<Button>().interactable = true;
        }
    }

    public void OnAgreedButton()
    {
        UIManager.Instance.PopPanel();
        // Replaces this panel with RegisterPanel.
        UIManager.Instance.PushPanel("RegisterPanel");
    }

    public void OnBackButton()
    {
        UIManager.Instance.PopPanel();
        UIManager.Instance.PushPanel("LoginPanel");
    }
    public void OnEnter()
    {
        gameObject.SetActive(true);
        OnSizeValueChangeAction += OnSizeValueChange;
    }

    public void OnExit()
    {
        OnSizeValueChangeAction -= OnSizeValueChange;
        gameObject.SetActive(false);
    }

    public void OnPause()
    {
        gameObject.SetActive(false);
    }

    public void OnResume()
    {
        gameObject.SetActive(true);
    }
}
