/*
 * Shows the operation view, asks the API to start the operation carried in the event payload, and
 * builds the view from the reply.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using Branono;
using SocialReward;

public class BuildViewOperationCommand : BuildViewCommand
{
	[Inject] public RemoteService Remote { get; set; }
	[Inject] public UserModel ModelUser { get; set; }
	
	public BuildViewOperationCommand() {}

	public override void Execute()
	{
		base.Execute();
		
		ApiCommand.EXECUTED = true;
		dispatcher.AddListener(ApiEvent.ON_START_OPERATION, _OnStartOperation);
		// A payload that is not OperationData is sent as null.
		dispatcher.Dispatch(ApiEvent.START_OPERATION, Data as OperationData);
	}
	
	private void _OnStartOperation(IEvent evt)
	{
		dispatcher.RemoveListener(ApiEvent.ON_START_OPERATION, _OnStartOperation);
		
		// Clearing the caches makes the next map, badges and profile builds start without cached
		// data.
		ClearCache();
		Build(GameData.Create(ModelUser.User, evt.data as OperationData));
		
		ApiCommand.EXECUTED = false;
	}
}
