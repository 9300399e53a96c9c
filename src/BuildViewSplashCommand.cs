/*
 * Shows the splash screen purely through the base command's routing and creation.
 */
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.api;
using Branono;
using SocialReward;

public class BuildViewSplashCommand : BuildViewCommand
{
	public BuildViewSplashCommand() {}
	
	public override void Execute()
	{
		base.Execute();
	}
}
