using System;
using System.Collections;
using UnityEngine;

namespace Branono
{
    /// <summary>
    /// Lets code that is not a MonoBehaviour start coroutines and delayed actions on a persistent
    /// object.
    /// </summary>
    public class CoroutineHelper : MonoBehaviour
    {
        public void Run(IEnumerator routine)
        {
            StartCoroutine(routine);
        }

        /// <summary>
        /// Invokes the action once after delay seconds of scaled game time; a null action just
        /// waits.
        /// </summary>
        public void Run(float delay, Action action)
        {
            StartCoroutine(_Coroutine(delay, action));
        }

        public void Stop(IEnumerator routine)
        {
            StopCoroutine(routine);
        }

        /// <summary>
        /// This builds a new enumerator, so it does not match the one started by Run and stops
        /// nothing.
        /// </summary>
        public void Stop(float delay, Action action)
        {
            StopCoroutine(_Coroutine(delay, action));
        }

        private IEnumerator _Coroutine(float delay, Action action)
        {
            yield return new WaitForSeconds(delay);

            if (action != null)
            {
                action();
            }
        }
    }
}
