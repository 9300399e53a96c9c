using UnityEngine;

/// <summary>
/// SHOW and HIDE_SPINNER carry NativeUIData; the ON_ events follow the user's answer.
/// </summary>
public enum NativeUIEvent: int{ SHOW, HIDE_SPINNER, ON_ALERT_VIEW_DID_DISMISS, ON_CONFIRM_VIEW_DID_CONFIRM, ON_CONFIRM_VIEW_DID_CANCEL };
/// <summary>
/// Kind of native dialog described by NativeUIData.
/// </summary>
public enum NativeUIType: int{ ALERT, CONFIRM, SPINNER };
/// <summary>
/// Callback of a native dialog button.
/// </summary>
public delegate void NativeUIDelegate();
