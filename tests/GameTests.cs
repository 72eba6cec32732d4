/*
 * Drives the host with typed commands and direct GameManager calls, then checks the active scene
 * name, the board text and the shared value assets. Direct manager calls are followed by
 * host.RunFrames because a scene load only finishes on a frame. Turn records pass through
 * PlayerPrefs, which is why one can be read after a level is left or a new Host is built.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using SkateSkape.Example;
using Xunit;

namespace SkateSkape.Tests
{
    /// <summary>
    /// Starting, restarting and advancing levels, scenes, records, the selector and
    /// level texts, through the GameManager as the example sets it up.
    /// </summary>
    public class GameTests : HostTest
    {
        private static string Scene => SceneManager.GetActiveScene().name;

        [Fact]
        public void StartLevelResetsTheLevelAndLoadsItsBoard()
        {
            // Values set before starting show that StartLevel clears keys and turns.
            host.Values["hasRedKey"].SetValue(1);
            host.Values["TurnsTaken"].SetValue(4);
            // The selector starts at 0, so one + picks level 1.
            host.Command("+");
            host.Command("start");

            Assert.Equal("Scenes/Gameboard", Scene);
            Assert.Equal(Rows(Level(1)), host.Board());
            Assert.Equal(0, host.Values["hasRedKey"].Value);
            Assert.Equal(0, host.Values["TurnsTaken"].Value);

            // Map 2 does not exist, so starting it goes to the end scene.
            host.Manager.StartLevel(2);
            host.RunFrames();
            Assert.Equal("Scenes/EndScene", Scene);
        }

        [Fact]
        public void RestartRebuildsTheSameLevel()
        {
            host.Command("+");
            host.Command("start");
            host.Command("d");
            host.Command("restart");

            Assert.Equal(Rows(Level(1)), host.Board());
            Assert.Equal(0, host.Values["TurnsTaken"].Value);
        }

        [Fact]
        public void NextLevelAdvancesAndEndsPastTheLastMap()
        {
            host.Command("start");
            // From level 0 the first NextLevel loads map 1; the second passes the last map.
            host.Manager.NextLevel();
            host.RunFrames();
            Assert.Equal(Rows(Level(1)), host.Board());

            host.Manager.NextLevel();
            host.RunFrames();
            Assert.Equal("Scenes/EndScene", Scene);
        }

        [Fact]
        public void MenuEndAndExit()
        {
            bool quit = false;
            Application.quitting += () => quit = true;
            host.Command("start");
            host.Command("menu");
            Assert.Equal("Scenes/MainMenu", Scene);
            // The menu scene has no colliders, so Board returns an empty string.
            Assert.Empty(host.Board());
            host.Manager.EndScreen();
            host.RunFrames();
            Assert.Equal("Scenes/EndScene", Scene);
            host.Command("quit");
            Assert.True(quit);
        }

        [Fact]
        public void RecordIsStoredWhenALevelIsLeftAndShownOnItsReturn()
        {
            // Two turns on level 0 (d, then s), then leaving it by starting level 1 stores 2 under
            // turnsTakenLevel0; starting level 0 again shows 2 as the record.
            host.Command("start");
            host.Command("d");
            host.Command("s");
            host.Command("+");
            host.Command("start");
            host.Command("-");
            host.Command("start");

            Assert.Equal(2, PlayerPrefs.GetInt("turnsTakenLevel0"));
            Assert.Equal(2, host.Values["TurnsTakenRecord"].Value);
        }

        [Fact]
        public void RecordOutlastsANewRun()
        {
            // Three turns, then NextLevel stores 3; the new Host's fresh assets still show 3 after
            // start, so the record comes from PlayerPrefs.
            host.Command("start");
            host.Command("d");
            host.Command("s");
            host.Command("a");
            host.Manager.NextLevel();
            host.RunFrames();

            Host next = new Host();
            next.Command("start");

            Assert.Equal(3, next.Values["TurnsTakenRecord"].Value);
        }

        [Fact]
        public void SelectorStopsAtTheHighestMap()
        {
            // The second + is held at 1, the highest index for which MapExists is true.
            host.Command("+");
            host.Command("+");
            Assert.Equal(1, host.Values["selectedLevel"].Value);
        }

        [Fact]
        public void LevelTextsComeFromLevelInfoByIndex()
        {
            host.Command("start");
            Assert.Equal("1. First slide", host.Title.Value);
            Assert.StartsWith("Slide with w a s d", host.Help.Value);

            // A level with no LevelInfo at its index leaves title and help empty.
            Map("XP X");
            host.Manager.StartLevel(TestLevel);
            host.RunFrames();
            Assert.Equal(string.Empty, host.Title.Value);
            Assert.Equal(string.Empty, host.Help.Value);
        }

        [Fact]
        public void Level0IsPlayedFromStartToTheExit()
        {
            host.Command("start");
            // These five turns collect level 0's two crystals and reach the exit, which loads
            // level 1 and its title.
            foreach (string move in new[] { "d", "s", "a", "d", "w" })
                host.Command(move);
            Assert.Equal("2. Keys and doors", host.Title.Value);
        }
    }
}
