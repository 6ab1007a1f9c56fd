/*
 * Tests the A/B test service end to end against a local A/B server. Each test writes a test list
 * to a JSON file, starts the server on it, then registers the game's services in ServiceLocator,
 * starts them and waits until the A/B boot flow reports loaded. The callbacks list shows what the
 * service's four callbacks reported, while the server's request log and state file show which
 * calls reached it and what it recorded. RestartGame keeps the persistent folder, so a later
 * StartGame sees what the first one cached. Dispose tears down services, scene, locator and
 * server, and clears the URL setting.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrataRen.Framework.Core.App;
using BrataRen.Framework.Core.EventSystem;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.ABTest;
using BrataRen.Framework.Services.Analytics;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Services.UserService;
using BrataRen.MergeKingdom.Data;
using BrataRen.MergeKingdom.Helpers;
using BrataRen.Tools.ABTestSelector;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace MergeKingdom.Tests
{
    /// <summary>
    /// The A/B test service against the local A/B server (in process, on a free loopback port),
    /// started as the game's start does: services registered in ServiceLocator, then started.
    /// </summary>
    public class ABTestTests : IDisposable
    {
        /// <summary>
        /// The only test key the written list holds and every assertion checks; its variants'
        /// data_dir picks the data folder.
        /// </summary>
        private const string TEST_KEY = "data_dir_test_1";
        /// <summary>
        /// Environment setting pointed at this test's loopback port for the test's lifetime and
        /// cleared again in Dispose.
        /// </summary>
        private const string ABTEST_URL_SETTING = "MK_ABTEST_URL";

        private readonly string folder;
        private readonly string testsFile;
        private readonly string stateFile;
        private readonly int port;
        private ABTestServer.Server server;

        /// <summary>
        /// Filled in firing order by the lambdas StartGame passes to ABTestService, as
        /// "register_success key", "register_error code message", "exit key" or "boot_completed".
        /// </summary>
        private readonly List<string> callbacks = new List<string>();

        /// <summary>
        /// Each test instance gets its own persistent folder and free port, so one test's test
        /// list, server state and stored data do not meet another's. The URL is set before any
        /// service exists.
        /// </summary>
        public ABTestTests()
        {
            folder = TestScene.NewPersistentFolder();
            testsFile = Path.Combine(folder, "abtests.json");
            stateFile = Path.Combine(folder, "abtest_state.json");
            port = TestScene.FreeLoopbackPort();
            System.Environment.SetEnvironmentVariable(ABTEST_URL_SETTING, "http://127.0.0.1:" + port);
        }

        /// <summary>
        /// Services are destroyed before the scene and locator are reset. The server is stopped
        /// only if the test started one; the selector test and the no-service test start none.
        /// </summary>
        public void Dispose()
        {
            ServiceLocator.Instance.DestroyServices();
            PlayerLoop.Reset();
            ServiceLocator.Reset();
            if (server != null)
            {
                server.Stop();
            }
            System.Environment.SetEnvironmentVariable(ABTEST_URL_SETTING, null);
        }

        [Fact]
        public void AFirstStartRegistersWithTheServerAndGetsAVariant()
        {
            // Both variants are offered, so the assertions accept either key and derive the
            // expected data folder from whichever one the server assigned.
            StartServer(Variant("control", "default"), Variant("rich_start", "rich_start"));

            ABTestService service = StartGame();

            Assert.True(service.IsInABTest());
            ABTestInstanceData test = service.GetRegisteredTest();
            Assert.Equal(TEST_KEY, test.TestKey);
            Assert.Contains(test.VariantKey, new[] { "control", "rich_start" });
            Assert.Equal(ABTestServiceConsts.ACCEPTED_STATUS, test.TestInstanceStatus);
            // The variant's data_dir is the data folder.
            Assert.Equal(test.VariantKey == "control" ? "Data/default/" : "Data/rich_start/", ABTestHelpers.GetABTestResourcesDataPath());
            Assert.Contains("register_success " + TEST_KEY, callbacks);
            Assert.Contains("boot_completed", callbacks);
            // The server assigned the variant, then recorded the client's ACCEPTED.
            Assert.Equal(new[] { "/register", "/notify_status" }, Paths());
            // "users" is keyed by a user id the test never sees, so First.First takes the single
            // user's object, which is then indexed by test key.
            JObject assignment = (JObject)ReadState()["users"].First.First[TEST_KEY];
            Assert.Equal(test.VariantKey, (string)assignment["VariantKey"]);
            Assert.Equal("ACCEPTED", (string)assignment["Status"]);
        }

        [Fact]
        public void ASecondStartAsksTheTestStatusAndKeepsTheCachedVariant()
        {
            StartServer(Variant("control", "default"), Variant("rich_start", "rich_start"));
            ABTestInstanceData first = StartGame().GetRegisteredTest();

            // The restart keeps the folder, so the second start sends only /test_status. The
            // variant and its data must therefore come from the cache written by the first start.
            RestartGame();
            ABTestService service = StartGame();

            Assert.Equal(new[] { "/register", "/notify_status", "/test_status" }, Paths());
            Assert.True(service.IsInABTest());
            Assert.Equal(first.TestKey, service.GetRegisteredTest().TestKey);
            Assert.Equal(first.VariantKey, service.GetRegisteredTest().VariantKey);
            Assert.Equal(first.VariantData.ToString(), service.GetRegisteredTest().VariantData.ToString());
        }

        [Fact]
        public void AnAcceptedRegisterRunsTheTestImplementation()
        {
            StartServer(Variant("rich_start", "rich_start"));
            // AutoAccept is set on the only listed test. The assertion then expects /register
            // alone, without the /notify_status of the first test.
            JObject tests = JObject.Parse(File.ReadAllText(testsFile));
            tests["tests"][0]["AutoAccept"] = true;
            File.WriteAllText(testsFile, tests.ToString());
            var implementation = new RecordingTestImpl();
            // The implementation list goes into the shared Context before the service starts. The
            // finally clears it so later tests do not inherit a RecordingTestImpl.
            BrataRen.Framework.Context.Context.GetInstance().SetData(ABTestServiceContextDef.NAME, "testimplementations", new List<ITestImpl> { implementation });
            try
            {
                StartGame();

                Assert.Equal(new[] { "/register" }, Paths());
                Assert.Equal(new[] { TEST_KEY }, implementation.Registered);
            }
            finally
            {
                BrataRen.Framework.Context.Context.GetInstance().SetData(ABTestServiceContextDef.NAME, "testimplementations", null);
            }
        }

        /// <summary>
        /// Records the key of each test whose register succeeded. Its slug matches the "data_dir"
        /// slug WriteTests gives the test.
        /// </summary>
        private class RecordingTestImpl : ITestImpl
        {
            public readonly List<string> Registered = new List<string>();

            public string TestSlug => "data_dir";

            public void RegisterSuccessHandler(ABTestInstanceData i_testInstanceData) => Registered.Add(i_testInstanceData.TestKey);

            public void ExitTestHandler(string i_testKey)
            {
            }
        }

        [Fact]
        public void AnAbortedTestReleasesTheUserOnTheNextStart()
        {
            StartServer(Variant("rich_start", "rich_start"));
            StartGame();
            Assert.Equal("Data/rich_start/", ABTestHelpers.GetABTestResourcesDataPath());

            // The server rereads its list on every call, so rewriting it as ABORTED lets the
            // restarted game learn of the abort. The exit callback then fires before
            // boot_completed, and the data folder returns to default.
            WriteTests("ABORTED", Variant("rich_start", "rich_start"));
            RestartGame();
            // Cleared so the exact-sequence assertion covers only the second start.
            callbacks.Clear();
            ABTestService service = StartGame();

            Assert.False(service.IsInABTest());
            Assert.Equal(new[] { "exit " + TEST_KEY, "boot_completed" }, callbacks);
            Assert.Equal("Data/default/", ABTestHelpers.GetABTestResourcesDataPath());
        }

        [Fact]
        public void AFolderChosenOnTheSelectorIsTheNextStartsDataFolder()
        {
            // Neither server nor service is started here. One frame runs before the scene's
            // objects are searched for the buttons.
            ABTestSelectorScreen.Create();
            PlayerLoop.RunFrame(0.02f);

            // Single throws unless exactly one active object is named rich_start.
            GameObject button = PlayerLoop.SceneObjects.Single(o => o.name == "rich_start" && o.activeInHierarchy);
            Assert.Equal("rich_start", button.GetComponentInChildren<Text>().text);
            Assert.Contains(PlayerLoop.SceneObjects, o => o.name == "default" && o.GetComponent<Button>() != null);
            Assert.Equal("Data/default/", ABTestHelpers.GetABTestResourcesDataPath());

            // The click's effect is checked only after RestartGame: the choice sits in PlayerPrefs
            // under "data_dir", and rich_start's config gives 1000 start coins, where the default
            // gives 100 in the server-error test.
            button.GetComponent<Button>().onClick.Invoke();

            RestartGame();
            Assert.Equal("rich_start", PlayerPrefs.GetString("data_dir", null));
            Assert.Equal("Data/rich_start/", ABTestHelpers.GetABTestResourcesDataPath());
            Assert.Equal(1000, new DataProvider().GetGameConfig().startCoinAmount);

            // A stored folder that holds no data falls back to the default folder.
            PlayerPrefs.SetString("data_dir", "no_such_folder");
            Assert.Equal("Data/default/", ABTestHelpers.GetABTestResourcesDataPath());
        }

        [Fact]
        public void AServerErrorLeavesTheDefaultDataAndThrottlesTheNextRegister()
        {
            // With no variants the written list is empty, so register fails with the server's
            // not-found code and NO_TEST_AVAILABLE.
            StartServer();
            var successEvents = new List<string>();
            var errorEvents = new List<string>();
            // Both listeners are registered under the "abtest-tests" owner so the finally can
            // remove them before later tests run.
            EventDispatcher.AddEventListener("ab-register-test-success", (type, payload) => successEvents.Add(type), "abtest-tests");
            EventDispatcher.AddEventListener("ab-register-test-error", (type, payload) => errorEvents.Add((string)payload["errorMessage"]), "abtest-tests");
            try
            {
                ABTestService service = StartGame();

                Assert.False(service.IsInABTest());
                Assert.Contains("register_error " + ABTestServer.Server.ERROR_CODE__NOT_FOUND + " NO_TEST_AVAILABLE", callbacks);
                Assert.Empty(successEvents);
                Assert.Equal(new[] { "NO_TEST_AVAILABLE" }, errorEvents);
                Assert.Equal("Data/default/", ABTestHelpers.GetABTestResourcesDataPath());
                Assert.Equal(100, new DataProvider().GetGameConfig().startCoinAmount);

                // Within 12 hours the next start does not call register again.
                RestartGame();
                callbacks.Clear();
                service = StartGame();
                // The log still holds only the first start's /register, so the second start sent
                // no call, and boot_completed is its only callback.
                Assert.Equal(new[] { "/register" }, Paths());
                Assert.Equal(new[] { "boot_completed" }, callbacks);
                Assert.Equal("Data/default/", ABTestHelpers.GetABTestResourcesDataPath());
            }
            finally
            {
                EventDispatcher.RemoveEventListener("ab-register-test-success", "abtest-tests");
                EventDispatcher.RemoveEventListener("ab-register-test-error", "abtest-tests");
            }
        }

        [Fact]
        public void WithNoServiceRegisteredTheDataFolderIsTheDefaultOne()
        {
            // No StartGame here. With no IABTestService registered, the helpers fall back to the
            // "default" key and folder.
            Assert.Null(BrataRen.MergeKingdom.MergeKingdomServices.GetABTestService());
            Assert.Equal("default", ABTestHelpers.GetABTestVariantDataKey());
            Assert.Equal("Data/default/", ABTestHelpers.GetABTestResourcesDataPath());
        }

        // The start's services, registered and started in its order; returns once the A/B boot
        // flow has completed.
        private ABTestService StartGame()
        {
            // Runs before any service is built, with a test application name and its other
            // arguments null.
            VelveTor.Init(new VelveTorConfig("mergekingdom-test", null, null, null, null, null));
            var database = new PlayerPrefsDB();
            var user = new UserProvider();
            user.RegisterProvider(database);
            var abTestService = new ABTestService(
                (ABTestInstanceData i_test) => callbacks.Add("register_success " + i_test.TestKey),
                (int i_code, string i_message) => callbacks.Add("register_error " + i_code + " " + i_message),
                (string i_testKey, string i_extra) => callbacks.Add("exit " + i_testKey),
                () => callbacks.Add("boot_completed"));

            // One PlayerPrefsDB serves as both IDataStore and IPersistencyService, and one
            // UserProvider serves both IUserService interfaces from different namespaces.
            // StartServices is called only once all six registrations are in place.
            ServiceLocator locator = ServiceLocator.Instance;
            locator.RegisterService<IDataStore>(database);
            locator.RegisterService<IPersistencyService>(database);
            locator.RegisterService<BrataRen.Framework.Services.UserService.IUserService>(user);
            locator.RegisterService<BrataRen.Framework.Services.User.IUserService>(user);
            locator.RegisterService<IAnalyticsService>(new AnalyticsService());
            locator.RegisterService<IABTestService>(abTestService);
            locator.StartServices();

            // Polls IsABTestLoaded for up to 20 seconds and fails with the given message if it
            // never becomes true.
            TestScene.WaitUntil(abTestService.IsABTestLoaded, TimeSpan.FromSeconds(20), "the A/B boot flow did not complete", 5);
            return abTestService;
        }

        // Quits and comes back: a fresh scene and services over the same persistent folder.
        private static void RestartGame()
        {
            // The quit is sent while the services still exist. The scene reset leaves the
            // persistent folder, and with it the stored data, in place.
            PlayerLoop.SendApplicationQuit();
            ServiceLocator.Instance.DestroyServices();
            TestScene.ResetScene();
        }

        private void StartServer(params JObject[] i_variants)
        {
            // The list is written as PUBLISHED before the server starts. The server is given both
            // the list file and the state file it records assignments in.
            WriteTests("PUBLISHED", i_variants);
            server = new ABTestServer.Server(port, testsFile, stateFile);
            server.Start();
        }

        // The server reads its test list on every call.
        private void WriteTests(string i_status, params JObject[] i_variants)
        {
            // With no variants the list is left empty rather than holding a test without variants.
            var tests = new JArray();
            if (i_variants.Length > 0)
            {
                tests.Add(new JObject
                {
                    ["TestKey"] = TEST_KEY,
                    ["TestSlug"] = "data_dir",
                    ["Status"] = i_status,
                    ["Variants"] = new JArray(i_variants)
                });
            }
            File.WriteAllText(testsFile, new JObject { ["tests"] = tests }.ToString());
        }

        /// <summary>
        /// The variant key and its data_dir can differ; for example, "control" maps to the
        /// "default" folder.
        /// </summary>
        private static JObject Variant(string i_variantKey, string i_dataDir)
        {
            return new JObject
            {
                ["VariantKey"] = i_variantKey,
                ["VariantData"] = new JObject { ["data_dir"] = i_dataDir }
            };
        }

        private string[] Paths()
        {
            // Each log line begins with the request path, so splitting on a space yields
            // "/register", "/notify_status" or "/test_status" in request order.
            return server.RequestLog.Select(line => line.Split(' ')[0]).ToArray();
        }

        private JObject ReadState()
        {
            return JObject.Parse(File.ReadAllText(stateFile));
        }
    }
}
