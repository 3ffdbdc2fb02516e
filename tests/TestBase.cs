/*
 * Gives each test a reset Player and its own new temporary data folder, and clears both afterwards
 * through xUnit's IDisposable support. The assembly attribute turns off parallel runs, because
 * Player's static state is shared.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Zensator.Tests
{
    /// <summary>
    /// Each test starts on an empty stand-in engine, with Application.dataPath at a fresh folder.
    /// </summary>
    public abstract class TestBase : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps the folders apart; the N format gives 32 hex digits
        /// without dashes.
        /// </summary>
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "dho-tests-" + Guid.NewGuid().ToString("N"));

        protected TestBase()
        {
            Player.Reset();
            Directory.CreateDirectory(DataPath);
            Player.SetDataPath(DataPath);
        }

        public void Dispose()
        {
            Player.Reset();
            // The recursive delete removes everything the test wrote.
            Directory.Delete(DataPath, true);
        }

        protected static string TestData(string name)
        {
            // Resolves to the Data folder next to the test binaries, not under DataPath.
            return Path.Combine(AppContext.BaseDirectory, "Data", name);
        }
    }
}
