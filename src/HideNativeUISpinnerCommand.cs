/*
 * Hides a native spinner whose id comes from the event's NativeUIData; it must carry the same
 * SpinnerId given when the spinner was shown.
 */
using UnityEngine;
using strange.extensions.command.impl;
using Branono.Views;

/// <summary>
/// Hide native UI spinner command.
/// </summary>
public class HideNativeUISpinnerCommand : EventCommand
{
	// DEPENDENCIES


	[Inject]
	public INativeUI nativeUI { get; set; }
	
	
	// ---


	public HideNativeUISpinnerCommand ()
	{
	}
	
	
	// ---
	
	
	public override void Execute ()
	{
		nativeUI.HideSpinner ((evt.data as NativeUIData).SpinnerId);
	}
}
