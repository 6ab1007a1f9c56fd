/*
 * Gives the current Unix time in whole seconds; the cast drops fractional seconds, and
 * GetEpochTimestamp returns the same value.
 */
using System;

namespace BrataRen.Framework
{
    public static class TimeUtils
    {

        static readonly DateTime unixstart = new DateTime(1970, 1, 1);
        public static long GetTime()
        {
            return (long)DateTime.UtcNow.Subtract(unixstart).TotalSeconds;
        }

        public static long GetEpochTimestamp()
        {
            return GetTime();
        }
    }
}
