/*
 * Hides a view built by BuildViewCommand. It maps the payload's prefab name to a layer under Main,
 * finds the child with that name, and calls Hide with the requested direction and auto-destruct
 * flag.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using SocialReward;

public class RemoveViewCommand : EventCommand
{
	public RemoveViewCommand() {}
	
	[Inject (ContextKeys.CONTEXT_VIEW)] public GameObject ContextView
	{
		get;
		set;
	}

	public override void Execute()
	{
		// Every exit path below calls Release, so the retain is balanced whether or not a view is
		// found.
		Retain();
		
		RemoveViewData data = evt.data as RemoveViewData;
		
		// A payload that is not RemoveViewData, or one that has no name, ends the command with
		// nothing hidden.
		if(data == null || String.IsNullOrEmpty(data.PrefabName))
		{
			Release();
			return;
		}
		
		RectTransform layer = null;
		
		// Maps a prefab name to its layer; must match _GetLayerByEventType in BuildViewCommand.
		if(data.PrefabName == "PFProtect")					layer = ContextView.GetComponent<Main>().Protect;
		else if(data.PrefabName == "PFBackground")			layer = ContextView.GetComponent<Main>().Background;
		
		else if(data.PrefabName == "PFFooter")              layer = ContextView.GetComponent<Main>().Hud;
		else if(data.PrefabName == "PFHeader")            	layer = ContextView.GetComponent<Main>().Hud;
		
		else if(data.PrefabName == "PFBadges")            	layer = ContextView.GetComponent<Main>().Screen;
		else if(data.PrefabName == "PFBadgeDetails")      	layer = ContextView.GetComponent<Main>().Screen;
		else if(data.PrefabName == "PFMap")             	layer = ContextView.GetComponent<Main>().Screen;
		else if(data.PrefabName == "PFOperation")        	layer = ContextView.GetComponent<Main>().Screen;
		else if(data.PrefabName == "PFProfil")             	layer = ContextView.GetComponent<Main>().Screen;
		else if(data.PrefabName == "PFRanking")        		layer = ContextView.GetComponent<Main>().Screen;
		else if(data.PrefabName == "PFRule")        		layer = ContextView.GetComponent<Main>().Screen;
		else if(data.PrefabName == "PFSplash")      		layer = ContextView.GetComponent<Main>().Screen;
		
		else 
		{
			// An unknown name leaves layer null, so the lookup below finds nothing and no view is
			// hidden.
			Debug.LogError(GetType().ToString() + ".Execute -> View not found.");
		}
		
		// This lookup relies on _Create naming each instance after its prefab; a view whose name
		// was changed would not be found.
		Transform viewTransform = layer != null ? layer.FindChild(data.PrefabName) : null;
		BasicView view = viewTransform != null ?  viewTransform.GetComponent<BasicView>() : null;
		
		if(view != null)
		{
			view.Hide(data.Direction, data.AutoDestruct);
		}

		Release();
	}
}
