/*
 * Starts a new-player game and checks what the start leaves behind. The persistency, user,
 * analytics, A/B test and Facebook services report STARTED in the locator. The locator returns the
 * same DataProvider and GramGUI instances the main component holds, and the shared context has
 * GameObject entities.
 */
using BrataRen.Framework.GUI;
using BrataRen.Framework.Services;
using BrataRen.Framework.Services.ABTest;
using BrataRen.Framework.Services.Analytics;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Services.SocialNetwork.Facebook;
using BrataRen.MergeKingdom.Data;
using Xunit;

namespace MergeKingdom.Tests
{
    public class StartTests
    {
        [Fact]
        public void TheStartRegistersAndStartsTheServicesAndBuildsTheWorld()
        {
            var main = TestScene.StartGame();
            var locator = ServiceLocator.Instance;

            Assert.NotNull(main.systems);
            foreach (object service in new object[] { locator.GetService<IPersistencyService>(), locator.GetService<BrataRen.Framework.Services.User.IUserService>(), locator.GetService<IAnalyticsService>(), locator.GetService<IABTestService>(), locator.GetService<IFacebook>() })
            {
                Assert.Equal(EnumServiceStatus.STARTED, locator.GetStatus(service));
            }
            // Assert.Same requires the very instances, not equal ones.
            Assert.Same(main.dataProvider, locator.GetService<DataProvider>());
            Assert.Same(main.gramGUI, locator.GetService<GramGUI>());
            Assert.NotEmpty(Contexts.sharedInstance.game.GetEntities(GameMatcher.GameObject));
        }
    }
}
