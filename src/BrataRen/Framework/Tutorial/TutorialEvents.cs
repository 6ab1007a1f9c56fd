using System;

namespace BrataRen.Framework.Tutorial
{
    /// <summary>
    /// The game data's "tutorial_events": the names of the tutorial events sent when the player taps
    /// a grid object, taps a floating object or collects a coin.
    /// </summary>
    [Serializable]
    public class TutorialEvents
    {
        public string tapGridObject;
        public string tapFloatingObject;
        public string collectCoin;
    }
}
