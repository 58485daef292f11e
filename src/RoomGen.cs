/*
 * Turns a stored station map into a furnished one. It loads the grid of tile types, connection
 * codes, rotations and fog values from PlayerPrefs, assigns room types to unreserved tiles from
 * counts read out of text fields and from grouping toggles, and writes the result back as JSON
 * under a second key. generatRooms is the only entry point and fixes the order: load, restore the
 * saved random state and build shuffled candidate lists, trace the unreserved border, place rooms,
 * save. Rooms are placed in two ways: grown as clusters from a border tile (groupSector,
 * groupRoom) or scattered over a shuffled tile list (addRoomByNumber). The fields row and col are
 * a shared cursor: findEdgeTiles and moveDirection move it and the placement methods read it right
 * after, so any findEdgeTiles call overwrites the current position.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;


/// <summary>
/// Its only public method is generatRooms, and all other members are driven from it; the UI
/// references below are filled in through the Unity inspector.
/// </summary>
public class RoomGen : MonoBehaviour
{
    /// <summary>
    /// Connection codes stored per tile: single exits N, E, S, W are 0 to 3, corners 4 to 7,
    /// straights NS and EW 8 and 9, T-shapes 10 to 13, the cross NESW 14 and Empty 15. GetHashCode
    /// on these int-backed enums returns the underlying value, which is how they are compared with
    /// the int grids.
    /// </summary>
    private enum connect { N, E, S, W, NE, SE, SW, NW, NS, EW, WNE, NES, ESW, SWN, NESW, Empty };
    /// <summary>
    /// Tile types written into roomType, numbered from 100: None is 100, Unreserved (102) is a
    /// station tile still open for a room, room types run from Landing (103) to Empty (124), and
    /// the last five values (125 to 129) are sector codes that mark a reserved block before its
    /// rooms are placed in it.
    /// </summary>
    public enum room
    {
        None = 100, Edge, Unreserved, Landing, Debrief, Corridor, Cargo, Ops,
        Power, Life, Liv, Med, Mess, Bar, Servers, Shops,
        Lecture, Hydroponics, Barracks, Armory, Recroom, Engineering, Brig, Research, Empty,
        navyRooms, militaryRooms, engineeringRooms, supportRooms, civilianRooms
    };
    /// <summary>
    /// Rotation codes 1 to 8; roomRotations is read in and written out by this class without being
    /// changed.
    /// </summary>
    private enum rotations { None = 1, Ninety = 2, OneEighty = 3, TwoSeventy = 4, FlipH = 5, FlipHrot90 = 6, FlipHrot180 = 7, FlipHrot270 = 8 }
    /// <summary>
    /// Station shapes, compared by position with the stationType dropdown index, so spindle matches
    /// index 6.
    /// </summary>
    private enum shapes { walk, diamond, cross, bridgetCross, circle, L, spindle, pyramid }

    /// <summary>
    /// JSON layout used for both input and output. The Serializable attribute lets JsonUtility read
    /// and write it, and because JsonUtility cannot handle two-dimensional arrays each grid travels
    /// as a flat array with one entry per tile in the order readFromFile describes.
    /// </summary>
    [System.Serializable]
    public class SaveFile
    {
        public int width;
        public int height;
        /// <summary>
        /// Written as the number of border tiles of the unreserved region, counted before any room
        /// is placed.
        /// </summary>
        public int numberOfEdgeTiles;
        /// <summary>
        /// Written as the number of corridor candidates left once landing pads are placed.
        /// </summary>
        public int maxCorridors;
        /// <summary>
        /// Random generator state; restored before generation and saved again as it stands
        /// afterwards.
        /// </summary>
        public UnityEngine.Random.State state;
        public int[] roomsTiles;
        public int[] connections;
        public int[] rotations;
        public int[] fogofwar;
        /// <summary>
        /// Paired coordinates: entry i of freeRow and entry i of freeCol together name one free
        /// tile.
        /// </summary>
        public List<int> freeRow = new List<int>();
        public List<int> freeCol = new List<int>();
    }

    /// <summary>
    /// Working copy of the free-tile list; placements through groupRoom, addRoomByNumber and
    /// addLandingPad remove their tile from it, while groupSector reservations do not.
    /// </summary>
    List<int> freeRow = new List<int>();
    List<int> freeCol = new List<int>();
    /// <summary>
    /// Border tiles of the region last traced by findEdgeTiles; rebuilt on each call, so an index
    /// read from it is only good until the next trace.
    /// </summary>
    List<int> edgeRow = new List<int>();
    List<int> edgeCol = new List<int>();
    /// <summary>
    /// Corridor candidates: free tiles whose connection code is not a single exit, in shuffled
    /// order.
    /// </summary>
    List<int> allCorRow = new List<int>();
    List<int> allCorCol = new List<int>();
    /// <summary>
    /// Every tile that was Unreserved when setVariables ran, shuffled; addRoomByNumber walks it
    /// front to back, so the shuffle decides where scattered rooms land.
    /// </summary>
    List<int> randomRow = new List<int>();
    List<int> randomCol = new List<int>();

    /// <summary>
    /// Holds the parsed input until setVariables has taken the size and random state from it.
    /// </summary>
    SaveFile savefile = new SaveFile();

    /// <summary>
    /// Dropdown whose index selects the station shape; only the spindle case changes corridor
    /// placement.
    /// </summary>
    public TMP_Dropdown stationType;

    /// <summary>
    /// Texts whose contents become the requested counts in setVariables; int.Parse throws on text
    /// that is not a whole number, which stops generation.
    /// </summary>
    [Header("Room Numbers (Text)")]
    public TMP_Text LandingPad, Debrief, CargoBay, Ops,
                    Armory, Barracks, Brig, MedBay,
                    Engineering, Hydroponics,PowerGen, Research,
                    LectureHall, LifeSupport, LivingQuarters, Servers,
                    Bar, MessHall, RecRoom, Shops, Empty, Corridors;

    /// <summary>
    /// The five upper-case toggles reserve a contiguous sector for a room family; the others pick
    /// clustered (on) or scattered (off) placement for one room type.
    /// </summary>
    [Header("Group Options")]
    public Toggle groupNAVY, groupMILITARY, groupENGINEERING, groupSUPPORT, groupCIVILIAN,
                    groupLP, groupdebrief, groupOps,
                    groupPower, groupCargo, groupMedbay, groupQuarters,
                    groupMesshall, groupLifesupport, groupArmory, groupBar,
                    groupBarracks, groupBrig, groupEngineering, groupHydroponics,
                    groupLecturehall, groupRecroom, groupResearch, groupServers,
                    groupShops, groupCorridors, groupEmpty;

    /// <summary>
    /// Requested counts per room type; placement can stop short of them when no suitable tile is
    /// left.
    /// </summary>
    int numberLanding = 0;
    int numberdebref = 0;
    int numberOps = 0;
    int numberCargo = 0;
    int numberMedbay = 0;
    int numberPowergen = 0;
    int numberLifesupport = 0;
    int numberMess = 0;
    int numberQuarters = 0;
    int numberEmpty = 0;

    int numberArmory = 0;
    int numberBar = 0;
    int numberBarracks = 0;
    int numberBrig = 0;
    int numberEngineering = 0;
    int numberHydroponics = 0;
    int numberLecture = 0;
    int numberRecRoom = 0;
    int numberResearch = 0;
    int numberServer = 0;
    int numberShops = 0;
    int numberCorridors = 0;

    /// <summary>
    /// Border-tile count of the unreserved region before placement, saved as numberOfEdgeTiles.
    /// </summary>
    int totalEdge = 0;

    /// <summary>
    /// Grids sized [width, height]: the first index, called row throughout, runs up to
    /// stationWidth, and the second, called col, up to stationHeight.
    /// </summary>
    int[,] roomType;
    int[,] connections;
    int[,] roomRotations;
    int[,] floorTiles;
    int[,] fogOfWar;

    /// <summary>
    /// Exit directions of the last tile passed to findExits, coded N=0, E=1, S=2, W=3.
    /// </summary>
    int[] exits;

    int stationWidth;
    int stationHeight;
    int area;
    /// <summary>
    /// Shared cursor; findEdgeTiles leaves it wherever its border walk ended, so callers set it
    /// again before use.
    /// </summary>
    int row;
    int col;
    /// <summary>
    /// Only assigned in addLandingPad, so when the NAVY toggle is on it keeps whatever it held
    /// before, 0 on a fresh component.
    /// </summary>
    int maxCorridors;

    /// <summary>
    /// Filled with 50 random draws in setVariables; these draws advance the restored state before
    /// the shuffles, so changing their count changes every layout that follows.
    /// </summary>
    int[] stateMachines;

    GameObject parentGameObject;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Runs one full generation. The order matters: setVariables needs the grids from readFromFile,
    /// findEdgeTiles needs the sizes set in setVariables, and writeToFile saves what addRooms
    /// produced. Since the random state comes from the input, the same stored map with the same UI
    /// values gives the same layout.
    /// </summary>
    public void generatRooms()
    {
        readFromFile();
        setVariables();
        // Traces the unreserved region once so its border size is recorded before any room changes
        // it.
        findEdgeTiles(room.Unreserved.GetHashCode());
        totalEdge = edgeCol.Count;
        addRooms();
        // Saved under a different key from the one read, so a repeated call starts again from the
        // same input.
        writeToFile();
    }

    /// <summary>
    /// Restores the random state, reads sizes and counts, and builds the two shuffled candidate
    /// lists. The sequence of random draws here fixes the rest of the run: 50 draws, then the
    /// corridor shuffle, then the room shuffle.
    /// </summary>
    void setVariables()
    {
        // Must come before any Random call so every later draw follows from the saved state.
        UnityEngine.Random.state = savefile.state;
        // Recreated on each run, so the 50 draws happen every time.
        stateMachines = new int[50];
        for (int i = 0; i < stateMachines.Length; i++)
        {
            stateMachines[i] = UnityEngine.Random.Range(1, 100000);
        }

        // Width bounds the first grid index and height the second.
        stationWidth = savefile.width;
        stationHeight = savefile.height;


        // int.Parse throws FormatException on text that is not an integer, so each count field
        // must hold a whole number.
        numberCorridors = int.Parse(Corridors.text);
        numberEmpty = int.Parse(Empty.text);

        numberLanding = int.Parse(LandingPad.text);
        numberdebref = int.Parse(Debrief.text);
        numberCargo = int.Parse(CargoBay.text);
        numberOps = int.Parse(Ops.text);

        numberArmory = int.Parse(Armory.text);
        numberBarracks = int.Parse(Barracks.text);
        numberBrig = int.Parse(Brig.text);
        numberMedbay = int.Parse(MedBay.text);

        numberEngineering = int.Parse(Engineering.text);
        numberHydroponics = int.Parse(Hydroponics.text);
        numberPowergen = int.Parse(PowerGen.text);
        numberResearch = int.Parse(Research.text);

        numberLecture = int.Parse(LectureHall.text);
        numberLifesupport = int.Parse(LifeSupport.text);
        numberQuarters = int.Parse(LivingQuarters.text);
        numberServer = int.Parse(Servers.text);

        numberBar = int.Parse(Bar.text);
        numberMess = int.Parse(MessHall.text);
        numberRecRoom = int.Parse(RecRoom.text);
        numberShops = int.Parse(Shops.text);


        List<int> allCorRowTemp = new List<int>();
        List<int> allCorColTemp = new List<int>();
        // Cleared so a repeated run does not keep the previous shuffle.
        allCorCol.Clear();
        allCorRow.Clear();
        // Keeps free tiles whose connection is anything other than one of the four single-exit
        // codes, so single-exit tiles are never offered as corridor candidates.
        for (int i = 0; i < freeCol.Count; i++)
        {
            if (connections[freeRow[i], freeCol[i]] != connect.N.GetHashCode() &&
                connections[freeRow[i], freeCol[i]] != connect.E.GetHashCode() &&
                connections[freeRow[i], freeCol[i]] != connect.W.GetHashCode() &&
                connections[freeRow[i], freeCol[i]] != connect.S.GetHashCode())
            {
                allCorRowTemp.Add(freeRow[i]);
                allCorColTemp.Add(freeCol[i]);
            }
        }

        // Draws entries at random without replacement, giving a uniform shuffle; with three
        // candidates the draws are Range(0,3), then Range(0,2), then Range(0,1), since the upper
        // bound is exclusive.
        while (allCorColTemp.Count > 0)
        {
            int pos = Random.Range(0, allCorColTemp.Count);
            allCorCol.Add(allCorColTemp[pos]);
            allCorRow.Add(allCorRowTemp[pos]);
            allCorRowTemp.RemoveAt(pos);
            allCorColTemp.RemoveAt(pos);
        }

        allCorColTemp.Clear();
        allCorRowTemp.Clear();


        List<int> randomRowTemp = new List<int>();
        List<int> randomColTemp = new List<int>();
        randomCol.Clear();
        randomRow.Clear();
        // Collects every Unreserved tile, first index outer, and shuffles them the same way as the
        // corridor candidates.
        for (int i = 0; i < stationWidth; i++)
        {
            for (int j = 0; j < stationHeight; j++)
            {
                if (roomType[i, j] == room.Unreserved.GetHashCode())
                {
                    randomColTemp.Add(j);
                    randomRowTemp.Add(i);
                }
            }
        }

        while (randomColTemp.Count > 0)
        {
            int pos = Random.Range(0, randomColTemp.Count);
            randomCol.Add(randomColTemp[pos]);
            randomRow.Add(randomRowTemp[pos]);
            randomColTemp.RemoveAt(pos);
            randomRowTemp.RemoveAt(pos);
        }

        randomColTemp.Clear();
        randomRowTemp.Clear();
    }

    /// <summary>
    /// Unflattens the stored map: entry spot = i * height + j goes to [i, j], so with height 4
    /// entry 6 becomes tile [1, 2]. writeToFile flattens in the same order.
    /// </summary>
    void readFromFile()
    {
        // Reads the input map from PlayerPrefs under the key MapGen.
        string json = PlayerPrefs.GetString("MapGen");
        savefile = JsonUtility.FromJson<SaveFile>(json);
        // Grids are sized from the stored width and height, replacing any grids from a previous
        // run.
        roomType = new int[savefile.width, savefile.height];
        connections = new int[savefile.width, savefile.height];
        roomRotations = new int[savefile.width, savefile.height];
        fogOfWar = new int[savefile.width, savefile.height];


        int spot = 0;
        for (int i = 0; i < savefile.width; i++)
        {
            for (int j = 0; j < savefile.height; j++)
            {
                roomType[i, j] = savefile.roomsTiles[spot];
                connections[i, j] = savefile.connections[spot];
                roomRotations[i, j] = savefile.rotations[spot];
                fogOfWar[i, j] = savefile.fogofwar[spot];
                spot++;
            }
        }

        // Cleared first so a second run does not append to the previous run's free tiles.
        freeCol.Clear();
        freeRow.Clear();

        for (int i = 0; i < savefile.freeCol.Count; i++)
        {
            freeCol.Add(savefile.freeCol[i]);
            freeRow.Add(savefile.freeRow[i]);
        }

    }

    /// <summary>
    /// Steps the shared cursor one tile: 0 east (col + 1), 1 south (row + 1), 2 west, 3 north; any
    /// other value leaves it where it is.
    /// </summary>
    void moveDirection(int dir) //dir = 0 = east
    {// dir = 1 = south
     // dir = 2 = west
     // dir = 3 = north

        if (dir == 0)
        {
            col = col + 1;
        }
        if (dir == 1)
        {
            row = row + 1;
        }
        if (dir == 2)
        {
            col = col - 1;
        }
        if (dir == 3)
        {
            row = row - 1;
        }
    }

    /// <summary>
    /// Places landing pads on the border of the unreserved region, either as one cluster through
    /// groupRoom or one at a time on random border tiles. Each pad is removed from every candidate
    /// list so later corridor and room placement cannot reuse it.
    /// </summary>
    void addLandingPad()
    {
        // Clustered pads: groupRoom's Landing case seeds on a border tile that has a None tile
        // next to it.
        if (groupLP.isOn)
        {
            groupRoom(room.Unreserved.GetHashCode(), room.Landing.GetHashCode(), numberLanding);
        }
        else
        {
            int landingLeft = numberLanding;
            while (landingLeft > 0)
            {
                // Traced again each time because the previous pad changed the region's border.
                findEdgeTiles(room.Unreserved.GetHashCode());
                // No unreserved border left, so fewer pads than asked are placed.
                if (edgeCol.Count == 0)
                {
                    break;
                }
                int pos = Random.Range(0, edgeCol.Count);
                row = edgeRow[pos];
                col = edgeCol[pos];
                if (roomType[row, col] == room.Unreserved.GetHashCode())
                {
                    roomType[row, col] = room.Landing.GetHashCode();
                    // Removed from all four lists: corridor candidates, border, free and scatter
                    // order.
                    removeCoords(ref allCorRow, ref allCorCol, row, col);
                    removeCoords(ref edgeRow, ref edgeCol, row, col);
                    removeCoords(ref freeRow, ref freeCol, row, col);
                    removeCoords(ref randomRow, ref randomCol, row, col);
                    landingLeft--;
                }
            }
        }
        // Counted after pads were removed from allCor, so it reflects corridor candidates still
        // open.
        maxCorridors = allCorCol.Count;

    }

    /// <summary>
    /// Deletes matching (rowM, colM) pairs from two parallel lists, removing from both at the same
    /// index so the pairs stay aligned.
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
    /// Reserves a block of up to roomNumbers Unreserved tiles by writing the sector code roomName
    /// into them. It seeds on a random border tile, queues that tile's Unreserved neighbours, and
    /// claims from the front (direction 0) or back (direction 1) of the queue. The queue only ever
    /// holds neighbours of the tile at row/col, so when it empties the block restarts from the
    /// first claimed tile that still touches Unreserved. Free and scatter lists are untouched,
    /// since tiles are only reserved here.
    /// </summary>
    void groupSector(int roomName, int roomNumbers)
    {
        int pos;
        int direction = Random.Range(0, 2);
        int numbersAdded = 0;
        List<int> possibleCol = new List<int>();
        List<int> possibleRow = new List<int>();
        List<int> coordRow = new List<int>();
        List<int> coordCol = new List<int>();
        while (numbersAdded < roomNumbers)
        {
            // First pass: seed on a random border tile of the unreserved region; with none left
            // the block ends short.
            if (numbersAdded == 0)
            {
                findEdgeTiles(room.Unreserved.GetHashCode());
                if (edgeCol.Count > 0)
                {
                    pos = Random.Range(0, edgeCol.Count);
                    direction = Random.Range(0, 2);
                    row = edgeRow[pos];
                    col = edgeCol[pos];
                }
                else
                {
                    break;
                }

                if (roomType[row, col] == room.Unreserved.GetHashCode())
                {
                    roomType[row, col] = roomName;
                    coordRow.Add(row);
                    coordCol.Add(col);
                    numbersAdded++;
                }
            }
            else if (numbersAdded > 0 && possibleCol.Count == 0)
            {
                // Queue empty: scan claimed tiles in claim order and move the cursor to the first
                // Unreserved neighbour found, trying east, south, west, north.
                bool end = false;
                for (int i = 0; i < coordRow.Count; i++)
                {
                    if (directionIsSafe(0, coordRow[i], coordCol[i], room.Unreserved.GetHashCode(), roomType))
                    {
                        row = coordRow[i];
                        col = coordCol[i] + 1;
                        end = true;
                        break;
                    }
                    else if (directionIsSafe(1, coordRow[i], coordCol[i], room.Unreserved.GetHashCode(), roomType))
                    {
                        row = coordRow[i] + 1;
                        col = coordCol[i];
                        end = true;
                        break;
                    }
                    else if (directionIsSafe(2, coordRow[i], coordCol[i], room.Unreserved.GetHashCode(), roomType))
                    {
                        row = coordRow[i];
                        col = coordCol[i] - 1;
                        end = true;
                        break;
                    }
                    else if (directionIsSafe(3, coordRow[i], coordCol[i], room.Unreserved.GetHashCode(), roomType))
                    {
                        row = coordRow[i] - 1;
                        col = coordCol[i];
                        end = true;
                        break;
                    }
                }
                // No claimed tile touches an Unreserved tile, so the block cannot grow in place;
                // the cursor jumps to a random border tile, which starts a patch that does not
                // touch the earlier tiles.
                if (end == false)
                {
                    findEdgeTiles(room.Unreserved.GetHashCode());
                    if (edgeCol.Count > 0)
                    {
                        pos = Random.Range(0, edgeCol.Count);
                        row = edgeRow[pos];
                        col = edgeCol[pos];
                    }
                    else
                    {
                        break;
                    }
                }
                // Each restart re-draws whether the queue is read from the front or the back.
                direction = Random.Range(0, 2);
                if (roomType[row, col] == room.Unreserved.GetHashCode())
                {
                    roomType[row, col] = roomName;
                    coordRow.Add(row);
                    coordCol.Add(col);
                    numbersAdded++;
                }
            }


            // Queues the Unreserved neighbours of the tile at row/col in east, south, west, north
            // order; neighbours off the grid are rejected by directionIsSafe. A tile with open
            // tiles to its east and north queues [east, north].
            if (directionIsSafe(0, row, col, room.Unreserved.GetHashCode(), roomType))
            {
                possibleRow.Add(row);
                possibleCol.Add(col + 1);
            }
            if (directionIsSafe(1, row, col, room.Unreserved.GetHashCode(), roomType))
            {
                possibleRow.Add(row + 1);
                possibleCol.Add(col);
            }
            if (directionIsSafe(2, row, col, room.Unreserved.GetHashCode(), roomType))
            {
                possibleRow.Add(row);
                possibleCol.Add(col - 1);
            }
            if (directionIsSafe(3, row, col, room.Unreserved.GetHashCode(), roomType))
            {
                possibleRow.Add(row - 1);
                possibleCol.Add(col);
            }


            // Claims queued tiles until the queue empties or the count is met; with [east, north]
            // queued and one tile still needed, direction 0 claims the east neighbour and
            // direction 1 the north one.
            while (possibleCol.Count > 0 && numbersAdded < roomNumbers)
            {
                if (direction == 0 && roomType[possibleRow[0], possibleCol[0]] == room.Unreserved.GetHashCode())
                {
                    roomType[possibleRow[0], possibleCol[0]] = roomName;
                    coordRow.Add(possibleRow[0]);
                    coordCol.Add(possibleCol[0]);
                    possibleRow.RemoveAt(0);
                    possibleCol.RemoveAt(0);
                    numbersAdded++;
                }
                else if (direction == 1 && roomType[possibleRow[possibleRow.Count - 1], possibleCol[possibleCol.Count - 1]] == room.Unreserved.GetHashCode())
                {
                    roomType[possibleRow[possibleRow.Count - 1], possibleCol[possibleCol.Count - 1]] = roomName;
                    coordRow.Add(possibleRow[possibleRow.Count - 1]);
                    coordCol.Add(possibleCol[possibleCol.Count - 1]);
                    possibleRow.RemoveAt(possibleRow.Count - 1);
                    possibleCol.RemoveAt(possibleCol.Count - 1);
                    numbersAdded++;
                }
            }
        }
    }

    /// <summary>
    /// Same growth scheme as groupSector, but it claims tiles holding the value sector (Unreserved
    /// or a sector code), writes roomName, and takes every claimed tile out of the free and scatter
    /// lists. It fills a reserved sector with one clustered room type, or clusters a room type
    /// directly on open tiles.
    /// </summary>
    void groupRoom(int sector, int roomName, int roomNumbers)
    {
        int pos;
        int direction = Random.Range(0, 2);
        int numbersAdded = 0;
        List<int> possibleCol = new List<int>();
        List<int> possibleRow = new List<int>();
        List<int> coordRow = new List<int>();
        List<int> coordCol = new List<int>();
        while (numbersAdded < roomNumbers)
        {
            if (numbersAdded == 0)
            {
                findEdgeTiles(sector);
                // Landing pads seed on the first border tile, in trace order, that has a None tile
                // beside it, checked east, south, west, north.
                if (roomName == room.Landing.GetHashCode() && edgeCol.Count > 0)
                {
                    for (int i = 0; i < edgeCol.Count; i++)
                    {
                        if (directionIsSafe(0, edgeRow[i], edgeCol[i], room.None.GetHashCode(), roomType))
                        {
                            direction = Random.Range(0, 2);
                            row = edgeRow[i];
                            col = edgeCol[i];
                            break;
                        }
                        else if (directionIsSafe(1, edgeRow[i], edgeCol[i], room.None.GetHashCode(), roomType))
                        {
                            direction = Random.Range(0, 2);
                            row = edgeRow[i];
                            col = edgeCol[i];
                            break;
                        }
                        else if (directionIsSafe(2, edgeRow[i], edgeCol[i], room.None.GetHashCode(), roomType))
                        {
                            direction = Random.Range(0, 2);
                            row = edgeRow[i];
                            col = edgeCol[i];
                            break;
                        }
                        else if (directionIsSafe(3, edgeRow[i], edgeCol[i], room.None.GetHashCode(), roomType))
                        {
                            direction = Random.Range(0, 2);
                            row = edgeRow[i];
                            col = edgeCol[i];
                            break;
                        }
                    }
                }
                else if (edgeCol.Count > 0)
                {
                    pos = Random.Range(0, edgeCol.Count);
                    direction = Random.Range(0, 2);
                    row = edgeRow[pos];
                    col = edgeCol[pos];
                }
                else
                {
                    break;
                }

                // Only a tile that still holds sector is claimed; otherwise numbersAdded stays 0
                // and the next pass seeds again.
                if (roomType[row, col] == sector)
                {
                    roomType[row, col] = roomName;
                    removeCoords(ref freeRow, ref freeCol, row, col);
                    removeCoords(ref randomRow, ref randomCol, row, col);
                    coordRow.Add(row);
                    coordCol.Add(col);
                    numbersAdded++;
                }
            }
            else if (numbersAdded > 0 && possibleCol.Count == 0)
            {
                // Same restart as in groupSector, but looking for neighbours that hold sector.
                bool end = false;
                for (int i = 0; i < coordRow.Count; i++)
                {
                    if (directionIsSafe(0, coordRow[i], coordCol[i], sector, roomType))
                    {
                        row = coordRow[i];
                        col = coordCol[i] + 1;
                        end = true;
                        break;
                    }
                    else if (directionIsSafe(1, coordRow[i], coordCol[i], sector, roomType))
                    {
                        row = coordRow[i] + 1;
                        col = coordCol[i];
                        end = true;
                        break;
                    }
                    else if (directionIsSafe(2, coordRow[i], coordCol[i], sector, roomType))
                    {
                        row = coordRow[i];
                        col = coordCol[i] - 1;
                        end = true;
                        break;
                    }
                    else if (directionIsSafe(3, coordRow[i], coordCol[i], sector, roomType))
                    {
                        row = coordRow[i] - 1;
                        col = coordCol[i];
                        end = true;
                        break;
                    }
                }
                if (end == false)
                {
                    findEdgeTiles(sector);
                    if (edgeCol.Count > 0)
                    {
                        pos = Random.Range(0, edgeCol.Count);
                        row = edgeRow[pos];
                        col = edgeCol[pos];
                    }
                    else
                    {
                        break;
                    }
                }
                direction = Random.Range(0, 2);
                if (roomType[row, col] == sector)
                {
                    roomType[row, col] = roomName;
                    removeCoords(ref freeRow, ref freeCol, row, col);
                    removeCoords(ref randomRow, ref randomCol, row, col);
                    coordRow.Add(row);
                    coordCol.Add(col);
                    numbersAdded++;
                }
            }


            // Neighbours are queued only if they hold sector, so a cluster placed inside a
            // reserved block never spills outside it.
            if (directionIsSafe(0, row, col, sector, roomType))
            {
                possibleRow.Add(row);
                possibleCol.Add(col + 1);
            }
            if (directionIsSafe(1, row, col, sector, roomType))
            {
                possibleRow.Add(row + 1);
                possibleCol.Add(col);
            }
            if (directionIsSafe(2, row, col, sector, roomType))
            {
                possibleRow.Add(row);
                possibleCol.Add(col - 1);
            }
            if (directionIsSafe(3, row, col, sector, roomType))
            {
                possibleRow.Add(row - 1);
                possibleCol.Add(col);
            }


            // Each claim also leaves the free and scatter lists, so addRoomByNumber cannot assign
            // the tile again.
            while (possibleCol.Count > 0 && numbersAdded < roomNumbers)
            {
                if (direction == 0 && roomType[possibleRow[0], possibleCol[0]] == sector)
                {
                    roomType[possibleRow[0], possibleCol[0]] = roomName;
                    removeCoords(ref freeRow, ref freeCol, possibleRow[0], possibleCol[0]);
                    removeCoords(ref randomRow, ref randomCol, possibleRow[0], possibleCol[0]);
                    coordRow.Add(possibleRow[0]);
                    coordCol.Add(possibleCol[0]);
                    possibleRow.RemoveAt(0);
                    possibleCol.RemoveAt(0);
                    numbersAdded++;
                }
                else if (direction == 1 && roomType[possibleRow[possibleRow.Count - 1], possibleCol[possibleCol.Count - 1]] == sector)
                {
                    roomType[possibleRow[possibleRow.Count - 1], possibleCol[possibleCol.Count - 1]] = roomName;
                    removeCoords(ref freeRow, ref freeCol, possibleRow[possibleRow.Count - 1], possibleCol[possibleCol.Count - 1]);
                    removeCoords(ref randomRow, ref randomCol, possibleRow[possibleRow.Count - 1], possibleCol[possibleCol.Count - 1]);
                    coordRow.Add(possibleRow[possibleRow.Count - 1]);
                    coordCol.Add(possibleCol[possibleCol.Count - 1]);
                    possibleRow.RemoveAt(possibleRow.Count - 1);
                    possibleCol.RemoveAt(possibleCol.Count - 1);
                    numbersAdded++;
                }
            }
        }
    }

    /// <summary>
    /// Places each room type in a fixed order: landing pads unless NAVY is grouped, corridors, then
    /// for each of the five families either a reserved sector filled from inside or, with the
    /// family toggle off, placement straight on Unreserved tiles, and Empty rooms last. Earlier
    /// steps take tiles first, so when tiles run short the later types are the ones cut back.
    /// Within a family, clustered types go before scattered ones.
    /// </summary>
    void addRooms()
    {
        //landingPad
        if (groupNAVY.isOn == false)
        {
            // Runs before corridors so pads take border tiles first and maxCorridors counts what
            // they leave.
            addLandingPad();
        }

        // Corridors are placed before any sector so sectors cannot claim their tiles; clustered
        // corridors grow from the unreserved border, scattered ones follow the shuffled scatter
        // list.
        if (groupCorridors.isOn)
        {
            groupRoom(room.Unreserved.GetHashCode(), room.Corridor.GetHashCode(), numberCorridors);
        }
        else if (groupCorridors.isOn == false)
        {
            addRoomByNumber(room.Unreserved.GetHashCode(), room.Corridor.GetHashCode(), numberCorridors);
        }

        //NAVY


        if (groupNAVY.isOn)
        {
            // Reserves one block sized to the whole family, landing pads included, then fills it;
            // inside the sector landing pads are always clustered, whatever groupLP says.
            groupSector(room.navyRooms.GetHashCode(), numberdebref + numberCargo + numberOps + numberLanding);
            groupRoom(room.navyRooms.GetHashCode(), room.Landing.GetHashCode(), numberLanding);
            if (groupdebrief.isOn)
            {
                groupRoom(room.navyRooms.GetHashCode(), room.Debrief.GetHashCode(), numberdebref);
            }
            if (groupCargo.isOn)
            {
                groupRoom(room.navyRooms.GetHashCode(), room.Cargo.GetHashCode(), numberCargo);
            }
            if (groupOps.isOn)
            {
                groupRoom(room.navyRooms.GetHashCode(), room.Ops.GetHashCode(), numberOps);
            }

            // Scattered types then take only the sector tiles the clustered types left.
            if (groupdebrief.isOn == false)
            {
                addRoomByNumber(room.navyRooms.GetHashCode(), room.Debrief.GetHashCode(), numberdebref);
            }
            if (groupCargo.isOn == false)
            {
                addRoomByNumber(room.navyRooms.GetHashCode(), room.Cargo.GetHashCode(), numberCargo);
            }
            if (groupOps.isOn == false)
            {
                addRoomByNumber(room.navyRooms.GetHashCode(), room.Ops.GetHashCode(), numberOps);
            }
        }


        //military rooms
        if (groupMILITARY.isOn)
        {
            // Military family: same reserve-then-fill pattern, with Med for the med bay.
            groupSector(room.militaryRooms.GetHashCode(), numberArmory + numberBarracks + numberBrig + numberMedbay);
            if (groupArmory.isOn)
            {
                groupRoom(room.militaryRooms.GetHashCode(), room.Armory.GetHashCode(), numberArmory);
            }
            if (groupBarracks.isOn)
            {
                groupRoom(room.militaryRooms.GetHashCode(), room.Barracks.GetHashCode(), numberBarracks);
            }
            if (groupBrig.isOn)
            {
                groupRoom(room.militaryRooms.GetHashCode(), room.Brig.GetHashCode(), numberBrig);
            }
            if (groupMedbay.isOn)
            {
                groupRoom(room.militaryRooms.GetHashCode(), room.Med.GetHashCode(), numberMedbay);
            }

            if (groupArmory.isOn == false)
            {
                addRoomByNumber(room.militaryRooms.GetHashCode(), room.Armory.GetHashCode(), numberArmory);
            }
            if (groupBarracks.isOn == false)
            {
                addRoomByNumber(room.militaryRooms.GetHashCode(), room.Barracks.GetHashCode(), numberBarracks);
            }
            if (groupBrig.isOn == false)
            {
                addRoomByNumber(room.militaryRooms.GetHashCode(), room.Brig.GetHashCode(), numberBrig);
            }
            if (groupMedbay.isOn == false)
            {
                addRoomByNumber(room.militaryRooms.GetHashCode(), room.Med.GetHashCode(), numberMedbay);
            }
        }


        //Engineering 
        if (groupENGINEERING.isOn)
        {
            // Engineering family, reserved and filled the same way.
            groupSector(room.engineeringRooms.GetHashCode(), numberEngineering + numberHydroponics + numberPowergen + numberResearch);
            if (groupEngineering.isOn)
            {
                groupRoom(room.engineeringRooms.GetHashCode(), room.Engineering.GetHashCode(), numberEngineering);
            }
            if (groupHydroponics.isOn)
            {
                groupRoom(room.engineeringRooms.GetHashCode(), room.Hydroponics.GetHashCode(), numberHydroponics);
            }
            if (groupPower.isOn)
            {
                groupRoom(room.engineeringRooms.GetHashCode(), room.Power.GetHashCode(), numberPowergen);
            }
            if (groupResearch.isOn)
            {
                groupRoom(room.engineeringRooms.GetHashCode(), room.Research.GetHashCode(), numberResearch);
            }

            if (groupEngineering.isOn == false)
            {
                addRoomByNumber(room.engineeringRooms.GetHashCode(), room.Engineering.GetHashCode(), numberEngineering);
            }
            if (groupHydroponics.isOn == false)
            {
                addRoomByNumber(room.engineeringRooms.GetHashCode(), room.Hydroponics.GetHashCode(), numberHydroponics);
            }
            if (groupPower.isOn == false)
            {
                addRoomByNumber(room.engineeringRooms.GetHashCode(), room.Power.GetHashCode(), numberPowergen);
            }
            if (groupResearch.isOn == false)
            {
                addRoomByNumber(room.engineeringRooms.GetHashCode(), room.Research.GetHashCode(), numberResearch);
            }
        }

        //Support
        if (groupSUPPORT.isOn)
        {
            // Support family, reserved and filled the same way.
            groupSector(room.supportRooms.GetHashCode(), numberLecture + numberLifesupport + numberQuarters + numberServer);
            if (groupLecturehall.isOn)
            {
                groupRoom(room.supportRooms.GetHashCode(), room.Lecture.GetHashCode(), numberLecture);
            }
            if (groupLifesupport.isOn)
            {
                groupRoom(room.supportRooms.GetHashCode(), room.Life.GetHashCode(), numberLifesupport);
            }
            if (groupQuarters.isOn)
            {
                groupRoom(room.supportRooms.GetHashCode(), room.Liv.GetHashCode(), numberQuarters);
            }
            if (groupServers.isOn)
            {
                groupRoom(room.supportRooms.GetHashCode(), room.Servers.GetHashCode(), numberServer);
            }

            if (groupLecturehall.isOn == false)
            {
                addRoomByNumber(room.supportRooms.GetHashCode(), room.Lecture.GetHashCode(), numberLecture);
            }
            if (groupLifesupport.isOn == false)
            {
                addRoomByNumber(room.supportRooms.GetHashCode(), room.Life.GetHashCode(), numberLifesupport);
            }
            if (groupQuarters.isOn == false)
            {
                addRoomByNumber(room.supportRooms.GetHashCode(), room.Liv.GetHashCode(), numberQuarters);
            }
            if (groupServers.isOn == false)
            {
                addRoomByNumber(room.supportRooms.GetHashCode(), room.Servers.GetHashCode(), numberServer);
            }
        }


        //Civilian
        if (groupCIVILIAN.isOn)
        {
            // Civilian family, reserved and filled the same way.
            groupSector(room.civilianRooms.GetHashCode(), numberBar + numberMess + numberRecRoom + numberShops);
            if (groupBar.isOn)
            {
                groupRoom(room.civilianRooms.GetHashCode(), room.Bar.GetHashCode(), numberBar);
            }
            if (groupMesshall.isOn)
            {
                groupRoom(room.civilianRooms.GetHashCode(), room.Mess.GetHashCode(), numberMess);
            }
            if (groupRecroom.isOn)
            {
                groupRoom(room.civilianRooms.GetHashCode(), room.Recroom.GetHashCode(), numberRecRoom);
            }
            if (groupShops.isOn)
            {
                groupRoom(room.civilianRooms.GetHashCode(), room.Shops.GetHashCode(), numberShops);
            }

            if (groupBar.isOn == false)
            {
                addRoomByNumber(room.civilianRooms.GetHashCode(), room.Bar.GetHashCode(), numberBar);
            }
            if (groupMesshall.isOn == false)
            {
                addRoomByNumber(room.civilianRooms.GetHashCode(), room.Mess.GetHashCode(), numberMess);
            }
            if (groupRecroom.isOn == false)
            {
                addRoomByNumber(room.civilianRooms.GetHashCode(), room.Recroom.GetHashCode(), numberRecRoom);
            }
            if (groupShops.isOn == false)
            {
                addRoomByNumber(room.civilianRooms.GetHashCode(), room.Shops.GetHashCode(), numberShops);
            }
        }


        //Checks if NAVY has been selected otherwise does the basic NAVY rooms once
        if (groupNAVY.isOn == false)
        {
            // Without a NAVY sector, debrief, cargo and ops go straight onto Unreserved tiles;
            // landing pads were already placed at the start.
            if (groupdebrief.isOn)
            {
                groupRoom(room.Unreserved.GetHashCode(), room.Debrief.GetHashCode(), numberdebref);
            }
            if (groupCargo.isOn)
            {
                groupRoom(room.Unreserved.GetHashCode(), room.Cargo.GetHashCode(), numberCargo);
            }
            if (groupOps.isOn)
            {
                groupRoom(room.Unreserved.GetHashCode(), room.Ops.GetHashCode(), numberOps);
            }

            if (groupdebrief.isOn == false)
            {
                addRoomByNumber(room.Unreserved.GetHashCode(), room.Debrief.GetHashCode(), numberdebref);
            }
            if (groupCargo.isOn == false)
            {
                addRoomByNumber(room.Unreserved.GetHashCode(), room.Cargo.GetHashCode(), numberCargo);
            }
            if (groupOps.isOn == false)
            {
                addRoomByNumber(room.Unreserved.GetHashCode(), room.Ops.GetHashCode(), numberOps);
            }
        }

        //Checks if MILITARY has been selected otherwise does the basic MILITARY rooms once
        if (groupMILITARY.isOn == false)
        {
            if (groupArmory.isOn)
            {
                groupRoom(room.Unreserved.GetHashCode(), room.Armory.GetHashCode(), numberArmory);
            }
            if (groupBarracks.isOn)
            {
                groupRoom(room.Unreserved.GetHashCode(), room.Barracks.GetHashCode(), numberBarracks);
            }
            if (groupBrig.isOn)
            {
                groupRoom(room.Unreserved.GetHashCode(), room.Brig.GetHashCode(), numberBrig);
            }
            if (groupMedbay.isOn)
            {
                groupRoom(room.Unreserved.GetHashCode(), room.Med.GetHashCode(), numberMedbay);
            }

            if (groupArmory.isOn == false)
            {
                addRoomByNumber(room.Unreserved.GetHashCode(), room.Armory.GetHashCode(), numberArmory);
            }
            if (groupBarracks.isOn == false)
            {
                addRoomByNumber(room.Unreserved.GetHashCode(), room.Barracks.GetHashCode(), numberBarracks);
            }
            if (groupBrig.isOn == false)
            {
                addRoomByNumber(room.Unreserved.GetHashCode(), room.Brig.GetHashCode(), numberBrig);
            }
            if (groupMedbay.isOn == false)
            {
                addRoomByNumber(room.Unreserved.GetHashCode(), room.Med.GetHashCode(), numberMedbay);
            }
        }

        //Checks if ENGINEERING has been selected otherwise does the basic ENGINEERING rooms once
        if (groupENGINEERING.isOn == false)
        {
            if (groupEngineering.isOn)
            {
                groupRoom(room.Unreserved.GetHashCode(), room.Engineering.GetHashCode(), numberEngineering);
            }
            if (groupHydroponics.isOn)
            {
                groupRoom(room.Unreserved.GetHashCode(), room.Hydroponics.GetHashCode(), numberHydroponics);
            }
            if (groupPower.isOn)
            {
                groupRoom(room.Unreserved.GetHashCode(), room.Power.GetHashCode(), numberPowergen);
            }
            if (groupResearch.isOn)
            {
                groupRoom(room.Unreserved.GetHashCode(), room.Research.GetHashCode(), numberResearch);
            }

            if (groupEngineering.isOn == false)
            {
                addRoomByNumber(room.Unreserved.GetHashCode(), room.Engineering.GetHashCode(), numberEngineering);
            }
            if (groupHydroponics.isOn == false)
            {
                addRoomByNumber(room.Unreserved.GetHashCode(), room.Hydroponics.GetHashCode(), numberHydroponics);
            }
            if (groupPower.isOn == false)
            {
                addRoomByNumber(room.Unreserved.GetHashCode(), room.Power.GetHashCode(), numberPowergen);
            }
            if (groupResearch.isOn == false)
            {
                addRoomByNumber(room.Unreserved.GetHashCode(), room.Research.GetHashCode(), numberResearch);
            }
        }

        //Checks if SUPPORT has been selected otherwise does the basic SUPPORT rooms once

        if (groupSUPPORT.isOn == false)
        {
            if (groupLecturehall.isOn)
            {
                groupRoom(room.Unreserved.GetHashCode(), room.Lecture.GetHashCode(), numberLecture);
            }
            if (groupLifesupport.isOn)
            {
                groupRoom(room.Unreserved.GetHashCode(), room.Life.GetHashCode(), numberLifesupport);
            }
            if (groupQuarters.isOn)
            {
                groupRoom(room.Unreserved.GetHashCode(), room.Liv.GetHashCode(), numberQuarters);
            }
            if (groupServers.isOn)
            {
                groupRoom(room.Unreserved.GetHashCode(), room.Servers.GetHashCode(), numberServer);
            }

            if (groupLecturehall.isOn == false)
            {
                addRoomByNumber(room.Unreserved.GetHashCode(), room.Lecture.GetHashCode(), numberLecture);
            }
            if (groupLifesupport.isOn == false)
            {
                addRoomByNumber(room.Unreserved.GetHashCode(), room.Life.GetHashCode(), numberLifesupport);
            }
            if (groupQuarters.isOn == false)
            {
                addRoomByNumber(room.Unreserved.GetHashCode(), room.Liv.GetHashCode(), numberQuarters);
            }
            if (groupServers.isOn == false)
            {
                addRoomByNumber(room.Unreserved.GetHashCode(), room.Servers.GetHashCode(), numberServer);
            }
        }
        //Checks if CIVILIAN has been selected otherwise does the basic CIVILIAN rooms once

        if (groupCIVILIAN.isOn == false)
        {
            if (groupBar.isOn)
            {
                groupRoom(room.Unreserved.GetHashCode(), room.Bar.GetHashCode(), numberBar);
            }
            if (groupMesshall.isOn)
            {
                groupRoom(room.Unreserved.GetHashCode(), room.Mess.GetHashCode(), numberMess);
            }
            if (groupRecroom.isOn)
            {
                groupRoom(room.Unreserved.GetHashCode(), room.Recroom.GetHashCode(), numberRecRoom);
            }
            if (groupShops.isOn)
            {
                groupRoom(room.Unreserved.GetHashCode(), room.Shops.GetHashCode(), numberShops);
            }

            if (groupBar.isOn == false)
            {
                addRoomByNumber(room.Unreserved.GetHashCode(), room.Bar.GetHashCode(), numberBar);
            }
            if (groupMesshall.isOn == false)
            {
                addRoomByNumber(room.Unreserved.GetHashCode(), room.Mess.GetHashCode(), numberMess);
            }
            if (groupRecroom.isOn == false)
            {
                addRoomByNumber(room.Unreserved.GetHashCode(), room.Recroom.GetHashCode(), numberRecRoom);
            }
            if (groupShops.isOn == false)
            {
                addRoomByNumber(room.Unreserved.GetHashCode(), room.Shops.GetHashCode(), numberShops);
            }
        }

        // Empty rooms come last and take from whatever open tiles remain.
        if (groupEmpty.isOn)
        {
            groupRoom(room.Unreserved.GetHashCode(), room.Empty.GetHashCode(), numberEmpty);
        }
        if (groupEmpty.isOn == false)
        {
            addRoomByNumber(room.Unreserved.GetHashCode(), room.Empty.GetHashCode(), numberEmpty);
        }
    }

    /// <summary>
    /// Turns up to numberOfRooms tiles into Corridor. For the spindle shape it first lays a spine
    /// along the middle first-index row: (width - 1) / 2 for odd widths, 3 for width 7, or both
    /// width / 2 and width / 2 - 1 for even ones, 4 and 3 for width 8, using only tiles with more
    /// than one exit. The remaining budget goes to Unreserved tiles in the shuffled
    /// corridor-candidate order.
    /// </summary>
    void addCorridorByNumber(int roomToAdd, int numberOfRooms)
    {
        //For shape draw corridors in key positions before anything else and continue...
        if (stationType.value == shapes.spindle.GetHashCode())
        {
            if (stationWidth % 2 == 1)
            {
                // The loop variable is the shared col field, so this pass moves the cursor.
                for (col = 0; col < stationHeight; col++)
                {
                    findExits((stationWidth - 1) / 2, col);
                    // findExits refreshes exits for this tile; more than one exit means a corner,
                    // straight, T or cross piece.
                    if (exits.Length > 1)
                    {
                        // Any spine tile except a landing pad becomes Corridor, whatever it held
                        // before.
                        if (numberOfRooms > 0 && roomType[((stationWidth - 1) / 2), col] != room.Landing.GetHashCode())
                        {
                            roomType[((stationWidth - 1) / 2), col] = room.Corridor.GetHashCode();
                            removeCoords(ref freeRow, ref freeCol, (stationWidth - 1) / 2, col);
                            removeCoords(ref randomRow, ref randomCol, (stationWidth - 1) / 2, col);
                            removeCoords(ref allCorRow, ref allCorCol, (stationWidth - 1) / 2, col);
                            numberOfRooms--;
                        }
                    }
                }


            } else if (stationWidth % 2 == 0){
                for (col = 0; col < stationHeight; col++)
                {
                    findExits((stationWidth) / 2, col);
                    if (exits.Length > 1)
                    {
                        if (numberOfRooms > 0 && roomType[((stationWidth) / 2), col] != room.Landing.GetHashCode())
                        {
                            roomType[((stationWidth) / 2), col] = room.Corridor.GetHashCode();
                            removeCoords(ref freeRow, ref freeCol, (stationWidth) / 2, col);
                            removeCoords(ref randomRow, ref randomCol, (stationWidth) / 2, col);
                            removeCoords(ref allCorRow, ref allCorCol, (stationWidth) / 2, col);
                            numberOfRooms--;
                        }
                        // Even widths give a two-tile-wide spine; the second middle row is filled
                        // only while budget remains.
                        if (numberOfRooms > 0 && roomType[((stationWidth) / 2)-1, col] != room.Landing.GetHashCode())
                        {
                            roomType[((stationWidth) / 2)-1, col] = room.Corridor.GetHashCode();
                            removeCoords(ref freeRow, ref freeCol, (stationWidth) / 2-1, col);
                            removeCoords(ref randomRow, ref randomCol, (stationWidth) / 2-1, col);
                            removeCoords(ref allCorRow, ref allCorCol, (stationWidth) / 2-1 , col);
                            numberOfRooms--;
                        }
                    }
                }
            }

        }

        //add corridors first to all rows and horizontal..
        int i = 0;

        // Walks the shuffled candidates, converting only those still Unreserved; tiles already
        // used by rooms are passed over without spending the budget.
        while (numberOfRooms > 0 && allCorCol.Count > 0)
        {
            if (roomType[allCorRow[i], allCorCol[i]] == room.Unreserved.GetHashCode())
            {
                roomType[allCorRow[i], allCorCol[i]] = room.Corridor.GetHashCode();
                numberOfRooms--;
            }
            i++;
        }




    }

    /// <summary>
    /// Scatters up to numberOfRooms tiles of roomToAdd over tiles holding sector, in the shuffled
    /// scatter order. A matched tile is rewritten and dropped from the free and scatter lists, and
    /// i stays put because the next entry shifts into its slot. With fewer matching tiles than
    /// requested, fewer are placed.
    /// </summary>
    void addRoomByNumber(int sector, int roomToAdd, int numberOfRooms)
    {
        int i = 0;
        // Ends when the count is met or the index passes the end of the list.
        while (numberOfRooms > 0 && i < randomCol.Count)
        {
            // An entry whose tile does not hold sector is either stepped over or removed from the
            // list.
            if (roomType[randomRow[i], randomCol[i]] != sector)
            {
                if (roomType[randomRow[0], randomCol[0]] == room.Unreserved.GetHashCode())
                {
                    i++;
                }
                else
                {
                    randomCol.RemoveAt(i);
                    randomRow.RemoveAt(i);
                }
            }
            else if (roomType[randomRow[i], randomCol[i]] == sector)
            {
                roomType[randomRow[i], randomCol[i]] = roomToAdd;
                removeCoords(ref freeRow, ref freeCol, randomRow[i], randomCol[i]);
                randomCol.RemoveAt(i);
                randomRow.RemoveAt(i);
                numberOfRooms--;
            }
        }
    }

    /// <summary>
    /// Adds exit dir to the tile's connection code, with dir coded N=0, E=1, S=2, W=3 as in
    /// findExits, not the east-first order of moveDirection. Each branch maps a code lacking that
    /// exit to the code with it: E plus dir 0 gives NE, ESW plus dir 0 gives NESW, and a code that
    /// already has the exit is left unchanged.
    /// </summary>
    void addExit(int row, int col, int dir)
    {

        if (dir == 0)
        {
            if (connections[row, col] == connect.Empty.GetHashCode())
            {
                connections[row, col] = connect.N.GetHashCode();
            }
            else if (connections[row, col] == connect.E.GetHashCode())
            {
                connections[row, col] = connect.NE.GetHashCode();
            }
            else if (connections[row, col] == connect.S.GetHashCode())
            {
                connections[row, col] = connect.NS.GetHashCode();
            }
            else if (connections[row, col] == connect.W.GetHashCode())
            {
                connections[row, col] = connect.NW.GetHashCode();
            }
            else if (connections[row, col] == connect.SE.GetHashCode())
            {
                connections[row, col] = connect.NES.GetHashCode();
            }
            else if (connections[row, col] == connect.SW.GetHashCode())
            {
                connections[row, col] = connect.SWN.GetHashCode();
            }
            else if (connections[row, col] == connect.EW.GetHashCode())
            {
                connections[row, col] = connect.WNE.GetHashCode();
            }
            else if (connections[row, col] == connect.ESW.GetHashCode())
            {
                connections[row, col] = connect.NESW.GetHashCode();
            }
        }
        // dir 1 adds an east exit, for example NS becomes NES.
        if (dir == 1)
        {
            if (connections[row, col] == connect.Empty.GetHashCode())
            {
                connections[row, col] = connect.E.GetHashCode();
            }
            else if (connections[row, col] == connect.N.GetHashCode())
            {
                connections[row, col] = connect.NE.GetHashCode();
            }
            else if (connections[row, col] == connect.S.GetHashCode())
            {
                connections[row, col] = connect.SE.GetHashCode();
            }
            else if (connections[row, col] == connect.W.GetHashCode())
            {
                connections[row, col] = connect.EW.GetHashCode();
            }
            else if (connections[row, col] == connect.NW.GetHashCode())
            {
                connections[row, col] = connect.WNE.GetHashCode();
            }
            else if (connections[row, col] == connect.SW.GetHashCode())
            {
                connections[row, col] = connect.ESW.GetHashCode();
            }
            else if (connections[row, col] == connect.NS.GetHashCode())
            {
                connections[row, col] = connect.NES.GetHashCode();
            }
            else if (connections[row, col] == connect.SWN.GetHashCode())
            {
                connections[row, col] = connect.NESW.GetHashCode();
            }
        }
        // dir 2 adds a south exit, for example EW becomes ESW.
        if (dir == 2)
        {
            if (connections[row, col] == connect.Empty.GetHashCode())
            {
                connections[row, col] = connect.S.GetHashCode();
            }
            else if (connections[row, col] == connect.N.GetHashCode())
            {
                connections[row, col] = connect.NS.GetHashCode();
            }
            else if (connections[row, col] == connect.E.GetHashCode())
            {
                connections[row, col] = connect.SE.GetHashCode();
            }
            else if (connections[row, col] == connect.W.GetHashCode())
            {
                connections[row, col] = connect.SW.GetHashCode();
            }
            else if (connections[row, col] == connect.NE.GetHashCode())
            {
                connections[row, col] = connect.NES.GetHashCode();
            }
            else if (connections[row, col] == connect.NW.GetHashCode())
            {
                connections[row, col] = connect.SWN.GetHashCode();
            }
            else if (connections[row, col] == connect.EW.GetHashCode())
            {
                connections[row, col] = connect.ESW.GetHashCode();
            }
            else if (connections[row, col] == connect.WNE.GetHashCode())
            {
                connections[row, col] = connect.NESW.GetHashCode();
            }
        }
        // dir 3 adds a west exit, for example NES becomes NESW.
        if (dir == 3)
        {
            if (connections[row, col] == connect.Empty.GetHashCode())
            {
                connections[row, col] = connect.W.GetHashCode();
            }
            else if (connections[row, col] == connect.N.GetHashCode())
            {
                connections[row, col] = connect.NW.GetHashCode();
            }
            else if (connections[row, col] == connect.E.GetHashCode())
            {
                connections[row, col] = connect.EW.GetHashCode();
            }
            else if (connections[row, col] == connect.S.GetHashCode())
            {
                connections[row, col] = connect.SW.GetHashCode();
            }
            else if (connections[row, col] == connect.NE.GetHashCode())
            {
                connections[row, col] = connect.WNE.GetHashCode();
            }
            else if (connections[row, col] == connect.SE.GetHashCode())
            {
                connections[row, col] = connect.ESW.GetHashCode();
            }
            else if (connections[row, col] == connect.NS.GetHashCode())
            {
                connections[row, col] = connect.SWN.GetHashCode();
            }
            else if (connections[row, col] == connect.NES.GetHashCode())
            {
                connections[row, col] = connect.NESW.GetHashCode();
            }
        }
    }
    /// <summary>
    /// Returns true only when the neighbour in direction dir (0 east, 1 south, 2 west, 3 north)
    /// lies inside the grid and holds roomname in checkType. East is bounded by stationHeight and
    /// south by stationWidth because col is the second index; at col = stationHeight - 1, dir 0
    /// fails the bounds test and falls through to false, as does any other dir value.
    /// </summary>
    bool directionIsSafe(int dir, int row, int col, int roomname, int[,] checkType) // dir = 0 = east
    {// dir = 1 = south
     // dir = 2 = west
     // dir = 3 = north

        if (dir == 0 && col + 1 < stationHeight)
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
        if (dir == 1 && row + 1 < stationWidth)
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
        if (dir == 2 && col > 0)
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
        if (dir == 3 && row > 0)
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
        return false;
    }


    /// <summary>
    /// Writes into exits the directions (N=0, E=1, S=2, W=3) of the tile's connection code, for
    /// example NES gives {0, 1, 2}. For Empty or any other value exits keeps what it held.
    /// </summary>
    void findExits(int row, int col)
    {
        if (connections[row, col] == connect.N.GetHashCode())
        {
            exits = new int[1] { 0 };
        }
        if (connections[row, col] == connect.E.GetHashCode())
        {
            exits = new int[1] { 1 };
        }
        if (connections[row, col] == connect.S.GetHashCode())
        {
            exits = new int[1] { 2 };
        }
        if (connections[row, col] == connect.W.GetHashCode())
        {
            exits = new int[1] { 3 };
        }
        if (connections[row, col] == connect.NE.GetHashCode())
        {
            exits = new int[2] { 0, 1 };
        }
        if (connections[row, col] == connect.SE.GetHashCode())
        {
            exits = new int[2] { 1, 2 };
        }
        if (connections[row, col] == connect.SW.GetHashCode())
        {
            exits = new int[2] { 2, 3 };
        }
        if (connections[row, col] == connect.NW.GetHashCode())
        {
            exits = new int[2] { 0, 3 };
        }
        if (connections[row, col] == connect.NS.GetHashCode())
        {
            exits = new int[2] { 0, 2 };
        }
        if (connections[row, col] == connect.EW.GetHashCode())
        {
            exits = new int[2] { 1, 3 };
        }
        if (connections[row, col] == connect.WNE.GetHashCode())
        {
            exits = new int[3] { 0, 1, 3 };
        }
        if (connections[row, col] == connect.NES.GetHashCode())
        {
            exits = new int[3] { 0, 1, 2 };
        }
        if (connections[row, col] == connect.ESW.GetHashCode())
        {
            exits = new int[3] { 1, 2, 3 };
        }
        if (connections[row, col] == connect.SWN.GetHashCode())
        {
            // SWN lists its exits as south, west, north, so the order is not always ascending.
            exits = new int[3] { 2, 3, 0 };
        }
        if (connections[row, col] == connect.NESW.GetHashCode())
        {
            exits = new int[4] { 0, 1, 2, 3 };
        }
    }

    /// <summary>
    /// Collects the border tiles of the region holding sector by boundary tracing: it scans for a
    /// start tile, then walks a cursor around it, turning counter-clockwise while on region tiles
    /// and clockwise while off them, and records each region tile with a neighbour outside the
    /// region. The walk follows the border that passes through the start tile; results go to
    /// edgeRow/edgeCol and the walk moves the shared row/col fields.
    /// </summary>
    void findEdgeTiles(int sector)
    {
        int dir = 0;
        // Rebuilt from scratch on every call.
        edgeRow.Clear();
        edgeCol.Clear();

        // Scans first-index rows 0 to width - 2 and columns 0 to height - 2; the first match
        // becomes edge entry 0 and the inner loop stops with col on it.
        for (row = 0; row < stationWidth - 1; row++)
        {
            for (col = 0; col < stationHeight - 1; col++)
            {
                if (roomType[row, col] == sector)
                {
                    edgeRow.Add(row);
                    edgeCol.Add(col);
                    break;
                }
            }
            // Ends the row scan once the inner loop broke on a match, leaving row/col on the start
            // tile.
            if (roomType[row, col] == sector)
            {
                break;
            }
        }
        // dir starts at north (3), the side the cursor is moved to next.
        dir = (dir + 3) % 4;
        row--; //because it's zero based we have to subtract one to start on the edge..
        //if for some reason it's only 1 tile big


        while (edgeCol.Count > 0 && !(row == edgeRow[0] && col == edgeCol[0]) || edgeCol.Count == 1)
        {
            // If in a room go counter clockwise until in a corridor
            if (roomType[row, col] == sector)
            {
                // Records the tile when any of its four neighbours lies outside the region;
                // interior tiles are passed through unrecorded.
                if (roomType[row + 1, col] != sector ||
                    roomType[row, col + 1] != sector ||
                    roomType[row - 1, col] != sector ||
                    roomType[row, col - 1] != sector)
                {
                    edgeRow.Add(row);
                    edgeCol.Add(col);
                }
                // Counter-clockwise turn: from east (0), (0 + 3) % 4 gives north (3).
                dir = (dir + 3) % 4;
            }
            // If in a corridor go clockwise until in a room 
            else if (roomType[row, col] != sector)
            {
                // Clockwise turn: from north (3), (3 + 1) % 4 gives east (0).
                dir = (dir + 1) % 4;
            }
            moveDirection(dir);
        }
        //removes duplicate entries in edgeRow and edgeCol

        List<int> tempRow = new List<int>();
        List<int> tempCol = new List<int>();

        // Assigning a List copies the reference, so tempCol and tempRow are edgeCol and edgeRow
        // themselves; the loops compare the list with itself and remove repeated pairs in place,
        // with j-- rechecking the entry that shifted into slot j. Repeats arise because the walk
        // can cross the same border tile more than once.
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

    /// <summary>
    /// Writes the result into a new SaveFile and stores it as JSON under SpaceStation, leaving the
    /// MapGen input in place; tiles are flattened in the order readFromFile expects.
    /// </summary>
    void writeToFile()
    {
        SaveFile saveFile = new SaveFile();

        saveFile.width = stationWidth;
        saveFile.height = stationHeight;
        saveFile.numberOfEdgeTiles = totalEdge;
        saveFile.maxCorridors = maxCorridors;

        // The state saved here includes every draw made during generation.
        saveFile.state = Random.state;

        // Flat arrays of width * height entries, 24 for a 4 by 6 station.
        saveFile.roomsTiles = new int[stationHeight * stationWidth];
        saveFile.connections = new int[stationHeight * stationWidth];
        saveFile.rotations = new int[stationHeight * stationWidth];
        saveFile.fogofwar = new int[stationHeight * stationWidth];

        int step = 0;
        for (int i = 0; i < stationWidth; i++)
        {
            for (int j = 0; j < stationHeight; j++)
            {
                saveFile.roomsTiles[step] = roomType[i, j];
                saveFile.connections[step] = connections[i, j];
                saveFile.rotations[step] = roomRotations[i, j];
                saveFile.fogofwar[step] = fogOfWar[i, j];
                step++;
            }
        }
        saveFile.freeCol.Clear();
        saveFile.freeRow.Clear();
        // freeRow/freeCol now hold only the tiles no placement removed.
        for (int i = 0; i < freeCol.Count; i++)
        {
            saveFile.freeCol.Add(freeCol[i]);
            saveFile.freeRow.Add(freeRow[i]);
        }

        PlayerPrefs.SetString("SpaceStation", JsonUtility.ToJson(saveFile));
    }
}
