/*
 * Builds a random space-station floor plan on a grid and stores it as JSON in PlayerPrefs. A
 * random walk marks station tiles as Unreserved in roomType, and the grid is then cut down to the
 * walk's bounding box plus a one-cell empty border. Fog of war and an edge path are derived from
 * that trimmed grid. A corridor pass then links the free tiles by writing exit combinations into
 * connections, and each tile gets a random rotation. The passes share the row/col cursor and the
 * index-aligned free lists, so generateMap's call order matters: every pass after trimExcess
 * depends on the trimmed arrays and the rebuilt lists.
 */
using UnityEngine;
using System.Collections.Generic;

public class DemoMapGen : MonoBehaviour {

    /// <summary>
    /// Values run 100 to 124, apart from connect's 0 to 15 and rotations' 1 to 8. The shown
    /// generation writes only None and Unreserved into roomType.
    /// </summary>
    private enum room {None = 100, Edge = 101, Unreserved = 102, Landing = 103, Debrief = 104, Corridor = 105, Cargo = 106, Ops = 107, Power = 108, Life = 109, Liv = 110, Med = 111, Mess = 112, Bar = 113, Servers = 114, Shops = 115, Lecture = 116, Hydroponics = 117, Barracks = 118, Armory = 119, Recroom = 120, Engineering = 121, Brig = 122, Research = 123, Empty = 124}
    private enum shapes {walk, diamond, cross, bridgetCross, circle, L, spindle, pyramid};
    /// <summary>
    /// N, E, S, W are 0 to 3 in clockwise order, so they double as walk directions from
    /// Random.Range(0, 4). (d + 2) % 4 is the opposite side, (d + 1) % 4 turns clockwise and (d +
    /// 3) % 4 turns counterclockwise. Combined names list a tile's open sides, and Empty (15) means
    /// no exits.
    /// </summary>
    private enum connect {N, E, S, W, NE, SE, SW, NW, NS, EW, WNE, NES, ESW, SWN, NESW, Empty}
    /// <summary>
    /// Values 1 to 8 match the Random.Range(1, 9) draw in makeRotations.
    /// </summary>
    private enum rotations {None = 1, OneEighty, NinetyCW, NinetyCCW, FlipH, FlipV, FlipD, FlipOD}
    /// <summary>
    /// Grids are indexed [x, y]: the first index runs across stationWidth and the second across
    /// stationHeight.
    /// </summary>
    private int[,] roomType, connections, roomRotations, floorTiles, fogOfWar;
    /// <summary>
    /// freeRow and freeCol are index-aligned pairs, one per Unreserved tile; freeRow holds the
    /// first (width) index.
    /// </summary>
    private List<int> freeRow = new List<int>();
    /// <summary>
    /// The edge-path and corridor lists are also index-aligned pairs. freeCorRow/freeCorCol record
    /// the tiles corridorFill has placed, in order.
    /// </summary>
    private List<int> freeCol = new List<int>(), edgeRow = new List<int>(), edgeCol = new List<int>(), posCorRow = new List<int>(), posCorCol = new List<int>(), freeCorRow = new List<int>(), freeCorCol = new List<int>();
    private int[] exits;
    /// <summary>
    /// row and col form a shared cursor that moveDirection changes. createStructure, corridorFill
    /// and findEdgeTiles each set it before they move it.
    /// </summary>
    private int stationWidth, stationHeight, area, row, col, crossArmSize, genShape, seed, totalEdge, maxCorridors;
    private float scale = 1f;

    [Header("Control Sliders")]

    [Header("Camera")]
    public Camera mainCam;
    private int resMultiplier = 1;

    private GameObject parentGameObject, floorQuad, wallQuad, roomQuad;

    //serialized fields
    [System.Serializable]
    public class SaveFile
    {
        public int width;
        public int height;
        public int numberOfEdgeTiles;
        public int maxCorridors;
        public Random.State state;
        /// <summary>
        /// Flattened copies of the trimmed grids; writeToFile sets the index layout.
        /// </summary>
        public int[] roomsTiles;
        public int[] connections;
        public int[] rotations;
        public int[] fogofwar;
        public List<int> freeRow = new List<int>();
        public List<int> freeCol = new List<int>();
    }
    int stationSeed;

    float loadProgress;

    void Start()
    {
        // This also removes any earlier "MapGen" entry before generateMap writes a new one.
        PlayerPrefs.DeleteAll();//menu can handle deleting the save files.
        generateMap();
    }

    //entry point for generation:
    //Set up the variables and arrays
    //Fill the roomType and connection arrays with defaults
    //Create the base shape of the structure based on the mode
    //Generate random pathing to fill up corridors and rooms
    //Remove excess empty space outside the station
    //Generate fog of war array
    //Create path of edge tiles around station
    //Generate tile count for UI statistics
    //Save information to file to be handled by the game
    public void generateMap()
    {
        // Allocation must come before the fills, because fillArray sizes its loops from the arrays
        // it is given.
        setVariables();
        fillArray(ref roomType, (int)room.None);
        fillArray(ref connections, (int)connect.Empty);
        fillArray(ref roomRotations, (int)rotations.None);
        createStructure(genShape);
        // Trimming replaces every grid and rebuilds the free lists in new coordinates. Fog, edge
        // tracing and corridors run after it so they read the trimmed sizes.
        trimExcess();
        fillFogOfWar();
        findEdgeTiles();
        corridorFill();
        // Rotations are drawn after trimming, so every cell of the final grid, border included,
        // gets a value from 1 to 8.
        makeRotations(ref roomRotations);
        writeToFile();
    }

    void setVariables()
    {
        // Edge lists are cleared in findEdgeTiles, not here.
        freeCol.Clear();
        freeCorCol.Clear();
        freeCorRow.Clear();
        freeRow.Clear();

        // Removes any scene object named SpaceStation before a new layout is made.
        Destroy(GameObject.Find("SpaceStation"));

        // The working grid is 50 by 25 = 1250 cells. trimExcess later resizes it to the used
        // bounding box plus two.
        stationWidth = 50;
        stationHeight = 25;
        roomType = new int[stationWidth, stationHeight];
        connections = new int[stationWidth, stationHeight];
        roomRotations = new int[stationWidth, stationHeight];

        
        genShape = (int)shapes.walk;
    }

    //Fills a 2D array with a default value
    void fillArray(ref int[,] array, int room)
    {
        for (int i = 0; i < array.GetLength(0); i++)
        {
            for (int j = 0; j < array.GetLength(1); j++)
            {
                array[i, j] = room;
            }
        }
    }

    /// <summary>
    /// Writes an independent random value from 1 to 8 into every cell, whether or not the cell is
    /// part of the station.
    /// </summary>
    void makeRotations(ref int[,] array)
    {
        for (int j = 0; j < array.GetLength(0); j++)
        {
            for (int k = 0; k < array.GetLength(1); k++)
            {
                array[j, k] = Random.Range(1, 9);
            }
        }
    }

    //Initial generation pass for the station. 
    void createStructure(int genType)
    {
        area = Mathf.RoundToInt(stationWidth * stationHeight);

        //generate walk station shape by just manipulating the roomType array, reset all others to (int)room.None
        if (genType == (int)shapes.walk)
        {
            area = Mathf.RoundToInt(stationWidth * stationHeight);
            // The walk starts at x = 25, y = 12 after integer division. The start cell itself is
            // not marked, so only a later step can mark it.
            row = Mathf.RoundToInt(stationWidth / 2);
            col = Mathf.RoundToInt(stationHeight / 2);

            int dir = 0;
            // Each pass marks exactly one cell that was None. With area equal to the cell count
            // (1250), the passes go on until every cell of the grid is Unreserved.
            for (int i = 0; i < area; i++)
            {
                // The first step always succeeds, because all four neighbours of the centre start
                // are inside the grid and None.
                dir = Random.Range(0, 4);
                if (directionIsSafe(dir, row, col, (int)room.None, roomType))
                {
                    moveDirection(dir);
                    roomType[row, col] = (int)room.Unreserved;
                    freeRow.Add(row);
                    freeCol.Add(col);
                }
                else
                {
                    // When the cursor is boxed in, random earlier tiles and directions are tried
                    // until one borders a None cell. The cursor jumps there and the walk goes on
                    // from that branch. While any None cell remains, some marked tile borders it,
                    // so a match exists.
                    bool searching = true;
                    while (searching)
                    {
                        int rand = Random.Range(0, freeCol.Count);
                        dir = Random.Range(0, 4);
                        if (directionIsSafe(dir, freeRow[rand], freeCol[rand], (int)room.None, roomType)) {
                            row = freeRow[rand];
                            col = freeCol[rand];
                            moveDirection(dir);
                            roomType[row, col] = (int)room.Unreserved;
                            freeRow.Add(row);
                            freeCol.Add(col);
                            searching = false;
                        }
                    }
                }
            }
        }



    }

    //creates a path of rooms to ensure all the rooms are reachable.
    void corridorFill()
    {
        int dir = 0;
        // The corridor starts from a random free tile. That tile is not added to freeCorRow, but
        // it can be entered later because its connections stay Empty.
        int rand = Random.Range(0, freeCol.Count);
        row = freeRow[rand];
        col = freeCol[rand];
        // Runs until as many tiles have been placed as there are free tiles.
        while (freeCorRow.Count < freeRow.Count)
        {
            dir = Random.Range(0, 4);
            // The neighbour must be a station tile with no exits yet, so the walk never steps into
            // a tile that is already linked.
            if (directionIsSafe(dir, row, col, (int)room.Unreserved, roomType) && directionIsSafe(dir, row,col,(int)connect.Empty, connections))
            {
                    moveDirection(dir);
                    freeCorRow.Add(row);
                    freeCorCol.Add(col);
                    // The first placed tile has no predecessor in the list, so no exits are added
                    // for it.
                    if(freeCorCol.Count > 1)
                    {

                        // Links the new tile to the previous list entry, which is the tile just
                        // left. For example, a step E (1) gives the new tile W (3) and the
                        // previous tile E.
                        addExit(row, col, (dir + 2) % 4);
                        addExit(freeCorRow[freeCorRow.Count - 2], freeCorCol[freeCorCol.Count - 2], dir);

                    }
            }else if(freeCorRow.Count > 0) {
                bool placed = false;
                // This keeps going until a tile is placed and the count reaches freeRow.Count.
                // Once the straight walk is blocked, this loop places all remaining tiles by
                // branching off random placed tiles.
                while (!placed|| freeCorRow.Count < freeRow.Count)
                {
                    rand = Random.Range(0, freeCorRow.Count);

                    dir = Random.Range(0, 4);
                    if (directionIsSafe(dir, freeCorRow[rand], freeCorCol[rand], (int)room.Unreserved, roomType))
                    {
                        if(directionIsSafe(dir, freeCorRow[rand], freeCorCol[rand],(int)connect.Empty, connections))
                        {
                            row = freeCorRow[rand];
                            col = freeCorCol[rand];
                            // The chosen placed tile opens toward dir, and the new tile opens back
                            // toward it, so the link works from both sides.
                            addExit(row, col, dir);
                            moveDirection(dir);
                            addExit(row, col, (dir + 2) % 4);
                            freeCorRow.Add(row);
                            freeCorCol.Add(col);
                            placed = true;
                        }
                    }
                }
            }
            // Counts free tiles whose value is not a single exit, so tiles with two or more exits
            // and tiles still Empty both count. It is recomputed on every outer pass, and the
            // value from the last pass is kept. For example, an NS tile counts and a lone E tile
            // does not.
            maxCorridors = 0;
            for(int i = 0; i < freeCol.Count; i++)
            {
                if (connections[freeRow[i], freeCol[i]] != (int)connect.N && connections[freeRow[i], freeCol[i]] != (int)connect.E && connections[freeRow[i], freeCol[i]] != (int)connect.S && connections[freeRow[i], freeCol[i]] != (int)connect.W)
                {
                    maxCorridors++;
                }
            }
        }
        // For the spindle shape, the centre column's station tiles are also opened toward each
        // Unreserved neighbour.
        if (genShape == (int)shapes.spindle)
        {
            // An odd width uses the single middle column: width 7 gives column 3.
            if(stationWidth % 2 == 1)//odd size spindle
            {
                for (int i = 0; i < stationHeight; i++)
                {
                    if (directionIsSafe((int)connect.E, (stationWidth - 1) / 2, i, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth - 1) / 2, i, (int)connect.E);
                        addExit((stationWidth - 1) / 2 + 1, i, (int)connect.W);
                    }
                    // N and S exits are added only on the centre tile. E and W exits are also
                    // mirrored on the neighbouring tile.
                    if (directionIsSafe((int)connect.S, (stationWidth - 1) / 2, i, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth - 1) / 2, i, (int)connect.S);
                    }
                    if (directionIsSafe((int)connect.W, (stationWidth - 1) / 2, i, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth - 1) / 2, i, (int)connect.W);
                        addExit((stationWidth - 1) / 2 - 1, i, (int)connect.E);
                    }
                    if (directionIsSafe((int)connect.N, (stationWidth - 1) / 2, i, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth - 1) / 2, i, (int)connect.N);
                    }
                }
            }//even
            else if(stationWidth % 2 == 0)
            {
                // An even width uses the two middle columns w/2 - 1 and w/2: width 52 gives
                // columns 25 and 26.
                for (int i = 0; i < stationHeight; i++)
                {
                    if (directionIsSafe((int)connect.E, (stationWidth) / 2-1, i, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth) / 2-1, i, (int)connect.E);
                        addExit((stationWidth) / 2-1 + 1, i, (int)connect.W);
                    }
                    if (directionIsSafe((int)connect.S, (stationWidth) / 2 - 1, i, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth) / 2 - 1, i, (int)connect.S);
                    }
                    if (directionIsSafe((int)connect.W, (stationWidth) / 2 - 1, i, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth) / 2-1, i, (int)connect.W);
                        addExit((stationWidth) / 2-1 - 1, i, (int)connect.E);
                    }
                    if (directionIsSafe((int)connect.N, (stationWidth) / 2 - 1, i, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth) / 2-1, i, (int)connect.N);
                    }
                    if (directionIsSafe((int)connect.E, (stationWidth) / 2, i, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth) / 2, i, (int)connect.E);
                        addExit((stationWidth) / 2+1, i, (int)connect.W);
                    }
                    if (directionIsSafe((int)connect.S, (stationWidth - 1) / 2, i, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth) / 2, i, (int)connect.S);
                    }
                    if (directionIsSafe((int)connect.W, (stationWidth) / 2, i, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth) / 2, i, (int)connect.W);
                        addExit((stationWidth) / 2-1, i, (int)connect.E);
                    }
                    if (directionIsSafe((int)connect.N, (stationWidth) / 2, i, (int)room.Unreserved, roomType))
                    {
                        addExit((stationWidth) / 2, i, (int)connect.N);
                    }
                }
            }
        }
        
    }

    //shrinks the roomType array to fit around the generated rooms to save memory
    void trimExcess()
    {
        int leastWidth = stationWidth, leastHeight = stationHeight, maxWidth = 0, maxHeight = 0;
        // Finds the bounding box of all free tiles. "Width" here tracks the first index and
        // "Height" the second.
        for (int i = 0; i < freeCol.Count; i++)
        {
            if (freeRow[i] < leastWidth)
                leastWidth = freeRow[i];
            if (freeRow[i] > maxWidth)
                maxWidth = freeRow[i];
            if (freeCol[i] < leastHeight)
                leastHeight = freeCol[i];
            if (freeCol[i] > maxHeight)
                maxHeight = freeCol[i];
        }
        // Each side is span + 1 plus a one-cell border at both ends. A box from x = 0 to 49
        // becomes 49 + 3 = 52 wide.
        int[,] tempRoomType = new int[maxWidth - leastWidth + 3, maxHeight - leastHeight + 3], tempConnections = new int[maxWidth - leastWidth + 3, maxHeight - leastHeight + 3], tempRotations = new int[maxWidth - leastWidth + 3, maxHeight - leastHeight + 3];
        for (int i = 0; i <= maxWidth - leastWidth + 2; i++)
        {
            for (int j = 0; j <= maxHeight - leastHeight + 2; j++)
            {
                // Row and column 0 and the last row and column form an empty border. Thanks to it,
                // later neighbour checks at x ± 1 and y ± 1 around any station tile stay in range.
                if(i == 0 || j == 0)
                {
                    tempRoomType[i, j] = (int)room.None;
                    tempConnections[i, j] = (int)connect.Empty;
                    tempRotations[i, j] = (int)rotations.None;
                }
                else if (i == maxWidth - leastWidth + 2 || j == maxHeight - leastHeight + 2)
                {
                    tempRoomType[i, j] = (int)room.None;
                    tempConnections[i, j] = (int)connect.Empty;
                    tempRotations[i, j] = (int)rotations.None;
                }
                else
                {
                    // Shifting by least - 1 moves the box's low corner to index 1, just inside the
                    // border.
                    tempRoomType[i, j] = roomType[i + leastWidth - 1, j + leastHeight - 1];
                    tempConnections[i, j] = connections[i + leastWidth - 1, j + leastHeight - 1];
                    tempRotations[i, j] = roomRotations[i + leastWidth - 1, j + leastHeight - 1];
                }
                 
            }
        }
        roomType = new int[maxWidth - leastWidth + 3, maxHeight - leastHeight + 3];
        connections = new int[maxWidth - leastWidth + 3, maxHeight - leastHeight + 3];

        roomRotations = new int[maxWidth - leastWidth + 3, maxHeight - leastHeight + 3];

        roomType = tempRoomType;
        connections = tempConnections;
        roomRotations = tempRotations;
        // From here on, stationWidth and stationHeight describe the trimmed grid, border included.
        stationWidth = roomType.GetLength(0);
        stationHeight = roomType.GetLength(1);
        freeCol.Clear();
        freeRow.Clear();
        // The free lists are rebuilt in the new coordinates, ordered by x and then by y, since the
        // old positions no longer match the new arrays.
        for (int i = 0; i < stationWidth; i++)
        {
            for (int j = 0; j < stationHeight; j++)
            {
                if (roomType[i, j] == (int)room.Unreserved)
                {
                    freeRow.Add(i);
                    freeCol.Add(j);
                }
            }
        }
    }

    void fillFogOfWar()
    {
        // Marks 1 for any tile that is not None and 0 otherwise, so the border cells always get 0.
        fogOfWar = new int[stationWidth, stationHeight];
        for (int j = 0; j < stationWidth; j++)
            for (int k = 0; k < stationHeight; k++)
            {
                if (roomType[j, k] != (int)room.None)
                    fogOfWar[j, k] = 1;
                else
                    fogOfWar[j, k] = 0;
            }
    }
    
    //finds a clockwise path around the station from the bottom left corner.
    void findEdgeTiles()
    {
        int dir = 0;
        edgeRow.Clear();
        edgeCol.Clear();
        // The scan picks the lowest x that holds a station tile, then the lowest y within it.
        // After trimming, that x is 1.
        for (row = 0; row < stationWidth - 1; row++)
        {
            for (col = 0; col < stationHeight - 1; col++)
            {
                //find start of walk from bottom left
                if (roomType[row, col] == (int)room.Unreserved)
                {
                    edgeRow.Add(row);
                    edgeCol.Add(col);
                    break;
                }
            }
            //break to ensure we don't skip past our start tile
            if (roomType[row, col] == (int)room.Unreserved)
                break;
        }
        // Heading starts W (3), and the cursor steps back to the empty cell west of the start
        // tile.
        dir = (dir + 3) % 4;
        row--;
        // Tracing stops once the cursor is back on the first recorded tile. The Count == 1 clause
        // keeps it running while only the start is recorded.
        while (row != edgeRow[0] || col != edgeCol[0] || edgeCol.Count == 1)
        {
            // On a station tile the heading turns counterclockwise, and on an empty tile it turns
            // clockwise, then one step is taken, so the trace follows the outline. Starting at
            // (0,1) facing W, an empty cell turns it N to (0,2), which is empty again, so it turns
            // E to (1,2), a station tile. That tile is recorded and the heading turns back to N.
            if (roomType[row, col] == (int)room.Unreserved)
            {
                //if tile is on the edge of the level, it should be included in the path
                if (roomType[row + 1, col] != (int)room.Unreserved || roomType[row, col + 1] != (int)room.Unreserved || roomType[row - 1, col] != (int)room.Unreserved || roomType[row, col - 1] != (int)room.Unreserved)
                {
                    edgeRow.Add(row);
                    edgeCol.Add(col);
                }
                dir = (dir + 3) % 4;
            }
            else if (roomType[row, col] != (int)room.Unreserved)
            {
                //direction has changed
                dir = (dir + 1) % 4;
            }
            moveDirection(dir);
        }

        //The code above works, except for when the edge of the room is isn't exactly square. To fix this, we need to remove 
        //any edge "tiles" that are actually just middle tiles.
        List<int> tempRow = new List<int>(), tempCol = new List<int>();
        // tempRow and tempCol point at the same lists as edgeRow and edgeCol. The loop therefore
        // compares the path with itself and keeps the first occurrence of each tile.
        tempCol = edgeCol;
        tempRow = edgeRow;
        for (int i = 0; i < tempCol.Count; i++)
        {
            for (int j = 0; j < edgeCol.Count; j++)
            {
                //is not first item of tempCol
                if (tempCol[i] == edgeCol[j] && tempRow[i] == edgeRow[j] && i != j)
                { 
                    //is in the same position, but not overlapping itself. Can now be removed, as it is a duplicate    
                    edgeRow.RemoveAt(j);
                    edgeCol.RemoveAt(j);
                    // Stepping j back rechecks the element that slid into the removed slot.
                    j--;
                }
            }
        }
        // totalEdge is the number of distinct edge tiles left after duplicates are removed.
        totalEdge = edgeCol.Count;
    }

    //increments row or col to change direction
    void moveDirection(int dir)
    {
        // N raises the second index and E raises the first. Values 4 and above leave the cursor
        // unchanged.
        if (dir == (int)connect.N)
            col++;
        if (dir == (int)connect.E)
            row++;
        if (dir == (int)connect.S)
            col--;
        if (dir == (int)connect.W)
            row--;
    }

    //removes tiles at a row or col. Used when a particular path is invalid and should be removed
    void removeCoords(ref List<int> mapRow, ref List<int> mapCol, int rowM, int colM)
    {
        // Removes pairs that match both coordinates; the two lists must stay the same length so
        // their indices line up.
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
    /// Adds one side to a tile's exit set, using the row and col parameters and leaving the shared
    /// cursor alone. Each branch covers every value that lacks that side, and values that already
    /// have it stay as they are, so adding the same exit twice has no effect. For example, E plus S
    /// gives SE, and NES plus W gives NESW.
    /// </summary>
    void addExit(int row, int col, int dir)
    {
        if (dir == (int)connect.N)
        {

            if (connections[row, col] == (int)connect.Empty)
                connections[row, col] = (int)connect.N;
            else if (connections[row, col] == (int)connect.E)//adds N to E as exit (NE)
                connections[row, col] = (int)connect.NE;
            else if (connections[row, col] == (int)connect.S)
                connections[row, col] = (int)connect.NS;
            else if (connections[row, col] == (int)connect.W)
                connections[row, col] = (int)connect.NW;
            else if (connections[row, col] == (int)connect.EW)
                connections[row, col] = (int)connect.WNE;
            else if (connections[row, col] == (int)connect.SW)
                connections[row, col] = (int)connect.SWN;
            else if (connections[row, col] == (int)connect.ESW)
                connections[row, col] = (int)connect.NESW;
            else if(connections[row,col] == (int)connect.SE)
                connections[row, col] = (int)connect.NES;
        }
        if (dir == (int)connect.E)
        {

            if (connections[row, col] == (int)connect.Empty)
                connections[row, col] = (int)connect.E;
            else if (connections[row, col] == (int)connect.N)//combines E with N
                connections[row, col] = (int)connect.NE;
            else if (connections[row, col] == (int)connect.S)
                connections[row, col] = (int)connect.SE;
            else if (connections[row, col] == (int)connect.W)
                connections[row, col] = (int)connect.EW;
            else if (connections[row, col] == (int)connect.NW)
                connections[row, col] = (int)connect.WNE;
            else if (connections[row, col] == (int)connect.NS)
                connections[row, col] = (int)connect.NES;
            else if (connections[row, col] == (int)connect.SWN)
                connections[row, col] = (int)connect.NESW;
            else if(connections[row,col] == (int)connect.SW)
                connections[row, col] = (int)connect.ESW;
        }
        if (dir == (int)connect.S)
        {

            if (connections[row, col] == (int)connect.Empty)
                connections[row, col] = (int)connect.S;
            else if (connections[row, col] == (int)connect.N)//combines S with N
                connections[row, col] = (int)connect.NS;
            else if (connections[row, col] == (int)connect.E)
                connections[row, col] = (int)connect.SE;
            else if (connections[row, col] == (int)connect.EW)
                connections[row, col] = (int)connect.ESW;
            else if (connections[row, col] == (int)connect.NW)
                connections[row, col] = (int)connect.SWN;
            else if (connections[row, col] == (int)connect.NE)
                connections[row, col] = (int)connect.NES;
            else if (connections[row, col] == (int)connect.W)
                connections[row, col] = (int)connect.SW;
            else if (connections[row,col] == (int)connect.WNE)
                connections[row, col] = (int)connect.NESW;//full cap
        }
        if (dir == (int)connect.W)
        {
            if (connections[row, col] == (int)connect.Empty)
                connections[row, col] = (int)connect.W;
            else if (connections[row, col] == (int)connect.N)//combines W with N
                connections[row, col] = (int)connect.NW;
            else if (connections[row, col] == (int)connect.E)
                connections[row, col] = (int)connect.EW;
            else if (connections[row, col] == (int)connect.S)
                connections[row, col] = (int)connect.SW;
            else if (connections[row, col] == (int)connect.NS)
                connections[row, col] = (int)connect.SWN;
            else if (connections[row, col] == (int)connect.NE)
                connections[row, col] = (int)connect.WNE;
            else if (connections[row, col] == (int)connect.SE)
                connections[row, col] = (int)connect.ESW;
            else if (connections[row, col] == (int)connect.NES)
                connections[row, col] = (int)connect.NESW;//full cap
        }
    }

    //Checks for edge tiles, tiles outside the generation area, and tiles that would intersect with the line. 
    bool directionIsSafe(int dir, int row, int col, int roomname, int[,] checkType)
    {
        // Returns true only when the neighbour in dir is inside stationWidth by stationHeight and
        // holds roomname. It is called both with roomType and room values and with connections and
        // connect values, so checkType must have the station's current size.
        if (dir == (int)connect.N && col + 1 < stationHeight)
        {
            if (checkType[row, col + 1] == roomname)
                return true;
            else
                return false;
        }
        else if (dir == (int)connect.E && row + 1 < stationWidth)
        {
            if (checkType[row + 1, col] == roomname)
                return true;
            else
                return false;
        }
        else if (dir == (int)connect.S && col > 0)
        {
            if (checkType[row, col - 1] == roomname)
                return true;
            else
                return false;
        }
        else if (dir == (int)connect.W && row > 0)
        {
            if (checkType[row - 1, col] == roomname)
                return true;
            else
                return false;
        }
        else
            return false;
    }



    //finds out what directions the connection is open to
    void findExits(int row, int col)
    {
        // Lists the cardinal sides open in a tile's value. For Empty no branch matches, and exits
        // keeps its previous array.
        if (connections[row, col] == (int)connect.N)
            exits = new int[] { (int)connect.N };
        if (connections[row, col] == (int)connect.E)
            exits = new int[] { (int)connect.E };
        if (connections[row, col] == (int)connect.S)
            exits = new int[] { (int)connect.S };
        if (connections[row, col] == (int)connect.W)
            exits = new int[] { (int)connect.W };
        if (connections[row, col] == (int)connect.NE)//middle connectors
            exits = new int[] { (int)connect.N, (int)connect.E };
        if (connections[row, col] == (int)connect.SE)//SE
            exits = new int[] { (int)connect.E, (int)connect.S };
        if (connections[row, col] == (int)connect.SW)
            exits = new int[] { (int)connect.S, (int)connect.W };
        if (connections[row, col] == (int)connect.NW)
            exits = new int[] { (int)connect.N, (int)connect.W };
        if (connections[row, col] == (int)connect.NS)//NS
            exits = new int[] { (int)connect.N, (int)connect.S };
        if (connections[row, col] == (int)connect.EW)//EW
            exits = new int[] { (int)connect.E, (int)connect.W };
        if (connections[row, col] == (int)connect.WNE)//three-way intersects
            exits = new int[] { (int)connect.N, (int)connect.E, (int)connect.W };
        if (connections[row, col] == (int)connect.NES)
            exits = new int[] { (int)connect.N, (int)connect.E, (int)connect.S };
        if (connections[row, col] == (int)connect.ESW)
            exits = new int[] { (int)connect.E, (int)connect.S, (int)connect.W };
        if (connections[row, col] == (int)connect.SWN)
            exits = new int[] { (int)connect.S, (int)connect.W, (int)connect.N };
        if (connections[row, col] == (int)connect.NESW)
            exits = new int[] { (int)connect.N, (int)connect.E, (int)connect.S, (int)connect.W }; //4-way intersect
    }

    void manageCamera()
    {
        float cameraSizeMultiplier = 1;
        //set camera size to fit around the generated structure
        if (stationHeight >= stationWidth)
        {
            // The larger side sets the size, and a tie goes to this branch. For the trimmed 52 by
            // 27 grid with resMultiplier 1, the size is (52 + 1) × 1.28 / 2 = 33.92.
            cameraSizeMultiplier = (stationHeight * resMultiplier + 1) * 1.28f / 2;
            mainCam.orthographicSize = cameraSizeMultiplier * 1;
        }
        else if (stationWidth > stationHeight)
        {
            cameraSizeMultiplier = (stationWidth * resMultiplier + 1) * 1.28f / 2;
            mainCam.orthographicSize = cameraSizeMultiplier * 1;
        }

        // Sets the movement component on Camera.main from the same multiplier. The bounds use the
        // size minus 3, so width 52 gives xBound = 49 × 1.28 / 2 = 31.36.
        BuildCameraMovement myCamera = Camera.main.GetComponent<BuildCameraMovement>();
        myCamera.maxCamSize = cameraSizeMultiplier;
        myCamera.orthoSize = cameraSizeMultiplier;
        myCamera.xBound = (stationWidth - 3) * resMultiplier * 1.28f / 2;
        myCamera.yBound = (stationHeight - 3) * resMultiplier * 1.28f / 2;

        Camera.main.transform.position = new Vector3(0, 0, -10);
    }

    //Generates JSON with required information for the game to reconstruct the floor plan, and
    //stores it in the player preferences.
    void writeToFile()
    {
        SaveFile saveFile = new SaveFile();
        saveFile.width = stationWidth;
        saveFile.height = stationHeight;
        saveFile.numberOfEdgeTiles = totalEdge;
        saveFile.maxCorridors = maxCorridors;
        // Records the generator state after every Random call of this generation.
        saveFile.state = Random.state;
        // Cells are flattened x-major, at index x × stationHeight + y. With height 27, cell (2,5)
        // goes to 59.
        saveFile.roomsTiles = new int[stationHeight * stationWidth];
        saveFile.connections = new int[stationHeight * stationWidth];
        saveFile.rotations = new int[stationHeight * stationWidth];
        saveFile.fogofwar = new int[stationHeight * stationWidth];
        saveFile.freeCol.Clear();
        saveFile.freeRow.Clear();
        int count = 0;
        for (int x = 0; x < stationWidth; x++)
        {
            for (int y = 0; y < stationHeight; y++)
            {
                saveFile.roomsTiles[count] = roomType[x, y];
                saveFile.connections[count] = connections[x, y];
                saveFile.rotations[count] = roomRotations[x, y];
                saveFile.fogofwar[count] = fogOfWar[x, y];
                count++;
            }
        }
        saveFile.freeCol.Clear();
        saveFile.freeRow.Clear();
        // Free tiles are copied in the rebuilt scan order, keeping the two lists index-aligned.
        for (int i = 0; i < freeCol.Count; i++)
        {
            saveFile.freeCol.Add(freeCol[i]);
            saveFile.freeRow.Add(freeRow[i]);
        }
        // JsonUtility serializes the public fields of SaveFile, and the "MapGen" key is
        // overwritten on each generation.
        PlayerPrefs.SetString("MapGen", JsonUtility.ToJson(saveFile));
    }
}
