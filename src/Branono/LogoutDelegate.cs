namespace Branono
{
	/// <summary>
	/// Called once the Facebook session is closed.
	/// </summary>
	public delegate void LogoutDelegate();
}
