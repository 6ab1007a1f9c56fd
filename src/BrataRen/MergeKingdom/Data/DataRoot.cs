/*
 * The shape of every list data file: {"root": [ ... ]}.
 */
using System.Collections.Generic;

namespace BrataRen.MergeKingdom.Data
{
    public class DataRoot<T>
    {
        public List<T> root = new List<T>();
    }

    public class ObjectDataRoot : DataRoot<ObjectDataVO>
    {
    }

    public class LevelUpTrackerRoot : DataRoot<LevelUpTracker>
    {
    }

    /// <summary>
    /// An object id whose count in the scene the level-up event reports.
    /// </summary>
    public class LevelUpTracker
    {
        public string objectIdToTrack;
    }
}
