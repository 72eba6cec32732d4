using System;
using System.IO;
using System.Linq;
using UnityEngine;
using SkateSkape.Example;
using SkateSkape.Utils;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SkateSkape.Tests
{
    /// <summary>
    /// Each test starts the example's host afresh, with PlayerPrefs in a file of its own.
    /// </summary>
    public abstract class HostTest
    {
        protected const int TestLevel = 90;

        protected readonly Host host;

        protected HostTest()
        {
            PlayerPrefs.File = Path.GetTempFileName();
            host = new Host();
        }

        protected static string Level(int level) => File.ReadAllText(LevelFile(level));

        /// <summary>
        /// Writes the map as a level of its own and populates the scene from it.
        /// </summary>
        protected void Map(string map)
        {
            File.WriteAllText(LevelFile(TestLevel), map);
            new MapDataPopulator(host.PrefabSet, host.Values["CrystalsRemaining"]).Populate(TestLevel);
        }

        private static string LevelFile(int level) => Path.Combine(AppContext.BaseDirectory, "Resources", "Levels", $"Level{level}.txt");

        /// <summary>
        /// A map's rows as the host prints them.
        /// </summary>
        protected static string Rows(string map) => string.Concat(map.TrimEnd('\n').Split('\n').Select(row => row + Environment.NewLine));
    }
}
