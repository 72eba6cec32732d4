/*
 * Builds a level from a text map in Resources at "Levels/Level" plus the map number. Each
 * character is one grid cell. Lines are rows, read top-down and placed downward from y 31, and
 * each letter picks a prefab from the collection. Crystals are also counted into a shared integer.
 * The class also checks whether a map exists and finds the highest map index.
 */
using UnityEngine;
using SkateSkape.DataObjects.Variables;
using static SkateSkape.DataObjects.GameManager;

namespace SkateSkape.Utils
{
    public class MapDataPopulator
    {
        private const string DATA_PATH_PREFIX = "Levels/Level";

        private readonly PrefabCollection prefabs;
        private readonly IntegerValue totalCrystals;


        public MapDataPopulator(PrefabCollection prefabs, IntegerValue totalCrystals)
        {
            this.prefabs = prefabs;
            this.totalCrystals = totalCrystals;
        }

        private GameObject addObject(GameObject prefab, Vector2Int position)
        {
            return Object.Instantiate(prefab, new Vector3(position.x, position.y, 0), Quaternion.identity);
        }

        public bool MapExists(int mapNum)
        {
            TextAsset text = Resources.Load<TextAsset>($"{DATA_PATH_PREFIX}{mapNum}");
            // The TextAsset converts to true only when an asset was loaded, so a missing file
            // gives false.
            return text;
        }

        public static int GetTotalMaps()
        {
            int num = 0;
            TextAsset text = Resources.Load<TextAsset>($"{DATA_PATH_PREFIX}{0}");
            while (text)
            {
                // Each pass loads the map at num and then increments it. With Level0 to Level4
                // present, the failing load is Level5 and num ends at 6, so the method returns 4,
                // the highest index. If Level0 is missing, the loop never runs and the result is
                // -2.
                text = Resources.Load<TextAsset>($"{DATA_PATH_PREFIX}{num++}");
            }
            return num - 2;
        }

        public void Populate(int mapNum)
        {
            // The count is cleared before the file check, so a missing map leaves it at 0.
            totalCrystals.SetValue(0);

            TextAsset text = Resources.Load<TextAsset>($"{DATA_PATH_PREFIX}{mapNum}");
            if (!text)
                return;
            
            // Splitting on all three line endings and keeping empty entries means a blank line
            // still takes a row, so later rows keep their place.
            string[] lines = text.text.Split(new[] { "\r\n", "\r", "\n" }, System.StringSplitOptions.None);
            
            for (int y = 0; y < lines.Length; y++)
            {
                for (int x = 0; x < lines[y].Length; x++)
                {
                    
                    switch (lines[y][x])
                    {
                        case 'X':
                            // Row 0 of the file goes to y 31 and each later row one lower, so 'X'
                            // at column 5 of the third line lands at (5, 29).
                            addObject(prefabs.brick, new Vector2Int(x, 31 - y));
                            break;
                        case 'P':
                            addObject(prefabs.player, new Vector2Int(x, 31 - y));
                            break;
                        case 'E':
                            addObject(prefabs.exit, new Vector2Int(x, 31 - y));
                            break;
                        case 'O':
                            addObject(prefabs.rock, new Vector2Int(x, 31 - y));
                            break;
                        case 'C':
                            addObject(prefabs.crystal, new Vector2Int(x, 31 - y));
                            totalCrystals.ModValue(1);
                            break;
                        // Uppercase letters place doors and the matching lowercase letters place
                        // keys.
                        case 'R':
                            addObject(prefabs.redDoor, new Vector2Int(x, 31 - y));
                            break;
                        case 'r':
                            addObject(prefabs.redKey, new Vector2Int(x, 31 - y));
                            break;
                        case 'B':
                            addObject(prefabs.blueDoor, new Vector2Int(x, 31 - y));
                            break;
                        case 'b':
                            addObject(prefabs.blueKey, new Vector2Int(x, 31 - y));
                            break;
                        case 'Y':
                            addObject(prefabs.yellowDoor, new Vector2Int(x, 31 - y));
                            break;
                        case 'y':
                            addObject(prefabs.yellowKey, new Vector2Int(x, 31 - y));
                            break;
                        case 'G':
                            addObject(prefabs.greenDoor, new Vector2Int(x, 31 - y));
                            break;
                        case 'g':
                            addObject(prefabs.greenKey, new Vector2Int(x, 31 - y));
                            break;
                        case 'M':
                            addObject(prefabs.mine, new Vector2Int(x, 31 - y));
                            break;
                        // Spaces, and any character without a case, place nothing.
                        case ' ':
                            break;
                    }
                }
            }
        }
    }
}
