using System;
using System.IO;
using BrataRen.Framework.Services;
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

        public static void RunFrames(int i_count)
        {
            for (var i = 0; i < i_count; i++)
            {
                PlayerLoop.RunFrame(1f / 30f);
            }
        }
    }
}
