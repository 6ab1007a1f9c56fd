/*
 * Both fields are public and, as struct defaults, start as null until they are assigned.
 */
using System;

namespace RSG
{
    /// <summary>
    /// Pairs a rejection callback with the rejectable it belongs to.
    /// </summary>
    public struct RejectHandler {
        public Action<Exception> callback;
        public IRejectable rejectable;
    }
}
