/*
 * Builds the badge details view once the API returns its data. The event payload is forwarded as
 * the request, and ApiCommand.EXECUTED stays true for the whole wait.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;


/// <summary>
/// Build view badge details command.
/// </summary>
public class BuildViewBadgeDetailsCommand : BuildViewCommand
{
	// PUBLIC METHODS
	
	
	public override void Execute ()
	{
		base.Execute ();
		
		ApiCommand.EXECUTED = true;
		dispatcher.AddListener (ApiEvent.ON_GET_BADGE_DETAILS, _OnGetBadgeDetails);
		dispatcher.Dispatch (ApiEvent.GET_BADGE_DETAILS, Data);
	}
	
	
	// CALLBACKS
	
	
	private void _OnGetBadgeDetails (IEvent evt)
	{
		// Removed first so each run handles only one reply.
		dispatcher.RemoveListener (ApiEvent.ON_GET_BADGE_DETAILS, _OnGetBadgeDetails);
		
		this.Build (evt.data as BadgeDetailsViewData, false);
		ApiCommand.EXECUTED = false;
	}
}
