/*
 * Describes a view to remove: its prefab name, the exit tween direction, and an auto-destruct flag
 * that RemoveViewCommand passes to Hide.
 */
using System;
using UnityEngine;
using SocialReward;

public class RemoveViewData
{
	/// <summary>
	/// The shorter forms default to TweenDirection.NONE and AutoDestruct true.
	/// </summary>
	public RemoveViewData(string prefabName)
	{
		_Init(prefabName, TweenDirection.NONE, true);
	}
	
	public RemoveViewData(string prefabName, TweenDirection direction)
	{
		_Init(prefabName, direction, true);
	}
	
	public RemoveViewData(string prefabName, TweenDirection direction, bool autoDestruct)
	{
		_Init(prefabName, direction, autoDestruct);
	}
	
	/// <summary>
	/// Must equal the instance name given in BuildViewCommand._Create, such as "PFMap", or the view
	/// will not be found.
	/// </summary>
	public String PrefabName
	{
		get;
		set;
	}
	
	public TweenDirection Direction
	{
		get;
		set;
	}
	
	public Boolean AutoDestruct
	{
		get;
		set;
	}
	
	/// <summary>
	/// Copies all three values into a new instance.
	/// </summary>
	public RemoveViewData Clone()
	{
		return new RemoveViewData(PrefabName, Direction, AutoDestruct);
	}
	
	public static RemoveViewData Create(String prefabName)
	{
		return new RemoveViewData(prefabName);
	}
	
	public static RemoveViewData Create(String prefabName, TweenDirection direction)
	{
		return new RemoveViewData(prefabName, direction);
	}
	
	public static RemoveViewData Create(String prefabName, TweenDirection direction, bool autoDestruct)
	{
		return new RemoveViewData(prefabName, direction, autoDestruct);
	}
	
	private void _Init(string prefabName, TweenDirection direction, bool autoDestruct)
	{
		PrefabName = prefabName;
		Direction = direction;
		AutoDestruct = autoDestruct;
	}
}
