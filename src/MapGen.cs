/*
 * Builds a random space-station floor plan on a grid and stores it as JSON in PlayerPrefs.
 * generateMap reads the UI controls, marks the station's cells as Unreserved in one of several
 * shapes, and crops the grids to those cells plus a one-cell empty border. It then builds the fog
 * grid, traces the outer edge, links all free cells with a branching corridor walk, draws a random
 * rotation per cell and saves. The steps share the roomType, connections and roomRotations grids
 * and the parallel lists freeRow and freeCol, and must run in that order: edge tracing and the
 * corridor walk rely on the border and the rebuilt free lists from the crop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;


/// <summary>
/// A Unity component. generateMap is public and can be called again after the first run in Start;
/// each call rebuilds the map from the controls and overwrites the saved JSON.
/// </summary>
public class MapGen : MonoBehaviour
{
    /// <summary>
    /// Tile kinds stored in roomType, with codes from 100 to 124, apart from the connect codes 0 to
    /// 15 and the rotation codes 1 to 8. Of these, the generator writes only None and Unreserved.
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
    private enum connect
    {
        /// <summary>
        /// The first four values, N=0, E=1, S=2 and W=3, double as direction indices for
        /// moveDirection and directionIsSafe: (dir + 2) % 4 is the opposite side, (dir + 1) % 4
        /// turns clockwise and (dir + 3) % 4 counterclockwise. The combined values name a tile's
        /// set of exits, and Empty (15) means it has none.
        /// </summary>
        N, E, S, W, NE, SE, SW, NW, NS, EW, WNE, NES, ESW, SWN, NESW, Empty
    }
    private enum rotations
    {
        /// <summary>
        /// Codes 1 to 8, the range makeRotations draws from.
        /// </summary>
        None = 1,
        OneEighty=2,NinetyCW=3,NinetyCCW=4,FlipH=5,FlipV=6,FlipD=7,FlipOD = 8
    }

    private enum shapes
    {
        /// <summary>
        /// genShape holds one of these indices; setVariables maps the stationType dropdown onto
        /// every one except L.
        /// </summary>
        walk, diamond, cross, bridgetCross, circle, L, spindle, pyramid
    }
    /// <summary>
    /// Flat copy of a generated map that JsonUtility can serialize. The four int arrays each hold
    /// width * height cells in x-major order, and state is the random generator's state after
    /// generation.
    /// </summary>
    [Serializable]
    public class SaveFile
    {
        public int width;
        public int height;
        public int numberOfEdgeTiles;
        public int maxCorridors;
        public UnityEngine.Random.State state;
        public int[] roomsTiles;
        public int[] connections;
        public int[] rotations;
        public int[] fogofwar;
        public List<int> freeRow = new List<int>();
        public List<int> freeCol = new List<int>();
    }
    /// <summary>
    /// Clears all PlayerPrefs, including any earlier save under the key MapGen, before the first
    /// frame.
    /// </summary>
    public void Awake()
    {
        PlayerPrefs.DeleteAll();
    }
    void Start()
    {
        PlayerPrefs.DeleteAll();
        generateMap();
    }
    [Header("Control Sliders")]
    public Slider setMinMaxWidth;
    public Slider setMinMaxHeight;
    public Slider setDensity;
    public Slider setCrossArmWidth;
    public Slider crossArmOffset;
    public Slider innerDiameter;
    public TMP_Dropdown stationType;
    public TMP_Dropdown sizes;
    public TMP_InputField randomSeed;
    public Toggle isEnglish;
    private float scale = 1;
    [Header("Camera")]
    public Camera mainCam;
    /// <summary>
    /// Per-cell grids indexed [x, y], where x (named row) runs along the width and y (named col)
    /// along the height. roomType holds room codes, connections holds connect codes, roomRotations
    /// holds rotation codes, and fogOfWar holds 1 for station cells and 0 for empty ones.
    /// </summary>
    int[,] roomType, connections, roomRotations, floorTiles,fogOfWar;
    /// <summary>
    /// Filled by findExits with the single-direction codes of one tile.
    /// </summary>
    int[] exits;
    int stationWidth;
    int stationHeight;
    int area;
    /// <summary>
    /// Shared cursor. moveDirection shifts it, and the shape loops and findEdgeTiles also use these
    /// fields as loop counters, so after any of them the values are whatever that loop left.
    /// </summary>
    int row, col;
    int crossArmSize;
    int genShape;
    int seed;

    /// <summary>
    /// Distinct tiles found by the edge trace, saved as numberOfEdgeTiles.
    /// </summary>
    int totalEdge;
    int maxCorridors;

    /// <summary>
    /// Parallel lists of Unreserved tiles: entry k is the tile [freeRow[k], freeCol[k]]. The shape
    /// code appends to them, trimExcess rebuilds them in cropped coordinates, and corridorFill uses
    /// their count as its target.
    /// </summary>
    List<int> freeRow = new List<int>();
    List<int> freeCol = new List<int>();
    /// <summary>
    /// Station tiles on the outline, in the order findEdgeTiles reached them.
    /// </summary>
    List<int> edgeRow = new List<int>();
    List<int> edgeCol = new List<int>();
    List<int> posCorRow = new List<int>();
    List<int> posCorCol = new List<int>();
    /// <summary>
    /// Tiles the corridor walker has entered, in order; once it has moved, the last entry is always
    /// its current tile.
    /// </summary>
    List<int> freeCorRow = new List<int>();
    List<int> freeCorCol = new List<int>();
    /// <summary>
    /// Scales the tile counts in manageCamera's size and pan limits.
    /// </summary>
    int resMultiplier = 1;

    GameObject parentGameObject;


    GameObject floorQuad;
    GameObject wallQuad;
    GameObject roomQuad;

    int stationSeed;
    float loadProgress;

    /// <summary>
    /// Rebuilds the whole map from the current UI settings. The shape fills the full-size grids,
    /// trimExcess then replaces them with cropped ones, and every later step works on the cropped
    /// size.
    /// </summary>
    public void generateMap()
    {
        setVariables();
        // Every cell starts unused and without exits.
        fillArray(ref roomType, (int)room.None);
        fillArray(ref connections, (int)connect.Empty);
        fillArray(ref roomRotations, (int)rotations.None);
        createStructure(genShape);
        trimExcess();
        fillFogOfWar();
        findEdgeTiles();
        corridorFill();
        // Every cell, border included, gets a random rotation code, replacing the None values set
        // above and carried through the crop.
        makeRotations(ref roomRotations);
        writeToFile();

    }
    /// <summary>
    /// Reads the UI into the generator's settings and reallocates the grids at full size. It then
    /// rebuilds the size dropdown in the chosen language and drops sizes too big for the texture
    /// limit.
    /// </summary>
    private void setVariables()
    {


        // With a seed entered, generation is repeatable; with the field empty, the random state
        // carries on from before. int.Parse throws on text that is not a whole number.
        if (randomSeed.text != string.Empty)
        {
            seed = int.Parse(randomSeed.text);
            UnityEngine.Random.InitState(seed);
        }

        // The free and corridor lists are emptied here; findEdgeTiles clears the edge lists
        // itself.
        freeCol.Clear();
        freeCorCol.Clear();
        freeCorRow.Clear();
        freeRow.Clear();
        // Removes the station object left from a previous run, found by the name SpaceStation.
        Destroy(GameObject.Find("SpaceStation"));
        stationWidth = Mathf.RoundToInt(setMinMaxWidth.value);
        // The diamond is as high as it is wide; its height slider is hidden and follows the width
        // only from the settings panel's next update.
        stationHeight = stationType.value == 4 ? stationWidth : Mathf.RoundToInt(setMinMaxHeight.value);
        roomType = new int[stationWidth, stationHeight];
        connections = new int[stationWidth, stationHeight];
        roomRotations = new int[stationWidth, stationHeight];
        // Dropdown index to shape: 0 walk, 1 circle, 2 cross, 3 bridgetCross, 4 diamond, 5
        // pyramid, 6 spindle.
        if(stationType.value == 0)
        {
            genShape = (int)shapes.walk;
        }
        else if (stationType.value == 4)
        {
            genShape = (int)shapes.diamond;
        }
        else if (stationType.value == 2)
        {
            genShape = (int)shapes.cross;
            // For an odd width the arm slider is read as half-steps: a value of 2 gives (2 - 0.5)
            // * 2 = 3 cells. For an even width it is doubled, so 2 gives 4. The cast truncates any
            // fraction.
            if (stationWidth % 2 == 1)
            {
                crossArmSize = (int)((setCrossArmWidth.value - 0.5f) * 2);
            }
            else if (stationWidth % 2 == 0)
            {
                crossArmSize = (int)(setCrossArmWidth.value * 2);
            }
        }
        else if (stationType.value == 3)
        {
            genShape = (int)shapes.bridgetCross;
            // Truncated to whole cells and used directly as each bar's thickness.
            crossArmSize = (int)setCrossArmWidth.value;

        }
        else if (stationType.value == 1)
        {
            genShape = (int)shapes.circle;
        }
        else if (stationType.value == 6)
        {
            genShape = (int)shapes.spindle;
        }
        else if (stationType.value == 5)
        {
            genShape = (int)shapes.pyramid;
        }
        // The selected index is kept so it survives the rebuilt option list.
        int chosenSize = sizes.value;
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
        // The index is set to 1 and then back, so the dropdown sees a change and refreshes
        // its caption with the rebuilt option list.
        sizes.value = 1;
        sizes.value = chosenSize;
        // Size option k (0 to 3) scales a 128-pixel cell by k + 1, and an option is dropped when
        // either side would reach 8192 pixels. A width of 20 gives 20 * 128 * 4 = 10240, so Extra
        // Large goes, while 20 * 128 * 3 = 7680 keeps Large.
        int textureSize = 8192;
        if ((stationWidth * 128 * 4 >= textureSize) || (stationHeight * 128 * 4 >= textureSize))
        {
            // Options go from the highest index down, so indices 2 and 1 still name Large and
            // Medium when their checks run. A selection on a removed option moves down by one.
            sizes.options.RemoveAt(3);
            if(sizes.value == 3)
            {
                sizes.value--;
            }
            
        }
        if ((stationWidth * 128 * 3 >= textureSize) || (stationHeight * 128 * 3 >= textureSize))
        {
            sizes.options.RemoveAt(2);
            if (sizes.value == 2)
            {
                sizes.value--;
            }
            
        }
        if ((stationWidth * 128 * 2 >= textureSize) || (stationHeight * 128 * 2 >= textureSize))
        {
            sizes.options.RemoveAt(1);
            if (sizes.value == 1)
            {
                sizes.value--;
            }
            
        }
    }
    /// <summary>
    /// Sets every cell of the grid to one value.
    /// </summary>
    private void fillArray(ref int[,] array, int room)
    {
        for (int m = 0; m < array.GetLength(0); m++)
        {
            for (int n = 0; n < array.GetLength(1); n++)
            {
                array[m, n] = room;
            }
        }
    }
    /// <summary>
    /// Random.Range with int bounds excludes the upper bound, so each cell gets 1 to 8, the codes
    /// of the rotations enum.
    /// </summary>
    private void makeRotations(ref int[,] array)
    {
        for (int m = 0; m < array.GetLength(0); m++)
        {
            for (int n = 0; n < array.GetLength(1); n++)
            {
                array[m, n] = UnityEngine.Random.Range(1, 9);
            }
        }
    }
    /// <summary>
    /// Marks the station's cells as Unreserved in roomType and appends each to freeRow and freeCol.
    /// For the walk, area is the target tile count from the density slider; the fixed shapes reset
    /// area and count the cells they place.
    /// </summary>
    private void createStructure(int genType)
    {
        area = Mathf.RoundToInt(stationWidth * stationHeight * setDensity.value);
        int dir = 0;
        if (genType == (int)shapes.walk)
        {
            area = Mathf.RoundToInt(stationWidth * stationHeight * setDensity.value);

            // The walk starts in the middle of the grid. The start cell itself is marked only if
            // the walk later steps back onto it.
            row = Mathf.RoundToInt(stationWidth / 2);
            col = Mathf.RoundToInt(stationHeight / 2);
            for (int i = 0; i < area; i++)
            {
                // Each pass places exactly one new tile: either a step from the cursor when that
                // neighbour is still None, or a branch from a random placed tile. The loop
                // therefore ends with area tiles.
                dir = UnityEngine.Random.Range(0, 4);

                // directionIsSafe is false for a neighbour outside the grid, so the walk stays
                // inside.
                if (directionIsSafe(dir, row, col, (int)room.None, roomType))
                {
                    moveDirection(dir);
                    roomType[row, col] = (int)room.Unreserved;
                    freeRow.Add(row);
                    freeCol.Add(col);

                }
                else
                {
                    bool ownCheck = true;

                    while (ownCheck)
                    {
                        // pickPos indexes both parallel lists, so the row and column come from the
                        // same placed tile. Pairs are retried until one has a None neighbour
                        // inside the grid.
                        int pickPos = UnityEngine.Random.Range(0, freeCol.Count);
                        dir = UnityEngine.Random.Range(0, 4);
                        if (directionIsSafe(dir, freeRow[pickPos], freeCol[pickPos], (int)room.None, roomType))
                        {
                            row = freeRow[pickPos];
                            col = freeCol[pickPos];
                            moveDirection(dir);
                            roomType[row, col] = (int)room.Unreserved;
                            freeRow.Add(row);
                            freeCol.Add(col);
                            ownCheck = false;
                        }
                    }
                }

            }
        }
        // Builds rows that grow and then shrink, centred in the square grid. For width 5 the rows
        // get 1, 3, 5, 3 and 1 cells; for width 4 they get 2, 4, 4 and 2.
        if (genType == (int)shapes.diamond)
        {
            int rowWidth = 0;
            int rowStart = 0;

            area = 0;
            if (stationWidth % 2 == 1)
            {
                for (row = 0; row < stationWidth; row++)
                {
                    if (row < (stationWidth + 1) / 2)
                    {
                        rowWidth = row * 2 + 1;
                        rowStart = (stationWidth - (row * 2 + 1)) / 2;
                        for (col = rowStart; col < rowStart + rowWidth; col++)
                        {
                            roomType[row, col] = (int)room.Unreserved;
                            freeRow.Add(row);
                            freeCol.Add(col);
                            area++;
                        }
                    }
                    else if (row >= stationWidth / 2)
                    {
                        rowWidth = (stationWidth - 1 - row) * 2;
                        rowStart = (stationWidth - (stationWidth - 1 - row) * 2 + 1) / 2;
                        for (col = rowStart - 1; col < rowStart + rowWidth; col++)
                        {
                            roomType[row, col] = (int)room.Unreserved;
                            freeRow.Add(row);
                            freeCol.Add(col);
                            area++;
                        }
                    }
                }
            }
            if (stationWidth % 2 == 0)
            {
                for (row = 0; row < stationWidth; row++)
                {
                    if (row < stationWidth / 2)
                    {
                        // Width 4: row 0 gets rowWidth 2 from rowStart (4 - 1) / 2 = 1, so columns
                        // 1 and 2. Row 1 gets rowWidth 4 from rowStart 0, so columns 0 to 3.
                        rowWidth = row * 2 + 2;
                        rowStart = (stationWidth - (row * 2 + 1)) / 2;
                        for (col = rowStart; col < rowStart + rowWidth; col++)
                        {
                            roomType[row, col] = (int)room.Unreserved;
                            freeRow.Add(row);
                            freeCol.Add(col);
                            area++;
                        }
                    }
                    else if (row >= stationWidth / 2)
                    {
                        rowWidth = (stationWidth - 1 - row) * 2 + 2;
                        rowStart = (stationWidth - (stationWidth - 1 - row) * 2 - 1) / 2;
                        for (col = rowStart; col < rowStart + rowWidth; col++)
                        {
                            roomType[row, col] = (int)room.Unreserved;
                            freeRow.Add(row);
                            freeCol.Add(col);
                            area++;
                        }
                    }
                }
            }
            
        }
        // Keeps the cells with x below half the width or y below half the height, which removes
        // the high-x, high-y quarter of the grid.
        if (genType == (int)shapes.L)
        {
            
            area = 0;
            for (row = 0; row < stationWidth; row++)
            {
                for (col = 0; col < stationHeight; col++)
                {
                    if (Mathf.Abs(row) < Mathf.FloorToInt(stationWidth / 2) || Mathf.Abs(col) < Mathf.FloorToInt(stationHeight / 2))
                    {
                        roomType[row, col] = (int)room.Unreserved;
                        freeRow.Add(row);
                        freeCol.Add(col);
                        area ++;
                    }
                }
            }
        }
            // Joins a band across x and a band across y, each crossArmSize cells thick, through
            // the centre.
            if (genType == (int)shapes.cross)
        {
            
            area = 0;
            if (stationWidth % 2 == 1)
            {
                for (row = 0; row < stationWidth; row++)
                {
                    for (col = 0; col < stationHeight; col++)
                    {
                        // For width 9 and crossArmSize 3, the x limits are 4 - 2 + 1 = 3 and 4 + 2
                        // - 1 = 5, so the band spans x 3 to 5. The y band is centred on the height
                        // the same way.
                        if ((row <= stationWidth / 2 + ((crossArmSize/2f) + 0.5f) - 1 && row >= stationWidth / 2 - ((crossArmSize / 2f) + 0.5f) + 1) || (col <= stationHeight / 2 + ((crossArmSize / 2f) + 0.5f) - 1 && col >= stationHeight / 2 - ((crossArmSize / 2f) + 0.5f) + 1))
                        {
                            roomType[row, col] = (int)room.Unreserved;
                            freeRow.Add(row);
                            freeCol.Add(col);
                            area++;
                        }
                    }
                }
            }
            else if (stationWidth % 2 == 0)
            {
                for (row = 0; row < stationWidth; row++)
                {
                    for (col = 0; col < stationHeight; col++)
                    {                           
                        // For width 10 and crossArmSize 4, the band spans x 3 to 6, from 5 - 2 up
                        // to but not including 5 + 2. The y band here is also centred on
                        // stationWidth / 2.
                        if ((row < stationWidth / 2 + (crossArmSize / 2) && row >= stationWidth / 2 - (crossArmSize / 2)) || (col < stationWidth / 2 + (crossArmSize / 2) && col >= stationWidth / 2 - (crossArmSize / 2)))
                        {
                            roomType[row, col] = (int)room.Unreserved;
                            freeRow.Add(row);
                            freeCol.Add(col);
                            area++;
                        }
                    }
                }
            }
        }
        // Builds four bars of crossArmSize thickness, one on each side of the centre c =
        // stationWidth / 2, each pushed out from c by crossArmOffset. Each bar runs from one grid
        // edge to c + crossArmOffset or c - crossArmOffset along the other axis, so the bars reach
        // past the centre in a pinwheel.
        if (genType == (int)shapes.bridgetCross)
        {
            
            area = 0;
            if (stationWidth % 2 == 1)
            {
                for (row = 0; row < stationWidth; row++)
                {
                    for (row = 0; row < stationWidth; row++)
                    {
                        for (col = 0; col < stationHeight; col++)
                        {
                            if ((row < stationWidth / 2 - crossArmOffset.value && row >= stationWidth / 2 - crossArmSize - crossArmOffset.value && col<= stationWidth/2 + crossArmOffset.value) || (row > stationWidth / 2 + crossArmOffset.value && row <= stationWidth / 2 + crossArmSize + crossArmOffset.value && col >= stationWidth / 2 - crossArmOffset.value) || (col > stationWidth / 2 + crossArmOffset.value && col <= stationWidth / 2 + crossArmSize + crossArmOffset.value && row <= stationWidth / 2 + crossArmOffset.value) || (col >= stationWidth / 2 - crossArmSize - crossArmOffset.value && col < stationWidth / 2 - crossArmOffset.value && row >= stationWidth / 2 - crossArmOffset.value))
                            {
                                roomType[row, col] = (int)room.Unreserved;
                                freeRow.Add(row);
                                freeCol.Add(col);
                                area++;
                            }
                        }
                    }
                }
            }
            else if (stationWidth % 2 == 0)
            {
                for (row = 0; row < stationWidth; row++)
                {
                    for (col = 0; col < stationHeight; col++)
                    {
                        if ((row < stationWidth / 2 - crossArmOffset.value && row >= stationWidth / 2 - crossArmSize - crossArmOffset.value && col < stationWidth / 2 + crossArmOffset.value) || (row >= stationWidth / 2 + crossArmOffset.value && row < stationWidth / 2 + crossArmSize + crossArmOffset.value && col >= stationWidth / 2 - crossArmOffset.value) || (col >= stationWidth / 2 + crossArmOffset.value && col < stationWidth / 2 + crossArmSize + crossArmOffset.value && row < stationWidth / 2 + crossArmOffset.value) || (col >= stationWidth / 2 - crossArmSize - crossArmOffset.value && col < stationWidth / 2 - crossArmOffset.value && row >= stationWidth / 2 - crossArmOffset.value))
                        {
                            roomType[row, col] = (int)room.Unreserved;
                            freeRow.Add(row);
                            freeCol.Add(col);
                            area++;
                        }
                    }
                }
            }
        }
        // Keeps the cells inside a disc around c = stationWidth / 2 (used for both axes) that are
        // at least innerDiameter.value from the centre, which cuts a round hole.
        if (genType == (int)shapes.circle)
        {
            area = 0;
            float centerDist = 0;
            int centerRow = stationWidth / 2;
            if (stationWidth % 2 == 1)
            {
                // Clamps the inner slider so (value - 0.5) * 2 stays between 0 and stationWidth -
                // 4. The clamped value is written back to the slider.
                if((innerDiameter.value - 0.5f) * 2 < 0)
                {
                    innerDiameter.value = 0;
                }
                if ((innerDiameter.value - 0.5f) * 2 > stationWidth - 4)
                {
                    innerDiameter.value = ((stationWidth - 4) / 2) + (0.5f);
                }
                for (row = 0; row < stationWidth; row++)
                {
                    for (col = 0; col < stationHeight; col++)
                    {
                        // Distance is measured from the centre cell. For width 9 (c = 4), cell [4,
                        // 0] is 4 away and 4 - 0.5 <= 4 keeps it, while corner [0, 0] at about
                        // 5.66 is dropped.
                        centerDist = Mathf.Sqrt(Mathf.Abs(row - centerRow) * Mathf.Abs(row - centerRow) + Mathf.Abs(col - centerRow) * Mathf.Abs(col - centerRow));
                        if ((centerDist - 0.5f <= centerRow) && (centerDist >= innerDiameter.value))
                        {
                            roomType[row, col] = (int)room.Unreserved;
                            freeRow.Add(row);
                            freeCol.Add(col);
                            area++;
                        }
                    }
                }
            }
            else if (stationWidth % 2 == 0)
            {
                // For an even width the inner value is capped at (stationWidth - 4) / 2, which is
                // 3 for width 10.
                if ((innerDiameter.value *2) >= stationWidth - 4)
                {
                    innerDiameter.value = (float)(stationWidth - 4)/2;
                }
                for (row = 0; row < stationWidth; row++)
                {
                    for (col = 0; col < stationHeight; col++)
                    {
                        // Distance runs from the cell's centre (x + 0.5, y + 0.5) to the grid
                        // point c between the four middle cells. For width 10 (c = 5), cell [0, 4]
                        // is sqrt(4.5 * 4.5 + 0.5 * 0.5), about 4.53, and is kept.
                        centerDist = Mathf.Sqrt(Mathf.Abs(row + 0.5f - centerRow) * Mathf.Abs(row + 0.5f - centerRow) + Mathf.Abs(col + 0.5f - centerRow) * Mathf.Abs(col + 0.5f - centerRow));
                        if (centerDist < centerRow && centerDist >= innerDiameter.value)
                        {
                            roomType[row, col] = (int)room.Unreserved;
                            freeRow.Add(row);
                            freeCol.Add(col);
                            area++;
                        }
                    }
                }
            }
        }
        // Gives each column (each y) its own random run of cells centred on x. Every column
        // therefore contains the middle cells, which corridorFill later joins into a spine.
        if (genShape == (int)shapes.spindle)
        {
            int rowWidth = 0;
            int rowStart = 0;
            area = 0;
            if (stationWidth % 2 == 1)
            {
            
                for (col = 0; col < stationHeight; col++)
                { 
                    // Random.Range(0, (w + 1) / 2) draws 0 to (w - 1) / 2, so widths are the odd
                    // numbers 1 to w. For width 7 that is 1, 3, 5 or 7.
                    rowWidth = UnityEngine.Random.Range(0, ((stationWidth + 1) / 2)) * 2 + 1;
                    rowStart = (stationWidth - rowWidth) / 2;
                    for (row = rowStart; row < rowStart + rowWidth; row++)
                    {
                        roomType[row, col] = (int)room.Unreserved;
                        freeRow.Add(row);
                        freeCol.Add(col);
                        area++;
                    }
                }
            }
            if (stationWidth % 2 == 0)
            {
                for (col = 0; col < stationHeight; col++)
                {
                    // Draws 2 to stationWidth / 2 - 1 and doubles it, so for width 10 a column
                    // gets 4, 6 or 8 cells.
                    rowWidth = UnityEngine.Random.Range(2, stationWidth / 2) * 2;
                    rowStart = (stationWidth - rowWidth) / 2;
                    for (row = rowStart; row < rowStart + rowWidth; row++)
                    {
                        roomType[row, col] = (int)room.Unreserved;
                        freeRow.Add(row);
                        freeCol.Add(col);
                        area++;
                    }
                }
            }
        }
        // Column y gets stationWidth - 2y cells starting at x = y, losing one cell on each side
        // per column: width 7 and height 3 give 7, 5 and 3. Once the width reaches 0 or less, the
        // inner loop adds nothing.
        if (genType == (int)shapes.pyramid)
        {
            int rowWidth = 0;
            int rowStart = 0;
            area = 0;
            for (col = 0; col < stationHeight; col++)
            {
                rowWidth =  stationWidth - (col*2);
                rowStart = (stationWidth - rowWidth) / 2;
                for (row = rowStart; row < rowStart + rowWidth; row++)
                {
                    roomType[row, col] = (int)room.Unreserved;
                    freeRow.Add(row);
                    freeCol.Add(col);
                    area++;
                }
            }

        }
    }
    /// <summary>
    /// Builds a spanning corridor network over the Unreserved tiles. A walker moves only onto tiles
    /// that have no exits yet, and each move adds matching exits on both sides, so every link is
    /// two-way. It needs at least one free tile, or freeRow[pickPos] throws.
    /// </summary>
    private void corridorFill()
    {
        int dir = 0;
        // The walk starts on a random free tile that is not itself recorded. That tile gets exits
        // only if the walk or a branch enters it later.
        int pickPos = UnityEngine.Random.Range(0, freeCol.Count);
        row = freeRow[pickPos];
        col = freeCol[pickPos];
        // Runs until as many tiles are recorded as there are free tiles.
        while (freeCorRow.Count < freeRow.Count)
        {
            dir = UnityEngine.Random.Range(0, 4);
            // A step needs the neighbour to be Unreserved and still without exits, so the walk
            // does not enter an already linked tile.
            if (directionIsSafe(dir, row, col, (int)room.Unreserved, roomType) && directionIsSafe(dir, row, col, (int)connect.Empty, connections))
            {
                moveDirection(dir);
                freeCorRow.Add(row);
                freeCorCol.Add(col);
                // The first recorded tile has no recorded predecessor, so linking starts with the
                // second step. Each later step opens the new tile back toward where it came from,
                // (dir + 2) % 4, and opens the previous tile toward dir.
                if(freeCorCol.Count > 1)
                {
                    addExit(row, col, (dir + 2) % 4);
                    addExit(freeCorRow[freeCorRow.Count - 2],freeCorCol[freeCorCol.Count - 2], dir);
                }
                
                
            }
            else if (freeCorRow.Count > 0)
            {
                bool ownCheck = false;
                while (ownCheck == false || freeCorRow.Count < freeRow.Count)
                {

                    int branchPos = UnityEngine.Random.Range(0, freeCorRow.Count);
                    dir = UnityEngine.Random.Range(0, 4);
                    if (directionIsSafe(dir, freeCorRow[branchPos], freeCorCol[branchPos], (int)room.Unreserved, roomType) && directionIsSafe(dir, freeCorRow[branchPos], freeCorCol[branchPos], (int)connect.Empty, connections))
                    {
                        row = freeCorRow[branchPos];
                        col = freeCorCol[branchPos];
                        // Both tiles get the matching exit, so the link is listed on each side.
                        addExit(row, col, dir);
                        moveDirection(dir);
                        addExit(row, col, (dir + 2) % 4);
                        freeCorRow.Add(row);
                        freeCorCol.Add(col);
                        ownCheck = true;
                    }

                }
            }
        }
        // For the spindle, the middle tile of each column (both middle tiles for an even width)
        // also gets exits to each Unreserved neighbour, joining the columns into a straight spine.
        // This runs on the cropped grid, whose stationWidth includes the border.
        if (genShape == (int)shapes.spindle)
        {
            if (stationWidth % 2 == 1)
            {
                for (col = 0; col < stationHeight; col++)
                {
                    // E and W exits are written on both tiles. N and S are written only on this
                    // tile, because the next column's middle tile adds its own S or N exit in its
                    // own pass.
                    if (directionIsSafe((int)connect.E, (stationWidth-1)/2, col, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth - 1) / 2, col, (int)connect.E);
                        addExit(((stationWidth - 1) / 2) + 1, col, (int)connect.W);
                    }
                    if (directionIsSafe((int)connect.S, (stationWidth - 1) / 2, col, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth - 1) / 2, col, (int)connect.S);
                    }
                    if (directionIsSafe((int)connect.W, (stationWidth - 1) / 2, col, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth - 1) / 2, col, (int)connect.W);
                        addExit(((stationWidth - 1) / 2) - 1, col, (int)connect.E);
                    }
                    if (directionIsSafe((int)connect.N, (stationWidth - 1) / 2, col, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth - 1) / 2, col, (int)connect.N);
                    }
                }
            }
            else if (stationWidth % 2 == 0)
            {
                for (col = 0; col < stationHeight; col++)
                {
                    if (directionIsSafe((int)connect.E, (stationWidth/2)-1, col, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth / 2) - 1, col, (int)connect.E);
                        addExit(((stationWidth / 2) - 1) + 1, col, (int)connect.W);
                    }
                    if (directionIsSafe((int)connect.S, (stationWidth / 2) - 1, col, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth / 2) - 1, col, (int)connect.S);
                    }
                    if (directionIsSafe((int)connect.W, (stationWidth / 2) - 1, col, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth / 2) - 1, col, (int)connect.W);
                        addExit(((stationWidth / 2) - 1) - 1, col, (int)connect.E);
                    }
                    if (directionIsSafe((int)connect.N, (stationWidth / 2) - 1, col, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth / 2) - 1, col, (int)connect.N); 
                    }
                    if (directionIsSafe((int)connect.E, (stationWidth / 2), col, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth / 2), col, (int)connect.E);
                        addExit(((stationWidth / 2)) + 1, col, (int)connect.W);
                    }
                    if (directionIsSafe((int)connect.S, (stationWidth - 1) / 2, col, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth / 2), col, (int)connect.S);
                    }
                    if (directionIsSafe((int)connect.W, (stationWidth / 2), col, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth / 2), col, (int)connect.W);
                        addExit(((stationWidth / 2)) - 1, col, (int)connect.E);
                    }
                    if (directionIsSafe((int)connect.N, (stationWidth / 2), col, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth / 2), col, (int)connect.N);
                    }
                }
            }
        }
        // Counted once every exit is in, the spine's too. It counts the free tiles whose exit code
        // is not a single direction, that is, tiles that are not dead ends.
        maxCorridors = 0;
        for (int k = 0; k < freeCol.Count; k++)
        {
            // A free tile left with no exits at all (Empty) also passes this test and is counted.
            if (connections[freeRow[k], freeCol[k]] != (int)connect.N && connections[freeRow[k], freeCol[k]] != (int)connect.E && connections[freeRow[k], freeCol[k]] != (int)connect.S && connections[freeRow[k], freeCol[k]] != (int)connect.W)
            {
                maxCorridors++;
            }
        }
    }
    /// <summary>
    /// Crops the grids to the bounding box of the free tiles plus one empty cell on every side,
    /// then rebuilds freeRow and freeCol in the new coordinates. The border lets findEdgeTiles read
    /// all four neighbours of a station tile without bounds checks. At least one free tile is
    /// needed; with none, the bounds stay inverted and the new sizes go negative.
    /// </summary>
    private void trimExcess()
    {
        int cutLeft = stationWidth;
        int cutDown = stationHeight;
        int cutRight = 0;
        int cutUp = 0;

        // cutLeft and cutRight end as the smallest and largest x, cutDown and cutUp as the
        // smallest and largest y.
        for (int i = 0; i < freeCol.Count; i++)
        {
            if (freeRow[i] <= cutLeft)
            {
                cutLeft = freeRow[i];
            }
            if (freeRow[i] >= cutRight)
            {
                cutRight = freeRow[i];
            }
            if (freeCol[i] <= cutDown)
            {
                cutDown = freeCol[i];
            }
            if (freeCol[i] >= cutUp)
            {
                cutUp = freeCol[i];
            }
        }

        // Tiles with x from 2 to 6 give a new width of 6 - 2 + 3 = 7: new x 1 maps to old x 2, new
        // x 5 maps to old x 6, and new x 0 and 6 are border.
        int[,] cropRooms = new int[cutRight - cutLeft + 3, cutUp - cutDown + 3];
        int[,] cropConnections = new int[cutRight - cutLeft + 3, cutUp - cutDown + 3];
        int[,] cropRotations = new int[cutRight - cutLeft + 3, cutUp - cutDown + 3];

        for (int k = 0; k <= cutRight - cutLeft + 2; k++)
        {
            for (int j = 0; j <= cutUp - cutDown + 2; j++)
            {
                // Border cells are reset to None, Empty and rotation None. Interior cells are
                // copied from the old grids, shifted by (cutLeft - 1, cutDown - 1).
                if (k == 0 || j == 0)
                {
                    cropRooms[k, j] = (int)room.None;
                    cropConnections[k, j] = (int)connect.Empty;
                    cropRotations[k, j] = (int)rotations.None;
                }
                else if (k == cutRight - cutLeft + 2 || j == cutUp - cutDown + 2)
                {
                    cropRooms[k, j] = (int)room.None;
                    cropConnections[k, j] = (int)connect.Empty;
                    cropRotations[k, j] = (int)rotations.None;
                }
                else
                {
                    cropRooms[k, j] = roomType[k + cutLeft - 1, j + cutDown - 1];
                    cropConnections[k, j] = connections[k + cutLeft - 1, j + cutDown - 1];
                    cropRotations[k, j] = roomRotations[k + cutLeft - 1, j + cutDown - 1];
                }
            }
        }
        roomType = new int[cutRight - cutLeft + 3, cutUp - cutDown + 3];
        connections = new int[cutRight - cutLeft + 3, cutUp - cutDown + 3];
        roomRotations = new int[cutRight - cutLeft + 3, cutUp - cutDown + 3];
        roomType = cropRooms;
        connections = cropConnections;
        roomRotations = cropRotations;

        // Every later step uses these cropped sizes.
        stationWidth = roomType.GetLength(0);
        stationHeight = roomType.GetLength(1);

        freeCol.Clear();
        freeRow.Clear();
        // Rebuilt in x-major order, which replaces the order in which the shape placed the tiles.
        for (int x = 0; x < stationWidth; x++)
        {
            for (int y = 0; y < stationHeight; y++)
            {
                if (roomType[x, y] == (int)room.Unreserved)
                {
                    freeRow.Add(x);
                    freeCol.Add(y);
                }
            }
        }
        
           

    }
    /// <summary>
    /// Writes 1 on every station tile and 0 elsewhere, sized to the cropped grid.
    /// </summary>
    private void fillFogOfWar()
    {
        fogOfWar = new int[stationWidth, stationHeight];
        for (int i = 0; i < stationWidth; i++)
        {
            for (int j = 0; j < stationHeight; j++)
            {
                if (roomType[i, j] != (int)room.None)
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
    /// <summary>
    /// Traces the station's outline by square tracing: on a station tile turn counterclockwise, on
    /// an empty tile turn clockwise, then step. Each station tile passed that has at least one
    /// non-Unreserved neighbour is recorded, and totalEdge is the count left after duplicates are
    /// removed.
    /// </summary>
    private void findEdgeTiles()
    {
        int dir = 0;
        edgeRow.Clear();
        edgeCol.Clear();
        // Finds the first Unreserved tile scanning x, then y. It has the smallest x of any tile,
        // so the cell to its west is empty.
        for (row = 0; row < stationWidth - 1; row++)
        {
            for (col = 0; col < stationHeight - 1; col++)
            {
                if (roomType[row, col] == (int)room.Unreserved)
                {
                    edgeRow.Add(row);
                    edgeCol.Add(col);
                    break;
                }
            }
            // The inner break leaves col on the found tile, and this check stops the outer loop
            // there too.
            if (roomType[row, col] == (int)room.Unreserved)
            {
                break;
            }
        }
        // The trace begins facing W (3) on the empty cell just west of the first tile. Its first
        // pass therefore turns clockwise to N and steps.
        dir = (dir + 3) % 4;
        row -= 1;
        // Stops when the tracer stands on the first tile again with at least one more tile
        // recorded; the count condition lets the trace leave the start.
        while (!(row == edgeRow[0] && col == edgeCol[0] && edgeCol.Count > 1))
        {
            if (roomType[row, col] == (int)room.Unreserved)
            {
                
                // Reading all four neighbours without bounds checks relies on the empty border
                // from trimExcess, since the tracer only reads neighbours while standing on a
                // station tile.
                if (roomType[row + 1, col] != (int)room.Unreserved || roomType[row, col + 1] != (int)room.Unreserved || roomType[row - 1, col] != (int)room.Unreserved | roomType[row, col - 1] != (int)room.Unreserved)
                {
                    edgeRow.Add(row);
                    edgeCol.Add(col);
                }
                dir = (dir + 3) % 4;
            }
            else if (!(roomType[row, col] == (int)room.Unreserved))
            {
                dir = (dir + 1) % 4;
            }
            moveDirection(dir);
        }
        // temprow and tempcol end up as the same list objects as edgeRow and edgeCol, so the pass
        // below compares the list with itself. It removes every later entry that repeats a tile,
        // keeping the first occurrence, since the tracer can pass a tile more than once.
        List<int> temprow = new List<int>();
        List<int> tempcol = new List<int>();

        tempcol = edgeCol;
        temprow = edgeRow;
        for (int i = 0; i < tempcol.Count; i++)
        {
            for (int j = 0; j < edgeCol.Count; j++)
            {
                if (tempcol[i] == edgeCol[j] && temprow[i] == edgeRow[j])
                {
                    if(i != j)
                    {
                        edgeRow.RemoveAt(j);
                        edgeCol.RemoveAt(j);
                        // Steps back so the entry that slid into index j is checked too.
                        j--;
                    }
                }
            }
        }
        totalEdge = edgeCol.Count;
    }
    /// <summary>
    /// Moves the shared cursor one cell: N raises y (col), E raises x (row), S and W lower them.
    /// Any other code leaves it unchanged. No bounds are checked, so callers test the move first
    /// with directionIsSafe or rely on the border.
    /// </summary>
    private void moveDirection(int dir)
    {
        if (dir == (int)connect.N)
        {
            col += 1;
        }
        if (dir == (int)connect.E)
        {
            row += 1;
        }
        if (dir == (int)connect.S)
        {
            col -= 1;
        }
        if (dir == (int)connect.W)
        {
            row -= 1;
        }
    }
    /// <summary>
    /// Treats the two lists as parallel coordinates and removes entries equal to (rowM, colM) from
    /// both.
    /// </summary>
    private void removeCoords(ref List<int> mapRow, ref List<int> mapCol, int rowM, int colM)
    {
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
    /// Adds one direction to the exit set in connections at [row, col] by mapping the old code to
    /// the combined one; W on a tile coded NE gives WNE. Each direction covers all eight codes that
    /// lack it, so adding a direction the tile already has leaves the code unchanged. A dir other
    /// than N, E, S or W does nothing.
    /// </summary>
    private void addExit(int row, int col, int dir)
    {
        if (dir == (int)connect.N)
        {
            if (connections[row, col] == (int)connect.Empty)
            {
                connections[row, col] = (int)connect.N;
            }
            else if (connections[row, col] == (int)connect.E)
            {
                connections[row, col] = (int)connect.NE;
            }
            else if (connections[row, col] == (int)connect.S)
            {
                connections[row, col] = (int)connect.NS;
            }
            else if (connections[row, col] == (int)connect.W)
            {
                connections[row, col] = (int)connect.NW;
            }
            else if (connections[row, col] == (int)connect.SW)
            {
                connections[row, col] = (int)connect.SWN;
            }
            else if (connections[row, col] == (int)connect.ESW)
            {
                connections[row, col] = (int)connect.NESW;
            }
            else if (connections[row, col] == (int)connect.EW)
            {
                connections[row, col] = (int)connect.WNE;
            }
            else if (connections[row, col] == (int)connect.SE)
            {
                connections[row, col] = (int)connect.NES;
            }
        }
        if (dir == (int)connect.E)
        {
            if (connections[row, col] == (int)connect.Empty)
            {
                connections[row, col] = (int)connect.E;
            }
            else if (connections[row, col] == (int)connect.N)
            {
                connections[row, col] = (int)connect.NE;
            }
            else if (connections[row, col] == (int)connect.S)
            {
                connections[row, col] = (int)connect.SE;
            }
            else if (connections[row, col] == (int)connect.W)
            {
                connections[row, col] = (int)connect.EW;
            }
            else if (connections[row, col] == (int)connect.NW)
            {
                connections[row, col] = (int)connect.WNE;
            }
            else if (connections[row, col] == (int)connect.SW)
            {
                connections[row, col] = (int)connect.ESW;
            }
            else if (connections[row, col] == (int)connect.NS)
            {
                connections[row, col] = (int)connect.NES;
            }
            else if (connections[row, col] == (int)connect.SWN)
            {
                connections[row, col] = (int)connect.NESW;
            }
        }
        if (dir == (int)connect.S)
        {
            if (connections[row, col] == (int)connect.Empty)
            {
                connections[row, col] = (int)connect.S;
            }
            else if (connections[row, col] == (int)connect.N)
            {
                connections[row, col] = (int)connect.NS;
            }
            else if (connections[row, col] == (int)connect.E)
            {
                connections[row, col] = (int)connect.SE;
            }
            else if (connections[row, col] == (int)connect.W)
            {
                connections[row, col] = (int)connect.SW;
            }
            else if (connections[row, col] == (int)connect.NE)
            {
                connections[row, col] = (int)connect.NES;
            }
            else if (connections[row, col] == (int)connect.WNE)
            {
                connections[row, col] = (int)connect.NESW;
            }
            else if (connections[row, col] == (int)connect.NW)
            {
                connections[row, col] = (int)connect.SWN;
            }
            else if (connections[row, col] == (int)connect.EW)
            {
                connections[row, col] = (int)connect.ESW;
            }
        }
        if (dir == (int)connect.W)
        {
            if (connections[row, col] == (int)connect.Empty)
            {
                connections[row, col] = (int)connect.W;
            }
            else if (connections[row, col] == (int)connect.N)
            {
                connections[row, col] = (int)connect.NW;
            }
            else if (connections[row, col] == (int)connect.E)
            {
                connections[row, col] = (int)connect.EW;
            }
            else if (connections[row, col] == (int)connect.S)
            {
                connections[row, col] = (int)connect.SW;
            }
            else if (connections[row, col] == (int)connect.NE)
            {
                connections[row, col] = (int)connect.WNE;
            }
            else if (connections[row, col] == (int)connect.NS)
            {
                connections[row, col] = (int)connect.SWN;
            }
            else if (connections[row, col] == (int)connect.SE)
            {
                connections[row, col] = (int)connect.ESW;
            }
            else if (connections[row, col] == (int)connect.NES)
            {
                connections[row, col] = (int)connect.NESW;
            }
        }
        
    }
    /// <summary>
    /// Tells whether the neighbour of [row, col] in direction dir (0 N, 1 E, 2 S, 3 W) lies inside
    /// the grid and holds roomname in checkType. A neighbour outside the grid, or any other dir,
    /// gives false. The bounds come from stationWidth and stationHeight, so checkType must have
    /// those sizes.
    /// </summary>
    private bool directionIsSafe(int dir, int row, int col, int roomname, int[,] checkType)
    {
        if (dir == 0)
        {
            if (col + 1 < stationHeight)
            {
                if (checkType[row, col + 1] == roomname)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        if (dir == 1)
        {
            if (row + 1 < stationWidth)
            {
                if (checkType[row + 1, col] == roomname)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        if (dir == 2)
        {
            if (col > 0)
            {
                if (checkType[row, col - 1] == roomname)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        if (dir == 3)
        {
            if (row > 0)
            {
                if (checkType[row - 1, col] == roomname)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }
        return false;
    }
    /// <summary>
    /// Decodes the exit set at [row, col] into the exits field as single-direction codes; NES gives
    /// N, E and S. For Empty no check matches, and exits keeps its earlier value.
    /// </summary>
    private void findExits(int row, int col)
    {
        if (connections[row, col] == (int)connect.N)
        {
            exits = new int[1] { (int)connect.N };
        }
        if (connections[row, col] == (int)connect.E)
        {
            exits = new int[] { (int)connect.E };
        }
        if (connections[row, col] == (int)connect.S)
        {
            exits = new int[] { (int)connect.S };
        }
        if (connections[row, col] == (int)connect.W)
        {
            exits = new int[] { (int)connect.W };
        }
        if (connections[row, col] == (int)connect.NE)
        {
            exits = new int[] { (int)connect.N, (int)connect.E };
        }
        if (connections[row, col] == (int)connect.SE)
        {
            exits = new int[] { (int)connect.E, (int)connect.S };
        }
        if (connections[row, col] == (int)connect.SW)
        {
            exits = new int[] { (int)connect.S, (int)connect.W };
        }
        if (connections[row, col] == (int)connect.NW)
        {
            exits = new int[] { (int)connect.N, (int)connect.W };
        }
        if (connections[row, col] == (int)connect.NS)
        {
            exits = new int[] { (int)connect.N, (int)connect.S };
        }
        if (connections[row, col] == (int)connect.EW)
        {
            exits = new int[] { (int)connect.E, (int)connect.W };
        }
        if (connections[row, col] == (int)connect.WNE)
        {
            exits = new int[] { (int)connect.N, (int)connect.E, (int)connect.W };
        }
        if (connections[row, col] == (int)connect.NES)
        {
            exits = new int[] { (int)connect.N, (int)connect.E, (int)connect.S };
        }
        if (connections[row, col] == (int)connect.ESW)
        {
            exits = new int[] { (int)connect.E, (int)connect.S, (int)connect.W };
        }
        if (connections[row, col] == (int)connect.SWN)
        {
            exits = new int[] { (int)connect.S, (int)connect.W, (int)connect.N };
        }
        if (connections[row, col] == (int)connect.NESW)
        {
            exits = new int[] { (int)connect.N, (int)connect.E, (int)connect.S, (int)connect.W };
        }

    }

    /// <summary>
    /// Fits the orthographic camera to the larger side: half of (tiles * resMultiplier + 1) * 1.28
    /// world units. For a height of 12 with resMultiplier 1, the size is 13 * 1.28 / 2 = 8.32. The
    /// same size and pan limits from the grid sizes go to the BuildCameraMovement on Camera.main.
    /// </summary>
    private void manageCamera()
    {
        float orthographicSize = 1;
        if (stationHeight >= stationWidth)
        {
            orthographicSize = (stationHeight * resMultiplier + 1) * 1.28f /2;
            mainCam.orthographicSize = orthographicSize;
        }
        else if (stationWidth > stationHeight)
        {
            orthographicSize = (stationWidth * resMultiplier + 1) * 1.28f / 2;
            mainCam.orthographicSize = orthographicSize;
        }
        BuildCameraMovement camControl = Camera.main.GetComponent<BuildCameraMovement>();
        float comparePos = -0.05859375f;
        float myPos = comparePos * mainCam.orthographicSize;
        camControl.maxCamSize = orthographicSize;
        camControl.orthoSize = orthographicSize;
        // Pan limits are half of three tiles less than each side, scaled like the size.
        camControl.xBound = (stationWidth - 3) * resMultiplier * 1.28f/2;
        camControl.yBound = (stationHeight - 3) * resMultiplier * 1.28f/2;
        Camera.main.transform.position = new Vector3(0f, myPos, -10f);

    }

    /// <summary>
    /// Copies the cropped map into a SaveFile and stores it as JSON in PlayerPrefs under MapGen,
    /// replacing any earlier value. The random state saved is taken after generation, makeRotations
    /// included.
    /// </summary>
    private void writeToFile()
    {
        SaveFile sav = new SaveFile();
        sav.width = stationWidth;
        sav.height = stationHeight;
        sav.numberOfEdgeTiles = totalEdge;
        sav.maxCorridors = maxCorridors;
        sav.state = UnityEngine.Random.state;
        sav.roomsTiles = new int[stationHeight * stationWidth];
        sav.connections = new int[stationHeight * stationWidth];
        sav.rotations = new int[stationHeight * stationWidth];
        sav.fogofwar = new int[stationHeight * stationWidth];
        sav.freeCol.Clear();
        sav.freeRow.Clear();

        int serializeCount = 0;
        // Flattened x-major: cell [i, j] goes to i * stationHeight + j, so with height 7, cell [2,
        // 3] lands at 17. Border cells are saved too.
        for (int i = 0; i < stationWidth; i++)
        {
            for (int j = 0; j < stationHeight; j++)
            {
                sav.roomsTiles[serializeCount] = roomType[i, j];
                sav.connections[serializeCount] = connections[i, j];
                sav.rotations[serializeCount] = roomRotations[i, j];
                sav.fogofwar[serializeCount] = fogOfWar[i, j];
                serializeCount++;

            }
        }
        sav.freeCol.Clear();
        sav.freeRow.Clear();
        for (int i = 0; i < freeCol.Count; i++)
        {
            sav.freeCol.Add(freeCol[i]);
            sav.freeRow.Add(freeRow[i]);
        }
        PlayerPrefs.SetString("MapGen", JsonUtility.ToJson(sav));
    }
}
