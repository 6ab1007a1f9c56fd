/*
 * Keeps one process-wide store of objects, filed first under a sub-context name and then under a
 * key. GetInstance makes the store on its first call and returns that same object after. SetData
 * creates a sub-context the first time its name is used and overwrites any value already under the
 * key. GetData returns null both for a missing entry and for a stored null, so ContainsData is the
 * only way to tell those two cases apart.
 */
using System.Collections.Generic;

namespace BrataRen.Framework.Context
{
    /// <summary>
    /// Process-wide settings and shared objects, filed under a sub-context name and a key.
    /// </summary>
    public class Context
    {
        private static Context instance;

        private readonly Dictionary<string, Dictionary<string, object>> data = new Dictionary<string, Dictionary<string, object>>();

        public static Context GetInstance()
        {
            return instance ?? (instance = new Context());
        }

        public void SetData(string i_context, string i_key, object i_value)
        {
            Dictionary<string, object> subContext;
            if (!data.TryGetValue(i_context, out subContext))
            {
                subContext = new Dictionary<string, object>();
                data[i_context] = subContext;
            }
            subContext[i_key] = i_value;
        }

        public object GetData(string i_context, string i_key)
        {
            Dictionary<string, object> subContext;
            object value;
            return data.TryGetValue(i_context, out subContext) && subContext.TryGetValue(i_key, out value) ? value : null;
        }

        public bool ContainsData(string i_context, string i_key)
        {
            Dictionary<string, object> subContext;
            return data.TryGetValue(i_context, out subContext) && subContext.ContainsKey(i_key);
        }
    }
}
