/*
 * Base command that turns a BuildViewEvent into an on-screen view. Execute maps the event type to
 * a prefab name, a layer under Main and a direction index. It records screen events in a static
 * history, picks a slide direction by comparing indices, and instantiates the prefab. Subclasses
 * call base.Execute first, then fetch or assemble data and hand it to Build. BACK reuses the
 * shared history: it redispatches the previous screen's event with a static flag set, so the
 * following Execute pops an entry instead of pushing one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.context.api;
using strange.extensions.context.impl;
using Branono;
using SocialReward;

public class BuildViewCommand : EventCommand
{
	/// <summary>
	/// Payload of the triggering event; it is handed to the new view through BuildViewData and read
	/// by subclasses.
	/// </summary>
	public object Data
	{
		get;
		set;
	}
	
	[Inject (ContextKeys.CONTEXT_VIEW)] public GameObject ContextView
	{
		get;
		set;
	}
	
	private IBasicView _BasicView;
	
	private RectTransform _Layer;
	private string _PrefabName;
	private bool _AutoCreate;
	private TweenDirection _Direction;
	
	public BuildViewCommand() {}
	
	/// <summary>
	/// These are static, so every command instance shares the same navigation history and back
	/// flag.
	/// </summary>
	private static List<IEvent> _Events = new List<IEvent>();
	private static bool _IsBack = false;

	/// <summary>
	/// Nulls the three static caches so those commands start without cached data next time;
	/// BuildViewMapCommand, for example, then requests user and operations again.
	/// </summary>
	public static void ClearCache()
	{
		BuildViewBadgesCommand.CACHE_DATA = null;
		BuildViewMapCommand.CACHE_DATA = null;
		BuildViewProfilCommand.CACHE_DATA = null;
	}

	public override void Execute()
	{
		Logger.Log(GetType().ToString() + ".Execute()");
		
		BuildViewEvent eventType = (BuildViewEvent)evt.type;
		
		if(eventType == BuildViewEvent.BACK)
		{
			_Back();
			return;
		}

		Data = evt.data;
		
		_PrefabName = _GetPrefabNameByEventType(eventType);
		_AutoCreate = _GetAutoCreateByEventType(eventType);
		_Layer = _GetLayerByEventType(eventType);
		
		// An unknown event type yields an empty prefab name and a null layer, so it stops here.
		if(String.IsNullOrEmpty(_PrefabName) || _Layer == null)
		{
			Logger.LogError(GetType().ToString() + ".Execute() -> Error");
			return;
		}
		
		int currentIndex = _GetDirectionIndexByEventType(eventType);
		// The previous index is read before the history changes; with an empty history the splash
		// screen's index is used as the origin.
		int previousIndex = _Events.Count > 0 ? _GetDirectionIndexByEventType((BuildViewEvent)_Events[_Events.Count-1].type) : SplashView.DIRECTION_INDEX;
		
		// Example: with history [MAP, BADGES], BACK redispatches MAP with the flag set. Here the
		// previous index is the badges one, and removing the last entry leaves [MAP] instead of
		// pushing MAP again.
		if(_IsBack)
		{
			_Events.RemoveAt(_Events.Count-1);
			_IsBack = false;
		}
		else if(eventType != BuildViewEvent.BACKGROUND &&
				eventType != BuildViewEvent.HEADER &&
				eventType != BuildViewEvent.FOOTER &&
				eventType != BuildViewEvent.OPERATION &&
				eventType != BuildViewEvent.PROTECT && 
				eventType != BuildViewEvent.SPLASH)
		{
			// MAP starts a fresh history, so BACK cannot go further back than the map.
			if(eventType == BuildViewEvent.MAP)
			{
				_Events.Clear();
			}
			
			_Events.Add(new TmEvent(evt.type, evt.target, evt.data));
		}
		
		// Header and footer always slide vertically. Other screens slide left to right when their
		// index is lower than the previous one and right to left when it is higher: previous 3 and
		// current 1 gives LEFT_TO_RIGHT. Equal indices or -1 give NONE.
		if(eventType == BuildViewEvent.HEADER)
		{
			_Direction = TweenDirection.TOP_TO_BOTTOM;
		}
		else if(eventType == BuildViewEvent.FOOTER)
		{
			_Direction = TweenDirection.BOTTOM_TO_TOP;
		}
		else if(currentIndex == -1)
		{
			_Direction = TweenDirection.NONE;
		}
		else if(currentIndex < previousIndex)
		{
			_Direction = TweenDirection.LEFT_TO_RIGHT;
		}
		else if(currentIndex > previousIndex)
		{
			_Direction = TweenDirection.RIGHT_TO_LEFT;
		}
		else
		{
			_Direction = TweenDirection.NONE;
		}
		
		if(_AutoCreate)
		{
			_Create();
		}
	}
	
	/// <summary>
	/// If _Create bailed out because a child with this name already existed, _BasicView stays null
	/// and the data is not delivered.
	/// </summary>
	public void Build(object data, bool cache = false)
	{
		if(_BasicView == null && !_AutoCreate)
		{
			_Create();
		}
		
		if(_BasicView != null)
		{
			_BasicView.Build(data, cache);
		}
	}
	
	private void _Back()
	{
		// Needs at least two entries, since the last one is the current screen and the one before
		// it is the target; with one or none, BACK does nothing.
		int eventCount = _Events.Count;
		
		if(eventCount > 1)
		{
			_IsBack = true;
			IEvent e = _Events[eventCount-2];
			dispatcher.Dispatch(e.type, e.data);
		}
	}
	
	private void _Create()
	{
		if(_Layer == null || String.IsNullOrEmpty(_PrefabName))
		{
			return;
		}
		else if(_Layer.FindChild(_PrefabName) != null)
		{
			return;
		}
		
		GameObject o = Resources.Load("Prefabs/View/" + _PrefabName) as GameObject;
		RectTransform oRect = o.GetComponent<RectTransform>();

		GameObject g = MonoBehaviour.Instantiate(o);
		RectTransform rect = g.GetComponent<RectTransform>();
		
		// Naming the instance after its prefab is what lets the guard above and RemoveViewCommand
		// find it with FindChild.
		rect.name = _PrefabName;
		rect.SetParent(_Layer);
		
		// SetParent keeps world position by default, so the prefab's own layout values are copied
		// back onto the instance.
		rect.anchoredPosition3D = oRect.anchoredPosition3D;
		rect.localScale = oRect.localScale;
		rect.localRotation = oRect.localRotation;
		rect.sizeDelta = oRect.sizeDelta;

		BasicView view = g.GetComponent<BasicView>();
		view.PrefabName = _PrefabName;
		view.PreRegister(BuildViewData.Create(_Direction, Data));
		view.enabled = true;
		
		_BasicView = view;
	}
	
	private RectTransform _GetLayerByEventType(BuildViewEvent eventType)
	{
		// Protect and background get their own layers, header and footer share Hud, and every
		// other screen goes to Screen; unmatched types return null.
		switch(eventType)
		{
			case BuildViewEvent.PROTECT:        		return ContextView.GetComponent<Main>().Protect;
			case BuildViewEvent.BACKGROUND:        		return ContextView.GetComponent<Main>().Background;
			
			case BuildViewEvent.BADGE_DETAILS:			return ContextView.GetComponent<Main>().Screen;
			case BuildViewEvent.BADGES:            		return ContextView.GetComponent<Main>().Screen;
			case BuildViewEvent.MAP:               		return ContextView.GetComponent<Main>().Screen;
			case BuildViewEvent.OPERATION:      		return ContextView.GetComponent<Main>().Screen;
			case BuildViewEvent.PROFIL:                 return ContextView.GetComponent<Main>().Screen;
			case BuildViewEvent.RANKING:           		return ContextView.GetComponent<Main>().Screen;
			case BuildViewEvent.RULE:		           	return ContextView.GetComponent<Main>().Screen;
			case BuildViewEvent.SPLASH:           		return ContextView.GetComponent<Main>().Screen;
			
			case BuildViewEvent.HEADER:          		return ContextView.GetComponent<Main>().Hud;
			case BuildViewEvent.FOOTER:             	return ContextView.GetComponent<Main>().Hud;
		}

		return null;
	}
	
	private String _GetPrefabNameByEventType(BuildViewEvent eventType)
	{
		switch(eventType)
		{
			case BuildViewEvent.PROTECT:			return "PFProtect";
			case BuildViewEvent.BACKGROUND:			return "PFBackground";
			
			case BuildViewEvent.BADGES:            	return "PFBadges";
			case BuildViewEvent.BADGE_DETAILS:      return "PFBadgeDetails";
			case BuildViewEvent.FOOTER:            	return "PFFooter";
			case BuildViewEvent.HEADER:            	return "PFHeader";
			case BuildViewEvent.MAP:               	return "PFMap";
			case BuildViewEvent.OPERATION:        	return "PFOperation";
			case BuildViewEvent.PROFIL:             return "PFProfil";
			case BuildViewEvent.RANKING:       		return "PFRanking";
			case BuildViewEvent.RULE:		       	return "PFRule";
			case BuildViewEvent.SPLASH:            	return "PFSplash";
		}
		
		return String.Empty;
	}
	
	private Boolean _GetAutoCreateByEventType(BuildViewEvent eventType)
	{
		// Every case and the fallback return true, so Execute always creates the view and Build
		// never needs to.
		switch(eventType)
		{
			case BuildViewEvent.PROTECT:			return true;
			case BuildViewEvent.BACKGROUND:        	return true;
			
			case BuildViewEvent.BADGES:           	return true;
			case BuildViewEvent.BADGE_DETAILS:      return true;
			case BuildViewEvent.FOOTER:            	return true;
			case BuildViewEvent.HEADER:            	return true;
			case BuildViewEvent.MAP:               	return true;
			case BuildViewEvent.OPERATION:      	return true;
			case BuildViewEvent.PROFIL:            	return true;
			case BuildViewEvent.RANKING:        	return true;
			case BuildViewEvent.RULE:		       	return true;
			case BuildViewEvent.SPLASH:            	return true;
		}
		
		return true;
	}
	
	private int _GetDirectionIndexByEventType(BuildViewEvent eventType)
	{
		switch(eventType)
		{
			case BuildViewEvent.PROTECT:			return ProtectView.DIRECTION_INDEX;
			case BuildViewEvent.BACKGROUND:        	return BackgroundView.DIRECTION_INDEX;
			
			case BuildViewEvent.BADGES:           	return BadgesView.DIRECTION_INDEX;
			case BuildViewEvent.BADGE_DETAILS:      return BadgeDetailsView.DIRECTION_INDEX;
			case BuildViewEvent.FOOTER:            	return FooterView.DIRECTION_INDEX;
			case BuildViewEvent.HEADER:            	return HeaderView.DIRECTION_INDEX;
			case BuildViewEvent.MAP:               	return MapView.DIRECTION_INDEX;
			case BuildViewEvent.OPERATION:       	return OperationView.DIRECTION_INDEX;
			case BuildViewEvent.PROFIL:            	return ProfilView.DIRECTION_INDEX;
			case BuildViewEvent.RANKING:        	return RankingView.DIRECTION_INDEX;
			case BuildViewEvent.RULE:		       	return RuleView.DIRECTION_INDEX;
			case BuildViewEvent.SPLASH:            	return SplashView.DIRECTION_INDEX;
		}
		
		return -1;
	}
}
