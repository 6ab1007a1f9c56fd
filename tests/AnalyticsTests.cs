/*
 * Tests analytics from TrackEvent through the encrypted on-disk buffer to a local collector that
 * appends each received event to a file as one JSON line. Each test gets its own persistent folder
 * and port. ReadBuffer decrypts the buffer file, and WaitForEvents polls the collector's file, so
 * assertions wait on background sending with a timeout instead of fixed delays. In the collector's
 * lines, custom events have "e" equal to "c" and their name in "d.ev", while "u" holds the user id
 * and "p" the parameters. Dispose stops the collector and restores both environment settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using BrataRen.Framework.GGAnalytics.SDK;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Analytics;
using BrataRen.Framework.Services.Analytics.Lib.File;
using BrataRen.Framework.Services.Database;
using BrataRen.MergeKingdom;
using BrataRen.MergeKingdom.Tracker;
using Collector;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;

namespace MergeKingdom.Tests
{
    public class AnalyticsTests : IDisposable
    {
        /// <summary>
        /// Name of the analytics buffer inside the persistent folder, which ReadBuffer opens
        /// directly.
        /// </summary>
        private const string BUFFER_FILE = "gram_analytics_buffer";

        /// <summary>
        /// Field initializers run before the constructor body, so this keeps the value from before
        /// NewPersistentFolder; Dispose puts it back.
        /// </summary>
        private readonly string previousFolder = System.Environment.GetEnvironmentVariable("MK_PERSISTENT_DATA_PATH");
        private readonly string folder;
        private readonly string eventsFile;
        private readonly int port;
        private CollectorServer collector;

        public AnalyticsTests()
        {
            folder = TestScene.NewPersistentFolder();
            eventsFile = Path.Combine(folder, "collector-events.jsonl");
            port = TestScene.FreeLoopbackPort();
            // The URL points at the port whether or not a collector runs there. Tests that never
            // call StartCollector therefore see the collector as down.
            System.Environment.SetEnvironmentVariable(GAConfig.ANALYTICS_URL_SETTING, "http://127.0.0.1:" + port);
        }

        public void Dispose()
        {
            PlayerLoop.Reset();
            ServiceLocator.Reset();
            if (collector != null)
            {
                collector.Stop();
            }
            System.Environment.SetEnvironmentVariable(GAConfig.ANALYTICS_URL_SETTING, null);
            System.Environment.SetEnvironmentVariable("MK_PERSISTENT_DATA_PATH", previousFolder);
        }

        [Fact]
        public void EventsReachTheRunningCollectorWithTheUserId()
        {
            StartCollector();
            // The event must arrive with its user id and parameter, next to an "l" event for the
            // same user, and the buffer must then empty out.
            var service = StartService("user-online");

            service.TrackEvent("test_event", new Dictionary<string, string> { { "k", "v" } });

            List<JObject> events = WaitForEvents(all => all.Any(e => IsEvent(e, "test_event")));
            JObject tracked = events.First(e => IsEvent(e, "test_event"));
            Assert.Equal("user-online", (string)tracked["u"]);
            Assert.Equal("v", (string)tracked["p"]["k"]);
            Assert.Contains(events, e => (string)e["e"] == "l" && (string)e["u"] == "user-online");
            WaitUntil(() => ReadBuffer().Count == 0);
        }

        [Fact]
        public void WithTheCollectorDownEventsStayBufferedAndAreSentOnTheNextRun()
        {
            // With no collector running, a second of frames and an application quit leave the
            // event in the buffer. A new service for the same user then sends it once the
            // collector is up.
            var service = StartService("user-offline");
            service.TrackEvent("offline_event");
            RunFrames(TimeSpan.FromSeconds(1));

            Assert.Contains(ReadBuffer(), line => line.Contains("offline_event") && line.Contains("user-offline"));
            Assert.False(File.Exists(eventsFile));
            PlayerLoop.SendApplicationQuit();
            Assert.Contains(ReadBuffer(), line => line.Contains("offline_event"));

            StartCollector();
            StartService("user-offline");

            List<JObject> events = WaitForEvents(all => all.Any(e => IsEvent(e, "offline_event")));
            Assert.Equal("user-offline", (string)events.First(e => IsEvent(e, "offline_event"))["u"]);
            WaitUntil(() => ReadBuffer().Count == 0);
        }

        [Fact]
        public void AChestCollectThroughGameTrackerYieldsItsEvent()
        {
            StartCollector();
            var service = new AnalyticsService(new GramAnalyticsAdapter(NewConfig("user-tracker")));
            ServiceLocator.Instance.RegisterService<IAnalyticsService>(service);
            ServiceLocator.Instance.StartServices();
            // GameTracker's static state is reset before Initialize, which runs after the
            // analytics service is registered and started in the locator.
            TestScene.ResetTrackers(typeof(GameTracker));
            GameTracker.Initialize();

            GameTracker.TrackChest("premium", "collect", "chest_premium", "null");

            List<JObject> events = WaitForEvents(all => all.Any(e => IsEvent(e, "chests")));
            JObject chest = events.First(e => IsEvent(e, "chests"));
            Assert.Equal("user-tracker", (string)chest["u"]);
            Assert.Equal("premium", (string)chest["p"]["chest_type"]);
            Assert.Equal("collect", (string)chest["p"]["step"]);
        }

        [Fact]
        public void PauseAndResumeReachTheRetentionTracker()
        {
            // Keys carry the "retention_test_" prefix. Setting the first start a day and a minute
            // back makes the first frame send retention day 1. A pause stores its time, and a
            // resume on the same day sends nothing. Moving the first start two days back makes the
            // next resume send day 2.
            var persistency = new PlayerPrefsDB(true, "retention_test_");
            persistency.Awake();
            persistency.SetLong("retention_first_start", BrataRen.Framework.TimeUtils.GetTime() - 86400 - 60, true);
            persistency.Remove("retention_last_day");
            persistency.Remove("retention_last_pause");
            var adjust = new AdjustAnalyticsAdapter();
            var service = new AnalyticsService(adjust);
            ServiceLocator.Instance.RegisterService<IPersistencyService>(persistency);
            ServiceLocator.Instance.RegisterService<IAnalyticsService>(service);
            service.Start();
            new GameObject("retention").AddComponent<RetentionBehaviour>();
            PlayerLoop.RunFrame(0.02f);
            Assert.Contains(adjust.SentEvents, e => e.Key == "retention" && e.Value["day"] == "1");
            int sent = adjust.SentEvents.Count;

            PlayerLoop.SendApplicationPause(true);
            Assert.True(persistency.HasKey("retention_last_pause"));
            PlayerLoop.SendApplicationPause(false);
            Assert.Equal(sent, adjust.SentEvents.Count);

            persistency.SetLong("retention_first_start", BrataRen.Framework.TimeUtils.GetTime() - 2 * 86400 - 60, true);
            PlayerLoop.SendApplicationPause(true);
            PlayerLoop.SendApplicationPause(false);
            Assert.Contains(adjust.SentEvents, e => e.Key == "retention" && e.Value["day"] == "2");
        }

        [Fact]
        public void APartitionedAsyncBufferWritesTheEventOnTheNextFrame()
        {
            var config = NewConfig("user-partitioned");
            // With this buffer type the event is not yet in the buffer right after TrackEvent; it
            // appears only after one frame.
            config.bufferType = BufferType.ASYNC_PARTITIONED;
            var service = new AnalyticsService(new GramAnalyticsAdapter(config));
            service.Awake();
            service.Start();

            service.TrackEvent("next_frame_event");
            Assert.DoesNotContain(ReadBuffer(), line => line.Contains("next_frame_event"));
            PlayerLoop.RunFrame(0.02f);
            Assert.Contains(ReadBuffer(), line => line.Contains("next_frame_event"));
        }

        [Fact]
        public void AStoreInAMissingFolderLeavesNothingToFailOnCollection()
        {
            // The relative path's folder does not exist. No file may appear under the persistent
            // folder, and the forced collection runs pending finalizers within this test.
            var store = new DictionaryFile(Path.Combine("missing", "store"));
            store.SetInt("count", 1, true);
            Assert.False(File.Exists(Path.Combine(folder, "missing", "store")));
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }

        private GAConfig NewConfig(string userId)
        {
            return new GAConfig
            {
                UserUniqueId = userId,
                ApplicationId = "mergekingdom-test",
                ApplicationVersion = "1.0",
                SDKVersion = "1",
            };
        }

        private AnalyticsService StartService(string userId)
        {
            var service = new AnalyticsService(new GramAnalyticsAdapter(NewConfig(userId)));
            service.Awake();
            service.Start();
            return service;
        }

        private void StartCollector()
        {
            collector = new CollectorServer(port, eventsFile);
            collector.Start();
        }

        private static bool IsEvent(JObject anEvent, string name)
        {
            // A custom event named name: kind "c" with the name under "d.ev".
            return (string)anEvent["e"] == "c" && (string)anEvent["d"]["ev"] == name;
        }

        /// <summary>
        /// Returns an empty list when the buffer file is absent. Otherwise reads every line, skips
        /// blank ones and closes the reader.
        /// </summary>
        private List<string> ReadBuffer()
        {
            var lines = new List<string>();
            string path = Path.Combine(folder, BUFFER_FILE);
            if (!File.Exists(path))
            {
                return lines;
            }
            var reader = new EncryptedLocalReader(path, "00000000000000000000000000000000", new byte[16]);
            for (string line = reader.ReadLine(); line != null; line = reader.ReadLine())
            {
                if (line.Length > 0)
                {
                    lines.Add(line);
                }
            }
            reader.Close();
            return lines;
        }

        /// <summary>
        /// Rereads and parses the whole collector file on each poll and returns the last list read
        /// once done accepts it.
        /// </summary>
        private List<JObject> WaitForEvents(Func<List<JObject>, bool> done)
        {
            List<JObject> events = new List<JObject>();
            WaitUntil(() =>
            {
                events = File.Exists(eventsFile)
                    ? File.ReadAllLines(eventsFile).Where(l => l.Length > 0).Select(JObject.Parse).ToList()
                    : new List<JObject>();
                return done(events);
            });
            return events;
        }

        private static void WaitUntil(Func<bool> done)
        {
            TestScene.WaitUntil(done, TimeSpan.FromSeconds(10), "timed out");
        }

        /// <summary>
        /// Runs 20 ms frames with 10 ms sleeps until the wall-clock duration has passed, so
        /// background sending gets real time.
        /// </summary>
        private static void RunFrames(TimeSpan duration)
        {
            DateTime end = DateTime.UtcNow + duration;
            while (DateTime.UtcNow < end)
            {
                PlayerLoop.RunFrame(0.02f);
                Thread.Sleep(10);
            }
        }
    }
}
