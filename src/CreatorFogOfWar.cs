/*
 * Lets the user lift fog of war on a stored station grid. getFowCoords runs after a click or after
 * a change to the distance slider or fog dropdown. It loads the grid from PlayerPrefs, rebuilds
 * the fog layer, maps the mouse to a grid cell and adds it to a click history kept across calls.
 * It then toggles every recorded cell and, from the newest one, spreads along linked cells in four
 * directions up to the slider distance. The result is saved under a different PlayerPrefs key, and
 * two components on the _Map Gen object are then called.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

    public class CreatorFogOfWar : MonoBehaviour {
    /// <summary>
    /// shapes and rotations are not read in this class; connect and room give the codes stored in
    /// the grid arrays.
    /// </summary>
    private enum shapes { walk = 0, diamond, cross, bridgetCross, circle, L, spindle, pyramid };
    /// <summary>
    /// Connection codes run from N = 0 to Empty = 15. Each direction scan accepts only codes whose
    /// name holds its letter, so Empty or a missing letter stops the scan.
    /// </summary>
    private enum connect { N, E, S, W, NE, SE, SW, NW, NS, EW, WNE, NES, ESW, SWN, NESW, Empty };
    private enum rotations { None = 1, OneEighty, NinetyCW, NinetyCCW, FlipH, FlipV, FlipD, FlipOD };
    /// <summary>
    /// JsonUtility form of the station. The four int arrays hold the grid flattened column by
    /// column, with width × height entries each, and freeRow and freeCol hold paired entries.
    /// </summary>
    [System.Serializable]
    public class SaveFile
    {
        public int width;
        public int height;
        public int numberOfEdgeTiles;
        public int maxCorridors;
        public Random.State state;
        public int[] roomsTiles;
        public int[] connections;
        public int[] rotations;
        public int[] fogofwar;
        public List<int> freeRow = new List<int>();
        public List<int> freeCol = new List<int>();
    }
    /// <summary>
    /// Room codes start at 100, and a cell counts as a room whenever its code differs from None.
    /// </summary>
    private enum room : int { None = 100, Edge, Unreserved, Landing, Debrief, Corridor, Cargo, Ops, Power, Life, Liv, Med, Mess, Bar, Servers, Shops, Lecture, Hydroponics, Barracks, Armory, Recroom, Engineering, Brig, Research, Empty }

    public Slider fowDistance;
    public TMP_Text fowNumber;
    public TMP_Dropdown controlType;
    public TMP_Dropdown fow;
    /// <summary>
    /// Grids are indexed [x, y] and sized width × height by readFromFile.
    /// </summary>
    private int[,] roomType;
    private int[,] connections;
    private int[,] roomRotations;
    private int[,] fogOfWar;

    private List<int> freeRow = new List<int>();
    private List<int> freeCol = new List<int>();
    private int stationWidth;
    private int stationHeight;
    private int totalEdge;
    private int maxCorridors;

    /// <summary>
    /// Clicked cells, kept across calls and cleared only when the loaded fog holds no room at 0;
    /// every entry is toggled again on each call.
    /// </summary>
    private List<int> clickListX = new List<int>();
    private List<int> clickListY = new List<int>();

    private int fowDClicks;
    private Vector2 clickLocation = Vector2.zero;
    private bool clearList;
    private SaveFile savefile;
    private int xLocation;
    private int yLocation;
    /// <summary>
    /// Loop counters shared by the scans in getFowCoords; the save and load loops declare their
    /// own.
    /// </summary>
    private int i;
    private int j;

    void Start()
    {
        clickListX.Clear();
        clickListY.Clear();

        fowDistance.minValue = 0;
        fowDistance.maxValue = 5;
        fowDistance.value = 0;
        fowNumber.text = fowDistance.value.ToString();
        // Slider and dropdown changes rerun the whole pass with the current mouse position, so a
        // room under the pointer is also recorded as a click.
        fowDistance.onValueChanged.AddListener(delegate { getFowCoords(); });
        fow.onValueChanged.AddListener(delegate { getFowCoords(); });
    }

    private void Update()
    {
        fowNumber.text = fowDistance.value.ToString();
        // Clicks count only when the fog dropdown is not on its first entry.
        if (Input.GetMouseButtonDown(0) && fow.value != 0 )
        {
            if(controlType.captionText.text == "Basic" || controlType.captionText.text == "Einfach")
            {
                // Clicks in a bottom strip of the screen are ignored, and the strip is twice as
                // tall when the control level is not Basic.
                if (Input.mousePosition.y > Screen.height * 0.050925925f)
                {
                    getFowCoords();
                }
            }
            else
            {
                if (Input.mousePosition.y > Screen.height * 0.10185185f)
                {
                    getFowCoords();
                }
            }
        }
    }

    public void getFowCoords()
    {
        readFromFile();

        // The slider can reach the longer side of the grid.
        if (stationHeight >= stationWidth)
        {
            fowDistance.maxValue = (float)stationHeight;
        }
        else
        {
            fowDistance.maxValue = (float)stationWidth;
        }
        clearList = true;
        // clearList ends true only when no room cell in the loaded fog is 0; the first room found
        // at 0 breaks both loops.
        for (i = 0; i < stationWidth; i++)
        {
            for (j = 0; j < stationHeight; j++)
            {
                if (roomType[i, j] != (int)room.None && fogOfWar[i, j] == 0)
                {
                    clearList = false;
                    break;
                }
                else
                {
                    clearList = true;
                }
            }
            if (!clearList)
            {
                break;
            }
        }
        if (clearList)
        {
            clickListX.Clear();
            clickListY.Clear();
        }
        
        // The caption text, not the dropdown index, decides whether the slider can be used.
        if (fow.captionText.text == "No Fog of War" || fow.captionText.text == "Kein Fog of War")
        {
            fowDistance.interactable = false;
        }
        else
        {
            fowDistance.interactable = true;
        }


        // Overwrites the loaded fog with 1 for rooms and 0 for empty cells, so the state below is
        // rebuilt from the click history alone.
        fillFogOfWar();
        clickLocation = (Vector2)Camera.main.ScreenToWorldPoint(Input.mousePosition);
        // Tiles are 1.28 world units wide, with the grid centred on the origin. With width 10, x =
        // 0.5 gives 0.39 + 5, which floors to 5. With width 9, integer division gives 4, and the
        // extra 0.5 makes x = 0 land on the middle cell 4.
        if(stationWidth % 2 == 0)
        {
            xLocation = (Mathf.FloorToInt(clickLocation.x / 1.28f + (stationWidth / 2)));
        }
        else
        {
            xLocation = (Mathf.FloorToInt(clickLocation.x / 1.28f + (stationWidth / 2) + 0.5f));
        }
        if(stationHeight % 2 == 0)
        {
            yLocation = (Mathf.FloorToInt(clickLocation.y / 1.28f + (stationHeight / 2)));
        }
        else
        {
            yLocation = (Mathf.FloorToInt(clickLocation.y / 1.28f + (stationHeight / 2) + 0.5f));
        }
        // Only in-grid room cells are recorded, and a cell clicked twice appears twice.
        if (xLocation < stationWidth && xLocation >= 0 && yLocation < stationHeight && yLocation >= 0 && roomType[xLocation, yLocation] != (int)room.None)
        {
            clickListX.Add(xLocation);
            clickListY.Add(yLocation);
        }

        // Each entry flips its cell, 1 or 2 to 0 and 0 to 1, so a cell listed twice ends at 1
        // again (1 → 0 → 1).
        for (i = 0; i < clickListX.Count; i++)
        {
            if(fogOfWar[clickListX[i], clickListY[i]] == 1 || fogOfWar[clickListX[i], clickListY[i]] == 2)
            {
                fogOfWar[clickListX[i], clickListY[i]] = 0;
            }
            else if(fogOfWar[clickListX[i], clickListY[i]] == 0)
            {
                fogOfWar[clickListX[i], clickListY[i]] = 1;
            }
        }

        // Spreading starts only from the newest click, and only if that cell is now 0.
        if (clickListX.Count > 0 && fogOfWar[clickListX[clickListX.Count - 1], clickListY[clickListY.Count - 1]] == 0)
        {
            int limit = (int)fowDistance.value;
            // The limit is clamped to the last row, so k + 1 stays inside the grid.
            if (clickListY[clickListY.Count - 1] + limit > stationHeight - 1)
            {
                limit = stationHeight - 1;
            }
            else
            {
                limit = clickListY[clickListY.Count - 1] + limit;
            }
            // At distance 0 the limit equals y and the loop never runs. With height 8, y 5 and
            // distance 4, the limit is 7, so rows 6 and 7 are reached while each cell passed has a
            // north link; the first cell without one stops the scan.
            for (int k = clickListY[clickListY.Count - 1] ; k < limit; k++)
            {
                if (connections[clickListX[clickListX.Count - 1], k] == (int)connect.N || connections[clickListX[clickListX.Count - 1], k] == (int)connect.NE || connections[clickListX[clickListX.Count - 1], k] == (int)connect.NES || connections[clickListX[clickListX.Count - 1], k] == (int)connect.NESW || connections[clickListX[clickListX.Count - 1], k] == (int)connect.NS || connections[clickListX[clickListX.Count - 1], k] == (int)connect.NW || connections[clickListX[clickListX.Count - 1], k] == (int)connect.SWN || connections[clickListX[clickListX.Count - 1], k] == (int)connect.WNE )
                {
                    // A neighbour still at 1 becomes 2, and any other value becomes 0.
                    if (fogOfWar[clickListX[clickListX.Count - 1], k + 1] == 1)
                    {
                        fogOfWar[clickListX[clickListX.Count - 1], k + 1] = 2;
                    }
                    else
                    {
                        fogOfWar[clickListX[clickListX.Count - 1], k + 1] = 0;
                    }
                }
                else
                {
                    break;
                }
            }


             limit = (int)fowDistance.value;
            // Clamped at 0 so k - 1 never drops below row 0: with y 2 and distance 5, k runs 2
            // then 1 and reaches rows 1 and 0.
            if (clickListY[clickListY.Count - 1] - limit < 0)
            {
                limit = 0;
            }
            else
            {
                limit = clickListY[clickListY.Count - 1] - limit;
            }
            for (int k = clickListY[clickListY.Count - 1]; k > limit; k--)
            {
                if (connections[clickListX[clickListX.Count - 1], k] == (int)connect.S || connections[clickListX[clickListX.Count - 1], k] == (int)connect.NS || connections[clickListX[clickListX.Count - 1], k] == (int)connect.NES || connections[clickListX[clickListX.Count - 1], k] == (int)connect.ESW || connections[clickListX[clickListX.Count - 1], k] == (int)connect.NESW || connections[clickListX[clickListX.Count - 1], k] == (int)connect.SE || connections[clickListX[clickListX.Count - 1], k] == (int)connect.SW || connections[clickListX[clickListX.Count - 1], k] == (int)connect.SWN)
                {
                    if (fogOfWar[clickListX[clickListX.Count - 1], k - 1] == 1)
                    {
                        fogOfWar[clickListX[clickListX.Count - 1], k - 1] = 2;
                    }
                    else
                    {
                        fogOfWar[clickListX[clickListX.Count - 1], k - 1] = 0;
                    }
                }
                else
                {
                    break;
                }
            }

            limit = (int)fowDistance.value;
            // Same clamp as the north scan, applied to columns so k + 1 stays inside the grid.
            if (clickListX[clickListX.Count - 1] + limit > stationWidth - 1)
            {
                limit = stationWidth - 1;
            }
            else
            {
                limit = clickListX[clickListX.Count - 1] + limit;
            }
            for (int k = clickListX[clickListX.Count - 1]; k < limit; k++)
            {
                if (connections[k, clickListY[clickListY.Count - 1]] == (int)connect.E || connections[k, clickListY[clickListY.Count - 1]] == (int)connect.NES || connections[k, clickListY[clickListY.Count - 1]] == (int)connect.ESW || connections[k, clickListY[clickListY.Count - 1]] == (int)connect.EW || connections[k, clickListY[clickListY.Count - 1]] == (int)connect.NESW || connections[k, clickListY[clickListY.Count - 1]] == (int)connect.NE || connections[k, clickListY[clickListY.Count - 1]] == (int)connect.SE || connections[k, clickListY[clickListY.Count - 1]] == (int)connect.WNE)
                {
                    if (fogOfWar[k + 1, clickListY[clickListY.Count - 1]] == 1)
                    {
                        fogOfWar[k + 1, clickListY[clickListY.Count - 1]] = 2;
                    }
                    else
                    {
                        fogOfWar[k + 1, clickListY[clickListY.Count - 1]] = 0;
                    }
                }
                else
                {
                    break;
                }
            }

            limit = (int)fowDistance.value;
            if (clickListX[clickListX.Count - 1] - limit < 0)
            {
                limit = 0;
            }
            else
            {
                limit = clickListX[clickListX.Count - 1] - limit;
            }
            // Mirror of the south scan along x, using west links.
            for (int k = clickListX[clickListX.Count - 1]; k > limit; k--)
            {
                if (connections[k, clickListY[clickListY.Count - 1]] == (int)connect.W || connections[k, clickListY[clickListY.Count - 1]] == (int)connect.EW || connections[k, clickListY[clickListY.Count - 1]] == (int)connect.ESW || connections[k, clickListY[clickListY.Count - 1]] == (int)connect.NW || connections[k, clickListY[clickListY.Count - 1]] == (int)connect.SW || connections[k, clickListY[clickListY.Count - 1]] == (int)connect.SWN || connections[k, clickListY[clickListY.Count - 1]] == (int)connect.WNE || connections[k, clickListY[clickListY.Count - 1]] == (int)connect.NESW)
                {
                    if (fogOfWar[k - 1, clickListY[clickListY.Count - 1]] == 1)
                    {
                        fogOfWar[k - 1, clickListY[clickListY.Count - 1]] = 2;
                    }
                    else
                    {
                        fogOfWar[k - 1, clickListY[clickListY.Count - 1]] = 0;
                    }
                }
                else
                {
                    break;
                }
            }
        }
        // Saved under the GenStation key, not the SpaceStation key that readFromFile loads.
        writeToFile();
        // These calls on the _Map Gen components come only after saving.
        GameObject.Find("_Map Gen").GetComponent<CreatorRoomEdit>().passthrough();
        GameObject.Find("_Map Gen").GetComponent<CreatorMapRenderer>().renderStation();
    }

    private void fillFogOfWar()
    {
        // Fresh array sized from the loaded dimensions.
        fogOfWar = new int[stationWidth, stationHeight];


        for (int x = 0; x < stationWidth; x++)
        {
            for (int y = 0; y < stationHeight; y++)
            {
                if (roomType[x, y] != (int)room.None)
                {
                    fogOfWar[x, y] = 1;
                }
                else
                {
                    fogOfWar[x, y] = 0;
                }
            }
        }
    }

    //SET FILE STUFF   
    private void writeToFile()
    {
        SaveFile saveData = new SaveFile();
        saveData.width = stationWidth;
        saveData.height = stationHeight;
        saveData.numberOfEdgeTiles = totalEdge;
        saveData.maxCorridors = maxCorridors;
        // Records UnityEngine.Random's current global state, not the state that was loaded.
        saveData.state = UnityEngine.Random.state;
        // The flat index is i × height + j: with height 2, cell (1, 0) lands at index 2, and
        // readFromFile reads in the same order.
        saveData.roomsTiles = new int[stationHeight * stationWidth];
        saveData.connections = new int[stationHeight * stationWidth];
        saveData.rotations = new int[stationHeight * stationWidth];
        saveData.fogofwar = new int[stationHeight * stationWidth];

        int count = 0;
        for (int i = 0; i < stationWidth; i++)
        {
            for (int j = 0; j < stationHeight; j++)
            {
                saveData.roomsTiles[count] = roomType[i, j];
                saveData.connections[count] = connections[i, j];
                saveData.rotations[count] = roomRotations[i, j];
                saveData.fogofwar[count] = fogOfWar[i, j];
                count++;
            }
        }
        saveData.freeCol.Clear();
        saveData.freeRow.Clear();
        // Pairs are copied up to freeCol's count, so freeRow needs at least as many entries.
        for (int k = 0; k < freeCol.Count; k++)
        {
            saveData.freeCol.Add(freeCol[k]);
            saveData.freeRow.Add(freeRow[k]);
        }
        PlayerPrefs.DeleteKey("GenStation");
        PlayerPrefs.SetString("GenStation", JsonUtility.ToJson(saveData));
    }

    private void readFromFile()
    {
        // If the key is absent, the previously parsed savefile is used again.
        if (PlayerPrefs.HasKey("SpaceStation"))
        {
            string s;
            s = PlayerPrefs.GetString("SpaceStation");

            savefile = JsonUtility.FromJson<SaveFile>(s);
        }
        // The loaded fog fills fogOfWar here but is used only by the clearList check before
        // fillFogOfWar replaces it.
        roomType = new int[savefile.width, savefile.height];
        connections = new int[savefile.width, savefile.height];
        roomRotations = new int[savefile.width, savefile.height];
        fogOfWar = new int[savefile.width, savefile.height];

        stationWidth = savefile.width;
        stationHeight = savefile.height;
        totalEdge = savefile.numberOfEdgeTiles;
        maxCorridors = savefile.maxCorridors;
        int count = 0;
        for (int i = 0; i < savefile.width; i++)
        {
            for (int j = 0; j < savefile.height; j++)
            {
                roomType[i, j] = savefile.roomsTiles[count];
                connections[i, j] = savefile.connections[count];
                roomRotations[i, j] = savefile.rotations[count];
                fogOfWar[i, j] = savefile.fogofwar[count];
                count++;
            }
        }
        freeCol.Clear();
        freeRow.Clear();
        for (int i = 0; i < savefile.freeCol.Count; i++)
        {
            freeCol.Add(savefile.freeCol[i]);
            freeRow.Add(savefile.freeRow[i]);
        }
    }
}
