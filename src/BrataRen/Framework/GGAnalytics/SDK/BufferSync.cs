/*
 * Analytics buffer that runs its tasks as they come: every event is kept in an encrypted local
 * file (one event a line) and sent, oldest first, through HTTPAdapter; an event leaves the file
 * only once the collector has answered "ok", so unsent events wait there for a later send.
 */
using BrataRen.Framework.Services.Analytics.Lib.File;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.Framework.GGAnalytics.SDK
{
    public class BufferSync : AbstractBuffer
    {
        private const string ENCRYPTION_KEY = "00000000000000000000000000000000";
        private static readonly byte[] ENCRYPTION_IV = new byte[16];

        /// <summary>
        /// Protected so BufferAsync can attach its coroutine, and also handed to HTTPAdapter for
        /// sending.
        /// </summary>
        protected readonly SceneAdapter m_adapter;
        private readonly GAConfig m_config;
        private readonly string m_filePath;
        /// <summary>
        /// Pending operations, run strictly in the order they were added.
        /// </summary>
        private readonly Queue<BufferTask> m_tasks = new Queue<BufferTask>();
        /// <summary>
        /// In-memory copy of the file; index 0 is the oldest event and the only one ever sent.
        /// </summary>
        private readonly List<Event> m_events = new List<Event>();
        /// <summary>
        /// Reentrancy guard: tasks added while the loop runs, such as from a send callback, are
        /// only queued, and the running loop picks them up.
        /// </summary>
        private bool m_isProcessing;
        /// <summary>
        /// Keeps at most one event in flight.
        /// </summary>
        private bool m_isSending;
        protected bool m_isDestroyed;

        /// <summary>
        /// Events left from an earlier run are loaded here but wait for the next SEND task, from
        /// Send or KickQueue.
        /// </summary>
        public BufferSync(string i_file, GAConfig i_config, SceneAdapter i_adapter)
        {
            m_filePath = Application.persistentDataPath + "/" + i_file;
            m_config = i_config;
            m_adapter = i_adapter;
            Load();
        }

        /// <summary>
        /// The event is written to the file before any send is tried, and it waits behind any older
        /// events.
        /// </summary>
        public override void Send(Event anEvent)
        {
            AddTask(BufferTaskType.ADD, anEvent);
            AddTask(BufferTaskType.SEND, null);
        }

        public override void Persist()
        {
            AddTask(BufferTaskType.PERSIST, null);
        }

        public override void KickQueue()
        {
            AddTask(BufferTaskType.SEND, null);
        }

        /// <summary>
        /// Enqueues directly instead of through AddTask, so the PERSIST runs now even in
        /// BufferAsync. With m_isDestroyed set, SendHead sends nothing more.
        /// </summary>
        public override void DestroyBuffer()
        {
            m_isDestroyed = true;
            m_tasks.Enqueue(new BufferTask(BufferTaskType.PERSIST, null));
            ProcessTasks();
        }

        public override bool HasPendingEvents()
        {
            return m_events.Count > 0;
        }

        protected virtual void OnTaskAdded()
        {
            ProcessTasks();
        }

        /// <summary>
        /// A nested call returns at once. The finally clears the flag even if a task throws, and
        /// tasks still queued then run on the next call.
        /// </summary>
        protected void ProcessTasks()
        {
            if (m_isProcessing)
            {
                return;
            }
            m_isProcessing = true;
            try
            {
                while (m_tasks.Count > 0)
                {
                    RunTask(m_tasks.Dequeue());
                }
            }
            finally
            {
                m_isProcessing = false;
            }
        }

        private void AddTask(BufferTaskType i_type, Event i_event)
        {
            m_tasks.Enqueue(new BufferTask(i_type, i_event));
            OnTaskAdded();
        }

        /// <summary>
        /// Every change to m_events rewrites the whole file, so the file always mirrors the list.
        /// </summary>
        private void RunTask(BufferTask i_task)
        {
            switch (i_task.type)
            {
                case BufferTaskType.ADD:
                    m_events.Add(i_task.taskEvent);
                    Write();
                    break;
                case BufferTaskType.REMOVE_HEAD:
                    if (m_events.Count > 0)
                    {
                        m_events.RemoveAt(0);
                    }
                    Write();
                    break;
                case BufferTaskType.PERSIST:
                    Write();
                    break;
                case BufferTaskType.SEND:
                    SendHead();
                    break;
            }
        }

        private void SendHead()
        {
            // Besides these skips, a failed send is not retried here; the event stays at the head
            // until a later SEND task.
            if (m_isSending || m_isDestroyed || m_events.Count == 0)
            {
                return;
            }
            // Set before the call, so a callback that arrives during it finds the flag already in
            // place.
            m_isSending = true;
            HTTPAdapter.SendEvent(m_adapter, m_config, m_events[0], OnSendSuccess, OnSendFailure);
        }

        /// <summary>
        /// The flag is cleared first so the queued SEND can start. For example, with [A, B], an ok
        /// for A gives [B], rewrites the file and sends B.
        /// </summary>
        private void OnSendSuccess()
        {
            m_isSending = false;
            AddTask(BufferTaskType.REMOVE_HEAD, null);
            AddTask(BufferTaskType.SEND, null);
        }

        private void OnSendFailure()
        {
            m_isSending = false;
        }

        /// <summary>
        /// Blank lines are skipped. A line that fails to parse stops the read and is logged; events
        /// read before it are kept.
        /// </summary>
        private void Load()
        {
            if (!System.IO.File.Exists(m_filePath))
            {
                return;
            }
            EncryptedLocalReader reader = null;
            try
            {
                reader = new EncryptedLocalReader(m_filePath, ENCRYPTION_KEY, ENCRYPTION_IV);
                string line = reader.ReadLine();
                while (line != null)
                {
                    if (line.Length > 0)
                    {
                        m_events.Add(JsonConvert.DeserializeObject<Event>(line));
                    }
                    line = reader.ReadLine();
                }
            }
            catch (Exception e)
            {
                Debug.LogError("[GA, Buffer: " + m_filePath + "] Error reading buffered events: " + e.Message);
            }
            finally
            {
                if (reader != null)
                {
                    reader.Close();
                }
            }
        }

        /// <summary>
        /// Errors are logged, not thrown, so the in-memory list carries on even if the file falls
        /// behind it.
        /// </summary>
        private void Write()
        {
            EncryptedLocalWriter writer = null;
            try
            {
                writer = new EncryptedLocalWriter(m_filePath, ENCRYPTION_KEY, ENCRYPTION_IV);
                foreach (Event anEvent in m_events)
                {
                    writer.WriteLine(JsonConvert.SerializeObject(anEvent));
                }
            }
            catch (Exception e)
            {
                Debug.LogError("[GA, Buffer: " + m_filePath + "] Error writing buffered events: " + e.Message);
            }
            finally
            {
                if (writer != null)
                {
                    writer.Close();
                }
            }
        }
    }
}
