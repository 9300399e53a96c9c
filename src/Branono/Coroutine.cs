using UnityEngine;

namespace Branono
{
	/// <summary>
	/// Component that runs its delegate's routine on the object it is attached to.
	/// </summary>
	public class Coroutine : MonoBehaviour
	{
		public ICoroutineDelegate CoroutineDelegate { get; set; }

		public HttpResponseType Type { get; set; }

		// ---

		/// <summary>
		/// Starts a new routine on each call; CoroutineDelegate must be set first.
		/// </summary>
		public void Execute()
		{
			StartCoroutine(CoroutineDelegate.CoroutineH(CoroutineDelegate.CoroutineParameter, Type));
		}
	}
}
