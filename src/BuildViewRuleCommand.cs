/*
 * Shows the rule screen through the base command alone, with no data loading or requests.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using Branono;
using SocialReward;

public class BuildViewRuleCommand : BuildViewCommand
{
	public BuildViewRuleCommand() {}
	
	public override void Execute()
	{
		base.Execute();
	}
}
