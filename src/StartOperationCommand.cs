/*
 * Asks the server to start an operation by its AdbxId. The reply is read into the same
 * OperationData object that came with the event, and that object is then dispatched with
 * ApiEvent.ON_START_OPERATION.
 */
using UnityEngine;
using strange.extensions.command.impl;
using Boomlagoon.JSON;
using Branono;
using SocialReward;

/// <summary>
/// Start operation command.
/// </summary>
public class StartOperationCommand : ApiCommand
{
	private OperationData _Data;
	
	
	// ---
	
	
	public StartOperationCommand()
	{
	}
	
	
	// ---
	
	
	public override void Execute()
	{
		_Data = evt.data as OperationData;
	
		var variables = new RemoteVariables (string.Empty);
		variables.Add ("operation_id", _Data.AdbxId);
		
		Start ("startOperation", NativeUIError.INTERNET_API_START_OPERATION, NativeUIError.API_START_OPERATION, variables);
	}
	
	
	public override void OnFinish (JSONObject data)
	{
		_Data.FromJSON (data);
		
		dispatcher.Dispatch (ApiEvent.ON_START_OPERATION, _Data);
	}
}
