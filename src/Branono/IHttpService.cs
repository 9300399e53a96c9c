using UnityEngine;

namespace Branono
{
	/// <summary>
	/// Sends requests from a GameObject; Go must be set before the first Send.
	/// </summary>
	public interface IHttpService
	{
		GameObject Go { get; set; }

		void Send(IHttpRequest request, IHttpServiceDelegate serviceDelegate = null);
	}
}
