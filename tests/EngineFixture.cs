using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine stand-in is static, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests {

    /// <summary>Gives each test a fresh engine and an empty persistent-data folder.</summary>
    public abstract class EngineTest : IDisposable {
        protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "program-tests-" + Guid.NewGuid().ToString("N"));

        protected EngineTest() {
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA", dataPath);
            Environment.SetEnvironmentVariable("UNITY_SYSTEM_LANGUAGE", null);
            Host.Reset();
        }

        /// <summary>The game's code may not have thrown (the engine logs such exceptions and goes on).</summary>
        public virtual void Dispose() {
            string thrown = string.Join("\n", Host.Exceptions);
            Host.Reset();
            if (Directory.Exists(dataPath)) Directory.Delete(dataPath, true);
            Assert.True(thrown == "", thrown);
        }
    }
}
