/*
 * Confirmation shown after a report; its only action pops itself, and while entered OnGUI scales
 * its own GameObject by screen width over 1920.
 */
using UnityEngine;
using System;

public class ReportedPanel : MonoBehaviour, IPanelBase
{

    private float currentWidth;
    private float currentHight;
    Action<float, float, GameObject> OnSizeValueChangeAction;

    /// <summary>
    /// A 3840-wide screen gives a scale of 2 on x and y; height has no effect.
    /// </summary>
    private void OnSizeValueChange(float width, float hight, GameObject gameObject)
    {
        gameObject.GetComponent<RectTransform>().localScale = new Vector3(width / 1920f, width / 1920f, 1);
    }

    private void OnGUI()
    {
        if (currentWidth != Screen.width || currentHight != Screen.height)
        {
            if (OnSizeValueChangeAction != null)
            {
                OnSizeValueChange(Screen.width, Screen.height, this.gameObject);
            }

            currentWidth = Screen.width;
            currentHight = Screen.height;
        }
    }

    public void OnHideButton()
    {
        UIManager.Instance.PopPanel();
    }

    public void OnEnter()
    {
        this.gameObject.SetActive(true);
        OnSizeValueChangeAction += OnSizeValueChange;
    }

    public void OnExit()
    {
        OnSizeValueChangeAction -= OnSizeValueChange;
        this.gameObject.SetActive(false);
    }

    public void OnPause()
    {
        this.gameObject.SetActive(false);
    }

    public void OnResume()
    {
        this.gameObject.SetActive(true);
    }
}
