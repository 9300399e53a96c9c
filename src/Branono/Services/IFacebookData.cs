namespace Branono.Services
{
	/// <summary>
	/// Marker for the request data handed to a Facebook adapter.
	/// </summary>
	public interface IFacebookData
	{
	}
}
