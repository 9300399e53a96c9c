using UnityEngine;
using strange.extensions.command.impl;


/// <summary>
/// Build view header command.
/// </summary>
public class BuildViewHeaderCommand : BuildViewCommand
{
	// PUBLIC METHODS
	
	
	public override void Execute ()
	{
		// Adds nothing to the base build.
		base.Execute ();
	}
}
