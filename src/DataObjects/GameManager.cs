/*
 * Runs the level flow as a shared asset. Starting a level saves the record of the level being
 * left, clears keys and UI values and loads the stored record. It then loads the board scene and
 * fills it from map data once the scene is ready. Records are kept in PlayerPrefs under
 * "turnsTakenLevel" plus the level number. A map number with no data leads to the end scene
 * instead.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using SkateSkape.Utils;
using SkateSkape.DataObjects.Variables;

namespace SkateSkape.DataObjects
{
    [CreateAssetMenu()]
    public class GameManager : ScriptableObject
    {
        /// <summary>
        /// Stays null until the first StartLevel, and that is how ResetVariables tells whether a
        /// level was already running.
        /// </summary>
        private MapDataPopulator mapDataPopulator;

        [SerializeField]
        private PrefabCollection prefabs;

        [SerializeField]
        private LevelUI levelUI;

        [SerializeField]
        private List<LevelInfo> levelInfos;

        [SerializeField]
        private IntegerValue hasBlueKey;
        [SerializeField]
        private IntegerValue hasRedKey;
        [SerializeField]
        private IntegerValue hasYellowKey;
        [SerializeField]
        private IntegerValue hasGreenKey;
        [SerializeField]
        private IntegerValue selectedLevel;

        /// <summary>
        /// Zero-based index of the level in play; the title shows it plus one.
        /// </summary>
        private int currentLevel;

        [System.Serializable]
        public struct LevelUI
        {
            public StringValue Title;
            public StringValue Help;

            public IntegerValue CrystalsRemaining;

            public IntegerValue TurnsTaken;
            public IntegerValue TurnsTakenRecord;
        }

        [System.Serializable]
        public struct PrefabCollection
        {
            public GameObject crystal;
            public GameObject player;
            public GameObject exit;

            public GameObject rock;
            public GameObject brick;
            public GameObject mine;

            public GameObject blueKey;
            public GameObject blueDoor;
            
            public GameObject redKey;
            public GameObject redDoor;

            public GameObject yellowKey;
            public GameObject yellowDoor;

            public GameObject greenKey;
            public GameObject greenDoor;
        }

        private void SetRecordValue(int level)
        {
            // Writes the record now held by the UI value under the given level's key, and flushes
            // PlayerPrefs to disk.
            string keyString = $"turnsTakenLevel{level}";
            PlayerPrefs.SetInt(keyString, levelUI.TurnsTakenRecord.Value);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Runs before currentLevel changes, so it saves the record of the level being left; nothing
        /// is saved before the first level of a run has started. Then the record of the incoming level
        /// is read, or 0 if none is stored.
        /// </summary>
        private void ResetVariables(int level)
        {
            if (mapDataPopulator != null)
                SetRecordValue(currentLevel);

            hasBlueKey.SetValue(0);
            hasRedKey.SetValue(0);
            hasYellowKey.SetValue(0);
            hasGreenKey.SetValue(0);

            levelUI.Title.SetValue(string.Empty);
            levelUI.Help.SetValue(string.Empty);
            levelUI.TurnsTaken.SetValue(0);
            string keyString = $"turnsTakenLevel{level}";
            levelUI.TurnsTakenRecord.SetValue(PlayerPrefs.HasKey(keyString) ? PlayerPrefs.GetInt(keyString) : 0);
        }

        private void OnEnable()
        {
            // Caps the selectable level at the highest map index found in Resources.
            selectedLevel.SetLimit(MapDataPopulator.GetTotalMaps());
        }

        public void StartLevel(IntegerValue level)
        {
            StartLevel(level.Value);
        }

        public void StartLevel(int level)
        {
            ResetVariables(level);
            // A new populator is made on every start, so mapDataPopulator is non-null for every
            // later ResetVariables call.
            mapDataPopulator = new MapDataPopulator(prefabs, levelUI.CrystalsRemaining);
            Debug.Log($"Starting level {level} ...");
            currentLevel = level;
            if (mapDataPopulator.MapExists(currentLevel))
            {
                SceneManager.LoadScene("Scenes/Gameboard");
                // The handler removes itself when it runs, so each start that loads the board
                // populates it once.
                SceneManager.sceneLoaded += OnSceneLoaded;
            }
            else
            {
                EndScreen();
            }
        }

        public void MainMenu()
        {
            SceneManager.LoadScene("Scenes/MainMenu");
        }

        public void EndScreen()
        {
            SceneManager.LoadScene("Scenes/EndScene");
        }

        public void RestartLevel()
        {
            StartLevel(currentLevel);
        }


        public void NextLevel()
        {
            // Level 0 is not saved here, but StartLevel still saves the record through
            // ResetVariables.
            if (currentLevel > 0)
                SetRecordValue(currentLevel);
            StartLevel(currentLevel + 1);
        }

        void OnSceneLoaded(Scene scene, LoadSceneMode mode)
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
            Debug.Log($"Loaded Level {currentLevel}");
            mapDataPopulator.Populate(currentLevel);

            LevelInfo levelInfo = null;
            // A level past the end of the list, or with an empty entry, keeps the empty title and
            // help set by ResetVariables; level 0 shows as "1. " followed by its name.
            if(levelInfos.Count > currentLevel)
                levelInfo = levelInfos[currentLevel];
            if (levelInfo)
            {
                levelUI.Title.SetValue($"{currentLevel+1}. {levelInfo.LevelName}");
                levelUI.Help.SetValue(levelInfo.HelpText);
            }
        }

        public void Exit()
        {
            Application.Quit();
        }
    }
}
