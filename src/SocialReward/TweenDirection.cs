namespace SocialReward
{
	/// <summary>
	/// Slide of a view entering or leaving; NONE shows or hides it in place.
	/// </summary>
	public enum TweenDirection: int{ NONE, LEFT_TO_RIGHT, RIGHT_TO_LEFT, TOP_TO_BOTTOM, BOTTOM_TO_TOP };
}
