using System;

namespace RSG
{
    /// <summary>
    /// IPromiseTimer allows you to specify what to do in the future.
    /// </summary>
    public interface IPromiseTimer
    {

        /// <summary>
        /// Returns a promise that resolves after the specified amount of seconds.
        /// </summary>
        /// <param name="seconds">The number of seconds to wait.</param>
        IPromise WaitFor(float seconds);

        /// <summary>
        /// Returns a promise that resolves when the supplied predicate returns false.
        /// </summary>
        /// <param name="predicate">The predicate to run. Returning false resolves the promise.</param>
        IPromise WaitWhile(Func<TimeData, bool> predicate);

        /// <summary>
        /// Returns a promise that resolves when the supplied predicate returns true.
        /// </summary>
        /// <param name="predicate">The predicate to run. Returning true resolves the promise.</param>
        IPromise WaitUntil(Func<TimeData, bool> predicate);

        /// <summary>
        /// Advances the promise timer forward by the deltaTime.
        /// </summary>
        /// <param name="deltaTime">The time to advance the promise timer forwards.</param>
        void Update(float deltaTime);
    }
}
