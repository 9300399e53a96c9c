/*
 * Builds the map screen in one of two ways. It either reuses a static cache, or chains a user
 * request and an operations request and then caches the resulting MapData.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using Branono;
using SocialReward;

public class BuildViewMapCommand : BuildViewCommand
{
	public static MapData CACHE_DATA;
	
	[Inject] public UserModel ModelUser { get; set; }
	[Inject] public OperationsModel ModelOperations { get; set; }
	
	public BuildViewMapCommand() {}

	public override void Execute()
	{
		// The cached path refreshes only the user from the model; operations stay as cached until
		// ClearCache runs.
		if(CACHE_DATA != null)
		{
			base.Execute();
			
			CACHE_DATA.User = ModelUser.User;
			Build(CACHE_DATA, true);
		}
		else
		{
			// With a non-empty DeepURL, the view is neither created here nor built after the
			// requests.
			if(Main.DeepURL == String.Empty)
			{
				base.Execute();
			}
			
			// EXECUTED stays true across both requests and is reset only after operations arrive.
			ApiCommand.EXECUTED = true;
			dispatcher.AddListener(ApiEvent.ON_GET_USER, _OnGetUser);
			dispatcher.Dispatch(ApiEvent.GET_USER);
		}
	}

	private void _OnGetUser(IEvent evt)
	{
		// Each handler unhooks itself before the next request, so each step runs once per Execute.
		dispatcher.RemoveListener(ApiEvent.ON_GET_USER, _OnGetUser);
		
		dispatcher.AddListener(ApiEvent.ON_GET_OPERATIONS, _OnGetOperations);
		dispatcher.Dispatch(ApiEvent.GET_OPERATIONS);
	}
	
	private void _OnGetOperations(IEvent evt)
	{
		dispatcher.RemoveListener(ApiEvent.ON_GET_OPERATIONS, _OnGetOperations);
		
		if(Main.DeepURL == String.Empty)
		{
			Build(CACHE_DATA = MapData.Create(ModelUser.User, ModelOperations.Operations), false);
		}
		
		ApiCommand.EXECUTED = false;
	}
}
