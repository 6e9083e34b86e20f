/*
 * Lists types for xLua's code generation and binding. The [CSharpCallLua] list names delegate and
 * interface types that Lua functions or tables may be converted into when C# reads them. The
 * [LuaCallCSharp] list names Unity, Photon, Cinemachine and game types that Lua scripts call
 * directly.
 */
using UnityEngine;
using UnityEngine.UI;
using Cinemachine;
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine.Events;
using System.Collections;
using UnityEngine.U2D;
using XLua;

public static class CallProperty
{
    /// <summary>
    /// Any delegate signature that C# uses to hold a Lua function needs an entry here; a new
    /// callback signature means adding its type and regenerating the xLua bindings.
    /// </summary>
    [CSharpCallLua]
    public static List<Type> csharpCallLuaList = new List<Type>()
    {
        typeof(UnityAction<EventData>),
        typeof(UnityAction<OperationResponse>),
        typeof(UnityAction<float>),
        typeof(UnityAction<bool>),
        typeof(UnityAction<int>),
        typeof(UnityAction<string>),
        typeof(UnityAction<object>),
        typeof(UnityAction<int?>),
        typeof(IEnumerator),
        typeof(Action<EventData>),
        typeof(Action<OperationResponse>),
        typeof(Action<float>),
        typeof(Action<bool>),
        typeof(Action<int>),
        typeof(Action<string>),
        typeof(Action<object>),
        typeof(Func<EventData>),
        typeof(Func<OperationResponse>),
        typeof(Func<float>),
        typeof(Func<bool>),
        typeof(Func<int>),
        typeof(Func<string>),
        typeof(Func<object>),
    };


    /// <summary>
    /// Types that Lua scripts use directly, including static helpers such as Mathf, Physics, Time
    /// and LeanTween, and the yield instructions that Lua coroutines return.
    /// </summary>
    [LuaCallCSharp(GenFlag.No)]
    public static List<Type> luaCallCSharpList = new List<Type>()
    {
        typeof(GameObject),
        typeof(Rigidbody),
        typeof(Image),
        typeof(Button),
        typeof(Toggle),
        typeof(SpriteAtlas),
        typeof(AudioClip),
        typeof(AudioSource),
        typeof(Animator),
        typeof(Animation),
        typeof(CharacterController),
        typeof(Transform),
        typeof(LayerMask),
        typeof(Vector3),
        typeof(SyncPositionRequest),
        typeof(SyncAnimationRequest),
        typeof(CinemachineFreeLook),
        typeof(GameView),
        typeof(Cursor),
        typeof(GameManager),
        typeof(Physics),
        typeof(Mathf),
        typeof(Quaternion),
        typeof(Time),
        typeof(Collider),
        typeof(WaitForSeconds),
        typeof(WaitForFixedUpdate),
        typeof(WaitForEndOfFrame),
        typeof(WaitForSecondsRealtime),
        typeof(IEnumerator),
        typeof(RectTransform),
        typeof(LeanTween),
        typeof(Ray),
        typeof(RaycastHit),
    };
}
