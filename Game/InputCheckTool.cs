/*
 * Truncates text and inserts a line break, and moves UI selection through a key-indexed set of
 * GameObjects when Tab is pressed. TabCutPitchOnInit must run first: it stores the current
 * EventSystem and the dictionary and selects key 0. TabCutPitchOn then finds the selected object's
 * key and selects the next key.
 */
using Cinemachine;
using System;
using System.Collections.Generic;
using System.Net;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using WebRequest = UnityEngine.Networking.UnityWebRequest;
using System.Linq;

public static class InputCheckTool
{
    public static Dictionary<int, GameObject> switchableCollection;
    public static EventSystem tabEventSystem;
    public static int index;

    /// <summary>
    /// Cuts input to i characters, then breaks it after the 15th; e.g. i=20 on 25 characters keeps
    /// 20 and inserts a newline at position 15.
    /// </summary>
    public static string SetTextlength(int i, string input)
    {
        if (input.Length > i)
        {
            input = input.Substring(0, i);
        }
        if (input.Length > 15)
        {
            input = input.Insert(15, Environment.NewLine);
        }
        return input;
    }
    public static void TabCutPitchOnInit(Dictionary<int, GameObject> dicObj)
    {
        tabEventSystem = EventSystem.current;
        switchableCollection = dicObj;
        index = 0;
        switchableCollection.TryGetValue(index, out GameObject obj);
        tabEventSystem.SetSelectedGameObject(obj, new BaseEventData(tabEventSystem));
    }
    public static void TabCutPitchOn()
    {
        if (tabEventSystem.currentSelectedGameObject != null)
        {
            if (Input.GetKeyDown(KeyCode.Tab))
            {
                var obj = tabEventSystem.currentSelectedGameObject;
                GameObject gameObj;
                foreach (var pair in switchableCollection)
                {
                    if (pair.Value == obj)
                    {
                        index = pair.Key + 1;
                        // Wrapping at Count assumes keys run 0 to Count-1. If the selected object
                        // is absent, index keeps its previous value.
                        if (index != switchableCollection.Count)
                        {
                            break;
                        }
                        else
                        {
                            index = 0;
                            break;
                        }
                    }
                }

                // A missing key leaves gameObj null, which clears the selection.
                switchableCollection.TryGetValue(index, out gameObj);
                tabEventSystem.SetSelectedGameObject(gameObj, new BaseEventData(tabEventSystem));
            }
        }
    }
}
