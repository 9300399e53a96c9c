namespace Branono
{
	/// <summary>
	/// Receives the answer of one remote call; Method is the path appended to the remote address.
	/// </summary>
	public interface IHttpServiceDelegate
	{
		string Method { get; }

		void OnSuccessH(object result);

		void OnErrorH(string error);
	}
}
