/// <summary>
/// Pairs a user record with an operation record; Create is a static shorthand for the constructor
/// and stores both references as given, null included.
/// </summary>
public class GameData
{
    public GameData(SocialReward.UserData user, SocialReward.OperationData operation)
    {
        this.User = user;
        this.Operation = operation;
    }
    public SocialReward.UserData User { get; set; }
    public SocialReward.OperationData Operation { get; set; }

    public static GameData Create(SocialReward.UserData user, SocialReward.OperationData operation)
    {
        return new GameData(user, operation);
    }
}
