using UnityEngine;
using strange.extensions.command.impl;
using SocialReward;


/// <summary>
/// Build view footer command.
/// </summary>
public class BuildViewFooterCommand : BuildViewCommand
{
	[Inject]
	public UserModel ModelUser { get; set; }
	
	
	// PUBLIC METHODS
	
	
	public override void Execute ()
	{
		base.Execute ();
		
		// Builds at once from the current user; a null user is passed through unchanged.
		this.Build (FooterViewData.Create (ModelUser.User), false);
	}
}
