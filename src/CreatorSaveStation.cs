using Crosstales.FB;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static CreatorRoomEdit;
using System.Diagnostics;

public class CreatorSaveStation : MonoBehaviour
{
    #region Varibles

    public TMP_Dropdown sizes;
    public TMP_Dropdown tileSet;
    public Slider width;
    public Slider height;

    [System.Serializable]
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
    #endregion
    #region Functions
    /// <summary>
    /// Dump a generated station into a save file, in a station directory that we may need to create.
    /// </summary>
    /// <returns></returns>
    public IEnumerator saveStationFunction()
    {
        string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
        path = path + "/" + "Space Stations" + "/";
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        // Time of day is put in the default name so repeated saves in one session get different
        // names.
        string time = System.DateTime.Now.Hour + " " + System.DateTime.Now.Minute + " " + System.DateTime.Now.Second;
        path = FileBrowser.SaveFile("Save your station", path, "Space Station " + sizes.captionText.text + " " + tileSet.captionText.text + " " + time + ".sas", "sas");

        // An empty path means the dialog was cancelled.
        if (path != string.Empty)
        {
            // Nothing is written when no edited station exists yet.
            if (PlayerPrefs.HasKey("SpaceStation"))
            {
                StreamWriter writer = File.CreateText(path);
                writer.WriteLine(PlayerPrefs.GetString("SpaceStation"));
                writer.Close();
            }
        }
        yield return null;
    }
    /// <summary>
    /// Load a saved station from the creator directory in local user documents.
    /// </summary>
    /// <returns></returns>
    public IEnumerator loadStationFunction()
    {
        string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
        path = path + "/" + "Space Stations" + "/";
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        path = FileBrowser.OpenSingleFile("Open File", path, "sas");
        if (path != string.Empty)
        {
            //Passes the file to the proper names so that later calls to load different stations or files will execute as desired. 
            StreamReader reader = File.OpenText(path);
            // The save is written as a single JSON line, so one ReadLine holds the whole station.
            string json = reader.ReadLine();
            reader.Close();
            SaveFile savefile = JsonUtility.FromJson<SaveFile>(json);
            // Sliders are set before the station is rebuilt so the editor grid matches the loaded
            // size.
            width.value = savefile.width;
            height.value = savefile.height;
            // Stored as GenStation so passthrough copies it into SpaceStation before the map is
            // rendered.
            PlayerPrefs.SetString("GenStation", json);
            GameObject.Find("_Map Gen").GetComponent<CreatorRoomEdit>().passthrough();
            GameObject.Find("_Map Gen").GetComponent<CreatorMapRenderer>().renderStation();
            GameObject.Find("_Map Gen").GetComponent<CreatorMapRenderer>().manageCamera();
        }
        yield return null;
    }
    /// <summary>
    /// Opens the Local directory for saved stations. If the folder does not exist yet, the creator program will create it.
    /// </summary>
    public void openFolder()
    {
        string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
        path = path + "/" + "Space Stations" + "/";
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }
        // Opens the folder with the operating system's default handler.
        Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
    }
    /// <summary>
    /// Starts the save and load coroutines.
    /// </summary>
    public void saveStation()
    {
        StartCoroutine(saveStationFunction());
        
    }
    public void loadStation()
    {
        
        StartCoroutine(loadStationFunction());
    }
    #endregion
}
