// Stand-in for the Unity engine's player loop, Time, Input and Screen. PlayerLoop is a stand-in
// extra (not in Unity): the host (or a test) drives the frames and the application messages
// through it, and it keeps the scene's live GameObjects. Input.SetMouse is the host's way in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private static readonly List<GameObject> s_Objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
        private static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
        private static readonly Dictionary<Type, Messages> s_Messages = new Dictionary<Type, Messages>();

        private sealed class Messages
        {
            public MethodInfo Awake;
            public MethodInfo Start;
            public MethodInfo Update;
            public MethodInfo OnApplicationPause;
            public MethodInfo OnApplicationQuit;
            public MethodInfo OnDestroy;
        }

        /// <summary>
        /// The live (not destroyed) GameObjects, active or not, in creation order.
        /// </summary>
        public static IEnumerable<GameObject> SceneObjects
        {
            get { return s_Objects.ToArray(); }
        }

        /// <summary>
        /// One frame: advances Time by deltaTime, latches Input, calls Start on behaviours that
        /// have not started, Update on active enabled ones, then steps the waiting coroutines.
        /// An exception from a message or a coroutine is logged (Debug.LogException) and the
        /// frame goes on, as in Unity.
        /// </summary>
        public static void RunFrame(float deltaTime)
        {
            Time.Advance(deltaTime);
            Input.BeginFrame();
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (!behaviour.m_Started && behaviour.m_Awoken && behaviour.isActiveAndEnabled)
                {
                    behaviour.m_Started = true;
                    Send(behaviour, GetMessages(behaviour).Start);
                }
            }
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (behaviour.m_Started && behaviour.isActiveAndEnabled)
                {
                    Send(behaviour, GetMessages(behaviour).Update);
                }
            }
            foreach (Coroutine routine in s_Coroutines.ToArray())
            {
                Step(routine);
            }
            s_Coroutines.RemoveAll(routine => routine.m_Done);
        }

        /// <summary>
        /// Sends OnApplicationPause(paused) to the behaviours on active GameObjects.
        /// </summary>
        public static void SendApplicationPause(bool paused)
        {
            SendToActive(messages => messages.OnApplicationPause, new object[] { paused });
        }

        /// <summary>
        /// Sends OnApplicationQuit to the behaviours on active GameObjects, then destroys every
        /// scene object (OnDestroy) and saves PlayerPrefs, as a quitting player does.
        /// </summary>
        public static void SendApplicationQuit()
        {
            SendToActive(messages => messages.OnApplicationQuit, null);
            DestroyAll();
            PlayerPrefs.Save();
        }

        private static void SendToActive(Func<Messages, MethodInfo> message, object[] args)
        {
            foreach (MonoBehaviour behaviour in s_Behaviours.ToArray())
            {
                if (behaviour.m_Awoken && behaviour && behaviour.gameObject.activeInHierarchy)
                {
                    Send(behaviour, message(GetMessages(behaviour)), args);
                }
            }
        }

        /// <summary>
        /// For tests: destroys every scene object (OnDestroy is sent), drops the coroutines and
        /// sets Time and Input back to their start.
        /// </summary>
        public static void Reset()
        {
            DestroyAll();
            s_Coroutines.Clear();
            Time.Reset();
            Input.Reset();
        }

        private static void DestroyAll()
        {
            foreach (GameObject gameObject in s_Objects.ToArray())
            {
                if (gameObject && gameObject.transform.parent == null)
                {
                    Object.Destroy(gameObject);
                }
            }
        }

        internal static void Register(GameObject gameObject)
        {
            s_Objects.Add(gameObject);
        }

        internal static void AddBehaviour(MonoBehaviour behaviour)
        {
            s_Behaviours.Add(behaviour);
            if (behaviour.gameObject.activeInHierarchy)
            {
                Awaken(behaviour);
            }
        }

        private static void Awaken(MonoBehaviour behaviour)
        {
            if (!behaviour.m_Awoken)
            {
                behaviour.m_Awoken = true;
                Send(behaviour, GetMessages(behaviour).Awake);
            }
        }

        /// <summary>
        /// After SetActive or SetParent: wakes the behaviours that became active, stops the
        /// coroutines of those that became inactive.
        /// </summary>
        internal static void OnActivationChanged(GameObject gameObject)
        {
            bool active = gameObject.activeInHierarchy;
            foreach (Component component in gameObject.m_Components.ToArray())
            {
                if (component is MonoBehaviour behaviour && s_Behaviours.Contains(behaviour))
                {
                    if (active)
                    {
                        Awaken(behaviour);
                    }
                    else
                    {
                        StopCoroutines(behaviour);
                    }
                }
            }
            foreach (Transform child in gameObject.transform.m_Children.ToArray())
            {
                OnActivationChanged(child.gameObject);
            }
        }

        internal static void DestroyGameObject(GameObject gameObject)
        {
            foreach (Transform child in gameObject.transform.m_Children.ToArray())
            {
                DestroyGameObject(child.gameObject);
            }
            foreach (Component component in gameObject.m_Components.ToArray())
            {
                if (!(component is Transform))
                {
                    DestroyComponent(component);
                }
            }
            if (gameObject.transform.m_Parent != null)
            {
                gameObject.transform.m_Parent.m_Children.Remove(gameObject.transform);
            }
            gameObject.transform.m_Destroyed = true;
            gameObject.m_Destroyed = true;
            s_Objects.Remove(gameObject);
        }

        internal static void DestroyComponent(Component component)
        {
            component.gameObject.m_Components.Remove(component);
            component.m_Destroyed = true;
            if (component is MonoBehaviour behaviour)
            {
                StopCoroutines(behaviour);
                s_Behaviours.Remove(behaviour);
                if (behaviour.m_Awoken)
                {
                    Send(behaviour, GetMessages(behaviour).OnDestroy);
                }
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("StartCoroutine: routine is null");
            }
            var coroutine = new Coroutine(owner, routine);
            s_Coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine routine in s_Coroutines)
            {
                if (routine.m_Owner == owner)
                {
                    routine.m_Done = true;
                }
            }
        }

        // Runs the routine on to its next yield if what it waits for is over.
        private static void Step(Coroutine routine)
        {
            while (!routine.m_Done)
            {
                if (!routine.m_Owner || !routine.m_Owner.gameObject.activeInHierarchy)
                {
                    routine.m_Done = true;
                    return;
                }
                if (Time.frameCount < routine.m_ResumeFrame || Time.m_Time < routine.m_ResumeTime
                    || (routine.m_WaitFor != null && !routine.m_WaitFor.m_Done))
                {
                    return;
                }
                routine.m_WaitFor = null;
                bool more;
                try
                {
                    more = routine.m_Routine.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    more = false;
                }
                if (!more)
                {
                    routine.m_Done = true;
                    ResumeWaiters(routine);
                    return;
                }
                object yielded = routine.m_Routine.Current;
                routine.m_ResumeFrame = Time.frameCount + 1;
                routine.m_ResumeTime = 0;
                if (yielded is WaitForSeconds wait)
                {
                    routine.m_ResumeTime = Time.m_Time + wait.m_Seconds;
                }
                else if (yielded is Coroutine other)
                {
                    routine.m_ResumeFrame = 0;
                    routine.m_WaitFor = other;
                }
                else if (yielded is IEnumerator nested)
                {
                    routine.m_ResumeFrame = 0;
                    routine.m_WaitFor = StartCoroutine(routine.m_Owner, nested);
                }
            }
        }

        // A coroutine that waited for the one just ended goes on at once.
        private static void ResumeWaiters(Coroutine ended)
        {
            foreach (Coroutine routine in s_Coroutines.ToArray())
            {
                if (routine.m_WaitFor == ended)
                {
                    Step(routine);
                }
            }
        }

        private static Messages GetMessages(MonoBehaviour behaviour)
        {
            Type type = behaviour.GetType();
            if (!s_Messages.TryGetValue(type, out Messages messages))
            {
                messages = new Messages
                {
                    Awake = FindMessage(type, "Awake"),
                    Start = FindMessage(type, "Start"),
                    Update = FindMessage(type, "Update"),
                    OnApplicationPause = FindMessage(type, "OnApplicationPause", typeof(bool)),
                    OnApplicationQuit = FindMessage(type, "OnApplicationQuit"),
                    OnDestroy = FindMessage(type, "OnDestroy"),
                };
                s_Messages[type] = messages;
            }
            return messages;
        }

        // The most derived declaration, public or not.
        private static MethodInfo FindMessage(Type type, string name, params Type[] parameters)
        {
            for (; type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
                if (method != null)
                {
                    return method;
                }
            }
            return null;
        }

        private static void Send(MonoBehaviour behaviour, MethodInfo message, object[] args = null)
        {
            if (message == null)
            {
                return;
            }
            try
            {
                message.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }
    }

    public static class Time
    {
        internal static double m_Time;

        public static float time
        {
            get { return (float)m_Time; }
        }

        public static float deltaTime { get; private set; }

        public static int frameCount { get; private set; }

        internal static void Advance(float delta)
        {
            frameCount++;
            deltaTime = delta;
            m_Time += delta;
        }

        internal static void Reset()
        {
            m_Time = 0;
            deltaTime = 0;
            frameCount = 0;
        }
    }

    /// <summary>
    /// The mouse (left button, index 0): the host sets it with SetMouse before a frame; the frame
    /// latches it, so GetMouseButtonDown/Up are true in the one frame where the button changed.
    /// </summary>
    public static class Input
    {
        private static Vector3 s_PendingPosition;
        private static bool s_PendingDown;
        private static bool s_Down;
        private static bool s_WasDown;

        public static Vector3 mousePosition { get; private set; }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_Down && !s_WasDown;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && !s_Down && s_WasDown;
        }

        /// <summary>
        /// Stand-in extra: the pointer's screen position (pixels, origin bottom left) and whether
        /// the button is held, taken by the next frame.
        /// </summary>
        public static void SetMouse(Vector3 screenPos, bool buttonDown)
        {
            s_PendingPosition = screenPos;
            s_PendingDown = buttonDown;
        }

        internal static void BeginFrame()
        {
            s_WasDown = s_Down;
            s_Down = s_PendingDown;
            mousePosition = s_PendingPosition;
        }

        internal static void Reset()
        {
            s_PendingPosition = Vector3.zero;
            s_PendingDown = false;
            s_Down = false;
            s_WasDown = false;
            mousePosition = Vector3.zero;
        }
    }

    /// <summary>
    /// A portrait phone screen of 1080 x 1920 pixels.
    /// </summary>
    public static class Screen
    {
        public static int width
        {
            get { return 1080; }
        }

        public static int height
        {
            get { return 1920; }
        }
    }
}
