/*
 * Analytics buffer that leaves its tasks to the next frame: tracking only queues the task, and a
 * coroutine on the scene adapter runs the queued tasks (file writes and sends) afterwards. Once
 * destroyed it runs them at once, as the scene adapter is gone.
 */
using System.Collections;

namespace BrataRen.Framework.GGAnalytics.SDK
{
    public class BufferAsync : BufferSync
    {
        private bool m_isScheduled;

        public BufferAsync(string i_file, GAConfig i_config, SceneAdapter i_adapter)
            : base(i_file, i_config, i_adapter)
        {
        }

        protected override void OnTaskAdded()
        {
            if (m_isDestroyed)
            {
                ProcessTasks();
                return;
            }
            if (m_isScheduled)
            {
                return;
            }
            m_isScheduled = true;
            m_adapter.AttachCoroutine(ProcessNextFrame());
        }

        private IEnumerator ProcessNextFrame()
        {
            yield return null;
            m_isScheduled = false;
            ProcessTasks();
        }
    }
}
