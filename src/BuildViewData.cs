/*
 * Pairs a tween direction with an untyped payload; BuildViewCommand builds one for each new view
 * and passes it to PreRegister.
 */
using System;
	
public class BuildViewData
{	
	/// <summary>
	/// Defaults are TweenDirection.NONE and a null payload.
	/// </summary>
	public BuildViewData()
	{
		_Init(SocialReward.TweenDirection.NONE, null);
	}
	
	public BuildViewData(SocialReward.TweenDirection direction)
	{
		_Init(direction, null);
	}
	
	public BuildViewData(SocialReward.TweenDirection direction, System.Object data)
	{
		_Init(direction, data);
	}
	
	public SocialReward.TweenDirection Direction
	{
		get;
		set;
	}
	
	public System.Object Data
	{
		get;
		set;
	}
	
	/// <summary>
	/// Shallow copy: the new instance holds the same Data reference as the original.
	/// </summary>
	public BuildViewData Clone()
	{
		return new BuildViewData(Direction, Data);
	}
	
	public static BuildViewData Create()
	{
		return new BuildViewData();
	}
	
	public static BuildViewData Create(SocialReward.TweenDirection direction)
	{
		return new BuildViewData(direction);
	}
	
	public static BuildViewData Create(SocialReward.TweenDirection direction, System.Object data)
	{
		return new BuildViewData(direction, data);
	}
	
	private void _Init(SocialReward.TweenDirection direction, System.Object data)
	{
		Direction = direction;
		Data = data;
	}
}
