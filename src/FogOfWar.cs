using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using TMPro;

public class FogOfWar : MonoBehaviour
{
    /// <summary>
    /// These values must match the room codes stored in the save.
    /// </summary>
    private enum room { None = 100, Edge = 101, Unreserved = 102, Landing = 103, Debrief = 104, Corridor = 105, 
    Cargo = 106, Ops = 107, Power = 108, Life = 109, Liv = 110, Med = 111, Mess = 112, 
    Bar = 113, Servers = 114, Shops = 115, Lecture = 116, Hydroponics = 117, 
    Barracks = 118, Armory = 119, Recroom = 120, Engineering = 121, Brig = 122, 
    Research = 123, Empty = 124}
    /// <summary>
    /// Direction codes used in the connections array. A vertical or horizontal walk moves on only
    /// while the tile includes the matching letter.
    /// </summary>
    private enum connect { N = 0, E = 1, S = 2, W = 3, NE = 4, SE = 5, SW = 6, NW = 7, NS = 8, EW = 9, WNE = 10, 
     NES = 11, ESW = 12, SWN = 13, NESW = 14, Empty = 15}
    private enum rotations { None = 1, OneEighty = 2, NinetyCW = 3, NinetyCCW = 4, FlipH = 5, FlipV = 6, FlipD = 7, FlipOD = 8}
    private enum shapes { walk = 0, diamond = 1, cross = 2, bridgetCross = 3, circle = 4, L = 5, spindle = 6, pyramid = 7 }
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
    int[,] roomType, connections, roomRotations, fogOfWar;
    int stationWidth, stationHeight, totalEdge, maxCorridors, fowDClicks;
    bool clearList;
    SaveFile savefile;
    List<int> freeRow = new List<int>();
    List<int> freeCol = new List<int>();
    List<int> clickListX = new List<int>();
    List<int> clickListY = new List<int>();
    Vector2 clickLocation = Vector2.zero;
    int xLocation, yLocation, i, j;
    [SerializeField] public Slider fowDistance;
    [SerializeField] public TMP_Text fowNumber;
    [SerializeField] public TMP_Dropdown controlType, fow;
    // Start is called before the first frame update
    void Start()
    {
        clickListX.Clear();
        clickListY.Clear();
        fowDistance.minValue = 0;
        fowNumber.text = fowDistance.value.ToString();
        fowDistance.onValueChanged.AddListener(delegate {getFowCoords();}); 
    }

    // Update is called once per frame
    void Update()
    {
        fowNumber.text = fowDistance.value.ToString();
        if (Input.GetMouseButtonDown(0) && fow.value != 0)
        {
            if (controlType.captionText.text == "Basic" || controlType.captionText.text == "Einfach")
            {
                
                // The lowest part of the screen is kept for UI: the bottom 27 of 540 reference
                // pixels for basic control and 200 for the other levels. Clicks there do not
                // reveal any tiles.
                if (Input.mousePosition.y > Screen.height*(27f/540f))
                {   
                    getFowCoords(); 
                }
            }
            else
            {
                if (Input.mousePosition.y > Screen.height*(200f/540f))
                    getFowCoords();
            }
        }
    }
    /**
     * Summation of all fog of war methods. Loads the saved station, toggles the clicked tile, reveals the tiles reachable
     * from it in a straight line, saves the station and pushes it to get rendered by the map render.
     */
    public void getFowCoords()
    {
        //Loads the current station from the save.
        readFromFile();
        
        //Limits the reveal distance to the size of the station.
        if(stationHeight >= stationWidth)
        {
            // Two is taken off the larger side for the edge tiles, so the reveal distance cannot
            // go past the inner part of the station.
            fowDistance.maxValue = stationHeight-2;
        }
        else
        {
            fowDistance.maxValue = stationWidth-2;
        }
        //Clears the list of clicked tiles if no room tile is currently revealed.
        clearList = true;
        for(i = 0; i < stationWidth; i++)
        {
            for(j = 0; j < stationHeight; j++)
            {
                // Fog values are 0 for clear, 1 for hidden, and 2 for tiles that were hidden and
                // then revealed by a walk.
                if(roomType[i,j] != (int)room.None && fogOfWar[i,j] == 0)
                {
                    clearList = false;
                    break;
                }
                else
                {
                    clearList = true;
                }
            }
            if(clearList == false)
            {
               break;
            }
        }
        if(clearList)
        {
            clickListX.Clear();
            clickListY.Clear();
        }
        // The fog is built again from the room layout each time, and the clicked tiles are
        // replayed on top of it, so the fog state depends only on clickList and not on the saved
        // fog.
        fillFogOfWar();

        clickLocation = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        //Converts the click position into the tile the user clicked on.
        //Even width always sets 0,0 to the center of the map.
        if (stationWidth % 2 == 0)
        {
            // The tiles are 1.28 world units wide. For example, with width 10, x = 0 maps to tile
            // 5, which puts the world origin on a tile boundary.
            xLocation = Mathf.FloorToInt(clickLocation.x / 1.28f + stationWidth / 2);
        }
        else
        {
            // For odd widths the extra 0.5 puts the origin in the middle of the centre tile. For
            // example, with width 11, x = 0 maps to 0 + 5 + 0.5, which is tile 5.
            xLocation = Mathf.FloorToInt(clickLocation.x / 1.28f + (stationWidth / 2)+0.5f);
        }
        if (stationHeight % 2 == 0)
        {
            yLocation = Mathf.FloorToInt(clickLocation.y / 1.28f + stationHeight / 2);
        }
        else
        {
            yLocation = Mathf.FloorToInt(clickLocation.y / 1.28f + (stationHeight / 2)+0.5f);
        }
        // Clicks outside the station's grid are ignored.
        if (xLocation < stationWidth && xLocation >= 0 && yLocation < stationHeight && yLocation >= 0)
        {
            if (roomType[xLocation, yLocation] != (int)room.None)
            {
                clickListX.Add(xLocation);
                clickListY.Add(yLocation);
            }
        }
        // Each recorded click toggles its tile again: a hidden or revealed tile becomes clear, and
        // a clear tile becomes hidden. Clicking the same tile twice therefore cancels out.
        for (i = 0; i < clickListX.Count; i++)
        {
            if (fogOfWar[clickListX[i], clickListY[i]] == 1 || fogOfWar[clickListX[i], clickListY[i]] == 2)
            {
                fogOfWar[clickListX[i], clickListY[i]] = 0;
            }
            else if (fogOfWar[clickListX[i], clickListY[i]] == 0)
            {
                fogOfWar[clickListX[i], clickListY[i]] = 1;
            }
        }
        //Checks to ensure the user has clicked on the station
        if (clickListX.Count > 0)
        {
            //Ensures the cell the user clicked on is open so it can make the changes
            if (fogOfWar[clickListX[clickListX.Count - 1], clickListY[clickListY.Count - 1]] == 0)
            {
                //Reveals tiles in a straight line from the clicked tile, up to the chosen distance or
                //until a tile without a matching exit is reached.
                int distance = (int)fowDistance.value;

                //Limits the reach to the station bounds
                if (clickListY[clickListY.Count - 1] + distance > stationHeight - 1)
                {
                    // The end is clamped to the last row, as the loop writes to j+1.
                    distance = stationHeight - 1;
                }
                else
                {
                    distance = clickListY[clickListY.Count - 1] + distance;
                }
                for (j = clickListY[clickListY.Count - 1]; j < distance; j++)
                {
                    //Checks to make sure each cell has an exit that allows it to pass through other cells
                    if (connections[clickListX[clickListX.Count - 1], j] == (int)connect.N
                        || connections[clickListX[clickListX.Count - 1], j] == (int)connect.NE
                        || connections[clickListX[clickListX.Count - 1], j] == (int)connect.NES
                        || connections[clickListX[clickListX.Count - 1], j] == (int)connect.NESW
                        || connections[clickListX[clickListX.Count - 1], j] == (int)connect.NS
                        || connections[clickListX[clickListX.Count - 1], j] == (int)connect.NW
                        || connections[clickListX[clickListX.Count - 1], j] == (int)connect.SWN
                        || connections[clickListX[clickListX.Count - 1], j] == (int)connect.WNE)
                    {
                        if (fogOfWar[clickListX[clickListX.Count - 1], j+1] == 1)
                        {
                            // A tile that was hidden becomes 2 so the renderer can tell it apart
                            // from one that was clear from the start.
                            fogOfWar[clickListX[clickListX.Count - 1], j+1] = 2;
                        }
                        else
                        {
                            fogOfWar[clickListX[clickListX.Count - 1], j+1] = 0;
                        }
                    }
                    else
                    {
                        break;
                    }
                }

                distance = (int)fowDistance.value;
                //Limits the reach to the station bounds
                if (clickListY[clickListY.Count - 1] - distance < 0)
                {
                    distance = 0;
                }
                else
                {
                    distance = clickListY[clickListY.Count - 1] - distance;
                }
                // The loop stops before the lower bound, so the tile at index distance is revealed
                // by the last j-1 step and not checked again.
                for (j = clickListY[clickListY.Count - 1]; j > distance; j--)
                {
                    //Checks to make sure each cell has an exit that allows it to pass through other cells
                    if (connections[clickListX[clickListX.Count - 1], j] == (int)connect.ESW
                        || connections[clickListX[clickListX.Count - 1], j] == (int)connect.NES
                        || connections[clickListX[clickListX.Count - 1], j] == (int)connect.NESW
                        || connections[clickListX[clickListX.Count - 1], j] == (int)connect.NS
                        || connections[clickListX[clickListX.Count - 1], j] == (int)connect.S
                        || connections[clickListX[clickListX.Count - 1], j] == (int)connect.SE
                        || connections[clickListX[clickListX.Count - 1], j] == (int)connect.SW
                        || connections[clickListX[clickListX.Count - 1], j] == (int)connect.SWN)
                    {
                        if (fogOfWar[clickListX[clickListX.Count - 1], j - 1] == 1)
                        {
                            fogOfWar[clickListX[clickListX.Count - 1], j - 1] = 2;
                        }
                        else
                        {
                            fogOfWar[clickListX[clickListX.Count - 1], j - 1] = 0;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                distance = (int)fowDistance.value;
                //Limits the reach to the station bounds
                if (clickListX[clickListX.Count - 1] + distance > stationWidth - 1)
                {
                    distance = stationWidth - 1;
                }
                else
                {
                    distance = clickListX[clickListX.Count - 1] + distance;
                }
                for (j = clickListX[clickListX.Count - 1]; j < distance; j++)
                {
                    //Checks to make sure each cell has an exit that allows it to pass through other cells
                    if (connections[j, clickListY[clickListY.Count - 1]] == (int)connect.E
                        || connections[j, clickListY[clickListY.Count - 1]] == (int)connect.ESW
                        || connections[j, clickListY[clickListY.Count - 1]] == (int)connect.EW
                        || connections[j, clickListY[clickListY.Count - 1]] == (int)connect.NE
                        || connections[j, clickListY[clickListY.Count - 1]] == (int)connect.NES
                        || connections[j, clickListY[clickListY.Count - 1]] == (int)connect.NESW
                        || connections[j, clickListY[clickListY.Count - 1]] == (int)connect.SE
                        || connections[j, clickListY[clickListY.Count - 1]] == (int)connect.WNE)
                    {
                        if (fogOfWar[j + 1, clickListY[clickListY.Count - 1]] == 1)
                        {
                            fogOfWar[j + 1, clickListY[clickListY.Count - 1]] = 2;
                        }
                        else
                        {
                            fogOfWar[j + 1, clickListY[clickListY.Count - 1]] = 0;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
                distance = (int)fowDistance.value;
                //Limits the reach to the station bounds
                if (clickListX[clickListX.Count - 1] - distance < 0)
                {
                    distance = 0;
                }
                else
                {
                    distance = clickListX[clickListX.Count - 1] - distance;
                }
                for (j = clickListX[clickListX.Count - 1]; j > distance; j--)
                {
                    //Checks to make sure each cell has an exit that allows it to pass through other cells
                    if (connections[j, clickListY[clickListY.Count - 1]] == (int)connect.ESW
                        || connections[j, clickListY[clickListY.Count - 1]] == (int)connect.EW
                        || connections[j, clickListY[clickListY.Count - 1]] == (int)connect.NESW
                        || connections[j, clickListY[clickListY.Count - 1]] == (int)connect.NW
                        || connections[j, clickListY[clickListY.Count - 1]] == (int)connect.SW
                        || connections[j, clickListY[clickListY.Count - 1]] == (int)connect.SWN
                        || connections[j, clickListY[clickListY.Count - 1]] == (int)connect.W
                        || connections[j, clickListY[clickListY.Count - 1]] == (int)connect.WNE)
                    {
                        if (fogOfWar[j - 1, clickListY[clickListY.Count - 1]] == 1)
                        {
                            fogOfWar[j - 1, clickListY[clickListY.Count - 1]] = 2;
                        }
                        else
                        {
                            fogOfWar[j - 1, clickListY[clickListY.Count - 1]] = 0;
                        }
                    }
                    else
                    {
                        break;
                    }
                }
            }
        }
        // The changed fog is saved before rendering because the renderer is given no data
        // directly; this writes the station other readers of the saved key will load.
        writeToFile();
        GameObject.Find("_Map Gen").GetComponent<MapRender>().renderStation();
    }

    /**
     * Resets the fogOfWar 2D array: every tile that holds a room starts hidden, every other tile is clear.
     */
    void fillFogOfWar()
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
    
    /**
     * Reading and updating values within the player preferences with the save file. Reading deserializes the save from json into the arrays, while
     * writing updates the save with the current arrays and then writes it back to the player preferences.
     */
   void writeToFile()
   {
        // Cells are flattened column by column, with the x index outside and the y index inside.
        // readFromFile must use the same order.
        SaveFile save = new SaveFile();
        save.width = stationWidth;
        save.height = stationHeight;
        save.numberOfEdgeTiles = totalEdge;
        save.maxCorridors = maxCorridors;
        // Saving the random state lets a later load continue the same random sequence.
        save.state = Random.state;
        save.roomsTiles = new int[stationHeight * stationWidth];
        save.connections = new int[stationHeight * stationWidth];
        save.rotations = new int[stationHeight * stationWidth];
        save.fogofwar = new int[stationHeight * stationWidth];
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
        for (int i = 0; i < freeCol.Count; i++)
        {
            save.freeCol.Add(freeCol[i]);
            save.freeRow.Add(freeRow[i]);
        }
        // Each save replaces the previous station in full; only one station is kept, under the
        // "SpaceStation" key.
        PlayerPrefs.DeleteKey("SpaceStation");
        PlayerPrefs.SetString("SpaceStation", JsonUtility.ToJson(save));
   }
   void readFromFile()
   {
        // With no saved key, the last loaded savefile is used again. If nothing was ever loaded it
        // is null and the next line throws.
        if (PlayerPrefs.HasKey("SpaceStation"))
        {
            string saveData = PlayerPrefs.GetString("SpaceStation");
            savefile = JsonUtility.FromJson<SaveFile>(saveData);
        }

        roomType = new int[savefile.width,savefile.height];
        connections = new int[savefile.width,savefile.height];
        roomRotations = new int[savefile.width,savefile.height];
        fogOfWar = new int[savefile.width,savefile.height];
        
        stationWidth = savefile.width;
        stationHeight = savefile.height;
        totalEdge = savefile.numberOfEdgeTiles;
        maxCorridors = savefile.maxCorridors;

        int counter = 0;
        for (int i = 0; i < savefile.width; i++)
        {
            for (int j = 0; j < savefile.height; j++)
            {
                roomType[i, j] = savefile.roomsTiles[counter];
                connections[i, j] = savefile.connections[counter];
                roomRotations[i, j] = savefile.rotations[counter];
                fogOfWar[i,j] = savefile.fogofwar[counter];
                counter++;
            }
        }
        freeCol.Clear();
        freeRow.Clear();
        // freeRow is indexed with freeCol's count, so the two lists are expected to be the same
        // length.
        for (int i = 0; i < savefile.freeCol.Count; i++)
        {
            freeCol.Add(savefile.freeCol[i]);
            freeRow.Add(savefile.freeRow[i]);
        }
   } 
}
