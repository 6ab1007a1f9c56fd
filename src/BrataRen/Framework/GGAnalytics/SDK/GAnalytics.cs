/*
 * Drives the analytics lifecycle for one configuration. The constructor creates a scene object
 * whose adapter forwards pause and quit callbacks, builds a buffer and opens a session. It then
 * sends an install event if the stored flag is absent, followed by a login event. Tracking methods
 * copy the caller's parameters, build events through EventFactory with the current session and
 * config, and hand them to the buffer; attribution goes through HTTPAdapter instead. Pausing ends
 * the session and resuming opens a new one, while quitting ends the session, writes storage, and
 * tears down the buffer and adapter.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using Lib = BrataRen.Framework.Services.Analytics.Lib;

namespace BrataRen.Framework.GGAnalytics.SDK
{
    public class GAnalytics
    {
        /// <summary>
        /// Static, so it loads on first use of the class and every instance shares one file;
        /// FILENAME is a constant, so using it above its declaration is valid.
        /// </summary>
        readonly static Lib.File.DictionaryFile m_storage = new Lib.File.DictionaryFile(FILENAME);

        private const string FILENAME = "gram_analytics_store";
        private const string BUFFER_FILENAME = "gram_analytics_buffer";
        private const string IS_INSTALL_SENT = "installSent";

        private SceneAdapter m_adapter;
        private GameObject m_object;
        private IBuffer m_buffer;
        private Mode m_mode;
        private Session m_session;
        private GAConfig m_config;

        private bool m_isPaused;
        /// <summary>
        /// -1 means no session has been killed yet; KillSession stores the ending session's index
        /// here for IsANewSession.
        /// </summary>
        private long m_lastIndex = -1;
        public GAConfig config
        {
            get
            {
                return m_config;
            }
        }

        /// <summary>
        /// Order matters: the adapter must exist before InitBuffer hands it to the buffer, and the
        /// session must exist before install and login events read it.
        /// </summary>
        public GAnalytics(GAConfig config)
        {
            m_mode = config.Mode;
            m_config = config;

            if (m_mode == Mode.DEBUG)
            {
                UnityEngine.Debug.Log("[GA] Initializing Gram Analytics with Debug.");
            }

            InitAdapter();
            InitBuffer();
            InitSession();

            // On a first run the install event reaches the buffer before the login event.
            if (!HasSentInstallBefore())
            {
                TrackInstall();
            }

            TrackLogin();
        }

        public void TrackEvent(string i_eventType, Dictionary<string, string> i_parameters)
        {
            if (m_mode == Mode.DEBUG)
            {
                UnityEngine.Debug.Log("[GA] Tracking Event.");
            }
            // Copying keeps EventFactory's payload additions out of the caller's dictionary;
            // duplicate keys cannot arise because the source is itself a dictionary.
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            if (null != i_parameters)
            {
                foreach (KeyValuePair<string, string> pair in i_parameters)
                {
                    parameters.Add(pair.Key, pair.Value);
                }
            }
            SendEvent(GetEvent(EventType.EVENT, parameters, i_eventType, 0));
        }

        public void TrackRevenue(int i_amount, Dictionary<string, string> i_parameters)
        {
            if (m_mode == Mode.DEBUG)
            {
                UnityEngine.Debug.Log("[GA] Tracking Revenue.");
            }
            SendEvent(createRevenueEvent(EventType.REVENUE, i_amount, i_parameters));
        }

        /// <summary>
        /// Builds the event without sending it; delivering it is left to the caller.
        /// </summary>
        public Event CreateServerRevenueEvent(int i_amount, Dictionary<string, string> i_parameters)
        {
            if (m_mode == Mode.DEBUG)
            {
                UnityEngine.Debug.Log("[GA] Creating Server Revenue Event.");
            }
            return createRevenueEvent(EventType.SERVER_REVENUE, i_amount, i_parameters);
        }

        private Event createRevenueEvent(EventType i_eventType, int i_amount, Dictionary<string, string> i_parameters)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            if (null != i_parameters)
            {
                foreach (KeyValuePair<string, string> pair in i_parameters)
                {
                    parameters.Add(pair.Key, pair.Value);
                }
            }
            // eventName is null because GetEventDetails reads it only for EVENT.
            return GetEvent(i_eventType, parameters, null, i_amount);
        }

        public void TrackAttribution(string i_attributionId, string i_idfa, string i_userId)
        {
            if (m_mode == Mode.DEBUG)
            {
                UnityEngine.Debug.Log("[GA] Tracking Attribution.");
            }
            Event attributionEvent = GetEvent(EventType.EVENT, new Dictionary<string, string>()
            {
                { "adid", i_attributionId },
                { "idfa", i_idfa },
                { "platform", m_config.OS }
            }, "id_mapping", 0);

            // Sent straight through HTTPAdapter rather than queued in the buffer; both callbacks
            // only log, and only in debug mode.
            SendAttribution(attributionEvent);
        }


        private void TrackInstall()
        {
            if (m_mode == Mode.DEBUG)
            {
                UnityEngine.Debug.Log("[GA] Tracking install.");
            }
            SendEvent(GetEvent(EventType.INSTALL, null, null, 0));
            // Set and flushed as soon as the event is handed to the buffer, not when delivery is
            // confirmed, so a crash before quit still leaves the flag stored.
            m_storage.SetBool(IS_INSTALL_SENT, true, true);
        }

        private void TrackLogin()
        {
            if (m_mode == Mode.DEBUG)
            {
                UnityEngine.Debug.Log("[GA] Tracking login.");
            }
            SendEvent(GetEvent(EventType.LOGIN, null, null, 0));
        }


        private void SendEvent(Event anEvent)
        {
            // Logs every event regardless of mode, unlike the debug-only messages.
            UnityEngine.Debug.Log("Sending event: " + JsonConvert.SerializeObject(anEvent));
            m_buffer.Send(anEvent);
        }

        private void SendAttribution(Event i_attributionEvent)
        {
            UnityEngine.Debug.Log("Sending attribution: " + JsonConvert.SerializeObject(i_attributionEvent)); 
            HTTPAdapter.SendAttribution(m_adapter, m_config, i_attributionEvent, () => { if (m_mode == Mode.DEBUG) UnityEngine.Debug.Log("[GA] Attribution sending results in success."); }, () => { if (m_mode == Mode.DEBUG) UnityEngine.Debug.Log("[GA] Attribution sending results in fail."); });
        }

        private Event GetEvent(EventType i_type, Dictionary<string, string> i_payload, string i_eventName, int i_amount)
        {
            return EventFactory.CreateEvent(m_session, i_type, i_payload, i_eventName, i_amount, m_config);
        }

        private bool HasSentInstallBefore()
        {
            return m_storage.HasKey(IS_INSTALL_SENT);
        }

        private void OnApplicationPause(bool pauseState)
        {
            // Repeated callbacks with the same state are ignored, so only a real change of pause
            // state ends or opens a session.
            if (pauseState == m_isPaused)
            {
                return;
            }

            if (pauseState)
            {
                KillSession();
            }
            else
            {
                InitSession();
            }

            m_isPaused = pauseState;
        }

        private bool IsANewSession()
        {
            // True only after a session was killed and the new one got a different index. A resume
            // inside Session's adjacency window reuses the index and sends no login; for example,
            // index 3 killed and resumed after the threshold gives index 4, so a login is tracked.
            return m_lastIndex != m_session.GetIndex() && m_lastIndex != -1;
        }

        private void OnApplicationQuit()
        {
            Terminate();
        }
        
        /// <summary>
        /// KillSession already writes storage; the second write still runs when no session was
        /// open, and the adapter's listeners are removed last.
        /// </summary>
        private void Terminate()
        {
            KillSession();

            m_storage.Write();

            m_buffer.DestroyBuffer();

            DestroyAdapter();
        }

        private void InitSession()
        {
            // Ending the old session first stores its end time and index before the new Session
            // reads them.
            if (m_session != null)
            {
                KillSession();
            }

            m_session = new Session(m_storage);
            UnityEngine.Debug.Log("<color=yellow>[GA] Creating session.</color>");

            // In the constructor m_lastIndex is still -1, so this never fires there; the
            // constructor sends its own login.
            if (IsANewSession())
            {
                UnityEngine.Debug.Log("<color=yellow>[GA] Session is a new session, tracking new login.</color>");
                TrackLogin();
            }
        }

        private void KillSession()
        {
            if (m_session != null)
            {
                // Recorded before EndSession so IsANewSession can compare it with the next
                // session's index.
                m_lastIndex = m_session.GetIndex();
                m_session.EndSession();
                m_storage.Write();
                m_session = null;
            }
        }

        private void InitBuffer()
        {
            if (m_buffer != null)
            {
                KillBuffer();
            }

            // Both async variants use BufferAsync; every other buffer type gets BufferSync.
            if(config.bufferType == BufferType.ASYNC || config.bufferType == BufferType.ASYNC_PARTITIONED)
            {
                m_buffer = new BufferAsync(BUFFER_FILENAME, m_config, m_adapter);
            }
            else 
            {
                m_buffer = new BufferSync(BUFFER_FILENAME, m_config, m_adapter);
            }

            m_buffer.KickQueue();
        }

        private void KillBuffer()
        {
            if (m_buffer != null)
            {
                m_buffer.Persist();
                m_buffer = null;
            }
        }

        private void InitAdapter()
        {
            if (m_mode == Mode.DEBUG)
            {
                UnityEngine.Debug.Log("[GA] Initializing scene adapter.");
            }
            // A dedicated GameObject hosts the SceneAdapter component so Unity lifecycle callbacks
            // reach this plain class through the listeners registered below.
            m_object = new GameObject("_gram_analytics");
            m_adapter = m_object.AddComponent<SceneAdapter>();
            m_adapter.Configurate(m_mode).
                AddListeners(OnApplicationPause,
                             OnApplicationQuit);
        }

        private void DestroyAdapter()
        {
            if (m_mode == Mode.DEBUG)
            {
                UnityEngine.Debug.Log("[GA] Destroying scene adapter.");
            }
            m_adapter.RemoveListeners();
            UnityEngine.GameObject.Destroy(m_object);
        }
    }
}
