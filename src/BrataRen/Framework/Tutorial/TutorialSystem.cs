using System.Collections.Generic;
using UnityEngine;

namespace BrataRen.Framework.Tutorial
{
    /// <summary>
    /// Hears the game's tutorial events. A tutorial runs from the event "tutorial_start_ID" to the
    /// event "tutorial_complete_ID" (the events come from the game data, e.g. an action's
    /// tutorialEvent); the shop tutorial is also complete once the shop is unlocked
    /// ("shop_unlocked"). The ids of completed tutorials are kept in PlayerPrefs, so a tutorial is
    /// finished once across runs. Other events are logged only.
    /// </summary>
    public static class TutorialSystem
    {
        public const string START_EVENT_PREFIX = "tutorial_start_";
        public const string COMPLETE_EVENT_PREFIX = "tutorial_complete_";
        public const string SHOP_TUTORIAL_ID = "shop";
        public const string SHOP_UNLOCKED_EVENT = "shop_unlocked";

        private const string COMPLETED_PREFS_KEY = "tutorial_completed";

        private static string activeTutorialId;

        public static void Notify(string eventId)
        {
            if (string.IsNullOrEmpty(eventId))
            {
                return;
            }

            Debug.Log("Tutorial: event " + eventId);
            if (eventId.StartsWith(START_EVENT_PREFIX))
            {
                string id = eventId.Substring(START_EVENT_PREFIX.Length);
                if (!GetCompleted().Contains(id))
                {
                    activeTutorialId = id;
                }
            }
            else if (eventId.StartsWith(COMPLETE_EVENT_PREFIX) || eventId == SHOP_UNLOCKED_EVENT)
            {
                string id = eventId == SHOP_UNLOCKED_EVENT ? SHOP_TUTORIAL_ID : eventId.Substring(COMPLETE_EVENT_PREFIX.Length);
                List<string> completed = GetCompleted();
                if (!completed.Contains(id))
                {
                    completed.Add(id);
                    PlayerPrefs.SetString(COMPLETED_PREFS_KEY, string.Join(",", completed));
                    PlayerPrefs.Save();
                }

                if (activeTutorialId == id)
                {
                    activeTutorialId = null;
                }
            }
        }

        public static bool IsTutorialActive()
        {
            return activeTutorialId != null;
        }

        public static bool HasCompletedShopTutorial()
        {
            return GetCompleted().Contains(SHOP_TUTORIAL_ID);
        }

        public static void ResetAllTutorials()
        {
            activeTutorialId = null;
            PlayerPrefs.DeleteKey(COMPLETED_PREFS_KEY);
            PlayerPrefs.Save();
        }

        private static List<string> GetCompleted()
        {
            string saved = PlayerPrefs.GetString(COMPLETED_PREFS_KEY, string.Empty);
            return new List<string>(saved.Split(new[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries));
        }
    }
}
