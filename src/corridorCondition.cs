/*
 * Decides whether the button on this object is clickable by checking the stored station grid.
 * readFromFile loads the SpaceStation save into width-by-height arrays, then queryEnable scans
 * every tile that holds a room, meaning neither Unreserved nor None, and checks its neighbours
 * along both axes. The button is disabled as soon as one room has no room beside it, or when no
 * tile holds a room at all; otherwise it is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class corridorCondition : MonoBehaviour
{
    /// <summary>
    /// Same JSON layout as ValueBalancer's save plus fogofwar; the four arrays are each read as
    /// width * height entries.
    /// </summary>
    public class SaveFile
    {
        public int width;
        public int height;
        public int numberOfEdgeTiles;
        public int maxCorridors;
        public Random.State state;
        public int[] roomsTiles;
        public List<int> freeRow = new List<int>();
        public List<int> freeCol = new List<int>();
        public int[] connections;
        public int[] rotations;
        public int[] fogofwar;
    }

    /// <summary>
    /// Starts with width and height 0, and stays that way when the SpaceStation key is absent and
    /// nothing was loaded before.
    /// </summary>
    private SaveFile savefile = new SaveFile();
    /// <summary>
    /// Grids are indexed [x, y], with x below width and y below height.
    /// </summary>
    private int[,] roomType;
    private int[,] connections;
    private int[,] roomRotations;
    private int[,] fogOfWar;

    public void queryEnable()
    {
        // isPossible starts true, so a grid whose rooms all touch another room leaves the button
        // enabled; the four flags are set afresh for each room tile by the branches below, so
        // nothing carries over between tiles.
        bool isPossible = true;
        bool checkPosX = true;
        bool checkNegX = true;
        bool checkPosY = true;
        bool checkNegY = true;

        readFromFile();

        for (int i = 0; i < savefile.width; i++)
        {
            for (int j = 0; j < savefile.height; j++)
            {
                if (roomType[i, j] != (int)room.Unreserved && roomType[i, j] != (int)room.None)    //check if tile is free
                {
                    //check posX
                    if (i == 0)
                    {
                        // First column: there is no left neighbour, so only the right one can
                        // count.
                        if ((roomType[i + 1, j] == (int)room.Unreserved || roomType[i + 1, j] == (int)room.None))
                        {
                            checkPosX = false;
                        }
                        else
                        {
                            checkPosX = true;
                        }
                        checkNegX = false;
                    }
                    else if (i == savefile.width - 1)
                    {
                        // Last column: only the left neighbour can count.
                        checkPosX = false;
                        if (roomType[i - 1, j] == (int)room.Unreserved || roomType[i - 1, j] == (int)room.None)
                        {
                            checkNegX = false;

                        }
                        else
                        {
                            checkNegX = true;
                        }

                    }
                    else if (i > 0 && i < savefile.width - 1)
                    {
                        // Inner column: both sides are checked.
                        if ((roomType[i + 1, j] == (int)room.Unreserved || roomType[i + 1, j] == (int)room.None))
                        {
                            checkPosX = false;
                        }
                        else
                        {
                            checkPosX = true;
                        }
                        if (roomType[i - 1, j] == (int)room.Unreserved || roomType[i - 1, j] == (int)room.None)
                        {
                            checkNegX = false;
                        }
                        else
                        {
                            checkNegX = true;
                        }

                    }
                    // The same three cases are applied along the y axis.
                    if (j == 0)
                    {
                        if ((roomType[i, j + 1] == (int)room.Unreserved || roomType[i, j + 1] == (int)room.None))
                        {
                            checkPosY = false;
                        }
                        else
                        {
                            checkPosY = true;
                        }
                        checkNegY = false;
                    }
                    else if (j == savefile.height - 1)
                    {
                        checkPosY = false;
                        if (roomType[i, j - 1] == (int)room.Unreserved || roomType[i, j - 1] == (int)room.None)
                        {
                            checkNegY = false;
                        }
                        else
                        {
                            checkNegY = true;
                        }
                    }
                    else if (j > 0 && j < savefile.height - 1)
                    {
                        if ((roomType[i, j + 1] == (int)room.Unreserved || roomType[i, j + 1] == (int)room.None))
                        {
                            checkPosY = false;
                        }
                        else
                        {
                            checkPosY = true;
                        }
                        if (roomType[i, j - 1] == (int)room.Unreserved || roomType[i, j - 1] == (int)room.None)
                        {
                            checkNegY = false;
                        }
                        else
                        {
                            checkNegY = true;
                        }
                    }
                    // A room with all four flags false is isolated; one such room is enough to
                    // disable the button, so both loops stop.
                    if (!checkPosX && !checkNegX && !checkPosY && !checkNegY)
                    {
                        isPossible = false;
                        break;
                    }
                    if (checkPosX || checkNegX || checkPosY || checkNegY)
                    {
                        isPossible = true;
                    }
                }
            }
            if (!isPossible) break;
        }

        // If every tile is Unreserved or None there is no room at all. With a 0 by 0 grid the
        // count is 0 and 0 >= 0 holds, so the button is disabled too.
        int count = 0;
        for (int i = 0; i < savefile.width; i++)
        {
            for (int j = 0; j < savefile.height; j++)
            {
                if (roomType[i, j] == (int)room.Unreserved || roomType[i, j] == (int)room.None)
                {
                    count++;
                }
            }
        }
        if (count >= (savefile.height * savefile.width))
        {
            isPossible = false;
        }
        if (!isPossible)
        {
            gameObject.GetComponent<Button>().interactable = false;
        }
        else
        {
            gameObject.GetComponent<Button>().interactable = true;
        }
    }

    /// <summary>
    /// Without the SpaceStation key, the previously loaded save is reused. Flat arrays are read
    /// x-major, so entry i * height + j lands in [i, j]; for width 3 and height 2, tile [1, 1]
    /// comes from entry 3.
    /// </summary>
    private void readFromFile()
    {
        string fromJsonFile;
        if (PlayerPrefs.HasKey("SpaceStation"))
        {
            fromJsonFile = PlayerPrefs.GetString("SpaceStation");
            savefile = JsonUtility.FromJson<SaveFile>(fromJsonFile);
        }

        roomType = new int[savefile.width, savefile.height];
        connections = new int[savefile.width, savefile.height];
        roomRotations = new int[savefile.width, savefile.height];
        fogOfWar = new int[savefile.width, savefile.height];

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
    }

    /// <summary>
    /// Codes start at 100 and rise by one in this order, so Edge is 101 and Unreserved 102; the
    /// ints in roomsTiles are compared against them, so the order and start value must match the
    /// stored codes.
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
}
