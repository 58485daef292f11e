/*
 * Builds and edits a tile-grid station map. Parallel int grids hold each tile's room type, exit
 * set, rotation and fog flag, and the working grids are saved as JSON under the PlayerPrefs key
 * GenStation. Start either loads a station from the EditStation key or resets to a blank grid
 * sized by the sliders. generateMap resizes the grid and re-centres any station held under
 * SpaceStation. The corridor routines first reload the SpaceStation save into the Current grids
 * through readFromCurrent, carve exits with addExit and the neighbour checks, then point the
 * working grids at the result and save it. The fields row and col act as a shared cursor that
 * moveDirection steps, so callers set them before a step and read them after.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using TMPro;

public class CreatorMapGen : MonoBehaviour
{
    /// <summary>
    /// Tile kinds start at 100, so they stay apart from the connect codes 0–16 and rotation codes
    /// 1–8 kept in the parallel grids. None marks a tile outside the station. checkNESW treats
    /// Unreserved like None, so the corridor walk in corridorComplete never steps onto Unreserved
    /// tiles.
    /// </summary>
    private enum room
    {
        None = 100,
        Edge = 101,
        Unreserved = 102,
        Landing = 103,
        Debrief = 104,
        Corridor = 105,
        Cargo = 106,
        Ops = 107,
        Power = 108,
        Life = 109,
        Liv = 110,
        Med = 111,
        Mess = 112,
        Bar = 113,
        Servers = 114,
        Shops = 115,
        Lecture = 116,
        Hydroponics = 117,
        Barracks = 118,
        Armory = 119,
        Recroom = 120,
        Engineering = 121,
        Brig = 122,
        Research = 123,
        Empty = 124
    }

    /// <summary>
    /// Values 0–3 double as direction codes for moveDirection, addExit, directionIsSafe and the
    /// NESW arrays: N=0, E=1, S=2, W=3. (d + 2) % 4 gives the opposite side, so E (1) pairs with W
    /// (3). Values 4–14 are the combined exit sets that addExit builds. Empty marks a tile with no
    /// exits yet, and corridorComplete uses None for a tile it handled but gave no exit.
    /// </summary>
    private enum connect
    {
        N, // 0
        E, // 1
        S, // 2
        W, // 3
        NE, // 4
        SE, // 5
        SW, // 6
        NW, // 7
        NS, // 8
        EW, // 9
        WNE, // 10
        NES, // 11
        ESW, // 12
        SWN, // 13
        NESW, // 14
        Empty, // 15
        None // 16
    }


    private enum shapes
    {
        walk, // 0
        diamond, // 1
        cross, // 2
        bridgetCross, // 3
        circle, // 4
        L, // 5
        spindle, // 6
        pyramid, // 7
    }

    /// <summary>
    /// Codes start at 1. A fresh grid is filled with None (1), and makeRotations draws from None
    /// through FlipOD (8).
    /// </summary>
    private enum rotations
    {
        None = 1,
        OneEighty = 2,
        NinetyCW = 3,
        NinetyCCW = 4,
        FlipH = 5,
        FlipV = 6,
        FlipD = 7,
        FlipOD = 8
    }

  ///////////////////////////////////////////////////////////////

  [Serializable]
    public class SaveFile
    {
        /// <summary>
        /// JsonUtility serialises these public fields. Each grid is stored flattened with one entry
        /// per tile at index i * height + j, so width and height must be known before the arrays
        /// can be unpacked. freeRow and freeCol are paired lists of equal length.
        /// </summary>
        public int width, height, numberOfEdgeTiles, maxCorridors;
        /// <summary>
        /// writeToFile records the generator's state here, but neither read method restores it.
        /// </summary>
        public Random.State state;
        public int[] roomsTiles;
        public int[] connections;
        public int[] rotations;
        public int[] fogofwar;
        public List<int> freeRow = new List<int>();
        public List<int> freeCol = new List<int>();
    }
//Initialize Objects

  [Header("Control Sliders")]
    public Slider setMinMaxWidth;

    public Slider setMinMaxHeight;

    /// <summary>
    /// Chooses the English or German labels when setVariables rebuilds the size dropdown.
    /// </summary>
    public Toggle isEnglish;

    /// <summary>
    /// In setVariables' texture checks, option index k is paired with a factor of k + 1. Options
    /// are removed from the top when the station drawn at that factor would reach 8192 pixels.
    /// </summary>
    public TMP_Dropdown sizes;

    [Header("Camera")]
    public Camera mainCam;

    /// <summary>
    /// Working grids are indexed [row, col], with the first index running over the station width.
    /// As moveDirection shows, row grows to the east and col grows to the north.
    /// </summary>
    private int[,] roomType;
    /// <summary>
    /// Holds connect codes: a tile's exit set, Empty or None.
    /// </summary>
    private int[,] connections;
    private int[,] roomRotations;
    /// <summary>
    /// Written by nothing in this class and not saved; the fog and rotation grids are the ones that
    /// get persisted.
    /// </summary>
    private int[,] floorTiles;
    /// <summary>
    /// fillFogOfWar sets 1 for station tiles and 0 for None tiles; changeSize and the loaders
    /// overwrite it from saves.
    /// </summary>
    private int[,] fogOfWar;

    //these are used when determining where the player can go methinks
    private int[] exits;

    //current station is used when expanding existing maps
    private int[,] roomTypeCurrent;
    /// <summary>
    /// readFromCurrent rebuilds all four Current grids from the SpaceStation save on every call.
    /// Edits to them are lost unless the arrays are handed to the working fields and written out
    /// before the next read.
    /// </summary>
    private int[,] connectionsCurrent;
    private int[,] roomRotationsCurrent;
    private int[,] fogOfWarCurrent;

    /// <summary>
    /// writeToFile walks exactly this width by height range, so these must match the working
    /// arrays' lengths whenever a save is written.
    /// </summary>
    private int stationWidth, stationHeight;
    /// <summary>
    /// Filled by readFromCurrent. The corridor routines bound their loops with savecurrent.width
    /// and height instead.
    /// </summary>
    private int stationWidthCurrent, stationHeightCurrent;

    private int area;

    //row and col are what correspond to which tile when moving around this file
    private int row, col;
    private int crossArmSize;
    private int genShape;

    private int seed;

    //total tiles on the edge that are open
    private int totalEdge;

    //keeps track of how many corridors we need to place in a map
    private int maxCorridors;

    //we initially need this to be done to place the right amount of corridors
    private int totalEdgeCurrent, maxCorridorsCurrent;

    private GameObject parentGameObject;
    private GameObject floorQuad;
    private GameObject wallQuad;
    private GameObject roomQuad;


    //stores current number of corridors
    private readonly List<int> freeRow = new List<int>();
    /// <summary>
    /// Paired with freeRow by index, so entry k is the tile (freeRow[k], freeCol[k]). trimExcess
    /// rebuilds both lists from the Unreserved tiles, and each read method overwrites them from the
    /// save it loads.
    /// </summary>
    private readonly List<int> freeCol = new List<int>();

    //used when picking a random door on the edge
    private readonly List<int> edgeRow = new List<int>();
    /// <summary>
    /// Paired with edgeRow. findEdgeTiles fills both with the traced outline, and totalEdge takes
    /// their final count.
    /// </summary>
    private readonly List<int> edgeCol = new List<int>();

    //used to store possible tiles a corridor can generate on
    private readonly List<int> posCorRow = new List<int>();
    private readonly List<int> posCorCol = new List<int>();

    //used to store currently filled corridor tiles
    private readonly List<int> freeCorRow = new List<int>();
    private readonly List<int> freeCorCol = new List<int>();

    //in case we have to enlarge the images after loading the old one
    private int resMultiplier = 1;

    //save and load shenanigans
    SaveFile savefile = new SaveFile();
    /// <summary>
    /// Holds the last SpaceStation save that was read. checkNESW, addNESWCors and corCapCheck take
    /// their grid bounds from its width and height, so readFromCurrent must run before they do.
    /// </summary>
    SaveFile savecurrent = new SaveFile();

    /// <summary>
    /// Shared by corridorComplete and pickDir. pickDir overwrites it, but corridorComplete reads it
    /// only right after drawing it, so the overwrite does not disturb that read.
    /// </summary>
    private int r;
    private int stationSeed;
    private float scale = 1;
    private float loadProgress;

    /// <summary>
    /// True only while Start sets the sliders after a load. generateMap does nothing while it is
    /// set, so a call that reaches generateMap during those two assignments cannot overwrite the
    /// loaded station.
    /// </summary>
    private bool editStation;

    public void Awake()
    {
    }

    // Start is called before the first frame update
    void Start()
    {
        // A non-empty EditStation entry loads that station, saves it and refreshes the editor,
        // renderer and camera. Otherwise every PlayerPrefs key is wiped and a blank grid at the
        // slider size is created.
        if (PlayerPrefs.HasKey("EditStation"))
        {
            if (PlayerPrefs.GetString("EditStation") != string.Empty)
            {
                readFromFile();
                // Writing straight after reading puts the loaded station under GenStation as well,
                // before the other components refresh.
                writeToFile();
                GameObject.Find("_Map Gen").GetComponent<CreatorRoomEdit>().passthrough();
                GameObject.Find("_Map Gen").GetComponent<CreatorMapRenderer>().renderStation();
                GameObject.Find("_Map Gen").GetComponent<CreatorMapRenderer>().manageCamera();
                // The flag brackets both slider assignments. If generateMap runs in response to
                // either one, it returns at once instead of rebuilding the grids that were just
                // loaded.
                editStation = true;
                setMinMaxHeight.value = stationHeight;
                setMinMaxWidth.value = stationWidth;
                editStation = false;
            }
            else
            {
                // An empty EditStation string is handled exactly like a missing key.
                PlayerPrefs.DeleteAll();
                clearStation();
            }
        }
        else
        {
            PlayerPrefs.DeleteAll();
            clearStation();
        }
    }

    public void generateMap()
    {
        // Rebuilds blank working grids at the slider size. If a SpaceStation save exists, its
        // occupied region is copied in, centred, and the result is written to GenStation. Unlike
        // clearStation, this asks for no render or camera update.
        if (!editStation)
        {
            setVariables();
            fillArray(ref roomType, (int) room.None);
            fillArray(ref connections, (int) connect.Empty);
            fillArray(ref roomRotations, (int) rotations.None);
            // Fog is built after the None fill, so at this point the whole fog grid is 0.
            // changeSize then copies the saved fog values over the region it transfers.
            fillFogOfWar();

            if (PlayerPrefs.HasKey("SpaceStation"))
            {
                changeSize();
            }

            writeToFile();
        }
    }

    public void clearStation()
    {
        // Performs the same reset as generateMap without copying the saved station, then refreshes
        // the editor, renderer and camera, so the visible result is a blank grid at the slider
        // size.
        setVariables();
        fillArray(ref roomType, (int) room.None);
        fillArray(ref connections, (int) connect.Empty);
        fillArray(ref roomRotations, (int) rotations.None);
        fillFogOfWar();
        writeToFile();
        GameObject.Find("_Map Gen").GetComponent<CreatorRoomEdit>().passthrough();
        GameObject.Find("_Map Gen").GetComponent<CreatorMapRenderer>().renderStation();
        GameObject.Find("_Map Gen").GetComponent<CreatorMapRenderer>().manageCamera();
    }

 //////////////////////////////////////////////////////////////////////////////////////
 //            File Operators
 //////////////////////////////////////////////////////////////////////////////////////
    private void changeSize()
    {
        // Re-centres the saved station inside the freshly sized working grids. It finds the
        // bounding box of non-None tiles in the save and computes where that box must start to sit
        // in the middle. It clamps when the box is larger than the new grid, then copies tiles
        // along whichever axis changed size.
        readFromCurrent();

        // These are positive when the new grid is larger. Only whether each is zero matters below,
        // because that decides which copy pass runs.
        int widthChange = roomType.GetLength(0) - roomTypeCurrent.GetLength(0);
        int heightChange = roomType.GetLength(1) - roomTypeCurrent.GetLength(1);

        //these numbers hold how many tiles to grab from the map we saved
        int rowX = 0, colX = 0;

        // The scan below narrows colStart and colEnd to the lowest and highest first index of any
        // non-None tile, and rowStart and rowEnd to the lowest and highest second index.
        int colStart = roomTypeCurrent.GetLength(0), colEnd = 0;

        int rowStart = roomTypeCurrent.GetLength(1), rowEnd = 0;

        //finds the edges of the map by comparing the width to the set size
        for (int i = 0; i < roomTypeCurrent.GetLength(0); i++)
        {
            for (int j = 0; j < roomTypeCurrent.GetLength(1); j++)
            {
                // Only occupied tiles widen the box. If there are none, colStart stays at the
                // width and colEnd at 0, so the lengths below come out zero or negative and
                // neither copy loop runs.
                if (roomTypeCurrent[i, j] != (int) room.None)
                {
                    if (colStart > i)
                    {
                        colStart = i;
                    }

                    if (colEnd < i)
                    {
                        colEnd = i;
                    }

                    if (rowStart > j)
                    {
                        rowStart = j;
                    }

                    if (rowEnd < j)
                    {
                        rowEnd = j;
                    }
                }
            }
        }

        //set the number of tiles to get from the map we had saved, so it doesn't take too many we don't need
        int widthLength = colEnd - colStart + 1;
        // Example: occupied first indices 2..5 give widthLength 4.
        int heightLength = rowEnd - rowStart + 1;

        //which part of the map is placed where center
        int widthCenter = Mathf.CeilToInt(roomType.GetLength(0) / 2);
        // The division is integer division, so CeilToInt has nothing left to round: a size of 9
        // gives 4, not 5.
        int heightCenter = Mathf.CeilToInt(roomType.GetLength(1) / 2);

        //sets where we should pull data from the saved map by comparing the edges
        rowX = widthCenter - Mathf.CeilToInt(widthLength / 2);
        // rowX is the destination offset along the first index and colX along the second. Example:
        // new width 10 and a box 4 wide give widthCenter 5 and rowX 5 - 2 = 3, so the box lands on
        // first indices 3..6.
        colX = heightCenter - Mathf.CeilToInt(heightLength / 2);

        //don't let us grab more tiles than are available in the new station - only really protects against going smaller
        if (widthLength > roomType.GetLength(0))
        {
            // Here rowX is negative. Example: new width 6 and a box 10 wide give rowX 3 - 5 = -2.
            // The source start moves 2 further in, and the 6 columns copied are the middle of the
            // box.
            colStart += Mathf.Abs(rowX);
            widthLength = roomType.GetLength(0);
            rowX = 0;
        }

        //we're updating the width of the map, so we need to populate both sides of the map
        if (widthChange != 0)
        {
            // Shifts along the first index only. Each copied column keeps its second index
            // unchanged and runs over the full new height.
            for (int i = 0; i < widthLength; i++)
            {
                for (int j = 0; j < roomType.GetLength(1); j++)
                {
                    roomType[i + rowX, j] = roomTypeCurrent[i + colStart, j];
                    connections[i + rowX, j] = connectionsCurrent[i + colStart, j];
                    roomRotations[i + rowX, j] = roomRotationsCurrent[i + colStart, j];
                    fogOfWar[i + rowX, j] = fogOfWarCurrent[i + colStart, j];
                }
            }
        }

        //don't let us grab more tiles than are available in the new station - only really protects against going smaller
        if (heightLength > roomType.GetLength(1))
        {
            // Mirrors the width clamp for the second axis, cutting the middle of a box taller than
            // the new grid.
            rowStart += Mathf.Abs(colX);
            heightLength = roomType.GetLength(1);
            colX = 0;
        }

        //we're updating the height of the map, so we need to populate both sides of the array
        if (heightChange != 0)
        {
            // Shifts along the second index only, copying across with the first index unshifted.
            for (int i = 0; i < roomType.GetLength(0); i++)
            {
                for (int j = 0; j < heightLength; j++)
                {
                    roomType[i, j + colX] = roomTypeCurrent[i, j + rowStart];
                    connections[i, j + colX] = connectionsCurrent[i, j + rowStart];
                    roomRotations[i, j + colX] = roomRotationsCurrent[i, j + rowStart];
                    fogOfWar[i, j + colX] = fogOfWarCurrent[i, j + rowStart];
                }
            }
        }
    }

 //////////////////////////////////////////////////////////////////////////////////////   
    private void setVariables()
    {
        //reset all the dynamic lists
        freeCol.Clear();
        freeCorCol.Clear();
        freeCorRow.Clear();
        freeRow.Clear();

        //set station width
        stationWidth = Mathf.RoundToInt(setMinMaxWidth.value);
        //set station height
        stationHeight = Mathf.RoundToInt(setMinMaxHeight.value);

        //create 2D array with previous variables
        roomType = new int[stationWidth, stationHeight];
        // Only these three grids are allocated here. fogOfWar is allocated by fillFogOfWar, so
        // that must run after this before writeToFile reads the fog grid.
        connections = new int[stationWidth, stationHeight];
        roomRotations = new int[stationWidth, stationHeight];

        // Pixel side of one tile symbol; together with maxTexture it decides which output sizes
        // fit.
        int symbolSize = 128;

        //shows the right button in settings for sizes, so it doesn't allow you to make the room too big
        //the size is based on the max texture size
        int currentSize = sizes.value;
        // Rebuilding the options in the current language discards the old list, so the selected
        // index is kept in currentSize and restored after the rebuild.
        sizes.options.Clear();

        if (isEnglish.isOn)
        {
            sizes.options.Add(new TMP_Dropdown.OptionData("Small"));
            sizes.options.Add(new TMP_Dropdown.OptionData("Medium"));
            sizes.options.Add(new TMP_Dropdown.OptionData("Large"));
            sizes.options.Add(new TMP_Dropdown.OptionData("Extra Large"));
        }
        else
        {
            sizes.options.Add(new TMP_Dropdown.OptionData("Klein"));
            sizes.options.Add(new TMP_Dropdown.OptionData("Mittel"));
            sizes.options.Add(new TMP_Dropdown.OptionData("Groß"));
            sizes.options.Add(new TMP_Dropdown.OptionData("Extragroß"));
        }
        
        sizes.value = 1;
        sizes.value = currentSize;

        // Each check below asks whether the station, drawn at symbolSize times a factor, reaches
        // this pixel limit on either side. Small is never removed.
        int maxTexture = 8192;

        // A side of 16 or more tiles reaches 16 × 128 × 4 = 8192, so Extra Large goes. Example: 20
        // by 10 removes only Extra Large, because 20 × 384 = 7680 is under the limit.
        if (stationWidth * symbolSize * 4 >= maxTexture || stationHeight * symbolSize * 4 >= maxTexture)
        {
            sizes.options.RemoveAt(3);
            if (sizes.value == 3)
                sizes.value = 2;
        }

        // Triggers from 22 tiles, since 21 × 384 = 8064 is below the limit and 22 × 384 = 8448 is
        // not. Each condition implies the one above it, so when this runs index 3 is already gone
        // and index 2 is the last option.
        if (stationWidth * symbolSize * 3 >= maxTexture || stationHeight * symbolSize * 3 >= maxTexture)
        {
            sizes.options.RemoveAt(2);
            if (sizes.value == 2)
                sizes.value = 1;
        }

        // Triggers from 32 tiles (32 × 256 = 8192). The selected value steps down with each
        // removal, so Extra Large on a 40-wide station falls 3 → 2 → 1 → 0.
        if (stationWidth * symbolSize * 2 >= maxTexture || stationHeight * symbolSize * 2 >= maxTexture)
        {
            sizes.options.RemoveAt(1);
            if (sizes.value == 1)
                sizes.value = 0;
        }
    }

    //puts an int value for every tile
    private void fillArray(ref int[,] array, int room)
    {
        // Bounds come from GetLength, so any allocated grid is covered, and a 0-by-0 grid is left
        // as it is.
        for (int i = 0; i < array.GetLength(0); i++)
        {
            for (int j = 0; j < array.GetLength(1); j++)
            {
                array[i, j] = room;
            }
        }
    }

    //gives every tile a random rotation
    private void makeRotations(ref int[,] array)
    {
        for (int i = 0; i < array.GetLength(0); i++)
        {
            for (int j = 0; j < array.GetLength(1); j++)
            {
                // Random.Range with int arguments excludes the upper bound, so the + 1 makes
                // FlipOD (8) reachable and each code from 1 to 8 equally likely.
                array[i, j] = Random.Range((int) rotations.None, (int) rotations.FlipOD + 1);
            }
        }
    }

    /// <summary>
    /// Grows corridors through the SpaceStation tiles that have no exits yet. A random walk steps
    /// onto unconnected station neighbours, and when a drawn direction is blocked it branches from
    /// random tiles already on the path. Both tiles of each step get facing exits, and corCapCheck
    /// mirrors single exits pointing in from neighbours. It stops when the path holds as many tiles
    /// as there were candidates, or after 1000 outer tries, then saves and renders the result.
    /// </summary>
    private void corridorFill()
    {
        List<int> tileRow = new List<int>();
        List<int> tileCol = new List<int>();

        // These locals hide the fields of the same names, so the path built here is dropped when
        // the method returns.
        List<int> posCorRow = new List<int>();
        List<int> posCorCol = new List<int>();

        readFromCurrent();

        //this for loop just puts valid coordinates in the lists for placement later
        for (row = 0; row < savecurrent.width; row++)
        {
            for (col = 0; col < savecurrent.height; col++)
            {
                // A candidate is any station tile whose connections are still Empty. Tiles that
                // already have exits, or are marked None, are left alone.
                if (roomTypeCurrent[row, col] != (int) room.None && connectionsCurrent[row, col] == (int) connect.Empty)
                {
                    tileRow.Add(row);
                    tileCol.Add(col);
                }
            }
        }

        int count = tileCol.Count;
        int curCount = 0;
        int dir = 0;

        // The start is read from these lists, so at least one candidate must exist. The start tile
        // is not appended to the path; it joins it only if a later step moves into it.
        int placeInList = Random.Range(0, tileCol.Count);
        row = tileRow[placeInList];
        col = tileCol[placeInList];
        int Safety = 0;

        //runs until every tile has a corridor or the safety limit is reached
        while (posCorRow.Count < count && Safety < 1000)
        {
            Safety++;
            dir = Random.Range(0, 4);

            // The first test passes when the neighbour is a station tile or lies off the grid,
            // because directionIsSafe returns false off the grid. The second test needs an in-grid
            // neighbour with Empty connections, which rules the off-grid case back out. Together
            // they make a step enter only a station tile that has no exits yet.
            if (!directionIsSafe(dir, row, col, (int) room.None, roomTypeCurrent)
                && directionIsSafe(dir, row, col, (int) connect.Empty, connectionsCurrent))
            {
                moveDirection(dir);
                posCorRow.Add(row);
                posCorCol.Add(col);
                curCount++;

                removeCoords(ref tileRow, ref tileCol, row, col);

                //adds corridor connections in inner room tiles
                if (posCorCol.Count > 1)
                {
                    // The opposite side (dir + 2) % 4 goes on the new tile. Example: stepping E
                    // (1) gives the new tile a W (3) exit and gives the tile left behind an E
                    // exit. Once the path is non-empty, the cursor always equals the last entry,
                    // so the tile left behind is the second-to-last entry. With only one entry
                    // there is no earlier tile to link.
                    addExit(row, col, (dir + 2) % 4);
                    corCapCheck(row, col);
                    addExit(posCorRow[posCorRow.Count - 2], posCorCol[posCorCol.Count - 2], dir);
                    corCapCheck(posCorRow[posCorRow.Count - 2], posCorCol[posCorCol.Count - 2]);
                }
            }
            else if (posCorRow.Count > 0)
            {
                // Branching: the same entry test is tried from random path tiles in random
                // directions. The loop does not stop at the first success; it keeps adding
                // branches until the path reaches count or 1000 tries are used.
                bool branched = false;
                int Safety2Counter = 0;
                while ((!branched || posCorRow.Count < count) && Safety2Counter < 1000)
                {
                    Safety2Counter++;
                    //this line grabs a random corridor to attempt to move from
                    int corIndex = Random.Range(0, posCorRow.Count);

                    dir = Random.Range(0, 4);
                    if (!directionIsSafe(dir, posCorRow[corIndex], posCorCol[corIndex], (int) room.None, roomTypeCurrent)
                        && directionIsSafe(dir, posCorRow[corIndex], posCorCol[corIndex], (int) connect.Empty,
                                           connectionsCurrent))
                    {
                        // The cursor jumps to the branch tile and then steps, so afterwards the
                        // main walk continues from the newest path tile.
                        row = posCorRow[corIndex];
                        col = posCorCol[corIndex];
                        addExit(row, col, dir);
                        corCapCheck(row, col);
                        moveDirection(dir);
                        addExit(row, col, (dir + 2) % 4);
                        corCapCheck(row, col);
                        posCorRow.Add(row);
                        posCorCol.Add(col);
                        curCount++;

                        removeCoords(ref tileRow, ref tileCol, row, col);
                        branched = true;
                    }
                }
            }
        }

        // These assignments share the arrays rather than copying them. roomRotations and fogOfWar
        // are not replaced, so the save pairs the working rotations and fog with the new types and
        // exits. writeToFile walks stationWidth by stationHeight, so those must match the loaded
        // station's size.
        roomType = roomTypeCurrent;
        connections = connectionsCurrent;
        writeToFile();

        GameObject.Find("_Map Gen").GetComponent<CreatorRoomEdit>().passthrough();
        GameObject.Find("_Map Gen").GetComponent<CreatorMapRenderer>().renderStation();
    }

    //writes in the corridors above, goes by gradually adding in corridors till it fills them all
    public void corridorComplete()
    {
        // Links every SpaceStation tile still lacking exits by alternating two moves. While the
        // cursor has an unconnected station neighbour, it walks into one at random and joins both
        // tiles. When it has none, it jumps to a random remaining tile, looks at its first station
        // neighbour in N, E, S, W order, and either links to it or marks the tile None.
        List<int> tileRow = new List<int>();
        List<int> tileCol = new List<int>();

        // Both arrays start all false, so the first pass jumps to a random tile.
        bool[] access = new bool[4];
        bool[] checkAccess = new bool[4];

        int posDir;

        int count = 0;

        readFromCurrent();

        for (row = 0; row < savecurrent.width; row++)
        {
            for (col = 0; col < savecurrent.height; col++)
            {
                if (roomTypeCurrent[row, col] != (int) room.None && connectionsCurrent[row, col] == (int) connect.Empty)
                {
                    tileRow.Add(row);
                    tileCol.Add(col);
                }
            }
        }

        count = tileRow.Count;

        //previous room makes this smaller room, and if-statements are used to compensate
        if (count > 0)
        {
            // Every pass removes at least one tile from the lists. A jump always removes the tile
            // it picked, and a walk step removes the tile it enters, which is a candidate because
            // access demands Empty connections. The loop therefore ends once every candidate has
            // been handled.
            while (tileRow.Count > 0)
            {
                //checks if there is no more access for this tile
                if (!access[0] && !access[1] && !access[2] && !access[3])
                {
                    r = Random.Range(0, tileRow.Count);
                    row = tileRow[r];
                    col = tileCol[r];
                    // The two-argument call binds to the overload without the optional parameter,
                    // which also needs the neighbour's connections to be Empty. Passing true
                    // selects the looser overload, which only needs a station neighbour other than
                    // Unreserved.
                    access = checkNESW(row, col);
                    checkAccess = checkNESW(row, col, true);

                    //this if will create a connection if possible and if not will be connect to none
                    if (checkAccess[0])
                    {
                        if (connectionsCurrent[row, col + 1] != (int) connect.Empty &&
                            roomTypeCurrent[row, col + 1] != (int) room.Corridor)
                        {
                            addExit(row, col, 0);
                            addExit(row, col + 1, 2);
                            removeCoords(ref tileRow, ref tileCol, row, col);
                            addNESWCors(row, col);
                        }
                        else
                        {
                            // None records that the tile was handled with no exit. addExit treats
                            // None like Empty, so a walk step from here can still give it an exit.
                            connectionsCurrent[row, col] = (int) connect.None;
                            removeCoords(ref tileRow, ref tileCol, row, col);
                            addNESWCors(row, col);
                        }
                    }
                    else if (checkAccess[1])
                    {
                        if (connectionsCurrent[row + 1, col] != (int) connect.Empty &&
                            roomTypeCurrent[row + 1, col] != (int) room.Corridor)
                        {
                            addExit(row, col, 1);
                            addExit(row + 1, col, 3);
                            removeCoords(ref tileRow, ref tileCol, row, col);
                            addNESWCors(row, col);
                        }
                        else
                        {
                            connectionsCurrent[row, col] = (int) connect.None;
                            removeCoords(ref tileRow, ref tileCol, row, col);
                            addNESWCors(row, col);
                        }
                    }
                    else if (checkAccess[2])
                    {
                        if (connectionsCurrent[row, col - 1] != (int) connect.Empty &&
                            roomTypeCurrent[row, col - 1] != (int) room.Corridor)
                        {
                            addExit(row, col, 2);
                            addExit(row, col - 1, 0);
                            removeCoords(ref tileRow, ref tileCol, row, col);
                            addNESWCors(row, col);
                        }
                        else
                        {
                            connectionsCurrent[row, col] = (int) connect.None;
                            removeCoords(ref tileRow, ref tileCol, row, col);
                            addNESWCors(row, col);
                        }
                    }
                    else if (checkAccess[3])
                    {
                        if (connectionsCurrent[row - 1, col] != (int) connect.Empty &&
                            roomTypeCurrent[row - 1, col] != (int) room.Corridor)
                        {
                            addExit(row, col, 3);
                            addExit(row - 1, col, 1);
                            removeCoords(ref tileRow, ref tileCol, row, col);
                            addNESWCors(row, col);
                        }
                        else
                        {
                            connectionsCurrent[row, col] = (int) connect.None;
                            removeCoords(ref tileRow, ref tileCol, row, col);
                            addNESWCors(row, col);
                        }
                    }
                    else if (!checkAccess[0] && !checkAccess[1] && !checkAccess[2] && !checkAccess[3])
                    {
                        connectionsCurrent[row, col] = (int) connect.None;
                        removeCoords(ref tileRow, ref tileCol, row, col);
                        addNESWCors(row, col);
                    }
                }

                // This also runs straight after a jump, so a jumped-to tile with an unconnected
                // neighbour starts a new walk at once. The cursor moves, both sides get facing
                // exits and access is refreshed at the new tile, so the walk goes on until nothing
                // unconnected is next to it.
                if (access[0] || access[1] || access[2] || access[3])
                {
                    posDir = pickDir(access);
                    addExit(row, col, posDir);
                    moveDirection(posDir);
                    addExit(row, col, (posDir + 2) % 4);
                    removeCoords(ref tileRow, ref tileCol, row, col);
                    access = checkNESW(row, col);
                    addNESWCors(row, col);
                }
            }
        }

        // As in corridorFill, the working grids now share the Current arrays before saving.
        roomType = roomTypeCurrent;
        connections = connectionsCurrent;

        writeToFile();

        GameObject.Find("_Map Gen").GetComponent<CreatorRoomEdit>().passthrough();
        GameObject.Find("_Map Gen").GetComponent<CreatorMapRenderer>().renderStation();
    }

    /// <summary>
    /// Returns an open direction, scanning from a random offset. Every open entry met overwrites k,
    /// so the result is the last open entry in cyclic order from r. Example: {true, false, true,
    /// false} with r = 1 scans 1, 2, 3, 0 and returns 0 (N). With nothing open it returns 0.
    /// </summary>
    private int pickDir(bool[] NESW)
    {
        r = Random.Range(0, NESW.Length);
        int k = 0;
        for (int i = 0; i < NESW.Length; i++)
        {
            if (NESW[(r + i) % NESW.Length])
            {
                k = (r + i) % NESW.Length;
            }
        }

        return k;
    }

    /// <summary>
    /// Reports, in N, E, S, W order, which neighbours a walk may enter: tiles other than Unreserved
    /// and None whose connections are still Empty. N is col + 1, E row + 1, S col - 1 and W row -
    /// 1, matching moveDirection. On the first or last row or column, the side beyond the
    /// SpaceStation bounds is reported closed without being read.
    /// </summary>
    private bool[] checkNESW(int row, int col)
    {
        bool N = false, E = false, S = false, W = false;

        if (row == 0)
        {
            if (roomTypeCurrent[row + 1, col] != (int) room.Unreserved &&
                roomTypeCurrent[row + 1, col] != (int) room.None &&
                connectionsCurrent[row + 1, col] == (int) connect.Empty)
            {
                E = true;
            }
            else
            {
                E = false;
            }

            W = false;
        }
        else if (row == savecurrent.width - 1)
        {
            E = false;

            if (roomTypeCurrent[row - 1, col] != (int) room.Unreserved &&
                roomTypeCurrent[row - 1, col] != (int) room.None &&
                connectionsCurrent[row - 1, col] == (int) connect.Empty)
            {
                W = true;
            }
            else
            {
                W = false;
            }
        }
        else if (row > 0 && row < savecurrent.width - 1)
        {
            if (roomTypeCurrent[row + 1, col] != (int) room.Unreserved &&
                roomTypeCurrent[row + 1, col] != (int) room.None &&
                connectionsCurrent[row + 1, col] == (int) connect.Empty)
            {
                E = true;
            }
            else
            {
                E = false;
            }

            if (roomTypeCurrent[row - 1, col] != (int) room.Unreserved &&
                roomTypeCurrent[row - 1, col] != (int) room.None &&
                connectionsCurrent[row - 1, col] == (int) connect.Empty)
            {
                W = true;
            }
            else
            {
                W = false;
            }
        }

        if (col == 0)
        {
            if (roomTypeCurrent[row, col + 1] != (int) room.Unreserved &&
                roomTypeCurrent[row, col + 1] != (int) room.None &&
                connectionsCurrent[row, col + 1] == (int) connect.Empty)
            {
                N = true;
            }
            else
            {
                N = false;
            }

            S = false;
        }
        else if (col == savecurrent.height - 1)
        {
            N = false;

            if (roomTypeCurrent[row, col - 1] != (int) room.Unreserved &&
                roomTypeCurrent[row, col - 1] != (int) room.None &&
                connectionsCurrent[row, col - 1] == (int) connect.Empty)
            {
                S = true;
            }
            else
            {
                S = false;
            }
        }
        else if (col > 0 && col < savecurrent.height - 1)
        {
            if (roomTypeCurrent[row, col + 1] != (int) room.Unreserved &&
                roomTypeCurrent[row, col + 1] != (int) room.None &&
                connectionsCurrent[row, col + 1] == (int) connect.Empty)
            {
                N = true;
            }
            else
            {
                N = false;
            }

            if (roomTypeCurrent[row, col - 1] != (int) room.Unreserved &&
                roomTypeCurrent[row, col - 1] != (int) room.None &&
                connectionsCurrent[row, col - 1] == (int) connect.Empty)
            {
                S = true;
            }
            else
            {
                S = false;
            }
        }

        return new[] {N, E, S, W};
    }

    /// <summary>
    /// Applies the same neighbour test without the Empty-connections requirement, so neighbours
    /// that already have exits are reported too. Callers pass the third argument to reach this
    /// overload.
    /// </summary>
    private bool[] checkNESW(int row, int col, bool noEmpty = true)
    {
        bool N = false, E = false, S = false, W = false;

        if (row == 0)
        {
            if (roomTypeCurrent[row + 1, col] != (int) room.Unreserved &&
                roomTypeCurrent[row + 1, col] != (int) room.None)
            {
                E = true;
            }
            else
            {
                E = false;
            }

            W = false;
        }
        else if (row == savecurrent.width - 1)
        {
            E = false;

            if (roomTypeCurrent[row - 1, col] != (int) room.Unreserved &&
                roomTypeCurrent[row - 1, col] != (int) room.None)
            {
                W = true;
            }
            else
            {
                W = false;
            }
        }
        else if (row > 0 && row < savecurrent.width - 1)
        {
            if (roomTypeCurrent[row + 1, col] != (int) room.Unreserved &&
                roomTypeCurrent[row + 1, col] != (int) room.None)
            {
                E = true;
            }
            else
            {
                E = false;
            }

            if (roomTypeCurrent[row - 1, col] != (int) room.Unreserved &&
                roomTypeCurrent[row - 1, col] != (int) room.None)
            {
                W = true;
            }
            else
            {
                W = false;
            }
        }

        if (col == 0)
        {
            if (roomTypeCurrent[row, col + 1] != (int) room.Unreserved &&
                roomTypeCurrent[row, col + 1] != (int) room.None)
            {
                N = true;
            }
            else
            {
                N = false;
            }

            S = false;
        }
        else if (col == savecurrent.height - 1)
        {
            N = false;

            if (roomTypeCurrent[row, col - 1] != (int) room.Unreserved &&
                roomTypeCurrent[row, col - 1] != (int) room.None)
            {
                S = true;
            }
            else
            {
                S = false;
            }
        }
        else if (col > 0 && col < savecurrent.height - 1)
        {
            if (roomTypeCurrent[row, col + 1] != (int) room.Unreserved &&
                roomTypeCurrent[row, col + 1] != (int) room.None)
            {
                N = true;
            }
            else
            {
                N = false;
            }

            if (roomTypeCurrent[row, col - 1] != (int) room.Unreserved &&
                roomTypeCurrent[row, col - 1] != (int) room.None)
            {
                S = true;
            }
            else
            {
                S = false;
            }
        }

        return new[] {N, E, S, W};
    }

    /// <summary>
    /// When a neighbour already has an exit pointing at this tile, the matching exit is added here
    /// so both sides agree. For example, the east neighbour is checked for a W component, which is
    /// W, SW, NW, EW, WNE, ESW, SWN or NESW.
    /// </summary>
    private void addNESWCors(int row, int col)
    {
        // Row 0 has no west neighbour and the last row no east one, so those branches read only
        // the side inside the grid.
        if (row == 0)
        {
            if (connectionsCurrent[row + 1, col] == (int) connect.W || connectionsCurrent[row + 1, col] == (int) connect.NW ||
                connectionsCurrent[row + 1, col] == (int) connect.SW || connectionsCurrent[row + 1, col] == (int) connect.EW ||
                connectionsCurrent[row + 1, col] == (int) connect.WNE || connectionsCurrent[row + 1, col] == (int) connect.ESW ||
                connectionsCurrent[row + 1, col] == (int) connect.SWN || connectionsCurrent[row + 1, col] == (int) connect.NESW)
            {
                addExit(row, col, 1);
            }
        }
        else if (row == savecurrent.width - 1)
        {
            // These are the values that contain E, meaning the west tile has an exit facing this
            // tile; the W exit (3) answers it.
            if (connectionsCurrent[row - 1, col] == (int) connect.E || connectionsCurrent[row - 1, col] == (int) connect.NE ||
                connectionsCurrent[row - 1, col] == (int) connect.SE || connectionsCurrent[row - 1, col] == (int) connect.EW ||
                connectionsCurrent[row - 1, col] == (int) connect.NES || connectionsCurrent[row - 1, col] == (int) connect.ESW ||
                connectionsCurrent[row - 1, col] == (int) connect.WNE || connectionsCurrent[row - 1, col] == (int) connect.NESW)
            {
                addExit(row, col, 3);
            }
        }
        else if (row > 0 && row < savecurrent.width - 1)
        {
            if (connectionsCurrent[row + 1, col] == (int) connect.W || connectionsCurrent[row + 1, col] == (int) connect.NW ||
                connectionsCurrent[row + 1, col] == (int) connect.SW || connectionsCurrent[row + 1, col] == (int) connect.EW ||
                connectionsCurrent[row + 1, col] == (int) connect.WNE || connectionsCurrent[row + 1, col] == (int) connect.ESW ||
                connectionsCurrent[row + 1, col] == (int) connect.SWN || connectionsCurrent[row + 1, col] == (int) connect.NESW)
            {
                addExit(row, col, 1);
            }

            if (connectionsCurrent[row - 1, col] == (int) connect.E || connectionsCurrent[row - 1, col] == (int) connect.NE ||
                connectionsCurrent[row - 1, col] == (int) connect.SE || connectionsCurrent[row - 1, col] == (int) connect.EW ||
                connectionsCurrent[row - 1, col] == (int) connect.NES || connectionsCurrent[row - 1, col] == (int) connect.ESW ||
                connectionsCurrent[row - 1, col] == (int) connect.WNE || connectionsCurrent[row - 1, col] == (int) connect.NESW)
            {
                addExit(row, col, 3);
            }
        }

        // The same edge handling applies to the column axis, where col + 1 is north and col - 1 is
        // south.
        if (col == 0)
        {
            // These are the values that contain S, meaning the north tile points down at this one;
            // an N exit (0) answers it.
            if (connectionsCurrent[row, col + 1] == (int) connect.S || connectionsCurrent[row, col + 1] == (int) connect.SE ||
                connectionsCurrent[row, col + 1] == (int) connect.SW || connectionsCurrent[row, col + 1] == (int) connect.NS ||
                connectionsCurrent[row, col + 1] == (int) connect.NES || connectionsCurrent[row, col + 1] == (int) connect.ESW ||
                connectionsCurrent[row, col + 1] == (int) connect.SWN || connectionsCurrent[row, col + 1] == (int) connect.NESW)
            {
                addExit(row, col, 0);
            }
        }
        else if (col == savecurrent.height - 1)
        {
            // These are every connect value that contains N, so the tile below points up at this
            // one.
            if (connectionsCurrent[row, col - 1] == (int) connect.N || connectionsCurrent[row, col - 1] == (int) connect.NE ||
                connectionsCurrent[row, col - 1] == (int) connect.NW || connectionsCurrent[row, col - 1] == (int) connect.NS ||
                connectionsCurrent[row, col - 1] == (int) connect.NES || connectionsCurrent[row, col - 1] == (int) connect.SWN ||
                connectionsCurrent[row, col - 1] == (int) connect.WNE || connectionsCurrent[row, col - 1] == (int) connect.NESW)
            {
                addExit(row, col, 2);
            }
        }
        else if (col > 0 && col < savecurrent.height - 1)
        {
            if (connectionsCurrent[row, col + 1] == (int) connect.S || connectionsCurrent[row, col + 1] == (int) connect.SE ||
                connectionsCurrent[row, col + 1] == (int) connect.SW || connectionsCurrent[row, col + 1] == (int) connect.NS ||
                connectionsCurrent[row, col + 1] == (int) connect.NES || connectionsCurrent[row, col + 1] == (int) connect.ESW ||
                connectionsCurrent[row, col + 1] == (int) connect.SWN || connectionsCurrent[row, col + 1] == (int) connect.NESW)
            {
                addExit(row, col, 0);
            }

            if (connectionsCurrent[row, col - 1] == (int) connect.N || connectionsCurrent[row, col - 1] == (int) connect.NE ||
                connectionsCurrent[row, col - 1] == (int) connect.NW || connectionsCurrent[row, col - 1] == (int) connect.NS ||
                connectionsCurrent[row, col - 1] == (int) connect.NES || connectionsCurrent[row, col - 1] == (int) connect.SWN ||
                connectionsCurrent[row, col - 1] == (int) connect.WNE || connectionsCurrent[row, col - 1] == (int) connect.NESW)
            {
                addExit(row, col, 2);
            }
        }
    }

    //if a neighbouring corridor only points at this tile, this tile gets the matching exit back
    public void corCapCheck(int row, int col)
    {
        // Unlike addNESWCors, only single-exit neighbours count. A north neighbour of S adds N
        // here, but one of NS or SE does not. corridorFill calls this on both tiles of each step
        // after their exits are set.
        if (col > 0 && col < savecurrent.height - 1)
        {
            if (connectionsCurrent[row, col + 1] == (int) connect.S)
            {
                addExit(row, col, 0);
            }

            if (connectionsCurrent[row, col - 1] == (int) connect.N)
            {
                addExit(row, col, 2);
            }
        }
        else if (col == 0)
        {
            if (connectionsCurrent[row, col + 1] == (int) connect.S)
            {
                addExit(row, col, 0);
            }
        }
        else if (col == savecurrent.height - 1)
        {
            if (connectionsCurrent[row, col - 1] == (int) connect.N)
            {
                addExit(row, col, 2);
            }
        }

        if (row > 0 && row < savecurrent.width - 1)
        {
            if (connectionsCurrent[row + 1, col] == (int) connect.W)
            {
                addExit(row, col, 1);
            }

            if (connectionsCurrent[row - 1, col] == (int) connect.E)
            {
                addExit(row, col, 3);
            }
        }
        else if (row == 0)
        {
            if (connectionsCurrent[row + 1, col] == (int) connect.W)
            {
                addExit(row, col, 1);
            }
        }
        else if (row == savecurrent.width - 1)
        {
            if (connectionsCurrent[row - 1, col] == (int) connect.E)
            {
                addExit(row, col, 3);
            }
        }
    }

    //sets all corridors to nada, to clear away when trying to re-generate the space station without new rooms
    public void clearCorridors()
    {
        // Resets the exits of every tile that is not of the Corridor room type to Empty, so the
        // corridor routines treat those tiles as candidates again. Tiles of type Corridor keep
        // their connections. The SpaceStation save is the source, and the result goes through the
        // working grids to GenStation.
        readFromCurrent();
        for (row = 0; row < savecurrent.width; row++)
        {
            for (col = 0; col < savecurrent.height; col++)
            {
                if (roomTypeCurrent[row, col] != (int) room.Corridor)
                    connectionsCurrent[row, col] = (int) connect.Empty;
            }
        }

        roomType = roomTypeCurrent;
        connections = connectionsCurrent;
        writeToFile();

        GameObject.Find("_Map Gen").GetComponent<CreatorRoomEdit>().passthrough();
        GameObject.Find("_Map Gen").GetComponent<CreatorMapRenderer>().renderStation();
    }

    //shrinks the map down to the unassigned rooms with a one tile border
    private void trimExcess()
    {
        // The minimums are seeded with the station width and height, so the search assumes the
        // free tiles lie inside those bounds.
        int minRow = stationWidth;
        int minCol = stationHeight;
        int maxRow = 0;
        int maxCol = 0;

        //these if's should help to set the dimensions near the inner rooms
        for (int i = 0; i < freeCol.Count; i++)
        {
            // Example: free tiles at rows 3..5 and columns 2..6 give a 5 by 7 grid, which is 3 and
            // 5 tiles plus one on each side.
            if (freeRow[i] < minRow)
            {
                minRow = freeRow[i];
            }

            if (freeRow[i] > maxRow)
            {
                maxRow = freeRow[i];
            }

            if (freeCol[i] < minCol)
            {
                minCol = freeCol[i];
            }

            if (freeCol[i] > maxCol)
            {
                maxCol = freeCol[i];
            }
        }

        //create new array sizes with a 1 tile border around the items
        int[,] newMap = new int[maxRow - minRow + 3, maxCol - minCol + 3];
        int[,] newConnections = new int[maxRow - minRow + 3, maxCol - minCol + 3];
        int[,] newRotations = new int[maxRow - minRow + 3, maxCol - minCol + 3];

        //populate the new map with the current rooms
        for (int i = 0; i < maxRow - minRow + 3; i++)
        {
            for (int j = 0; j < maxCol - minCol + 3; j++)
            {
                // The first and last index on each axis form the border and get blank values;
                // every other cell is copied from the old grids.
                if (i == 0 || j == 0)
                {
                    newMap[i, j] = (int) room.None;
                    newConnections[i, j] = (int) connect.Empty;
                    newRotations[i, j] = (int) rotations.None;
                }
                else if (i == maxRow - minRow + 2 || j == maxCol - minCol + 2)
                {
                    newMap[i, j] = (int) room.None;
                    newConnections[i, j] = (int) connect.Empty;
                    newRotations[i, j] = (int) rotations.None;
                }
                else
                {
                    // The -1 offsets account for the border, so new cell [1, 1] takes old tile
                    // [minRow, minCol].
                    newMap[i, j] = roomType[i + minRow - 1, j + minCol - 1];
                    newConnections[i, j] = connections[i + minRow - 1, j + minCol - 1];
                    newRotations[i, j] = roomRotations[i + minRow - 1, j + minCol - 1];
                }
            }
        }

        roomType = new int[maxRow - minRow + 3, maxCol - minCol + 3];
        connections = new int[maxRow - minRow + 3, maxCol - minCol + 3];
        roomRotations = new int[maxRow - minRow + 3, maxCol - minCol + 3];

        roomType = newMap;
        connections = newConnections;
        roomRotations = newRotations;

        // From here on the station size is the trimmed size. fogOfWar keeps its old size until
        // fillFogOfWar rebuilds it from the trimmed roomType.
        stationWidth = roomType.GetLength(0);
        stationHeight = roomType.GetLength(1);

        freeCol.Clear();
        freeRow.Clear();

        //finds all unassigned rooms
        for (int i = 0; i < stationWidth; i++)
        {
            for (int j = 0; j < stationHeight; j++)
            {
                // The free lists are rebuilt in the trimmed grid's coordinates; the old entries
                // used the untrimmed ones and were cleared above.
                if (roomType[i, j] == (int) room.Unreserved)
                {
                    freeRow.Add(i);
                    freeCol.Add(j);
                }
            }
        }
    }

    //just makes a fog of war for the game to interpret, setting any room tile to 1
    private void fillFogOfWar()
    {
        // Allocates at stationWidth by stationHeight, so roomType must be at least that size. Each
        // non-None tile gets 1 and each None tile 0.
        fogOfWar = new int[stationWidth, stationHeight];

        for (int i = 0; i < stationWidth; i++)
        {
            for (int j = 0; j < stationHeight; j++)
            {
                if (roomType[i, j] != (int) room.None)
                {
                    fogOfWar[i, j] = 1;
                }
                else
                {
                    fogOfWar[i, j] = 0;
                }
            }
        }
    }

    //this was used to find an edge tile to base random door connections off of
    private void findEdgeTiles()
    {
        // Traces the outline of the Unreserved region. It finds the first Unreserved tile in scan
        // order, steps one tile west, then follows the boundary, turning and stepping once per
        // pass. Tiles on the region's rim are recorded, the trace ends back at the first tile, and
        // duplicates are removed before the count is stored.
        int direction = 0;

        edgeRow.Clear();
        edgeCol.Clear();

        //this is the way we scan the edge
        //if we hit a room we move downwards till it is empty
        //then we start to check every tile on the outer column
        //when moving, if the left tile is empty, we move counter clockwise
        //keep tiles which have (size) number of empty spaces
        //record the total edge times of these tiles

        //iterates through rows and columns from 0,0 to find the top left room
        for (row = 0; row < stationWidth - 1; row++)
        {
            for (col = 0; col < stationHeight - 1; col++)
            {
                // The first index is the outer loop, so the start is the Unreserved tile with the
                // smallest row and, among those, the smallest col. The last row and column are not
                // scanned.
                if (roomType[row, col] == (int) room.Unreserved)
                {
                    edgeRow.Add(row);
                    edgeCol.Add(col);

                    break;
                }
            }

            // The inner break leaves col on the found tile, so this check stops the outer loop
            // there as well.
            if (roomType[row, col] == (int) room.Unreserved)
            {
                break;
            }
        }

        direction = 0;
        // Heading W (3) with the cursor one tile west of the first tile puts the trace outside the
        // region. That tile was scanned earlier in the same col and was not Unreserved.
        direction = (direction + 3) % 4;
        row -= 1;

        //this while loop goes clockwise around the map when it finds an unassigned tile
        while (row != edgeRow[0] || col != edgeCol[0] || edgeCol.Count == 1)
        {
            // On an Unreserved tile the trace turns left ((direction + 3) % 4) before stepping; on
            // any other tile it turns right. This keeps the trace hugging the region's outline.
            if (roomType[row, col] == (int) room.Unreserved)
            {
                // A tile is recorded only if one of its four neighbours is not Unreserved. These
                // neighbour reads happen only on Unreserved tiles, so such tiles need all four
                // neighbours inside the grid.
                if (roomType[row + 1, col] != (int) room.Unreserved || roomType[row, col + 1] != (int) room.Unreserved ||
                    roomType[row - 1, col] != (int) room.Unreserved || roomType[row, col - 1] != (int) room.Unreserved)
                {
                    edgeRow.Add(row);
                    edgeCol.Add(col);
                }

                //counter-clockwise movement
                direction = (direction + 3) % 4;
            }
            else if (roomType[row, col] != (int) room.Unreserved)
            {
                direction = (direction + 1) % 4;
            }

            //moves to the next tile
            moveDirection(direction);
        }

        //the following lines remove the duplicates
        List<int> tempEdgeRow = new List<int>();
        List<int> tempEdgeCol = new List<int>();

        // These assignments make the temp lists the same objects as edgeRow and edgeCol, so each
        // entry is compared with every other entry of the same list. Any other entry with matching
        // coordinates is removed, and j-- re-examines the index that the removal shifted down.
        tempEdgeCol = edgeCol;
        tempEdgeRow = edgeRow;

        for (int i = 0; i < tempEdgeCol.Count; i++)
        {
            for (int j = 0; j < edgeCol.Count; j++)
            {
                if (tempEdgeCol[i] == edgeCol[j] && tempEdgeRow[i] == edgeRow[j] && i != j)
                {
                    edgeRow.RemoveAt(j);
                    edgeCol.RemoveAt(j);
                    j--;
                }
            }
        }

        // writeToFile saves this as numberOfEdgeTiles.
        totalEdge = edgeCol.Count;
    }

    //moves the current tile one step in the given direction
    private void moveDirection(int dir)
    {
        // Changes the shared row and col fields: N and S move along the second index, E and W
        // along the first. Codes other than 0–3 leave the cursor where it is.
        if (dir == (int) connect.N)
        {
            col++;
        }

        if (dir == (int) connect.E)
        {
            row++;
        }

        if (dir == (int) connect.S)
        {
            col--;
        }

        if (dir == (int) connect.W)
        {
            row--;
        }
    }

    /// <summary>
    /// Drops a coordinate pair from two lists kept in step by index. A matching pair is removed
    /// from both lists at the same index, so the pairing holds; a pair that is not present leaves
    /// both lists unchanged.
    /// </summary>
    private void removeCoords(ref List<int> mapRow, ref List<int> mapCol, int rowM, int colM)
    {
        //this function removes coordinates from each list, wherever their positions match
        for (int i = 0; i < mapRow.Count; i++)
        {
            if (mapRow[i] == rowM && mapCol[i] == colM)
            {
                mapRow.RemoveAt(i);
                mapCol.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Adds one direction to a tile's exit set in connectionsCurrent by mapping the current set to
    /// the set with dir added. None and Empty both become the single exit. A direction the tile
    /// already has matches no branch, so the value stays as it was. Example: E plus N gives NE, and
    /// ESW plus N gives NESW. The working connections grid is not touched.
    /// </summary>
    private void addExit(int row, int col, int dir)
    {
        if (dir == (int) connect.N)
        {
            if (connectionsCurrent[row, col] == (int) connect.None || connectionsCurrent[row, col] == (int) connect.Empty)
            {
                connectionsCurrent[row, col] = (int) connect.N;
            }
            else if (connectionsCurrent[row, col] == (int) connect.E)
            {
                connectionsCurrent[row, col] = (int) connect.NE;
            }
            else if (connectionsCurrent[row, col] == (int) connect.S)
            {
                connectionsCurrent[row, col] = (int) connect.NS;
            }
            else if (connectionsCurrent[row, col] == (int) connect.W)
            {
                connectionsCurrent[row, col] = (int) connect.NW;
            }
            else if (connectionsCurrent[row, col] == (int) connect.SE)
            {
                connectionsCurrent[row, col] = (int) connect.NES;
            }
            else if (connectionsCurrent[row, col] == (int) connect.SW)
            {
                connectionsCurrent[row, col] = (int) connect.SWN;
            }
            else if (connectionsCurrent[row, col] == (int) connect.EW)
            {
                connectionsCurrent[row, col] = (int) connect.WNE;
            }
            else if (connectionsCurrent[row, col] == (int) connect.ESW)
            {
                connectionsCurrent[row, col] = (int) connect.NESW;
            }
        }

        // Like the N block, each block covers None, Empty and all seven non-empty sets that lack
        // its direction.
        if (dir == (int) connect.E)
        {
            if (connectionsCurrent[row, col] == (int) connect.None || connectionsCurrent[row, col] == (int) connect.Empty)
            {
                connectionsCurrent[row, col] = (int) connect.E;
            }
            else if (connectionsCurrent[row, col] == (int) connect.N)
            {
                connectionsCurrent[row, col] = (int) connect.NE;
            }
            else if (connectionsCurrent[row, col] == (int) connect.S)
            {
                connectionsCurrent[row, col] = (int) connect.SE;
            }
            else if (connectionsCurrent[row, col] == (int) connect.W)
            {
                connectionsCurrent[row, col] = (int) connect.EW;
            }
            else if (connectionsCurrent[row, col] == (int) connect.NW)
            {
                connectionsCurrent[row, col] = (int) connect.WNE;
            }
            else if (connectionsCurrent[row, col] == (int) connect.SW)
            {
                connectionsCurrent[row, col] = (int) connect.ESW;
            }
            else if (connectionsCurrent[row, col] == (int) connect.NS)
            {
                connectionsCurrent[row, col] = (int) connect.NES;
            }
            else if (connectionsCurrent[row, col] == (int) connect.SWN)
            {
                connectionsCurrent[row, col] = (int) connect.NESW;
            }
        }

        if (dir == (int) connect.S)
        {
            if (connectionsCurrent[row, col] == (int) connect.None || connectionsCurrent[row, col] == (int) connect.Empty)
            {
                connectionsCurrent[row, col] = (int) connect.S;
            }
            else if (connectionsCurrent[row, col] == (int) connect.N)
            {
                connectionsCurrent[row, col] = (int) connect.NS;
            }
            else if (connectionsCurrent[row, col] == (int) connect.E)
            {
                connectionsCurrent[row, col] = (int) connect.SE;
            }
            else if (connectionsCurrent[row, col] == (int) connect.W)
            {
                connectionsCurrent[row, col] = (int) connect.SW;
            }
            else if (connectionsCurrent[row, col] == (int) connect.NE)
            {
                connectionsCurrent[row, col] = (int) connect.NES;
            }
            else if (connectionsCurrent[row, col] == (int) connect.NW)
            {
                connectionsCurrent[row, col] = (int) connect.SWN;
            }
            else if (connectionsCurrent[row, col] == (int) connect.EW)
            {
                connectionsCurrent[row, col] = (int) connect.ESW;
            }
            else if (connectionsCurrent[row, col] == (int) connect.WNE)
            {
                connectionsCurrent[row, col] = (int) connect.NESW;
            }
        }

        if (dir == (int) connect.W)
        {
            if (connectionsCurrent[row, col] == (int) connect.None || connectionsCurrent[row, col] == (int) connect.Empty)
            {
                connectionsCurrent[row, col] = (int) connect.W;
            }
            else if (connectionsCurrent[row, col] == (int) connect.N)
            {
                connectionsCurrent[row, col] = (int) connect.NW;
            }
            else if (connectionsCurrent[row, col] == (int) connect.E)
            {
                connectionsCurrent[row, col] = (int) connect.EW;
            }
            else if (connectionsCurrent[row, col] == (int) connect.S)
            {
                connectionsCurrent[row, col] = (int) connect.SW;
            }
            else if (connectionsCurrent[row, col] == (int) connect.NE)
            {
                connectionsCurrent[row, col] = (int) connect.WNE;
            }
            else if (connectionsCurrent[row, col] == (int) connect.SE)
            {
                connectionsCurrent[row, col] = (int) connect.ESW;
            }
            else if (connectionsCurrent[row, col] == (int) connect.NS)
            {
                connectionsCurrent[row, col] = (int) connect.SWN;
            }
            else if (connectionsCurrent[row, col] == (int) connect.NES)
            {
                connectionsCurrent[row, col] = (int) connect.NESW;
            }
        }
    }

    /// <summary>
    /// True only when the neighbour in direction dir lies inside checkType and holds the value
    /// roomname. Off-grid neighbours and codes other than 0–3 give false. Room grids are checked
    /// against a room code and connection grids against a connect code, depending on which grid is
    /// passed.
    /// </summary>
    private bool directionIsSafe(int dir, int row, int col, int roomname, int[,] checkType)
    {
        //this function just checks if the direction you wanna go has the necessary roomnaming convention (lol)

        if (dir == (int) connect.N)
        {
            if (col + 1 < checkType.GetLength(1))
            {
                if (checkType[row, col + 1] == roomname)
                {
                    return true;
                }

                return false;
            }
        }
        else if (dir == (int) connect.E)
        {
            if (row + 1 < checkType.GetLength(0))
            {
                if (checkType[row + 1, col] == roomname)
                {
                    return true;
                }

                return false;
            }
        }
        else if (dir == (int) connect.S)
        {
            if (col > 0)
            {
                if (checkType[row, col - 1] == roomname)
                {
                    return true;
                }

                return false;
            }
        }
        else if (dir == (int) connect.W)
        {
            if (row > 0)
            {
                if (checkType[row - 1, col] == roomname)
                {
                    return true;
                }

                return false;
            }
        }

        return false;
    }

    /// <summary>
    /// Expands a tile's exit set in the working connections grid into the single directions it
    /// contains, so NES gives {N, E, S}. Empty, None or any other value leaves exits as it was.
    /// </summary>
    private void findExits(int row, int col)
    {
        if (connections[row, col] == (int) connect.N)
        {
            exits = new int[]
            {
                (int) connect.N
            };
        }

        if (connections[row, col] == (int) connect.E)
        {
            exits = new int[]
            {
                (int) connect.E
            };
        }

        if (connections[row, col] == (int) connect.S)
        {
            exits = new int[]
            {
                (int) connect.S
            };
        }

        if (connections[row, col] == (int) connect.W)
        {
            exits = new int[]
            {
                (int) connect.W
            };
        }

        if (connections[row, col] == (int) connect.NE)
        {
            exits = new int[]
            {
                (int) connect.N, (int) connect.E
            };
        }

        if (connections[row, col] == (int) connect.SE)
        {
            exits = new int[]
            {
                (int) connect.E, (int) connect.S
            };
        }

        if (connections[row, col] == (int) connect.SW)
        {
            exits = new int[]
            {
                (int) connect.S, (int) connect.W
            };
        }

        if (connections[row, col] == (int) connect.NW)
        {
            exits = new int[]
            {
                (int) connect.N, (int) connect.W
            };
        }

        if (connections[row, col] == (int) connect.NS)
        {
            exits = new int[]
            {
                (int) connect.N, (int) connect.S
            };
        }

        if (connections[row, col] == (int) connect.EW)
        {
            exits = new int[]
            {
                (int) connect.E, (int) connect.W
            };
        }

        if (connections[row, col] == (int) connect.WNE)
        {
            exits = new int[]
            {
                (int) connect.N, (int) connect.E, (int) connect.W
            };
        }

        if (connections[row, col] == (int) connect.NES)
        {
            exits = new int[]
            {
                (int) connect.N, (int) connect.E, (int) connect.S
            };
        }

        if (connections[row, col] == (int) connect.ESW)
        {
            exits = new int[]
            {
                (int) connect.E, (int) connect.S, (int) connect.W
            };
        }

        if (connections[row, col] == (int) connect.SWN)
        {
            exits = new int[]
            {
                (int) connect.S, (int) connect.W, (int) connect.N
            };
        }

        if (connections[row, col] == (int) connect.NESW)
        {
            exits = new int[]
            {
                (int) connect.N, (int) connect.E, (int) connect.S, (int) connect.W
            };
        }
    }

    private void manageCamera()
    {
        // Bases the orthographic size on the longer side of the station. Orthographic size is half
        // the view height, so camSize is half of (tiles × resMultiplier + 1) × 1.28. Example: 10
        // tall, 8 wide and resMultiplier 1 give (10 + 1) × 1.28 / 2 = 7.04.
        float camSize = 1;

        if (stationHeight >= stationWidth)
        {
            camSize = (stationHeight * resMultiplier + 1) * 1.28f / 2;
            mainCam.orthographicSize = camSize;
        }
        else if (stationWidth > stationHeight)
        {
            camSize = (stationWidth * resMultiplier + 1) * 1.28f / 2;
            mainCam.orthographicSize = camSize;
        }

        // The zoom limit and current zoom on the camera's movement component are set to the same
        // value, so it starts at its largest size.
        BuildCameraMovement cameraMovement = Camera.main.GetComponent<BuildCameraMovement>();

        cameraMovement.maxCamSize = camSize;
        cameraMovement.orthoSize = camSize;

        // Pan bounds take 3 tiles off the station before halving: a width of 10 gives (10 - 3) ×
        // 1.28 / 2 = 4.48.
        cameraMovement.xBound = (stationWidth - 3) * resMultiplier * 1.28f / 2;
        cameraMovement.yBound = (stationHeight - 3) * resMultiplier * 1.28f / 2;
        // The camera goes back to the origin, 10 units back on z.
        Camera.main.transform.position = new Vector3(0, 0, -10);
    }

    //writes all datapoints to the player prefs as json
    private void writeToFile()
    {
        // Flattens the working grids into a new SaveFile and stores it as JSON under GenStation.
        // The tile at [i, j] goes to index i * stationHeight + j, so with a height of 5 the tile
        // [2, 3] lands at 13. All four working grids, fogOfWar included, must be allocated at
        // least stationWidth by stationHeight.
        SaveFile save = new SaveFile();

        save.width = stationWidth;
        save.height = stationHeight;

        save.numberOfEdgeTiles = totalEdge;

        save.maxCorridors = maxCorridors;

        save.state = Random.state;

        save.roomsTiles = new int[stationHeight * stationWidth];

        save.connections = new int[stationHeight * stationWidth];
        save.rotations = new int[stationHeight * stationWidth];
        save.fogofwar = new int[stationHeight * stationWidth];

        save.freeCol.Clear();
        save.freeRow.Clear();

        int counter = 0;

        for (int i = 0; i < stationWidth; i++)
        {
            for (int j = 0; j < stationHeight; j++)
            {
                save.roomsTiles[counter] = roomType[i, j];
                save.connections[counter] = connections[i, j];
                save.rotations[counter] = roomRotations[i, j];
                save.fogofwar[counter] = fogOfWar[i, j];

                counter++;
            }
        }

        save.freeCol.Clear();
        save.freeRow.Clear();

        // freeRow is read at freeCol's indices, so both lists must be the same length.
        for (int i = 0; i < freeCol.Count; i++)
        {
            save.freeCol.Add(freeCol[i]);
            save.freeRow.Add(freeRow[i]);
        }

        PlayerPrefs.SetString("GenStation", JsonUtility.ToJson(save));
    }

    private void readFromFile()
    {
        // Unpacks the EditStation save into the working grids, sizes and free lists. Without that
        // key, the savefile already held is unpacked again. The one created with the object has
        // width and height 0, which gives empty grids.
        if (PlayerPrefs.HasKey("EditStation"))
        {
            string saveString = PlayerPrefs.GetString("EditStation");
            savefile = JsonUtility.FromJson<SaveFile>(saveString);
        }

        roomType = new int[savefile.width, savefile.height];
        connections = new int[savefile.width, savefile.height];
        roomRotations = new int[savefile.width, savefile.height];
        fogOfWar = new int[savefile.width, savefile.height];

        stationWidth = savefile.width;
        stationHeight = savefile.height;

        maxCorridors = savefile.maxCorridors;

        totalEdge = savefile.numberOfEdgeTiles;

        int counter = 0;
        // Reverses writeToFile's flattening, reading entry i * height + j back into [i, j].
        for (int i = 0; i < savefile.width; i++)
        {
            for (int j = 0; j < savefile.height; j++)
            {
                roomType[i, j] = savefile.roomsTiles[counter];
                connections[i, j] = savefile.connections[counter];
                roomRotations[i, j] = savefile.rotations[counter];
                fogOfWar[i, j] = savefile.fogofwar[counter];

                counter++;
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

    private void readFromCurrent()
    {
        // Performs the same unpacking for the SpaceStation save into the Current grids. The free
        // lists are shared with the working state and are overwritten here too. changeSize and the
        // corridor routines call this first, so savecurrent's bounds are current when the
        // neighbour checks use them.
        if (PlayerPrefs.HasKey("SpaceStation"))
        {
            string saveString = PlayerPrefs.GetString("SpaceStation");
            savecurrent = JsonUtility.FromJson<SaveFile>(saveString);
        }

        roomTypeCurrent = new int[savecurrent.width, savecurrent.height];
        connectionsCurrent = new int[savecurrent.width, savecurrent.height];
        roomRotationsCurrent = new int[savecurrent.width, savecurrent.height];
        fogOfWarCurrent = new int[savecurrent.width, savecurrent.height];

        stationWidthCurrent = savecurrent.width;
        stationHeightCurrent = savecurrent.height;

        maxCorridorsCurrent = savecurrent.maxCorridors;

        totalEdgeCurrent = savecurrent.numberOfEdgeTiles;

        int counter = 0;
        for (int i = 0; i < savecurrent.width; i++)
        {
            for (int j = 0; j < savecurrent.height; j++)
            {
                roomTypeCurrent[i, j] = savecurrent.roomsTiles[counter];
                connectionsCurrent[i, j] = savecurrent.connections[counter];
                roomRotationsCurrent[i, j] = savecurrent.rotations[counter];
                fogOfWarCurrent[i, j] = savecurrent.fogofwar[counter];

                counter++;
            }
        }

        freeCol.Clear();
        freeRow.Clear();

        for (int i = 0; i < savecurrent.freeCol.Count; i++)
        {
            freeCol.Add(savecurrent.freeCol[i]);
            freeRow.Add(savecurrent.freeRow[i]);
        }
    }

    private void OnDestroy()
    {
        // PlayerPrefs.DeleteAll removes every key for the application, including EditStation,
        // SpaceStation and GenStation, so no station stored there remains after this object is
        // destroyed.
        PlayerPrefs.DeleteAll();
    }
}
