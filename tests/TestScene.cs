using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Linq;
using System.Reflection;
using BrataRen.Framework.Services;
using BrataRen.MergeKingdom;
using BrataRen.MergeKingdom.Tracker;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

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
                ResetScene();
            }
            ClearEntities();
            Environment.SetEnvironmentVariable("MK_ABTEST_URL", "http://127.0.0.1:1");
            Environment.SetEnvironmentVariable("MK_ANALYTICS_URL", "http://127.0.0.1:1");
            // As in a new process, the start's Initialize calls take this game's services.
            ResetTrackers(typeof(GameTracker), typeof(MultiplayerTracker), typeof(LoadFunnelTracker));
            var main = new GameObject("Main").AddComponent<MergeKingdomMain>();
            // The A/B request's refusal comes back in real time, so frames wait a little for it.
            for (var i = 0; i < 2000 && main.systems == null; i++)
            {
                RunFrames(1);
                System.Threading.Thread.Sleep(10);
            }
            return main;
        }

        /// <summary>
        /// An empty engine scene and no services; the player prefs are read again from the
        /// current persistent folder.
        /// </summary>
        public static void ResetScene()
        {
            PlayerLoop.Reset();
            ServiceLocator.Reset();
            PlayerPrefs.Reload();
        }

        /// <summary>
        /// Destroys every entity of the shared game context.
        /// </summary>
        public static void ClearEntities()
        {
            foreach (GameEntity entity in Contexts.sharedInstance.game.GetEntities())
            {
                Contexts.sharedInstance.game.DestroyEntity(entity);
            }
        }

        /// <summary>
        /// Clears the static "initialized" flag of each tracker, so its next Initialize call
        /// takes the current services, as in a new process.
        /// </summary>
        public static void ResetTrackers(params Type[] i_trackers)
        {
            foreach (Type tracker in i_trackers)
            {
                tracker.GetField("initialized", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, false);
            }
        }

        /// <summary>
        /// Runs 0.02 s frames, sleeping between them, until the condition holds; fails with the
        /// message once the timeout has passed.
        /// </summary>
        public static void WaitUntil(Func<bool> i_condition, TimeSpan i_timeout, string i_message, int i_sleepMilliseconds = 10)
        {
            var clock = Stopwatch.StartNew();
            while (!i_condition())
            {
                Assert.True(clock.Elapsed < i_timeout, i_message);
                PlayerLoop.RunFrame(0.02f);
                System.Threading.Thread.Sleep(i_sleepMilliseconds);
            }
        }

        /// <summary>
        /// A loopback port that was free a moment ago.
        /// </summary>
        public static int FreeLoopbackPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int freePort = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return freePort;
        }

        /// <summary>
        /// The active scene object of that name, or null.
        /// </summary>
        public static GameObject Find(string i_name)
        {
            return PlayerLoop.SceneObjects.FirstOrDefault(o => o.activeInHierarchy && o.name == i_name);
        }

        public static string TextOf(string i_name)
        {
            GameObject found = Find(i_name);
            Assert.True(found != null, i_name + " is not shown");
            return found.GetComponent<Text>().text;
        }

        /// <summary>
        /// True when an active, enabled button of that name is shown: what the host can click.
        /// </summary>
        public static bool Clickable(string i_name)
        {
            return ClickableButton(i_name) != null;
        }

        private static Button ClickableButton(string i_name)
        {
            return PlayerLoop.SceneObjects
                .Where(o => o.activeInHierarchy && o.name == i_name)
                .Select(o => o.GetComponent<Button>())
                .FirstOrDefault(button => button != null && button.isActiveAndEnabled);
        }

        /// <summary>
        /// Clicks the active, enabled button of that name, as the host does, and runs a frame.
        /// </summary>
        public static void Click(string i_name)
        {
            Button button = ClickableButton(i_name);
            Assert.True(button != null, "no button " + i_name);
            button.onClick.Invoke();
            RunFrames(1);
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
