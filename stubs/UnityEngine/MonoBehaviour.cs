// Stand-in for the Unity engine's MonoBehaviour and coroutines: StartCoroutine,
// Coroutine, YieldInstruction, WaitForSeconds and CustomYieldInstruction. PlayerLoop sends the
// messages (Awake, Start, Update, OnApplicationPause, OnApplicationQuit, OnDestroy) and steps the
// coroutines each frame.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_Awoken;
        internal bool m_Started;

        /// <summary>
        /// Runs the routine now up to its first yield, then once per frame after Update while it
        /// waits: null (next frame), WaitForSeconds, a nested IEnumerator or a Coroutine (until it
        /// ends), a CustomYieldInstruction (while keepWaiting). It stops with the GameObject's
        /// deactivation or destruction. Null when the GameObject is inactive, as in Unity.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return PlayerLoop.StartCoroutine(this, routine);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_Owner;
        internal readonly IEnumerator m_Routine;
        internal bool m_Done;
        internal int m_ResumeFrame;
        internal double m_ResumeTime;
        internal Coroutine m_WaitFor;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            m_Routine = routine;
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;

        public WaitForSeconds(float seconds)
        {
            m_Seconds = seconds;
        }
    }

    /// <summary>
    /// A yield instruction that holds the coroutine while keepWaiting is true (checked each frame).
    /// </summary>
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }

        public object Current
        {
            get { return null; }
        }

        public bool MoveNext()
        {
            return keepWaiting;
        }

        public void Reset()
        {
        }
    }
}
