/*
 * Tests framework services that the game builds on: logger filter rules, the PlayerPrefs-backed
 * database, the event dispatcher, user identity and the signed dictionary file. Storage tests
 * start from a fresh persistent folder. Reloading PlayerPrefs and creating a new instance stands
 * for a restart, so the asserts show what survives on disk rather than in memory. Databases built
 * with true and a prefix keep their keys apart, so removing or deleting in one leaves another's
 * data in place.
 */
using System;
using System.IO;
using BrataRen.Framework.Event;
using BrataRen.Framework.Logger;
using BrataRen.Framework.Logger.Plugin;
using BrataRen.Framework.Services.Analytics.Lib.File;
using BrataRen.Framework.Services.Database;
using BrataRen.Framework.Services.UserService;
using UnityEngine;
using Xunit;

namespace MergeKingdom.Tests
{
    public class FrameworkTests
    {
        [Fact]
        public void LoggerCategoryRulesFilterLevels()
        {
            var category = new Category("Game.World");
            var plugin = new TestPlugin();
            var writer = new LogWriter(category, plugin, new Configuration());

            // The rule matches Game.World through the wildcard and turns off debug and info.
            // Returning true means it applied, so only the warning reaches the plugin.
            Assert.True(category.SetFilterRule("Game.*.debug|info=false"));
            writer.Debug("hidden");
            writer.Info("hidden too");
            Assert.Null(plugin.Pop());
            writer.Warning("shown");
            Assert.Equal("shown", plugin.Pop().message);

            // A rule for another category returns false. A rule with no level or value part
            // throws.
            Assert.False(category.SetFilterRule("Other.*.warning=false"));
            Assert.Throws<Exception>(() => category.SetFilterRule("Game.World"));

            // A rule set on a type's category stays when another writer for that type is made.
            GGLogger.GetLogWriter(typeof(FrameworkTests));
            // The category is looked up by the type's full name. Creating a second writer must not
            // reset it, so info stays disabled.
            Assert.True(GGLogger.GetCategory(typeof(FrameworkTests).FullName).SetFilterRule("MergeKingdom.*.info=false"));
            GGLogger.GetLogWriter(typeof(FrameworkTests));
            Assert.False(GGLogger.GetCategory(typeof(FrameworkTests).FullName).IsEnabled(LogLevel.Info));
        }

        [Fact]
        public void PersistedValueSurvivesRestartAndListenersHearChanges()
        {
            TestScene.NewPersistentFolder();
            var db = new PlayerPrefsDB(true, "p_");
            object heardKey = null;
            // The listener keeps only the last key it hears; Remove("gone") is the last change, so
            // that key is expected.
            db.Broadcaster.AddListener((key, value) => heardKey = key);
            db.Awake();
            db.SetString("coins", "120");
            db.SetBool("sound", true);
            db.SetString("gone", "x");
            db.Remove("gone");
            db.PersistData();
            Assert.Equal("gone", heardKey);

            PlayerPrefs.Reload();
            // The same prefix reads back the saved values after the restart, and the removed key
            // stays gone.
            IPersistencyService next = new PlayerPrefsDB(true, "p_");
            next.Awake();
            Assert.Equal("120", next.GetString("coins", null));
            Assert.True(next.GetBool("sound", false));
            Assert.False(next.HasKey("gone"));
        }

        [Fact]
        public void RemoveAndDeleteAllTouchOnlyTheDatabasesOwnKeys()
        {
            TestScene.NewPersistentFolder();
            var first = new PlayerPrefsDB(true, "a_");
            var second = new PlayerPrefsDB(true, "b_");
            // Keys need not be strings: int key 7 is stored and removed like any other.
            first.SetInt(7, 1);
            first.Remove(7);
            Assert.Empty(first.GetKeys());

            first.SetString("coins", "1");
            second.SetString("coins", "2");
            // DeleteAll on the a_ database must leave b_'s "coins" in place.
            first.DeleteAll();
            Assert.False(first.HasKey("coins"));
            Assert.Equal("2", second.GetString("coins", null));
        }

        private class Ping : EventBase
        {
            public Ping() : base("framework-test-ping") { }
        }

        [Fact]
        public void AHandlerMayRegisterAndUnregisterQueuesWhileAnEventIsDispatched()
        {
            EventQueue first = EventDispatcher.Register("framework-test-ping");
            EventQueue second = EventDispatcher.Register("framework-test-ping");
            EventQueue added = null;
            // The handler unregisters its own queue and registers a new one during a dispatch,
            // changing the list being walked.
            first.OnEvent += (queue, evt) =>
            {
                EventDispatcher.Unregister(queue);
                added = EventDispatcher.Register("framework-test-ping");
            };

            EventDispatcher.Dispatch(new Ping());
            // The other queue still gets the event once. The cleanup unregisters second and added;
            // first was already unregistered by its handler.
            Assert.Equal(1, second.pendingCount);
            EventDispatcher.Unregister(second);
            EventDispatcher.Unregister(added);
        }

        [Fact]
        public void ObjectArrayAsKeepsTheElementsAfterAnUnconvertibleOne()
        {
            // The null cannot become a string, but "c" after it is still kept.
            Assert.Equal(new[] { "a", "c" }, new object[] { "a", null, "c" }.As<string>());
        }

        [Fact]
        public void UserIdIsStableAndFirstInstallOnlyOnce()
        {
            TestScene.NewPersistentFolder();
            var first = new UserProvider();
            first.RegisterProvider(new PlayerPrefsDB());
            first.Start();
            Assert.True(first.IsFirstInstall());
            // The ID is 32 lowercase hex digits, and after the restart it is read back rather than
            // made anew.
            Assert.Matches("^[0-9a-f]{32}$", first.GetUserID());

            PlayerPrefs.Reload();
            var second = new UserProvider();
            second.RegisterProvider(new PlayerPrefsDB());
            second.Start();
            Assert.False(second.IsFirstInstall());
            Assert.Equal(first.GetUserID(), second.GetUserID());
        }

        [Fact]
        public void DictionaryFileRoundTripsAndResetsOnTamper()
        {
            var folder = TestScene.NewPersistentFolder();
            var file = new DictionaryFile("store.dat");
            file.SetString("session", "s-1");
            // A new instance over the same file reads both values back.
            file.SetInt("count", 3, true);

            var reread = new DictionaryFile("store.dat");
            Assert.Equal("s-1", reread.GetString("session", null));
            Assert.Equal(3, reread.GetInt("count", 0));

            // A signature that no longer matches makes the next load start empty rather than trust
            // the data.
            File.WriteAllText(Path.Combine(folder, "store.dat.signature"), "forged");
            var tampered = new DictionaryFile("store.dat");
            Assert.False(tampered.HasKey("session"));
        }
    }
}
