/*
 * Opens the operation named by a pending deep link, or the map if no loaded operation matches.
 */
using UnityEngine;
using strange.extensions.command.impl;
using SocialReward;

/// <summary>
/// Deep linking command.
/// </summary>
public class DeepLinkingCommand : EventCommand
{
	[Inject]
	public UserModel ModelUser { get; set; }
	
	[Inject]
	public OperationsModel ModelOperations { get; set; }
	
	
	// ---
	
	
	public DeepLinkingCommand()
	{
	}
	
	
	// ---
	
	
	public override void Execute()
	{
		if (ModelUser.User == null)
		{
			return;
		}

		// Cleared before parsing so the link is handled once. When no user is loaded, the early
		// return above keeps the link for a later run.
		var url = Main.DeepURL;
		Main.DeepURL = string.Empty;
		
		var parts = url.Split (new string[] { "://" }, System.StringSplitOptions.None);
		if (parts.Length <= 1)
		{
			return;
		}
		
		parts = parts [1].Split ('/');
		if (parts.Length <= 1 || parts [0] != "open-operation")
		{
			return;
		}
		
		foreach (OperationData o in ModelOperations.Operations)
		{
			if (o.AdbxId == parts [1])
			{
				dispatcher.Dispatch (BuildViewEvent.OPERATION, o);
				return;
			}
		}
		
		dispatcher.Dispatch (BuildViewEvent.MAP);
	}
}
