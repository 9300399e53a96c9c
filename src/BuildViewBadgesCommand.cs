/*
 * Builds the badges view from a cache shared by all instances. The first run requests the data
 * from the API and stores the reply in CACHE_DATA; later runs build straight from it without a
 * request.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;


/// <summary>
/// Build view badges command.
/// </summary>
public class BuildViewBadgesCommand : BuildViewCommand
{
	// CACHES


	public static object CACHE_DATA;
	
	
	// ---
	
	
	// PUBLIC METHODS
	
	
	public override void Execute ()
	{
		base.Execute ();
		
		if (CACHE_DATA != null)
		{
			Build (CACHE_DATA, true);
		}
		else
		{
			ApiCommand.EXECUTED = true;
			dispatcher.AddListener (ApiEvent.ON_GET_BADGES, _OnGetBadges);
			dispatcher.Dispatch (ApiEvent.GET_BADGES);
		}
	}
	
	
	// CALLBACKS
	
	
	private void _OnGetBadges (IEvent evt)
	{
		dispatcher.RemoveListener (ApiEvent.ON_GET_BADGES, _OnGetBadges);
		
		var data = evt.data as BadgesViewData;
		
		// A reply that is not BadgesViewData stores null, so the next run asks again.
		CACHE_DATA = data;
		
		this.Build (data, false);
		ApiCommand.EXECUTED = false;
	}
}
