/*
 * A MonoBehaviour that survives scene loads, runs coroutines for static code such as HTTPAdapter,
 * and forwards Unity pause and quit messages to registered callbacks. Configurate sets the mode
 * that gates debug logging and returns this for chaining. The callbacks live in fields and are
 * null-checked, so messages arriving before AddListeners or after RemoveListeners are ignored.
 */
using System;
using System.Collections;
using UnityEngine;

namespace BrataRen.Framework.GGAnalytics.SDK
{
    public class SceneAdapter : MonoBehaviour
    {
        private Mode m_mode;
        private Action<bool> m_onPause;
        private Action m_onApplicationQuit;

        public SceneAdapter Configurate(Mode mode)
        {
            m_mode = mode;
            return this;
        }

        public void AddListeners(Action<bool> onPause, Action onApplicationQuit)
        {
            if (m_mode == Mode.DEBUG) { Debug.Log("[GA, SceneAdapter] Added listeners."); }
            m_onPause = onPause;
            m_onApplicationQuit = onApplicationQuit;
        }

        public void RemoveListeners()
        {
            if (m_mode == Mode.DEBUG) { Debug.Log("[GA, SceneAdapter] Removing listeners."); }
            m_onPause = null;
            m_onApplicationQuit = null;
        }

        public Coroutine AttachCoroutine(IEnumerator enumerator)
        {
            // The coroutine belongs to this component's GameObject, which is kept alive across
            // scene changes.
            return StartCoroutine(enumerator);
        }

        private void Awake()
        {
            // Without this, loading a new scene would destroy the object and stop any in-flight
            // request coroutines.
            DontDestroyOnLoad(this.gameObject);
        }

        private void OnApplicationPause(bool pauseState)
        {
            if (m_mode == Mode.DEBUG) { Debug.Log("[GA, SceneAdapter] Pause Received: " + pauseState); }
            if (m_onPause != null)
            {
                m_onPause(pauseState);
            }
        }

        private void OnApplicationQuit()
        {
            if (m_mode == Mode.DEBUG) { Debug.Log("[GA, SceneAdapter] Quit Received."); }
            if (m_onApplicationQuit != null)
            {
                m_onApplicationQuit();
            }
        }
    }
}
