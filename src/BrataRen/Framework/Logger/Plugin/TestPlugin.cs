/*
 * Keeps each enabled formatter it is given in a list. Pop hands them back newest first, removing
 * each one, and returns null once the list is empty. Clear drops them all.
 */
using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.Framework.Logger.Plugin
{
    public class TestPlugin : IPlugin
    {
        private List<LogFormatter> stack = new List<LogFormatter>();

        public TestPlugin()
        {

        }

        public void Write(LogFormatter i_logFormatter)
        {
            if (!i_logFormatter.isEnabled)
                return;

            stack.Add(i_logFormatter);
        }

        public LogFormatter Pop()
        {
            LogFormatter log = null;

            if (stack.Count > 0)
            {
                // The last one added is removed first.
                log = stack[stack.Count - 1];
                stack.RemoveAt(stack.Count - 1);
            }

            return log;
        }

        public void Clear()
        {
            stack.Clear();
        }
    }
}
