using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Panel stack. A panel is made once per scene from its prefab in Resources/UIPanel, under the
/// object named Canvas, and keeps Unity's "(Clone)" name.
/// </summary>
public class UIManager
{
    private static UIManager instance;
    public static UIManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIManager();
            }
            return instance;
        }
    }

    private const string panelPath = "UIPanel/";

    /// <summary>
    /// Set to null on a scene change; the next push makes it, and the stack, anew.
    /// </summary>
    public Dictionary<string, IPanelBase> panelDict;
    private Stack<IPanelBase> panelStack = new Stack<IPanelBase>();
    private Transform canvasTransform;

    //各面板顯示時設為false
    public bool publicMessagePanelIsHide = true;
    public bool systemMessagePanelIsHide = true;
    public bool friendListPanelIsHide = true;
    public bool canRaycast = true;
    //CameraLookAt點擊的名牌UserID
    public string userIDstr;

    public void PushPanel(string panelName)
    {
        if (panelDict == null)
        {
            panelDict = new Dictionary<string, IPanelBase>();
            panelStack = new Stack<IPanelBase>();
        }
        if (panelStack.Count > 0)
        {
            panelStack.Peek().OnPause();
        }
        IPanelBase panel = GetPanel(panelName);
        panel.OnEnter();
        panelStack.Push(panel);
    }

    public void PopPanel()
    {
        if (panelStack.Count == 0)
        {
            return;
        }
        panelStack.Pop().OnExit();
        if (panelStack.Count > 0)
        {
            panelStack.Peek().OnResume();
        }
    }

    private IPanelBase GetPanel(string panelName)
    {
        IPanelBase panel;
        if (panelDict.TryGetValue(panelName, out panel) && (MonoBehaviour)panel != null)
        {
            return panel;
        }
        // The canvas is found again once the one of the last scene is gone; the download panel is
        // pushed before UIRoot exists.
        if (canvasTransform == null)
        {
            canvasTransform = GameObject.Find("Canvas").transform;
        }
        GameObject panelObject = Object.Instantiate(Resources.Load<GameObject>(panelPath + panelName), canvasTransform, false);
        panel = panelObject.GetComponent<IPanelBase>();
        panelDict[panelName] = panel;
        return panel;
    }
}
