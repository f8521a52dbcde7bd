using System;
using System.IO;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// Each test starts from an empty stand-in world with the example's assets and scenes, PlayerPrefs in a folder of its own.
    public abstract class WorldTest : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "naval-tests", Guid.NewGuid().ToString("N"));

        protected WorldTest()
        {
            Scenes.Start(DataPath);
        }

        public virtual void Dispose()
        {
            Host.Reset();
            if (Directory.Exists(DataPath)) Directory.Delete(DataPath, true);
        }

        /// Fails the test on any exception that the game's messages or coroutines raised and the stand-in logged.
        protected static void AssertNoExceptions()
        {
            Assert.Empty(Host.Exceptions);
        }
    }
}
