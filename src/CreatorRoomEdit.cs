/*
 * Copies the station stored under the GenStation player-prefs key into the SpaceStation key, which
 * the save, undo and PNG scripts read. passthrough first unpacks the JSON into per-tile grids and
 * free lists held in this component's fields, then repacks those fields into a fresh SaveFile, so
 * writeToFile only sees what readFromFile last loaded. Along the way the stored random state is
 * replaced by the current global one.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreatorRoomEdit : MonoBehaviour
{
    #region Variables
    private int[,] roomType;
    private int[,] connections;
    private int[,] roomRotations;
    private int[,] fogOfWar;
    //Number of tiles that will be defined as an "edge" tile;
    private int stationWidth;
    private int stationHeight;
    private int totalEdge;
    private int maxCorridors;
    /// <summary>
    /// freeRow and freeCol are parallel lists: entry k of each forms one row/column pair, so the
    /// two must stay the same length.
    /// </summary>
    private List<int> freeRow = new List<int>();
    private List<int> freeCol = new List<int>();
    private SaveFile savefile = new SaveFile();

    /// <summary>
    /// Field names double as the JSON keys and match the SaveFile classes in the sibling creator
    /// scripts, so renaming one stops that value from loading.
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
    
    #endregion

    #region Functions
    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Shove the Map into our Creator Script Automatically.
    /// </summary>
    public void passthrough()
    {
        readFromFile();
        writeToFile();
    }
   
    private void readFromFile()
    {
        // Without a GenStation key the previous savefile is reused; on a fresh component that is
        // an empty SaveFile with width and height 0, so the grids come out empty and the copy
        // loops do nothing.
        if (PlayerPrefs.HasKey("GenStation"))
        {
            string st = PlayerPrefs.GetString("GenStation");
            savefile = JsonUtility.FromJson<SaveFile>(st);
        }
        
        roomType = new int[savefile.width, savefile.height];
        connections = new int[savefile.width, savefile.height];
        roomRotations = new int[savefile.width, savefile.height];
        fogOfWar = new int[savefile.width, savefile.height];
        stationWidth = savefile.width;
        stationHeight = savefile.height;
        maxCorridors = savefile.maxCorridors;
        totalEdge = savefile.numberOfEdgeTiles;


        // The flat arrays are column-major: tile (i, j) sits at i * height + j, so on a 3-wide,
        // 2-high station tile (1, 0) is entry 2. writeToFile walks in the same order.
        int countIn = 0;
        for (int i = 0; i < savefile.width; i++)
        {
            for (int j = 0; j < savefile.height; j++)
            {
                roomType[i, j] = savefile.roomsTiles[countIn];
                connections[i, j] = savefile.connections[countIn];
                roomRotations[i, j] = savefile.rotations[countIn];
                fogOfWar[i, j] = savefile.fogofwar[countIn];
                countIn++;
            }
        }

        // Cleared first so repeated calls don't append onto the previous station's pairs; the loop
        // counts freeCol, so freeRow must be at least as long.
        freeCol.Clear();
        freeRow.Clear();

        for (int i = 0; i < savefile.freeCol.Count; i++)
        {
            freeCol.Add(savefile.freeCol[i]);
            freeRow.Add(savefile.freeRow[i]);
        }
          
    }
    private void writeToFile()
    {
        SaveFile finalSaveFile = new SaveFile();

        finalSaveFile.width = stationWidth;
        finalSaveFile.height = stationHeight;
        finalSaveFile.numberOfEdgeTiles = totalEdge;
        finalSaveFile.maxCorridors = maxCorridors;
        // Takes the current global random state, not the one read from GenStation.
        finalSaveFile.state = Random.state;
        finalSaveFile.roomsTiles = new int[stationHeight * stationWidth];
        finalSaveFile.connections = new int[stationHeight * stationWidth];
        finalSaveFile.rotations = new int[stationHeight * stationWidth];
        finalSaveFile.fogofwar = new int[stationHeight * stationWidth];
        finalSaveFile.freeCol.Clear();
        finalSaveFile.freeRow.Clear();


        int countIn = 0;
        for (int i = 0; i < stationWidth; i++)
        {
            for (int j = 0; j < stationHeight; j++)
            {
                finalSaveFile.roomsTiles[countIn] = roomType[i, j];
                finalSaveFile.connections[countIn] = connections[i, j];
                finalSaveFile.rotations[countIn] = roomRotations[i, j];
                finalSaveFile.fogofwar[countIn] = fogOfWar[i, j];
                countIn++;
            }
        }
        finalSaveFile.freeCol.Clear();
        finalSaveFile.freeRow.Clear();

        for (int i = 0; i < freeCol.Count; i++)
        {
            finalSaveFile.freeCol.Add(freeCol[i]);
            finalSaveFile.freeRow.Add(freeRow[i]);
        }

        PlayerPrefs.SetString("SpaceStation", JsonUtility.ToJson(finalSaveFile));
    }
    #endregion
}
