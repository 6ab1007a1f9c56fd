// Stand-in for the GameSparks SDK's core entry point (GameSparks.Core.GS): the connection state of the
// game server. No game server exists here, so the SDK is never available nor authenticated, and a
// handler set on GameSparksAvailable is told at once that the server is not available.
using System;

namespace GameSparks.Core
{
    public static class GS
    {
        private static Action<bool> _gameSparksAvailable;

        public static bool Available
        {
            get { return false; }
        }

        public static bool Authenticated
        {
            get { return false; }
        }

        public static Action<bool> GameSparksAvailable
        {
            get { return _gameSparksAvailable; }
            set
            {
                _gameSparksAvailable = value;
                if (value != null)
                {
                    value(Available);
                }
            }
        }
    }
}
