using System;
using UnityEngine;

/// <summary>
/// Native UI data.
/// </summary>
public class NativeUIData
{
	// PUBLIC PROPERTIES


	public NativeUIType Type { get; set; }
	
	
	public string Title { get; set; }
	
	
	public string Message { get; set; }
	
	
	public string ConfirmButtonLabel { get; set; }
	
	
	/// <summary>
	/// Called when the alert is dismissed or the confirm is accepted; may be null.
	/// </summary>
	public NativeUIDelegate ConfirmButtonCallback { get; set; }
	
	
	public string CancelButtonLabel { get; set; }
	
	
	/// <summary>
	/// Only set for confirm dialogs; may be null.
	/// </summary>
	public NativeUIDelegate CancelButtonCallback { get; set; }
	
	
	/// <summary>
	/// Only set for spinners; text fields stay null for that type.
	/// </summary>
	public string SpinnerId { get; set; }
	
	
	// ---
	
	/// <summary>
	/// Creates an alert data.
	/// </summary>
	/// <returns>The alert.</returns>
	/// <param name="title">The title.</param>
	/// <param name="message">The message.</param>
	/// <param name="confirmButtonLabel">Confirm button label.</param>
	/// <param name="confirmButtonCallback">Confirm button callback.</param>
	public static NativeUIData CreateAlert (string title, string message, string confirmButtonLabel, NativeUIDelegate confirmButtonCallback)
	{
		// Title, message and labels are localization keys, resolved when shown.
		return new NativeUIData (NativeUIType.ALERT, title, message, confirmButtonLabel, confirmButtonCallback);
	}
	
	
	/// <summary>
	/// Creates a confirm data.
	/// </summary>
	/// <returns>The confirm.</returns>
	/// <param name="title">The title.</param>
	/// <param name="message">The message.</param>
	/// <param name="confirmButtonLabel">Confirm button label.</param>
	/// <param name="confirmButtonCallback">Confirm button callback.</param>
	/// <param name="cancelButtonLabel">Cancel button label.</param>
	/// <param name="cancelButtonCallback">Cancel button callback.</param>
	public static NativeUIData CreateConfirm (string title, string message, string confirmButtonLabel, NativeUIDelegate confirmButtonCallback, string cancelButtonLabel, NativeUIDelegate cancelButtonCallback)
	{
		return new NativeUIData (NativeUIType.CONFIRM, title, message, confirmButtonLabel, confirmButtonCallback, cancelButtonLabel, cancelButtonCallback);
	}
	
	/// <summary>
	/// Creates a spinner data.
	/// </summary>
	/// <returns>The spinner.</returns>
	/// <param name="spinnerId">The spinner id.</param>
	public static NativeUIData CreateSpinner (string spinnerId)
	{
		// The same id must be passed when hiding the spinner.
		return new NativeUIData (NativeUIType.SPINNER, spinnerId);
	}
	
	
	// CONSTRUCTOR
	
	
	public NativeUIData (NativeUIType type, string title, string message, string confirmButtonLabel, NativeUIDelegate confirmButtonCallback)
	{
		Type = type;
		Title = title;
		Message = message;
		ConfirmButtonLabel = confirmButtonLabel;
		ConfirmButtonCallback = confirmButtonCallback;
	}
	
	
	public NativeUIData (NativeUIType type, string title, string message, string confirmButtonLabel, NativeUIDelegate confirmButtonCallback, string cancelButtonLabel, NativeUIDelegate cancelButtonCallback)
	{
		Type = type;
		Title = title;
		Message = message;
		ConfirmButtonLabel = confirmButtonLabel;
		ConfirmButtonCallback = confirmButtonCallback;
		CancelButtonLabel = cancelButtonLabel;
		CancelButtonCallback = cancelButtonCallback;
	}
	
	
	public NativeUIData (NativeUIType type, string spinnerId)
	{
		Type = type;
		SpinnerId = spinnerId;
	}
}
