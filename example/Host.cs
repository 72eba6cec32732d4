/*
 * Runs the game headless for tests and the console: the constructor resets the static Engine,
 * makes the shared value assets, builds one collider prefab per map letter with physics components
 * wired to those values through UnityEvents, and creates the GameManager from them. Command turns
 * a typed word into mover input or a manager call, then RunFrames steps Engine until no scene load
 * waits and every PhysicsObject has stopped. Screen and Board read the scene back as text. A
 * sceneLoaded handler adds the UI labels each time the board or menu scene loads, so only loads
 * after the constructor get labels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using SkateSkape.Components.Movement;
using SkateSkape.Components.Physics;
using SkateSkape.Components.UI;
using SkateSkape.DataObjects;
using SkateSkape.DataObjects.Variables;
using Object = UnityEngine.Object;

namespace SkateSkape.Example
{
    /// <summary>
    /// Does the host's part: the assets, prefabs and scene texts a Unity project holds, frames,
    /// and typed commands turned into input and button presses.
    /// </summary>
    public class Host
    {
        /// <summary>
        /// Kept in step with the cases of Command; + and - change selectedLevel, which start then
        /// passes to the GameManager.
        /// </summary>
        public const string Commands = "Commands: w a s d (move), + - (level), start, restart, menu, quit";

        // The first five are also the names of the GameManager's fields.
        private static readonly string[] valueNames = { "hasBlueKey", "hasRedKey", "hasYellowKey", "hasGreenKey", "selectedLevel",
            "CrystalsRemaining", "TurnsTaken", "TurnsTakenRecord" };

        /// <summary>
        /// Entry i becomes the LevelInfo of level i; the tests see entry 0 shown as the title "1.
        /// First slide", so the shown number starts at one.
        /// </summary>
        private static readonly (string name, string help)[] levels =
        {
            ("First slide", "Slide with w a s d, collect every crystal, then reach the exit. Rocks slide when pushed; mind the mine."),
            ("Keys and doors", "A key opens the door of its colour."),
        };

        /// <summary>
        /// One asset per name in valueNames, shared by the prefab components, the LevelUI, the
        /// GameManager and the labels, so a change made by any of them is seen by all.
        /// </summary>
        public Dictionary<string, IntegerValue> Values { get; } = new Dictionary<string, IntegerValue>();
        /// <summary>
        /// Keyed by the character a map uses for the object; Prefab fills it on first use.
        /// </summary>
        public Dictionary<char, GameObject> Prefabs { get; } = new Dictionary<char, GameObject>();
        public GameManager.PrefabCollection PrefabSet { get; }
        public StringValue Title { get; }
        public StringValue Help { get; }
        public GameManager Manager { get; }

        public Host()
        {
            // Engine is static, so a second Host, as in RecordOutlastsANewRun, first clears what
            // the previous one left.
            Engine.Reset();
            Engine.ExecutionOrder.Add(typeof(PhysicsObject));
            foreach (string name in valueNames)
                Values[name] = ScriptableObject.CreateInstance<IntegerValue>();
            Title = ScriptableObject.CreateInstance<StringValue>();
            Help = ScriptableObject.CreateInstance<StringValue>();

            // A brick is only the BoxCollider2D that Prefab adds, so it blocks but does nothing
            // else.
            Prefab('X');
            Prefab('P').AddComponent<PhysicsObject>();
            // Prefab returns the cached object, so both components land on the same player prefab.
            Prefab('P').AddComponent<ObjectMover>(("turnsTaken", Values["TurnsTaken"]), ("turnsTakenRecord", Values["TurnsTakenRecord"]));
            Prefab('C').AddComponent<PickupPhysics>(("onCollide", Event(() => Values["CrystalsRemaining"].ModValue(-1))));
            // A lowercase letter is a key and its uppercase twin the door: taking the key sets its
            // value to 1, and the door, whose condition is that value equal to 1, is destroyed
            // once it holds; DoorOpensWithItsKeyAndOthersBlock shows R removed with hasRedKey at 1
            // while B still blocks.
            foreach (var (key, value) in new[] { ('b', "hasBlueKey"), ('r', "hasRedKey"), ('y', "hasYellowKey"), ('g', "hasGreenKey") })
            {
                Prefab(key).AddComponent<PickupPhysics>(("onCollide", Event(() => Values[value].SetValue(1))));
                Prefab(char.ToUpper(key)).AddComponent<ConditionalPhysics>(("condition", Values[value]), ("conditionValue", 1), ("destroyOnCondition", true));
            }
            // The exit waits for CrystalsRemaining to reach 0 and then moves to the next level;
            // while crystals remain it blocks, as ExitBlocksUntilNoCrystalIsLeft shows.
            Prefab('E').AddComponent<ConditionalPhysics>(("condition", Values["CrystalsRemaining"]), ("conditionValue", 0),
                ("onCondition", Event(() => Manager.NextLevel())));
            Prefab('O').AddComponent<RockPhysics>();
            // Given no condition, the mine blocks like a wall and its collision restarts the
            // level.
            Prefab('M').AddComponent<ConditionalPhysics>(("onCollide", Event(() => Manager.RestartLevel())));

            PrefabSet = new GameManager.PrefabCollection
            {
                crystal = Prefabs['C'], player = Prefabs['P'], exit = Prefabs['E'], rock = Prefabs['O'], brick = Prefabs['X'], mine = Prefabs['M'],
                blueKey = Prefabs['b'], blueDoor = Prefabs['B'], redKey = Prefabs['r'], redDoor = Prefabs['R'],
                yellowKey = Prefabs['y'], yellowDoor = Prefabs['Y'], greenKey = Prefabs['g'], greenDoor = Prefabs['G'],
            };
            GameManager.LevelUI levelUI = new GameManager.LevelUI
            {
                Title = Title, Help = Help, CrystalsRemaining = Values["CrystalsRemaining"],
                TurnsTaken = Values["TurnsTaken"], TurnsTakenRecord = Values["TurnsTakenRecord"],
            };
            List<LevelInfo> levelInfos = levels.Select(l => ScriptableObject.CreateInstance<LevelInfo>(("levelName", l.name), ("helpText", l.help))).ToList();
            // Each pair sets a GameManager field by name; the first five valueNames are added as
            // (name, asset) pairs so the manager's key and level fields are the same assets as
            // Values.
            Manager = ScriptableObject.CreateInstance<GameManager>(new (string, object)[] { ("prefabs", PrefabSet), ("levelUI", levelUI), ("levelInfos", levelInfos) }
                .Concat(valueNames.Take(5).Select(name => (name, (object)Values[name]))).ToArray());

            SceneManager.sceneLoaded += (scene, mode) => AddTexts(scene.name);
        }

        /// <summary>
        /// Runs one command, then frames until nothing moves; false for an unknown command.
        /// </summary>
        public bool Command(string command)
        {
            // Trim lets a line read with spaces or a line ending still match.
            switch (command.Trim())
            {
                // w is +y, up the board, because Board prints the highest row first.
                case "w": Move(0, 1); break;
                case "a": Move(-1, 0); break;
                case "s": Move(0, -1); break;
                case "d": Move(1, 0); break;
                case "+": Values["selectedLevel"].ModValue(1); break;
                case "-": Values["selectedLevel"].ModValue(-1); break;
                case "start": Manager.StartLevel(Values["selectedLevel"]); break;
                case "restart": Manager.RestartLevel(); break;
                case "menu": Manager.MainMenu(); break;
                case "quit": Manager.Exit(); break;
                // An unknown word returns before any frame runs, so the scene is left untouched.
                default: return false;
            }
            RunFrames();
            return true;
        }

        public void RunFrames()
        {
            // The cap ends the loop on a board that never settles instead of hanging the caller.
            for (int frame = 0; frame < 10000; frame++)
            {
                Engine.Frame();
                // The check comes after a frame, so at least one frame always runs and a scene
                // load asked for by the command finishes before the board is judged still.
                if (!SceneManager.Loading && Object.FindObjectsOfType<PhysicsObject>().All(p => p.CurrentSpeed == 0))
                    return;
            }
        }

        /// <summary>
        /// The scene's name, its texts and the board, a letter per object.
        /// </summary>
        public string Screen()
        {
            StringBuilder screen = new StringBuilder(SceneManager.GetActiveScene().name).AppendLine();
            foreach (Text text in Object.FindObjectsOfType<Text>())
                screen.AppendLine(text.text);
            return screen.Append(Board()).ToString();
        }

        public string Board()
        {
            // Objects are grouped by rounded position; where two share a cell, the first name is
            // printed.
            var cells = Object.FindObjectsOfType<BoxCollider2D>().ToLookup(c => Vector3Int.RoundToInt(c.transform.position), c => c.gameObject.name);
            if (cells.Count == 0)
                return string.Empty;
            // Rows run from the highest y down and columns from the lowest x up, so a map row "XP
            // X" prints back the same way; an empty cell prints as a space.
            int left = cells.Min(c => c.Key.x), right = cells.Max(c => c.Key.x), bottom = cells.Min(c => c.Key.y);
            StringBuilder board = new StringBuilder();
            for (int y = cells.Max(c => c.Key.y); y >= bottom; y--)
            {
                for (int x = left; x <= right; x++)
                    board.Append(cells[new Vector3Int { x = x, y = y }].FirstOrDefault() ?? " ");
                board.AppendLine();
            }
            return board.ToString();
        }

        /// <summary>
        /// With no ObjectMover in the scene, as on the menu, the move is dropped.
        /// </summary>
        private void Move(int x, int y) => Object.FindObjectOfType<ObjectMover>()?.OnMove(new InputValue(new Vector2(x, y)));

        private GameObject Prefab(char letter)
        {
            if (!Prefabs.ContainsKey(letter))
            {
                Prefabs[letter] = GameObject.Prefab(letter.ToString());
                // Every prefab gets a BoxCollider2D, which is what Board looks for, so each placed
                // object shows on the board.
                Prefabs[letter].AddComponent<BoxCollider2D>();
            }
            return Prefabs[letter];
        }

        private static UnityEvent Event(UnityAction call)
        {
            UnityEvent unityEvent = new UnityEvent();
            unityEvent.AddListener(call);
            return unityEvent;
        }

        private void AddTexts(string scene)
        {
            if (scene == "Scenes/Gameboard")
            {
                // Title and help have no prefix, so the label shows only the level's text.
                AddText<UpdateUIString>(string.Empty, Title);
                AddText<UpdateUIString>(string.Empty, Help);
                AddText<UpdateUIInt>("Crystals left: ", Values["CrystalsRemaining"]);
                AddText<UpdateUIInt>("Turns: ", Values["TurnsTaken"]);
                AddText<UpdateUIInt>("Record: ", Values["TurnsTakenRecord"]);
            }
            else if (scene == "Scenes/MainMenu")
                AddText<UpdateUIInt>("Selected level: ", Values["selectedLevel"]);
        }

        private static void AddText<T>(string prefix, Object value) where T : Component, new()
        {
            // The label is named by its prefix, and T gets the prefix and the value asset to show
            // in the label's Text.
            GameObject label = new GameObject(prefix);
            label.AddComponent<Text>();
            label.AddComponent<T>(("prefix", prefix), ("value", value));
        }
    }
}
