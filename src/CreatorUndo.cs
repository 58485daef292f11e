/*
 * Keeps an undo/redo history of the station as JSON snapshots of the SpaceStation player-prefs
 * entry. undoAdd appends the current map, while undoState and redoState move stateIndex backwards
 * and forwards through the list. A move loads the chosen snapshot through the GenStation key and
 * the _Map Gen object's CreatorRoomEdit and CreatorMapRenderer. The undoCall flag links the two:
 * after a move, the next undoAdd records nothing, and the one after that drops the undone entries
 * before recording.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using static CreatorRoomEdit;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class CreatorUndo : MonoBehaviour
{
    /// <summary>
    /// Oldest snapshot first; stateIndex counts steps back from the newest, so the snapshot shown
    /// is undoList[Count - stateIndex - 1].
    /// </summary>
    List<string> undoList = new List<string>();
    [Serializable]
    public class SaveFile
    {
        public int width = new int();
        public int height = new int();
        public int numberOfEdgeTiles = new int();
        public int maxCorridors;
        public Random.State state;
        public int[] roomsTiles;
        public int[] connections;
        public int[] rotations;
        public int[] fogofwar;
        public List<int> freeRow = new List<int>();
        public List<int> freeCol = new List<int>();
    }
    SaveFile savefile = new SaveFile();
    int stateIndex = 0;
    bool undoCall;
    Transform ground;
    List<Transform> tree = new List<Transform>();

    public Slider width;
    public Slider height;



    public void undoAdd()
    {
        // Caps the history at 1875 entries by dropping the oldest before adding.
        if (undoList.Count >= (1875))
        {
            undoList.RemoveAt(0);
        }
        if (stateIndex == 0)
        {
            if (undoList.Count >= 1)
            {
                savefile = JsonUtility.FromJson<SaveFile>(PlayerPrefs.GetString("SpaceStation"));
                // The snapshot's random state is overwritten with the state after seeding 255, so
                // every snapshot carries the same state and two snapshots of one map are equal
                // strings; the duplicate check below depends on that. It also reseeds the global
                // generator.
                Random.State temp = Random.state;
                Random.InitState(255);
                temp = Random.state;
                savefile.state = temp;
                PlayerPrefs.SetString("SpaceStation", JsonUtility.ToJson(savefile));
                undoList.Add(PlayerPrefs.GetString("SpaceStation"));
                // Drops the new entry when it equals the previous one, so an unchanged map adds no
                // undo step.
                if (undoList[(undoList.Count - 1)] == undoList[(undoList.Count - 2)])
                {
                    undoList.RemoveAt(undoList.Count - 1);
                }
            }
            else
            {
                savefile = JsonUtility.FromJson<SaveFile>(PlayerPrefs.GetString("SpaceStation"));
                Random.State temp = Random.state;
                Random.InitState(255);
                temp = Random.state;
                savefile.state = temp;
                PlayerPrefs.SetString("SpaceStation", JsonUtility.ToJson(savefile));
                undoList.Add(PlayerPrefs.GetString("SpaceStation"));
            }
            

        }
        else
        {
            if (undoCall)
            {
                // Discards the stateIndex newest entries, the ones undone so far: with 5 entries
                // and stateIndex 2, three remain, the current map is appended and the index
                // returns to 0.
                for (int i = 0; i < stateIndex; i++)
                {
                    undoList.RemoveAt(undoList.Count - 1);
                }
                savefile = JsonUtility.FromJson<SaveFile>(PlayerPrefs.GetString("SpaceStation"));
                Random.State temp = Random.state;
                Random.InitState(255);
                temp = Random.state;
                savefile.state = temp;
                PlayerPrefs.SetString("SpaceStation", JsonUtility.ToJson(savefile));
                undoList.Add(PlayerPrefs.GetString("SpaceStation"));
                stateIndex = 0;
            }
            undoCall = true;
        }
        
    }

    public void undoState()
    {
        if (stateIndex < (undoList.Count - 1))
        {
            stateIndex++;
            undoCall = false;
            // With 5 entries, the first undo makes stateIndex 1 and reads entry 3.
            savefile = JsonUtility.FromJson<SaveFile>(undoList[(undoList.Count - stateIndex - 1)]);

            // If the snapshot's size differs from a slider, only that slider is set and nothing
            // loads on this call; width is checked before height, and the map reloads only once
            // both match.
            if (width.value != savefile.width)
            {
                width.value = savefile.width;
            }else
            if (height.value != savefile.height)
            {
                height.value = savefile.height;
            }
            else
            {
                PlayerPrefs.SetString("GenStation", (undoList[(undoList.Count - stateIndex - 1)]));
                GameObject.Find("_Map Gen").GetComponent<CreatorRoomEdit>().passthrough();
                GameObject.Find("_Map Gen").GetComponent<CreatorMapRenderer>().renderStation();
            }
        }
    }

    public void redoState()
    {
        if (stateIndex > 0)
        {
            stateIndex--;
            undoCall = false;
            savefile = JsonUtility.FromJson<SaveFile>(undoList[(undoList.Count - stateIndex - 1)]);
            if (width.value != savefile.width)
            {
                width.value = savefile.width;
            }
            else
            if (height.value != savefile.height)
            {
                height.value = savefile.height;
            }
            else
            {
                PlayerPrefs.SetString("GenStation", (undoList[(undoList.Count - stateIndex - 1)]));
                GameObject.Find("_Map Gen").GetComponent<CreatorRoomEdit>().passthrough();
                GameObject.Find("_Map Gen").GetComponent<CreatorMapRenderer>().renderStation();
            }
        }
    }

    public void foliage()
    {
        if (DateTime.Now.Month >= 9)
        {
            if (DateTime.Now.Month <= 12)
            {
                foreach (Transform branch in tree)
                {
                    branch.parent = ground;
                }
            }
        }
    }
}
