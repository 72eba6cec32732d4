/*
 * Lays out small boards with Map, one character per cell, and compares Board against Rows of the
 * expected layout. Moves go through host.Command, which frames until everything stops, or straight
 * through ObjectMover.OnMove with single Engine.Frame calls to see a slide under way. Some tests
 * set component fields by name, through Fill or CreateInstance with name and value pairs, to count
 * events or set limits.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SkateSkape.Components.Movement;
using SkateSkape.Components.Physics;
using SkateSkape.Components.UI;
using SkateSkape.DataObjects.Variables;
using SkateSkape.Utils;
using Xunit;

namespace SkateSkape.Tests
{
    /// <summary>
    /// Input, sliding, pushing, pickups, blockers, texts, values and maps.
    /// </summary>
    public class PhysicsTests : HostTest
    {
        [Fact]
        public void MoveAcceptsOnlyUnitInputWhileStillAndCountsTurns()
        {
            Map("XP  X");
            ObjectMover mover = Object.FindObjectOfType<ObjectMover>();
            PhysicsObject player = mover.GetComponent<PhysicsObject>();
            host.Values["TurnsTakenRecord"].SetValue(5);

            // A zero and a diagonal input are both refused, so the player has not started.
            mover.OnMove(new InputValue(Vector2.zero));
            mover.OnMove(new InputValue(new Vector2(1, 1)));
            Assert.Equal(0, player.CurrentSpeed);
            // One unit right starts the slide; after one frame the speed is 32, and the left input
            // given while moving is ignored, so the direction stays (1, 0) and one turn is
            // counted.
            mover.OnMove(new InputValue(new Vector2(1, 0)));
            Engine.Frame();
            mover.OnMove(new InputValue(new Vector2(-1, 0)));

            Assert.Equal(new Vector2(1, 0), player.CurrentDirection);
            Assert.Equal(32, player.CurrentSpeed);
            Assert.Equal(1, host.Values["TurnsTaken"].Value);
            // The record stays at 5 while the level is played; GameTests shows it changing when a
            // level is left.
            Assert.Equal(5, host.Values["TurnsTakenRecord"].Value);
        }

        [Fact]
        public void SlideStopsBeforeAWallOnWholeUnits()
        {
            Map("XP   X");
            host.Command("d");
            Assert.Equal(Rows("X   PX"), host.Board());
            // The player goes from x 1 to x 4, three whole units, and stops beside the wall at x
            // 5.
            Assert.Equal(new Vector3(4, 31, 0), Object.FindObjectOfType<ObjectMover>().transform.position);
        }

        [Fact]
        public void PushFiresOnCollideOncePerNewContact()
        {
            Map("XP O  X");
            int collisions = 0;
            UnityEvent onCollide = new UnityEvent();
            onCollide.AddListener(() => collisions++);
            // The counting event replaces the rock's onCollide; the player keeps pushing the rock
            // along, yet only the first contact counts.
            Object.FindObjectOfType<RockPhysics>().Fill(("onCollide", onCollide));

            host.Command("d");

            Assert.Equal(Rows("X   POX"), host.Board());
            Assert.Equal(1, collisions);
        }

        [Theory]
        [InlineData("d", false, "XP O  X", "X   POX")]
        [InlineData("a", false, "X  O PX", "XOP   X")]
        [InlineData("s", true, "XP O  X", "X   POX")]
        [InlineData("w", true, "X  O PX", "XOP   X")]
        public void PusherEndsBesideWhatItPushedInEachDirection(string command, bool vertical, string map, string expected)
        {
            // Vertical boards put each character on its own line, so the highest line is the row's
            // first character: s pushes down as d pushes right, and w up as a left.
            string Layout(string row) => vertical ? string.Join("\n", row.ToCharArray()) : row;
            Map(Layout(map));
            host.Command(command);
            Assert.Equal(Rows(Layout(expected)), host.Board());
        }

        [Fact]
        public void RockStopsAtAnythingAndPushesNothing()
        {
            // The rock stops at the crystal without taking it, and the player stops behind the
            // rock.
            Map("XPO CX");
            host.Command("d");
            Assert.Equal(Rows("X POCX"), host.Board());
            Assert.Equal(1, host.Values["CrystalsRemaining"].Value);
        }

        [Fact]
        public void PickupsAreTakenAndCounted()
        {
            // The player slides over both pickups, taking them: the one crystal brings
            // CrystalsRemaining from 1 to 0, and the red key sets hasRedKey.
            Map("XPCr X");
            host.Command("d");
            Assert.Equal(Rows("X   PX"), host.Board());
            Assert.Equal(0, host.Values["CrystalsRemaining"].Value);
            Assert.Equal(1, host.Values["hasRedKey"].Value);
        }

        [Fact]
        public void DoorOpensWithItsKeyAndOthersBlock()
        {
            Map("XPR B X");
            host.Values["hasRedKey"].SetValue(1);
            host.Command("d");
            Assert.Equal(Rows("X  PB X"), host.Board());
        }

        [Fact]
        public void ExitBlocksUntilNoCrystalIsLeftThenStartsTheNextLevelOnce()
        {
            // With one crystal left the exit blocks and the board is unchanged; at 0 the next move
            // reaches it and loads level 1.
            Map("XPEX");
            host.Values["CrystalsRemaining"].SetValue(1);
            host.Command("d");
            Assert.Equal(Rows("XPEX"), host.Board());

            host.Values["CrystalsRemaining"].SetValue(0);
            host.Command("d");
            Assert.Equal("2. Keys and doors", host.Title.Value);
            Assert.Equal(Rows(Level(1)), host.Board());
        }

        [Fact]
        public void MineBlocksAndRestartsTheLevel()
        {
            Map("XPMX");
            host.Command("d");
            Assert.Equal("Scenes/Gameboard", SceneManager.GetActiveScene().name);
            // The restart rebuilds level 0's shipped map, not the test board.
            Assert.Equal(Rows(Level(0)), host.Board());
        }

        [Fact]
        public void TextsShowPrefixValueAndSuffix()
        {
            Text AddText<T>(Object value) where T : Component, new()
            {
                GameObject label = new GameObject("label");
                Text text = label.AddComponent<Text>();
                label.AddComponent<T>(("prefix", "<"), ("suffix", ">"), ("value", value));
                return text;
            }
            Text title = AddText<UpdateUIString>(host.Title);
            Text turns = AddText<UpdateUIInt>(host.Values["TurnsTaken"]);
            // A null title leaves only prefix and suffix, "<>".
            host.Title.SetValue(null);
            host.Values["TurnsTaken"].SetValue(3);

            Engine.Frame();

            Assert.Equal("<>", title.text);
            Assert.Equal("<3>", turns.text);
        }

        [Fact]
        public void IntegerValueStartsAtItsInitialValueAndClampsEverySet()
        {
            // With initialValue 5, limit 10 and lowerLimit 2: ModValue(10) gives 15, held at 10;
            // SetValue(-1) is raised to 2; SetLimit(4) leaves 8 in place until the next change,
            // where ModValue(0) brings it to 4.
            IntegerValue value = ScriptableObject.CreateInstance<IntegerValue>(("initialValue", 5), ("limit", 10), ("lowerLimit", 2));
            Assert.Equal(5, value.Value);
            value.ModValue(10);
            Assert.Equal(10, value.Value);
            value.SetValue(-1);
            Assert.Equal(2, value.Value);
            value.SetValue(8);
            value.SetLimit(4);
            Assert.Equal(8, value.Value);
            value.ModValue(0);
            Assert.Equal(4, value.Value);
            Assert.Equal("text", ScriptableObject.CreateInstance<StringValue>(("initialValue", "text")).Value);
        }

        [Fact]
        public void ShippedMapsAreFoundAndPopulated()
        {
            // MapExists is true for 1 and false for 2, while GetTotalMaps gives 1; Populate(0)
            // places the player at (1, 30) and sets CrystalsRemaining to the map's 2 crystals.
            MapDataPopulator populator = new MapDataPopulator(host.PrefabSet, host.Values["CrystalsRemaining"]);
            Assert.True(populator.MapExists(1));
            Assert.False(populator.MapExists(2));
            Assert.Equal(1, MapDataPopulator.GetTotalMaps());

            populator.Populate(0);

            Assert.Equal(Rows(Level(0)), host.Board());
            Assert.Equal(new Vector3(1, 30, 0), Object.FindObjectOfType<ObjectMover>().transform.position);
            Assert.Equal(2, host.Values["CrystalsRemaining"].Value);
        }

        [Fact]
        public void MapsSplitOnEveryLineEndingAndSkipUnknownCharacters()
        {
            // \r\n, a lone \r and a lone \n each end a row; the unknown ? leaves an empty cell,
            // printed as a space, and the three C cells are counted.
            Map("XCX\r\nCXX\rX?C\nXXX");
            Assert.Equal(Rows("XCX\nCXX\nX C\nXXX"), host.Board());
            Assert.Equal(3, host.Values["CrystalsRemaining"].Value);
        }
    }
}
