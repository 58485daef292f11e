/*
 * Handles menu buttons that quit the application or load the Creator, Menu and Building Test
 * scenes. Before loading the Creator, it reads the station stored in PlayerPrefs under
 * "SpaceStation" into 2D grids and writes the same data back under "EditStation", so the creator
 * starts from a copy while this class leaves the first entry unchanged.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;

public class Quit : MonoBehaviour
{
    /// <summary>
    /// Flat form of a station for JsonUtility. Each grid is one array of width times height entries
    /// stored column by column, and freeRow and freeCol are parallel lists.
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
    #region Private Property List
    /// <summary>
    /// Per-cell grids indexed [x, y], with x below stationWidth and y below stationHeight, filled
    /// by readFromFile.
    /// </summary>
    private int[,] roomType;
    private int[,] connections;
    private int[,] roomRotations;
    private int[,] fogOfWar;

    private int stationWidth;
    private int stationHeight;
    private int totalEdge;
    private int maxCorridors;

    private List<int> freeRow = new List<int>();
    private List<int> freeCol = new List<int>();

    /// <summary>
    /// Last loaded save; a fresh one has zero width and height, so reading with no stored station
    /// gives empty grids.
    /// </summary>
    private SaveFile savefile = new SaveFile();
    #endregion

    #region Quit Function

    #region Load Scene Functions
    public void QuitOut()
    {
        Application.Quit();
    }
    /// <summary>
    /// Reading must come before writing, because writeToFile builds the copy only from the fields
    /// that readFromFile filled; the scene loads last.
    /// </summary>
    public void LoadCreator()
    {
        readFromFile();
        writeToFile();
        SceneManager.LoadScene("Creator");
    }
    public void LoadMenu()
    {
        SceneManager.LoadScene("Menu");
    }
    public void LoadGenerator()
    {
        SceneManager.LoadScene("Building Test");
    }
    #endregion

    private void readFromFile()
    {
        // Without the key, the previous savefile is kept, which on first use is the empty one
        // above.
        if (PlayerPrefs.HasKey("SpaceStation"))
        {
            string file = PlayerPrefs.GetString("SpaceStation");
            savefile = JsonUtility.FromJson<SaveFile>(file);
        }
        roomType = new int[savefile.width, savefile.height];
        connections = new int[savefile.width, savefile.height];
        roomRotations = new int[savefile.width, savefile.height];
        fogOfWar = new int[savefile.width, savefile.height];

        stationWidth = savefile.width;
        stationHeight = savefile.height;
        maxCorridors = savefile.maxCorridors;
        totalEdge = savefile.numberOfEdgeTiles;
        // Cell (i, j) maps to index i * height + j; with a height of 4, cell (2, 1) is index 9.
        int index = 0;
        for (int i = 0; i < savefile.width; i++)
        {
            for (int j = 0; j < savefile.height; j++)
            {
                roomType[i, j] = savefile.roomsTiles[index];
                connections[i, j] = savefile.connections[index];
                roomRotations[i, j] = savefile.rotations[index];
                fogOfWar[i, j] = savefile.fogofwar[index];
                index++;
            }
        }
        freeCol.Clear();
        freeRow.Clear();
        // freeRow is read at the same index as freeCol, so the stored freeRow must be at least as
        // long as freeCol.
        for (int i = 0; i < savefile.freeCol.Count; i++)
        {
            freeCol.Add(savefile.freeCol[i]);
            freeRow.Add(savefile.freeRow[i]);
        }
    }
    private void writeToFile()
    {
        SaveFile save = new SaveFile();
        save.width = stationWidth;
        save.height = stationHeight;
        save.numberOfEdgeTiles = totalEdge;
        save.maxCorridors = maxCorridors;
        // Stores the generator state that was loaded, so the copy can pick up the same sequence.
        save.state = savefile.state;
        // Arrays are sized width times height and filled in the same column-by-column order that
        // readFromFile uses, so the two stay compatible.
        save.roomsTiles = new int[stationHeight * stationWidth];
        save.connections = new int[stationHeight * stationWidth];
        save.rotations = new int[stationHeight * stationWidth];
        save.fogofwar = new int[stationHeight * stationWidth];
        save.freeCol.Clear();
        save.freeRow.Clear();

        int index = 0;
        for (int i = 0; i < stationWidth; i++)
        {
            for (int j = 0; j < stationHeight; j++)
            {
                save.roomsTiles[index] = roomType[i, j];
                save.connections[index] = connections[i, j];
                save.rotations[index] = roomRotations[i, j];
                save.fogofwar[index] = fogOfWar[i, j];
                index++;
            }
        }
        save.freeCol.Clear();
        save.freeRow.Clear();
        for (int i = 0; i < freeCol.Count; i++)
        {
            save.freeCol.Add(freeCol[i]);
            save.freeRow.Add(freeRow[i]);
        }

        // Written under a separate key, so the entry under "SpaceStation" stays as it was read.
        PlayerPrefs.SetString("EditStation", JsonUtility.ToJson(save));
    }

    #endregion
}
