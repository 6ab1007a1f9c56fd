using System;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Services.GameBackend;
using BrataRen.Framework.Services.GameBackend.Authentication;
using BrataRen.Framework.Services.GameBackend.GameAction;
using BrataRen.Framework.Services.GameBackend.LeaderboardSystem;
using BrataRen.Framework.Services.GameBackend.Persistency;
using BrataRen.Framework.Services.GameBackend.PlayerProfile;
using BrataRen.Framework.Services.GameBackend.SpecialOffers;
using BrataRen.Framework.Services.SocialNetwork.Facebook;
using GameSparks.Core;
using Xunit;

namespace MergeKingdom.Tests
{
    /// <summary>
    /// The backend layer through its factories, as a caller uses them: the adapter type comes from the
    /// Context setting the start writes ("Mock" by default, "Gamesparks" when chosen).
    /// </summary>
    public class BackendTests : IDisposable
    {
        private readonly object _chosenBackend = BrataRen.Framework.Context.Context.GetInstance().GetData("ctx/gamebackend", "gameBackendAdapter");

        public void Dispose()
        {
            BrataRen.Framework.Context.Context.GetInstance().SetData("ctx/gamebackend", "gameBackendAdapter", _chosenBackend);
        }

        private static string UseBackend(string i_type)
        {
            BrataRen.Framework.Context.Context.GetInstance().SetData("ctx/gamebackend", "gameBackendAdapter", i_type);
            return BrataRen.Framework.Context.Context.GetInstance().GetData("ctx/gamebackend", "gameBackendAdapter") as string;
        }

        [Fact]
        public void MockLeaderboardFetchReturnsItsRows()
        {
            ILeaderboard leaderboard = LeaderboardFactory.GetLeaderboardAdapter(UseBackend("Mock"));
            leaderboard.Name = "trophies";
            bool fetched = false;
            GameBackendServiceException error = null;

            leaderboard.Update(() => fetched = true, e => error = e, 0, false, true);

            Assert.Null(error);
            Assert.True(fetched);
            Assert.Equal(5, leaderboard.Rankings.Count);
            Assert.Equal("Player #1", leaderboard.Rankings[0].PlayerName);
            Assert.Equal(1, leaderboard.Rankings[0].Rank);
            Assert.Equal(100, leaderboard.Rankings[0].Score);
            Assert.Equal("1", leaderboard.Rankings[0].SocialUser.Id);
            Ranking me = leaderboard.Rankings[4];
            Assert.True(me.ItIsMe);
            Assert.Equal(5, me.Rank);
        }

        [Fact]
        public void MockGameActionAnswers()
        {
            IGameAction gameAction = GameActionFactory.GetGameActionAdapter(UseBackend("Mock"));
            var data = new GSRequestData();
            data.BaseData["towers"] = 3L;
            GameActionResponse answer = null;
            GameBackendServiceException error = null;

            gameAction.Do(new GameActionRequest("sendCombatResult", data), r => answer = r, e => error = e);

            Assert.Null(error);
            Assert.NotNull(answer);
            Assert.NotNull(answer.Data);
        }

        [Fact]
        public void MockCloudKeyValueStoreKeepsValue()
        {
            IPersistedDatabase database = PersistedDatabaseFactory.GetDatabaseAdapter(UseBackend("Mock"));
            string read = null;
            string readNamespaced = null;
            GameBackendServiceException error = null;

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
        }

        [Fact]
        public void MockPlayerProfileLoads()
        {
            IPlayerProfile profile = PlayerProfileFactory.GetPlayerProfileAdapter(UseBackend("Mock"));
            PlayerProfileData loaded = null;
            GameBackendServiceException error = null;

            profile.SetDisplayName("Sir Merge", () => { }, e => error = e);
            profile.GetPlayerProfileData(p => loaded = p, e => error = e);

            Assert.Null(error);
            Assert.Equal("Sir Merge", loaded.DisplayName);
            Assert.Equal("TR", loaded.Country);
            Assert.True(loaded.IDMappings.ContainsKey("servogramUserID"));
        }

        [Fact]
        public void MockSpecialOfferLoads()
        {
            ISpecialOfferService offers = SpecialOfferFactory.GetSpecialOfferServiceAdapter(UseBackend("Mock"));
            SpecialOffer offer = null;
            GameBackendServiceException error = null;

            offers.GetSpecialOffer(o => offer = o, e => error = e);

            Assert.Null(error);
            Assert.Equal("test title", offer.Title);
            Assert.Equal("xlarge", offer.ProductID);
            Assert.Equal(86400u, offer.Duration);
            Assert.True(offer.EndTime > offer.StartTime);
        }

        [Fact]
        public void GamesparksSignInEndsInErrorCallback()
        {
            IAuthentication authentication = AuthenticationFactory.GetAuthenticationAdapter(UseBackend("Gamesparks"));
            bool signedIn = false;
            GameBackendServiceException error = null;

            authentication.Authenticate(() => signedIn = true, e => error = e);

            Assert.False(signedIn);
            Assert.NotNull(error);
            Assert.False(authentication.IsAuthenticated);
        }

        [Fact]
        public void GamesparksGameActionEndsInErrorCallback()
        {
            IGameAction gameAction = GameActionFactory.GetGameActionAdapter(UseBackend("Gamesparks"));
            GameActionResponse answer = null;
            GameBackendServiceException error = null;

            gameAction.Do(new GameActionRequest("sendCombatResult", new GSRequestData()), r => answer = r, e => error = e);

            Assert.Null(answer);
            Assert.NotNull(error);
        }

        [Fact]
        public void FacebookLoginReportsCancelled()
        {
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
            facebook.Login(() => loggedIn = true, hasReadPermissions => failedWithReadPermissions = hasReadPermissions);

            Assert.True(initialized);
            Assert.False(loggedIn);
            Assert.Equal(false, failedWithReadPermissions);
            Assert.False(facebook.IsLoggedIn());
        }
    }
}
