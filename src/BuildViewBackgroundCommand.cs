using UnityEngine;
using strange.extensions.command.impl;


/// <summary>
/// Build view background command.
/// </summary>
public class BuildViewBackgroundCommand : BuildViewCommand
{
	// PUBLIC METHODS
	
	
	public override void Execute()
	{
		// Adds nothing to the base build.
		base.Execute();
	}
}
