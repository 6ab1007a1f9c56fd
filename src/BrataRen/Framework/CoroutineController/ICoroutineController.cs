/*
 * Starts and stops Unity coroutines; Start returns the Coroutine handle that Stop needs.
 */
using System.Collections;
using UnityEngine;

namespace BrataRen.Framework.CoroutineController
{
    public interface ICoroutineController
    {
        Coroutine Start(IEnumerator enumerator);

        void Stop(Coroutine coroutine);
    }
}
