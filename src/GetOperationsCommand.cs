/*
 * Loads the operations list through getOperations with no extra variables. It fills the shared
 * OperationsModel from the reply's operations array and dispatches ON_GET_OPERATIONS with the
 * resulting list.
 */
using UnityEngine;
using Boomlagoon.JSON;
using strange.extensions.command.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using Branono;
using SocialReward;

public class GetOperationsCommand : ApiCommand
{
	[Inject]
	public OperationsModel ModelOperations { get; set; }

	public GetOperationsCommand()
    {
	}

    public override void Execute()
    {
		Start("getOperations", NativeUIError.INTERNET_API_GET_OPERATIONS, NativeUIError.API_GET_OPERATIONS);
	}
	
	public override void OnFinish(JSONObject data)
	{
		ModelOperations.Create(data.GetArray("operations"));

		dispatcher.Dispatch(ApiEvent.ON_GET_OPERATIONS, ModelOperations.Operations);
    }
}
