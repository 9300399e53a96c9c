using System.Collections;

namespace Branono
{
	/// <summary>
	/// Supplies the routine a Coroutine component runs, and the parameter passed to it.
	/// </summary>
	public interface ICoroutineDelegate
	{
		object CoroutineParameter { get; }

		IEnumerator CoroutineH(object o = null, HttpResponseType type = HttpResponseType.TEXT);
	}
}
