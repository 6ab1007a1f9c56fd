/*
 * Drives the game backend through its factories and services as a caller would, with no real
 * network behind them. One test writes, reads and clears values in the mock cloud key-value store,
 * both with an explicit namespace and through the store's Namespace property. The other test runs
 * the Facebook adapter's login and logout and checks that both report through their callbacks. The
 * adapter type is a process-wide Context value, so each test instance keeps the value it found and
 * puts it back when disposed.
 */
using System;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Services.GameBackend;
using BrataRen.Framework.Services.GameBackend.Persistency;
using BrataRen.Framework.Services.SocialNetwork.Facebook;
using Xunit;

namespace MergeKingdom.Tests
{
    /// <summary>
    /// The backend layer through its factories, as a caller uses them: the adapter type comes from the
    /// Context setting the start writes ("Mock" by default, "Gamesparks" when chosen).
    /// </summary>
    public class BackendTests : IDisposable
    {
        /// <summary>
        /// Read once, when xUnit builds the instance for a test, so Dispose can restore exactly
        /// what was there before.
        /// </summary>
        private readonly object _chosenBackend = BrataRen.Framework.Context.Context.GetInstance().GetData("ctx/gamebackend", "gameBackendAdapter");

        /// <summary>
        /// xUnit calls Dispose after each test, so a test that switches to the mock adapter does
        /// not leave the shared Context changed for later tests.
        /// </summary>
        public void Dispose()
        {
            BrataRen.Framework.Context.Context.GetInstance().SetData("ctx/gamebackend", "gameBackendAdapter", _chosenBackend);
        }

        /// <summary>
        /// Writes the chosen type and returns the value read back, so the factory gets whatever the
        /// Context stores, not just the argument passed in.
        /// </summary>
        private static string UseBackend(string i_type)
        {
            BrataRen.Framework.Context.Context.GetInstance().SetData("ctx/gamebackend", "gameBackendAdapter", i_type);
            return BrataRen.Framework.Context.Context.GetInstance().GetData("ctx/gamebackend", "gameBackendAdapter") as string;
        }

        [Fact]
        public void MockCloudKeyValueStoreKeepsValue()
        {
            IPersistedDatabase database = PersistedDatabaseFactory.GetDatabaseAdapter(UseBackend("Mock"));
            string read = null;
            string readNamespaced = null;
            GameBackendServiceException error = null;

            // The asserts come straight after these calls, so the test depends on the mock running
            // each callback before the call returns. Any failure lands in error.
            database.SetData("combatData", "{\"power\":12}", () => { }, e => error = e);
            database.SetData("combatData", "other", "season2", () => { }, e => error = e);
            database.GetData("combatData", (key, value) => read = value, e => error = e);
            database.GetData("combatData", "season2", (ns, key, value) => readNamespaced = value, e => error = e);

            Assert.Null(error);
            Assert.Equal("{\"power\":12}", read);
            Assert.Equal("other", readNamespaced);

            database.ClearData("combatData", () => { }, e => error = e);
            database.GetData("combatData", (key, value) => read = value, e => error = e);
            Assert.Null(read);

            // The forms without a namespace use the Namespace property.
            database.Namespace = "season2";
            database.GetData("combatData", (key, value) => read = value, e => error = e);
            Assert.Equal("other", read);
            database.SetData("combatData", "third", () => { }, e => error = e);
            database.GetData("combatData", null, (ns, key, value) => readNamespaced = value, e => error = e);
            Assert.Equal("third", readNamespaced);
            database.ClearData("combatData", () => { }, e => error = e);
            database.GetData("combatData", "season2", (ns, key, value) => readNamespaced = value, e => error = e);
            Assert.Null(readNamespaced);
        }

        [Fact]
        public void FacebookLoginReportsCancelled()
        {
            // The adapter reads and writes through whatever IDataStore the ServiceLocator holds,
            // so a fresh folder and a store registered before the adapter is created keep earlier
            // tests' data out.
            TestScene.NewPersistentFolder();
            var dataStore = new PlayerPrefsDB();
            dataStore.Awake();
            ServiceLocator.Instance.RegisterService<IDataStore>(dataStore);
            var facebook = new FacebookAdapterService();
            bool initialized = false;
            facebook.AddListener(FacebookEvent.INIT_COMPLETE, () => initialized = true);
            bool loggedIn = false;
            bool? failedWithReadPermissions = null;

            facebook.Initialize();
            // With no user to log in, only the failure callback runs, with false for read
            // permissions.
            facebook.Login(() => loggedIn = true, hasReadPermissions => failedWithReadPermissions = hasReadPermissions);

            Assert.True(initialized);
            Assert.False(loggedIn);
            Assert.Equal(false, failedWithReadPermissions);
            Assert.False(facebook.IsLoggedIn());
            // Nobody is logged in, so no friend has loaded and there is no token; a logout reports back.
            Assert.Null(facebook.GetFriend("1"));
            Assert.Null(facebook.GetCurrentAccessToken());
            bool loggedOut = false;
            facebook.Logout(() => loggedOut = true, () => { });
            Assert.True(loggedOut);

            // A login before the SDK has initialized logs in once it has.
            typeof(Facebook.Unity.FB).GetProperty("IsInitialized").SetValue(null, false);
            initialized = false;
            failedWithReadPermissions = null;
            facebook.Login(() => loggedIn = true, hasReadPermissions => failedWithReadPermissions = hasReadPermissions);
            Assert.True(initialized);
            Assert.Equal(false, failedWithReadPermissions);
        }
    }
}
