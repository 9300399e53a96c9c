/*
 * Shows a native alert, confirm dialog or spinner described by NativeUIData. For alerts and
 * confirms, the command retains itself and registers as the native UI's delegate. The button
 * answer arrives through a delegate method, which releases the command and clears the delegates,
 * runs the stored callback, then dispatches the matching NativeUIEvent.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;
using Branono;
using Branono.Views;

/// <summary>
/// Show native UI command.
/// </summary>
public class ShowNativeUICommand : EventCommand, IAlertViewDelegate, IConfirmViewDelegate
{
	// DEPENDENCIES


	[Inject]
	public INativeUI nativeUI { get; set; }
	
	
	// ---
	
	
	private NativeUIData _Data;
	/// <summary>
	/// Guards Retain and Release so each runs once per display, however often the add and remove
	/// helpers are called.
	/// </summary>
	private bool _IsAdded = false;
	

	public ShowNativeUICommand ()
	{
	}
	
	
	// ---
	
	
	public override void Execute ()
	{
		_Data = evt.data as NativeUIData;

		_AddDelegates ();
		switch (_Data.Type)
		{
			case NativeUIType.ALERT:
				AudioEngine.Instance.PlayAlert ();
				// Title, message and labels are localization keys, looked up just before display.
				nativeUI.ShowAlertView (ServiceLocator.Instance.Localization.Get (_Data.Title), ServiceLocator.Instance.Localization.Get (_Data.Message), ServiceLocator.Instance.Localization.Get (_Data.ConfirmButtonLabel));
				break;
			
			case NativeUIType.CONFIRM:
				AudioEngine.Instance.PlayAlert ();
				nativeUI.ShowConfirmView (ServiceLocator.Instance.Localization.Get (_Data.Title), ServiceLocator.Instance.Localization.Get (_Data.Message), ServiceLocator.Instance.Localization.Get (_Data.ConfirmButtonLabel), ServiceLocator.Instance.Localization.Get (_Data.CancelButtonLabel));
				break;
			
			case NativeUIType.SPINNER:
				// A spinner has no answer to wait for, so the command releases at once.
				nativeUI.ShowSpinner (_Data.SpinnerId);
				_RemoveDelegates ();
				break;
			
			default:
				// An unknown type shows nothing and releases the retain taken above.
				_RemoveDelegates ();
				break;
		}
	}
	
	
	#region IAlertViewDelegate implementation
	
	
	public void AlertViewDidDismiss ()
	{
		_Call (_Data.ConfirmButtonCallback, NativeUIEvent.ON_ALERT_VIEW_DID_DISMISS);
	}
	
	
	#endregion
	
	
	#region IConfirmViewDelegate implementation
	
	
	public void ConfirmViewDidConfirm ()
	{
		_Call (_Data.ConfirmButtonCallback, NativeUIEvent.ON_CONFIRM_VIEW_DID_CONFIRM);
	}
	
	
	public void ConfirmViewDidCancel ()
	{
		_Call (_Data.CancelButtonCallback, NativeUIEvent.ON_CONFIRM_VIEW_DID_CANCEL);
	}
	
	
	#endregion
	
	
	private void _Call (NativeUIDelegate callback, NativeUIEvent evt)
	{
		// Delegates are cleared before the callback, so a callback that shows another native
		// dialog keeps the delegates that dialog registers.
		_RemoveDelegates ();
		
		if (callback != null)
		{
			callback ();
		}
		
		dispatcher.Dispatch (evt);
	}
	
	
	private void _AddDelegates ()
	{
		if (_IsAdded)
		{
			return;
		}

		Retain ();
		
		nativeUI.AlertViewDelegate = this;
		nativeUI.ConfirmViewDelegate = this;
		
		_IsAdded = true;
	}
	
	
	private void _RemoveDelegates ()
	{
		if (!_IsAdded)
		{
			return;
		}

		Release ();
		
		nativeUI.AlertViewDelegate = null;
		nativeUI.ConfirmViewDelegate = null;
		
		_IsAdded = false;
	}
}
