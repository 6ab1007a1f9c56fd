using System;
using System.IO;
using System.Reflection;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom;
using BrataRen.MergeKingdom.Tracker;
using UnityEngine;

namespace MergeKingdom.Tests
{
    /// <summary>
    /// Gives each test an empty engine scene, no services and its own persistent folder.
    /// </summary>
    public static class TestScene
    {
        public static string NewPersistentFolder()
        {
            PlayerLoop.Reset();
            ServiceLocator.Reset();
            var folder = Path.Combine(Path.GetTempPath(), "mk-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Environment.SetEnvironmentVariable("MK_PERSISTENT_DATA_PATH", folder);
            PlayerPrefs.Reload();
            return folder;
        }

        /// <summary>
        /// Puts the game's start into an empty scene, as the host does, and runs frames until its
        /// world is built. The A/B and analytics servers point at a closed port.
        /// </summary>
        public static MergeKingdomMain StartGame(bool i_newPlayer = true)
        {
            if (i_newPlayer)
            {
                NewPersistentFolder();
            }
            else
            {
                PlayerLoop.Reset();
                ServiceLocator.Reset();
                PlayerPrefs.Reload();
            }
            foreach (GameEntity entity in Contexts.sharedInstance.game.GetEntities())
            {
                Contexts.sharedInstance.game.DestroyEntity(entity);
            }
            Environment.SetEnvironmentVariable("MK_ABTEST_URL", "http://127.0.0.1:1");
            Environment.SetEnvironmentVariable("MK_ANALYTICS_URL", "http://127.0.0.1:1");
            // As in a new process, the start's Initialize calls take this game's services.
            foreach (Type tracker in new[] { typeof(GameTracker), typeof(MultiplayerTracker), typeof(LoadFunnelTracker) })
            {
                tracker.GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            }
            var main = new GameObject("Main").AddComponent<MergeKingdomMain>();
            // The A/B request's refusal comes back in real time, so frames wait a little for it.
            for (var i = 0; i < 2000 && main.systems == null; i++)
            {
                RunFrames(1);
                System.Threading.Thread.Sleep(10);
            }
            return main;
        }

        public static void RunFrames(int i_count)
        {
            for (var i = 0; i < i_count; i++)
            {
                PlayerLoop.RunFrame(1f / 30f);
            }
        }
    }
}
