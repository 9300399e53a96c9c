/*
 * Runs coroutines on this MonoBehaviour and schedules actions to fire after a delay in seconds.
 * Delayed runs are tracked in a dictionary keyed by the (delay, action) pair so Stop can find and
 * halt a routine before it fires; the routine removes its own entry once the wait ends.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Branono
{
    public class CoroutineHelper : MonoBehaviour
    {
        /// <summary>
        /// Keys compare both delay and delegate, so scheduling the same pair twice overwrites the
        /// first entry and only the latest routine can then be stopped by pair.
        /// </summary>
        private Dictionary<KeyValuePair<float, Action>, IEnumerator> _Delayed = new Dictionary<KeyValuePair<float, Action>, IEnumerator>();

        public void Run(IEnumerator routine)
        {
            StartCoroutine(routine);
        }

        public void Run(float delay, Action action)
        {
            IEnumerator routine = _Coroutine(delay, action);
            _Delayed[new KeyValuePair<float, Action>(delay, action)] = routine;
            StartCoroutine(routine);
        }

        public void Stop(IEnumerator routine)
        {
            StopCoroutine(routine);
        }

        /// <summary>
        /// Stops the delayed action that Run started with the same delay and action.
        /// </summary>
        public void Stop(float delay, Action action)
        {
            IEnumerator routine;
            if (_Delayed.TryGetValue(new KeyValuePair<float, Action>(delay, action), out routine))
            {
                // The entry stays in the dictionary, because removal happens only in _Coroutine
                // after the wait.
                StopCoroutine(routine);
            }
        }

        private IEnumerator _Coroutine(float delay, Action action)
        {
            yield return new WaitForSeconds(delay);
            _Delayed.Remove(new KeyValuePair<float, Action>(delay, action));

            if (action != null)
            {
                action();
            }
        }
    }
}
