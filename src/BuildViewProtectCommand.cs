/*
 * Shows the protect layer's view through the base command alone; it loads no data and makes no
 * requests.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using Branono;
using SocialReward;

public class BuildViewProtectCommand : BuildViewCommand
{
	public BuildViewProtectCommand() {}
	
	public override void Execute()
	{
		base.Execute();
	}
}
