using System;

namespace RSG
{
    /// <summary>
    /// Something that can be rejected with an exception.
    /// </summary>
    public interface IRejectable {
        /// <summary>
        /// Rejects the associated promise with an exception.
        /// </summary>
        /// <param name="ex">The exception to cause promise rejection.</param>
        void Reject(Exception ex);
    }
}
