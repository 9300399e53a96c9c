/*
 * Pairs the current user with the operations list; BuildViewMapCommand caches one instance and
 * refreshes its User when reusing it.
 */
using SocialReward;

public class MapData
{
	public MapData(UserData user, SocialReward.OperationData[] operations)
	{
		User = user;
		Operations = operations;
	}
	
	public UserData User
	{
		get;
		set;
	}
	
	public SocialReward.OperationData[] Operations
	{
		get;
		set;
	}
	
	public static MapData Create(UserData user, SocialReward.OperationData[] operations)
	{
		return new MapData(user, operations);
	}
}
