/*
 * One game action from action_data: its type, what it produces (resultId/resultsId, resultCount),
 * the effects it plays, whether it destroys the object that triggered it, and the action chained
 * after it.
 */
using System.Collections.Generic;

namespace BrataRen.MergeKingdom.Data
{
    public class ActionData
    {
        public string id;
        public ActionType type;
        public string resultId;
        public List<string> resultsId;
        public int resultCount;
        public string resultFX;
        public string audioClipId;
        public bool destroyTrigger;
        public string chainedAction;
        public string tutorialEvent;
        public string openViewId;
        public string spawnLootId;
        public string lootPoolId;
    }
}
