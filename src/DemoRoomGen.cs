/*
 * Turns a saved station grid into a room layout and saves the result. generatRooms reads the grid
 * from PlayerPrefs, derives room quotas and shuffled tile lists from the grid size, places landing
 * pads on outer edge tiles, and then fills the remaining Unreserved tiles with room types from a
 * shuffled list. The tile grids, the parallel row and column lists and the shared row and col
 * cursor are fields that every step reads and changes, so the calls must run in the order
 * generatRooms uses. The seeded UnityEngine.Random state travels in the save file, so the same
 * input gives the same layout.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DemoRoomGen : MonoBehaviour
{
    //numbers of Room types to place
    int numberLanding;
    int numberdebref;
    int numberOps;
    int numberCargo;
    int numberMedbay;
    int numberPowergen;
    int numberLifesupport;
    int numberMess;
    int numberQuarters;
    int numberEmpty;
    int numberArmory;
    int numberBar;
    int numberBarracks;
    int numberBrig;
    int numberEngineering;
    int numberHydroponics;
    int numberLecture;
    int numberRecRoom;
    int numberResearch;
    int numberServer;
    int numberShops;
    int numberCorridors;
    /// <summary>
    /// Count of edge tiles found before any landing pad is placed; it is saved as
    /// numberOfEdgeTiles.
    /// </summary>
    int totalEdge;
    /// <summary>
    /// Room code per tile, indexed [row, col] with row below stationWidth and col below
    /// stationHeight; the values come from the room enum.
    /// </summary>
    int[,] roomType;
    /// <summary>
    /// Connection code per tile from the connect enum, read from the save and written back.
    /// </summary>
    int[,] connections;
    int[,] roomRotations;
    int[,] floorTiles;
    int[,] fogOfWar;
    /// <summary>
    /// Set by findExits to the single-direction connect values that make up a tile's connection
    /// code.
    /// </summary>
    int[] exits;
    int stationWidth;
    int stationHeight;
    int area;
    /// <summary>
    /// Shared cursor. moveDirection, findEdgeTiles, addLandingPad and groupRoom all write it, and
    /// findEdgeTiles leaves it on its last walked tile, so callers set it again after calling that
    /// method.
    /// </summary>
    int row;
    int col;
    /// <summary>
    /// Number of corridor candidate tiles left after the landing pads are placed; it is saved as
    /// maxCorridors.
    /// </summary>
    int maxCorridors;
    /// <summary>
    /// Values run from 100 (None) to 124 (Empty). They are stored as plain ints in roomType and in
    /// the save file, so inserting or reordering members changes what saved data means.
    /// </summary>
    private enum room
    {
        None = 100,
        Edge,
        Unreserved,
        Landing,
        Debrief,
        Corridor,
        Cargo,
        Ops,
        Power,
        Life,
        Liv,
        Med,
        Mess,
        Bar,
        Servers,
        Shops,
        Lecture,
        Hydroponics,
        Barracks,
        Armory,
        Recroom,
        Engineering,
        Brig,
        Research,
        Empty
    }
    /// <summary>
    /// N, E, S and W are 0 to 3, the same numbers that moveDirection, directionIsSafe and addExit
    /// use for directions; the combined members name the openings they hold.
    /// </summary>
    private enum connect
    {
        N = 0,
        E,
        S,
        W,
        NE,
        SE,
        SW,
        NW,
        NS,
        EW,
        WNE,
        NES,
        ESW,
        SWN,
        NESW,
        Empty
    }
    private enum shapes
    {
        walk = 0,
        diamond,
        cross,
        bridgetCross,
        circle,
        L,
        spindle,
        pyramid
    }
    /// <summary>
    /// Numbering starts at 1, so 0 matches none of these members.
    /// </summary>
    private enum rotations
    {
        None = 1,
        Ninety,
        OneEighty,
        TwoSeventy,
        FlipH,
        FlipHrot90,
        FlipHrot180,
        FlipHrot270
    }
    /// <summary>
    /// The row and column of each free tile are kept as two parallel lists; every insert and
    /// removal must touch both at the same index to keep the pairs aligned.
    /// </summary>
    List<int> freeRow = new List<int>();
    List<int> freeCol = new List<int>();
    /// <summary>
    /// Edge tiles rebuilt by each findEdgeTiles call; the first entry is the tile where the walk
    /// starts.
    /// </summary>
    List<int> edgeRow = new List<int>();
    List<int> edgeCol = new List<int>();
    /// <summary>
    /// Shuffled free tiles whose connection code is not a single direction (N, E, S or W), built in
    /// setVariables.
    /// </summary>
    List<int> allCorRow = new List<int>();
    List<int> allCorCol = new List<int>();
    /// <summary>
    /// Shuffled Unreserved tiles that addRoomByNumber takes from the front.
    /// </summary>
    List<int> randomRow = new List<int>();
    List<int> randomCol = new List<int>();
    /// <summary>
    /// Fifty random values drawn right after the saved random state is restored, so they are the
    /// same for the same save.
    /// </summary>
    int[] stateMachines;
    GameObject parentGameObject;
    /// <summary>
    /// JSON shape shared with the save in PlayerPrefs. The grids are flattened to one-dimensional
    /// arrays because JsonUtility does not serialize multidimensional arrays.
    /// </summary>
    [Serializable]
    public class SaveFile
    {
        public int width;
        public int height;
        public int numberOfEdgeTiles;
        public int maxCorridors;
        /// <summary>
        /// Saved generator state; restoring it lets the next step continue the same random
        /// sequence.
        /// </summary>
        public UnityEngine.Random.State state;
        /// <summary>
        /// Flattened with height as the inner loop: tile [i, j] sits at index i * height + j, so in
        /// a 3 by 4 grid tile [1, 2] is at index 6.
        /// </summary>
        public int[] roomsTiles;
        public int[] connections;
        public int[] rotations;
        public int[] fogofwar;
        public List<int> freeRow = new List<int>();
        public List<int> freeCol = new List<int>();
    }
    /// <summary>
    /// Replaced by readFromFile. writeToFile builds its own local instance, so this field still
    /// holds the loaded data afterwards.
    /// </summary>
    SaveFile savefile = new SaveFile();

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Entry point. Each step needs state left by the step before: the grids from readFromFile, the
    /// quotas and lists from setVariables, and the edge list before the landing pads are placed.
    /// </summary>
    public void generatRooms()
    {
        readFromFile();

        setVariables();

        findEdgeTiles();
        totalEdge = edgeCol.Count;

        addLandingPad();
        addRooms();
        writeToFile();
    }

    void setVariables()
    {
        // Restores the saved random state before any draw, so every Random.Range call that follows
        // is fixed by the save.
        UnityEngine.Random.state = savefile.state;
        // The integer Range excludes its upper bound, so each value lies from 1 to 99999.
        stateMachines = new int[50];
        for (int i = 0; i < stateMachines.Length; i++)
        {
            stateMachines[i] = UnityEngine.Random.Range(1, 100000);
        }
        stationWidth = savefile.width;
        stationHeight = savefile.height;
        // A quarter of the area goes to corridors. With a 20 by 20 grid that is floor(100) = 100
        // tiles.
        numberCorridors = Mathf.FloorToInt(.25f * (stationHeight * stationWidth));
        // Each other room type gets floor(area * 0.035714286). With a 20 by 20 grid that is
        // floor(14.29) = 14, and 21 such types plus 100 corridors come to 394 of the 400 tiles.
        numberEmpty = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        numberLanding = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        numberdebref = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        numberCargo = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        numberOps = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        numberArmory = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        numberBarracks = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        numberBrig = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        numberMedbay = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        numberEngineering = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        numberHydroponics = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        numberPowergen = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        numberResearch = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        numberLecture = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        numberLifesupport = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        numberQuarters = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        numberServer = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        numberBar = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        numberMess = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        numberRecRoom = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        numberShops = Mathf.FloorToInt(.035714286f * (stationHeight * stationWidth));
        List<int> tempRow = new List<int>();
        List<int> tempCol = new List<int>();
        allCorCol.Clear();
        allCorRow.Clear();
        for (int i = 0; i < freeCol.Count; i++)
        {
            // Keeps free tiles whose connection is Empty or has two or more openings; tiles with a
            // single opening (codes 0 to 3) are skipped.
            if (connections[freeRow[i], freeCol[i]] != (int)connect.N && connections[freeRow[i], freeCol[i]] != (int)connect.S && connections[freeRow[i], freeCol[i]] != (int)connect.W && connections[freeRow[i], freeCol[i]] != (int)connect.E)
            {
                tempRow.Add(freeRow[i]);
                tempCol.Add(freeCol[i]);
            }
        }
        // Builds a random permutation: each pass moves one randomly chosen pair out of the
        // temporary lists, so every candidate appears exactly once.
        while (tempCol.Count > 0)
        {
            int i = UnityEngine.Random.Range(0, tempCol.Count);
            allCorCol.Add(tempCol[i]);
            allCorRow.Add(tempRow[i]);
            tempRow.RemoveAt(i);
            tempCol.RemoveAt(i);
        }
        tempCol.Clear();
        tempRow.Clear();
        //populate random tile list
        List<int> tempRowR = new List<int>();
        List<int> tempColR = new List<int>();
        randomCol.Clear();
        randomRow.Clear();
        // Collects every Unreserved tile with i as the row and j as the column, and then shuffles
        // them the same way as the corridor candidates.
        for (int i = 0; i < stationWidth; i++)
        {
            for (int j = 0; j < stationHeight; j++)
            {
                if (roomType[i, j] == (int)room.Unreserved)
                {
                    tempColR.Add(j);
                    tempRowR.Add(i);
                }
            }
        }
        while (tempColR.Count > 0)
        {
            int i = UnityEngine.Random.Range(0, tempColR.Count);
            randomCol.Add(tempColR[i]);
            randomRow.Add(tempRowR[i]);
            tempColR.RemoveAt(i);
            tempRowR.RemoveAt(i);
        }
        tempColR.Clear();
        tempRowR.Clear();


    }

    void readFromFile()
    {
        // Needs a save stored under "MapGen" whose flattened arrays each hold width * height
        // entries.
        savefile = JsonUtility.FromJson<SaveFile>(PlayerPrefs.GetString("MapGen"));
        roomType = new int[savefile.width, savefile.height];
        connections = new int[savefile.width, savefile.height];
        roomRotations = new int[savefile.width, savefile.height];
        fogOfWar = new int[savefile.width, savefile.height];
        // count follows the same index order that writeToFile uses, so a read and a later write
        // keep tiles in the same places.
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
        // Copies the saved free list into the existing field lists rather than taking over the
        // saved lists.
        freeCol.Clear();
        freeRow.Clear();
        for (int i = 0; i < savefile.freeCol.Count; i++)
        {
            freeCol.Add(savefile.freeCol[i]);
            freeRow.Add(savefile.freeRow[i]);
        }
    }
    //pram direction of move. Moves current room to next tile.
    void moveDirection(int dir)
    {
        // Direction 0 adds 1 to col, 1 adds 1 to row, 2 subtracts 1 from col and 3 subtracts 1
        // from row. directionIsSafe uses the same mapping.
        if (dir == 0) { col++; }
        if (dir == 1) { row++; }
        if (dir == 2) { col--; }
        if (dir == 3) { row--; }
    }
    //place landing pads on edge tiles.
    void addLandingPad()
    {
        // Repeats until the quota is met. A random edge tile that is no longer Unreserved uses up
        // no count and is simply drawn again.
        int numberLeft = numberLanding;
        while (numberLeft > 0)
        {
            // The edge is rebuilt on each pass because every new pad changes which tiles touch the
            // boundary.
            findEdgeTiles();
            int loc = UnityEngine.Random.Range(0, edgeCol.Count);
            row = edgeRow[loc];
            col = edgeCol[loc];
            // The new pad is removed from all four coordinate lists so that later placement steps
            // never hand out the same tile.
            if (roomType[row, col] == (int)room.Unreserved)
            {
                roomType[row, col] = (int)room.Landing;
                removeCoords(ref allCorRow, ref allCorCol, row, col);
                removeCoords(ref edgeRow, ref edgeCol, row, col);
                removeCoords(ref freeRow, ref freeCol, row, col);
                removeCoords(ref randomRow, ref randomCol, row, col);
                numberLeft--;

            }
        }
        // Measured after the pads are placed, so it counts only the corridor candidates that are
        // still free.
        maxCorridors = allCorCol.Count;
    }
    /// <summary>
    /// Removes entries whose row and column both match, working on the two lists together so that
    /// they stay aligned.
    /// </summary>
    void removeCoords(ref List<int> mapRow, ref List<int> mapCol, int rowM, int colM)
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
    /// Grows a block of roomName tiles. It seeds one tile on a random edge tile and then claims
    /// Unreserved neighbours until roomNumbers tiles are placed or no edge tile is left.
    /// </summary>
    void groupRoom(int roomName, int roomNumbers)
    {
        int startingPoint;
        // heading picks the growth order: 0 takes candidates from the front of the list and 1
        // takes them from the back, so the block spreads out evenly or pushes deeper from the
        // newest tile.
        int heading = UnityEngine.Random.Range(0, 2);
        int placed = 0;
        List<int> stackRow = new List<int>();
        List<int> stackCol = new List<int>();
        List<int> placedRow = new List<int>();
        List<int> placedCol = new List<int>();
        while (placed < roomNumbers)
        {
            // With nothing placed yet, the first tile is a random edge tile; if that tile is
            // already taken, the loop draws again.
            if (placed == 0)
            {
                findEdgeTiles();
                if (edgeCol.Count > 0)
                {
                    startingPoint = UnityEngine.Random.Range(0, edgeCol.Count);
                    heading = UnityEngine.Random.Range(0, 2);
                    row = edgeRow[startingPoint];
                    col = edgeCol[startingPoint];
                }
                else { break; }


                if (roomType[row, col] == (int)room.Unreserved)
                {

                    roomType[row, col] = roomName;
                    removeCoords(ref freeRow, ref freeCol, row, col);
                    removeCoords(ref randomRow, ref randomCol, row, col);
                    placedRow.Add(row);
                    placedCol.Add(col);
                    placed++;
                }
            }
            else if (placed > 0 && stackCol.Count == 0)
            {
                // When no candidates are left, the method looks for an Unreserved neighbour of any
                // tile already placed, checking directions 0 to 3 in order for each one.
                bool newTarget = false;
                for (int i = 0; i < placedRow.Count; i++)
                {
                    if (directionIsSafe(0, placedRow[i], placedCol[i], (int)room.Unreserved, roomType))
                    {
                        row = placedRow[i];
                        col = placedCol[i] + 1;
                        newTarget = true;
                        break;
                    }
                    else if (directionIsSafe(1, placedRow[i], placedCol[i], (int)room.Unreserved, roomType))
                    {
                        row = placedRow[i] + 1;
                        col = placedCol[i];
                        newTarget = true;
                        break;
                    }
                    else if (directionIsSafe(2, placedRow[i], placedCol[i], (int)room.Unreserved, roomType))
                    {
                        row = placedRow[i];
                        col = placedCol[i] - 1;
                        newTarget = true;
                        break;
                    }
                    else if (directionIsSafe(3, placedRow[i], placedCol[i], (int)room.Unreserved, roomType))
                    {
                        row = placedRow[i] - 1;
                        col = placedCol[i];
                        newTarget = true;
                        break;
                    }
                }
                // If no placed tile has a free neighbour, growth starts again from a new random
                // edge tile.
                if (!newTarget)
                {
                    findEdgeTiles();
                    if (edgeCol.Count > 0)
                    {
                        startingPoint = UnityEngine.Random.Range(0, edgeCol.Count);
                        row = edgeRow[startingPoint];
                        col = edgeCol[startingPoint];
                    }
                    else { break; }
                }
                heading = UnityEngine.Random.Range(0, 2);

                if (roomType[row, col] == (int)room.Unreserved)
                {

                    roomType[row, col] = roomName;
                    removeCoords(ref freeRow, ref freeCol, row, col);
                    removeCoords(ref randomRow, ref randomCol, row, col);
                    placedRow.Add(row);
                    placedCol.Add(col);
                    placed++;
                }
            }
            // Adds each Unreserved in-bounds neighbour of the current cursor tile as a candidate,
            // in direction order 0 to 3.
            if (directionIsSafe(0, row, col, (int)room.Unreserved, roomType))
            {
                stackRow.Add(row);
                stackCol.Add(col + 1);
            }
            if (directionIsSafe(1, row, col, (int)room.Unreserved, roomType))
            {
                stackRow.Add(row + 1);
                stackCol.Add(col);
            }
            if (directionIsSafe(2, row, col, (int)room.Unreserved, roomType))
            {
                stackRow.Add(row);
                stackCol.Add(col - 1);
            }
            if (directionIsSafe(3, row, col, (int)room.Unreserved, roomType))
            {
                stackRow.Add(row - 1);
                stackCol.Add(col);
            }
            // Claims candidates until the quota is met or the candidate list is empty.
            while (stackCol.Count > 0 && placed < roomNumbers)
            {
                if (heading == 0 && roomType[stackRow[0], stackCol[0]] == (int)room.Unreserved)
                {

                    roomType[stackRow[0], stackCol[0]] = roomName;
                    removeCoords(ref freeRow, ref freeCol, stackRow[0], stackCol[0]);
                    removeCoords(ref randomRow, ref randomCol, stackRow[0], stackCol[0]);
                    placedRow.Add(stackRow[0]);
                    placedCol.Add(stackCol[0]);
                    stackRow.RemoveAt(0);
                    stackCol.RemoveAt(0);
                    placed++;
                }
                else if (heading == 1 && roomType[stackRow[stackRow.Count - 1], stackCol[stackCol.Count - 1]] == (int)room.Unreserved)
                {
                    roomType[stackRow[stackRow.Count - 1], stackCol[stackCol.Count - 1]] = roomName;
                    removeCoords(ref freeRow, ref freeCol, stackRow[stackRow.Count - 1], stackCol[stackCol.Count - 1]);
                    removeCoords(ref randomRow, ref randomCol, stackRow[stackRow.Count - 1], stackCol[stackCol.Count - 1]);
                    placedRow.Add(stackRow[stackRow.Count - 1]);
                    placedCol.Add(stackCol[stackCol.Count - 1]);
                    stackRow.RemoveAt(stackRow.Count - 1);
                    stackCol.RemoveAt(stackCol.Count - 1);
                    placed++;
                }
            }

        }
    }
    //add all room types with count
    void addRooms()
    {
        // Order sets priority: each call takes the next tiles from the same shuffled list, so
        // types listed first are the most likely to reach their full count, and Empty gets
        // whatever is left.
        addRoomByNumber((int)room.Corridor, numberCorridors);
        addRoomByNumber((int)room.Debrief, numberdebref);
        addRoomByNumber((int)room.Cargo, numberCargo);
        addRoomByNumber((int)room.Ops, numberOps);
        addRoomByNumber((int)room.Armory, numberArmory);
        addRoomByNumber((int)room.Barracks, numberBarracks);
        addRoomByNumber((int)room.Brig, numberBrig);
        addRoomByNumber((int)room.Med, numberMedbay);
        addRoomByNumber((int)room.Engineering, numberEngineering);
        addRoomByNumber((int)room.Hydroponics, numberHydroponics);
        addRoomByNumber((int)room.Power, numberPowergen);
        addRoomByNumber((int)room.Research, numberResearch);
        addRoomByNumber((int)room.Lecture, numberLecture);
        addRoomByNumber((int)room.Life, numberLifesupport);
        addRoomByNumber((int)room.Liv, numberQuarters);
        addRoomByNumber((int)room.Servers, numberServer);
        addRoomByNumber((int)room.Bar, numberBar);
        addRoomByNumber((int)room.Mess, numberMess);
        addRoomByNumber((int)room.Recroom, numberRecRoom);
        addRoomByNumber((int)room.Shops, numberShops);
        addRoomByNumber((int)room.Empty, numberEmpty);
    }

    /// <summary>
    /// Walks the shuffled corridor candidates from index 0 without removing them, marking
    /// Unreserved ones as Corridor until the count reaches zero.
    /// </summary>
    void addCorridorByNumber(int roomToAdd, int numberOfRooms)
    {
        int i = 0;
        while (numberOfRooms > 0 && allCorCol.Count > 0)
        {
            if (roomType[allCorRow[i], allCorCol[i]] == (int)room.Unreserved)
            {

                roomType[allCorRow[i], allCorCol[i]] = (int)room.Corridor;
                numberOfRooms--;
            }
            i++;
        }
    }
    //add room at first avaibale tile on the random tile list. 
    void addRoomByNumber(int roomToAdd, int numberOfRooms)
    {
        // Stops early when the shuffled list runs out, so a type can end up with fewer tiles than
        // its count.
        while (numberOfRooms > 0 && randomCol.Count > 0)
        {

            // Tiles already claimed by an earlier step are dropped from the front without using up
            // the count.
            if (roomType[randomRow[0], randomCol[0]] != (int)room.Unreserved)
            {
                randomCol.RemoveAt(0);
                randomRow.RemoveAt(0);
            }

            else if (roomType[randomRow[0], randomCol[0]] == (int)room.Unreserved)
            {
                // The coordinates are copied before the entries are removed so the free list can
                // still be updated afterwards.
                int placedRow = randomRow[0];
                int placedCol = randomCol[0];
                roomType[randomRow[0], randomCol[0]] = roomToAdd;
                randomCol.RemoveAt(0);
                randomRow.RemoveAt(0);
                removeCoords(ref freeRow, ref freeCol, placedRow, placedCol);
                numberOfRooms--;
            }
        }
    }
    /// <summary>
    /// Adds one opening to a tile's connection code: dir 0 is N, 1 is E, 2 is S and 3 is W. For
    /// example, Empty with dir 1 becomes E, and a second call with dir 2 turns that into SE. A code
    /// that already holds the opening, or that is not listed, stays unchanged.
    /// </summary>
    void addExit(int row, int col, int dir)
    {
        if (dir == 0)
        {
            if (connections[row, col] == (int)connect.Empty) { connections[row, col] = (int)connect.N; }
            else if (connections[row, col] == (int)connect.E) { connections[row, col] = (int)connect.NE; }
            else if (connections[row, col] == (int)connect.S) { connections[row, col] = (int)connect.NS; }
            else if (connections[row, col] == (int)connect.W) { connections[row, col] = (int)connect.NW; }
            else if (connections[row, col] == (int)connect.SE) { connections[row, col] = (int)connect.NES; }
            else if (connections[row, col] == (int)connect.SW) { connections[row, col] = (int)connect.SWN; }
            else if (connections[row, col] == (int)connect.EW) { connections[row, col] = (int)connect.WNE; }
            else if (connections[row, col] == (int)connect.ESW) { connections[row, col] = (int)connect.NESW; }
        }
        if (dir == 1)
        {
            if (connections[row, col] == (int)connect.Empty) { connections[row, col] = (int)connect.E; }
            else if (connections[row, col] == (int)connect.N) { connections[row, col] = (int)connect.NE; }
            else if (connections[row, col] == (int)connect.S) { connections[row, col] = (int)connect.SE; }
            else if (connections[row, col] == (int)connect.W) { connections[row, col] = (int)connect.EW; }
            else if (connections[row, col] == (int)connect.NW) { connections[row, col] = (int)connect.WNE; }
            else if (connections[row, col] == (int)connect.SW) { connections[row, col] = (int)connect.ESW; }
            else if (connections[row, col] == (int)connect.NS) { connections[row, col] = (int)connect.NES; }
            else if (connections[row, col] == (int)connect.SWN) { connections[row, col] = (int)connect.NESW; }
        }
        if (dir == 2)
        {
            if (connections[row, col] == (int)connect.Empty) { connections[row, col] = (int)connect.S; }
            else if (connections[row, col] == (int)connect.N) { connections[row, col] = (int)connect.NS; }
            else if (connections[row, col] == (int)connect.E) { connections[row, col] = (int)connect.SE; }
            else if (connections[row, col] == (int)connect.W) { connections[row, col] = (int)connect.SW; }
            else if (connections[row, col] == (int)connect.NW) { connections[row, col] = (int)connect.SWN; }
            else if (connections[row, col] == (int)connect.NE) { connections[row, col] = (int)connect.NES; }
            else if (connections[row, col] == (int)connect.EW) { connections[row, col] = (int)connect.ESW; }
            else if (connections[row, col] == (int)connect.WNE) { connections[row, col] = (int)connect.NESW; }
        }
        if (dir == 3)
        {
            if (connections[row, col] == (int)connect.Empty) { connections[row, col] = (int)connect.W; }
            else if (connections[row, col] == (int)connect.N) { connections[row, col] = (int)connect.NW; }
            else if (connections[row, col] == (int)connect.E) { connections[row, col] = (int)connect.EW; }
            else if (connections[row, col] == (int)connect.NE) { connections[row, col] = (int)connect.WNE; }
            else if (connections[row, col] == (int)connect.SE) { connections[row, col] = (int)connect.ESW; }
            else if (connections[row, col] == (int)connect.S) { connections[row, col] = (int)connect.SW; }
            else if (connections[row, col] == (int)connect.NS) { connections[row, col] = (int)connect.SWN; }
            else if (connections[row, col] == (int)connect.NES) { connections[row, col] = (int)connect.NESW; }
        }
    }
    // find out if room next to passed coords is safe to place
    bool directionIsSafe(int dir, int row, int col, int roomname, int[,] checkType)
    {
        // Returns true only when the neighbour in direction dir lies inside the grid and its value
        // equals roomname; a neighbour outside the grid gives false.
        if (dir == 0 && col + 1 < stationHeight)
        {
            if (checkType[row, col + 1] == roomname) { return true; }
            else { return false; }
        }
        if (dir == 1 && row + 1 < stationWidth)
        {
            if (checkType[row + 1, col] == roomname) { return true; }
            else { return false; }
        }
        if (dir == 2 && col > 0)
        {
            if (checkType[row, col - 1] == roomname) { return true; }
            else { return false; }
        }
        if (dir == 3 && row > 0)
        {
            if (checkType[row - 1, col] == (roomname)) { return true; }
            else { return false; }
        }
        return false;
    }

    //find passages for rooms in map.
    void findExits(int row, int col)
    {
        // Reverses addExit: it splits the tile's code into its single directions, so NES gives N,
        // E and S. A code of Empty leaves exits as it was.
        if (connections[row, col] == (int)connect.N) { exits = new int[1] { (int)connect.N }; }
        if (connections[row, col] == (int)connect.E) { exits = new int[1] { (int)connect.E }; }
        if (connections[row, col] == (int)connect.S) { exits = new int[1] { (int)connect.S }; }
        if (connections[row, col] == (int)connect.W) { exits = new int[1] { (int)connect.W }; }
        if (connections[row, col] == (int)connect.NE) { exits = new int[2] { (int)connect.N, (int)connect.E }; }
        if (connections[row, col] == (int)connect.SE) { exits = new int[2] { (int)connect.E, (int)connect.S }; }
        if (connections[row, col] == (int)connect.SW) { exits = new int[2] { (int)connect.S, (int)connect.W }; }
        if (connections[row, col] == (int)connect.NW) { exits = new int[2] { (int)connect.N, (int)connect.W }; }
        if (connections[row, col] == (int)connect.NS) { exits = new int[2] { (int)connect.N, (int)connect.S }; }
        if (connections[row, col] == (int)connect.EW) { exits = new int[2] { (int)connect.E, (int)connect.W }; }
        if (connections[row, col] == (int)connect.WNE) { exits = new int[3] { (int)connect.N, (int)connect.E, (int)connect.W }; }
        if (connections[row, col] == (int)connect.NES) { exits = new int[3] { (int)connect.N, (int)connect.E, (int)connect.S }; }
        if (connections[row, col] == (int)connect.ESW) { exits = new int[3] { (int)connect.E, (int)connect.S, (int)connect.W }; }
        if (connections[row, col] == (int)connect.SWN) { exits = new int[3] { (int)connect.S, (int)connect.W, (int)connect.N }; }
        if (connections[row, col] == (int)connect.NESW) { exits = new int[4] { (int)connect.N, (int)connect.E, (int)connect.S, (int)connect.W }; }
    }

    //find edge tiles along one direction northward. Annomolies thanks to next to edge tiles from orthogonal direction
    void findEdgeTiles()
    {
        // Traces the outline of the Unreserved region by following its boundary. On an Unreserved
        // tile the walk turns left (heading minus one, taken mod 4); otherwise it turns right. It
        // then takes one step.
        int heading = 0;
        edgeRow.Clear();
        edgeCol.Clear();
        //find top left edge tile
        for (row = 0; row < stationWidth - 1; row++)
        {
            // The scans stop one short of the last row and column. The first Unreserved tile found
            // becomes the start of the walk.
            for (col = 0; col < stationHeight - 1; col++)
            {
                if (roomType[row, col] == (int)room.Unreserved)
                {
                    edgeRow.Add(row);
                    edgeCol.Add(col);
                    break;
                }
            }
            // Leaves the outer loop with row and col still on the tile that was found.
            if (roomType[row, col] == (int)room.Unreserved) { break; }
        }
        // Starts the walk facing direction 3 and moves back one row from the start tile.
        heading = (heading + 3) % 4;
        row--;
        //while edgeCol has members and edges tiles added are not equal to original edge tile or at least two have been added to seperate original from double count addition
        while (edgeCol.Count > 0 && (row != edgeRow[0] || col != edgeCol[0] || edgeCol.Count == 1))
        {
            // The loop ends when the walk comes back to the starting tile after at least one more
            // tile has been added, because the count check lets it go on while only the start has
            // been recorded.
            if (roomType[row, col] == (int)room.Unreserved)
            {
                // A tile counts as an edge tile when any of its four neighbours is not Unreserved.
                if (roomType[row + 1, col] != (int)room.Unreserved || roomType[row, col + 1] != (int)room.Unreserved || roomType[row - 1, col] != (int)room.Unreserved || roomType[row, col - 1] != (int)room.Unreserved)
                {
                    edgeRow.Add(row);
                    edgeCol.Add(col);
                }
                heading = (heading + 3) % 4;
            }
            else
            {
                heading = (heading + 1) % 4;
            }
            moveDirection(heading);
        }
        //remove annomalies
        List<int> tempRow = new List<int>();
        List<int> tempCol = new List<int>();
        // tempCol and tempRow point to the same lists as edgeCol and edgeRow, so the nested loop
        // compares the list with itself. It keeps the first copy of each coordinate and drops
        // later repeats, and the j-- step makes sure the entry that shifts into a freed slot is
        // still checked.
        tempCol = edgeCol;
        tempRow = edgeRow;
        for (int i = 0; i < tempCol.Count; i++)
        {
            for (int j = 0; j < edgeCol.Count; j++)
            {
                if (tempCol[i] == edgeCol[j] && tempRow[i] == edgeRow[j] && i != j)
                {
                    edgeRow.RemoveAt(j);
                    edgeCol.RemoveAt(j);
                    j--;
                }
            }
        }
    }

    void writeToFile()
    {
        // Builds a new local instance, so the saved object has only the current generator output.
        SaveFile savefile = new SaveFile();
        savefile.width = stationWidth;
        savefile.height = stationHeight;
        savefile.numberOfEdgeTiles = totalEdge;
        savefile.maxCorridors = maxCorridors;
        // Saves the generator state after every draw in this run, so a later step that restores it
        // continues the same sequence.
        savefile.state = UnityEngine.Random.state;
        savefile.roomsTiles = new int[stationHeight * stationWidth];
        savefile.connections = new int[stationHeight * stationWidth];
        savefile.rotations = new int[stationHeight * stationWidth];
        savefile.fogofwar = new int[stationHeight * stationWidth];
        // Uses the same flattening order as readFromFile: index i * height + j.
        int count = 0;
        for (int i = 0; i < stationWidth; i++)
        {
            for (int j = 0; j < stationHeight; j++)
            {
                savefile.roomsTiles[count] = roomType[i, j];
                savefile.connections[count] = connections[i, j];
                savefile.rotations[count] = roomRotations[i, j];
                savefile.fogofwar[count] = fogOfWar[i, j];

                count++;
            }
        }
        savefile.freeCol.Clear();
        savefile.freeRow.Clear();
        for (int i = 0; i < freeCol.Count; i++)
        {
            savefile.freeCol.Add(freeCol[i]);
            savefile.freeRow.Add(freeRow[i]);
        }
        // Writes to the "SpaceStation" key. The input came from "MapGen", so running generation
        // again reads the original map rather than this result.
        PlayerPrefs.SetString("SpaceStation", JsonUtility.ToJson(savefile));
    }
}
