using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.IO;
using static CreatorRoomEdit;

public class CreatorRenderPNG : MonoBehaviour
{
    #region Variables

    //Unity Stuff
    public Camera PNGCamera;
    public Button savePNGButton;
    public TextMeshProUGUI savePNGText;
    public TMP_Dropdown sizes;
    public TMP_Dropdown tileSet;
    public TextMeshProUGUI pathText;
    public RenderTexture rt;
    public Texture2D t2d;

    //Array to manage everything about a station
    private int[,] roomType;
    private int[,] connections;
    private int[,] roomRotations;
    private int[,] floorTiles;
    enum room
    {
        None = 100, Edge, Unreserved, Landing, Debrief, Corridor, Cargo, Ops, Power, Life, Liv, Med, Mess, Bar, Servers, Shops, Lecture, Hydroponics, Barracks, Armory, Recroom, Engineering, Brig, Research, Empty
    }

    //connections
    enum connect
    {
        N, E, S, W, NE, SE, SW, NW, NS, EW, WNE, NES, ESW, SWN, NESW, Empty
    }

    //values for the roomRotations array
    enum rotations
    {
        None = 1, OneEighty, NinetyCW, NinetyCCW, FlipH, FlipV, FlipD, FlipOD
    }

    //shapes of the station
    enum shapes
    {
        walk, diamond, cross, bridgetCross, circle, L, spindle, pyramid
    }

    [System.Serializable]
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
        public List<int> freeRow = new List<int>();
        public List<int> freeCol = new List<int>();
    }

    private SaveFile savefile = new SaveFile();

    private int stationWidth;
    private int stationHeight;
    private int stationSeed;

    private Color[] renderArray;
    private float loadProgress;

    private Texture2D floorTex;
    private Texture2D wallTex;
    private Texture2D roomTex;
    private float scale = 1;
    private int resMultiplier = 1;

    private bool isRunning;

    #endregion

    // Start is called before the first frame update
    void Start()
    {
       
    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Starts the render. 
    /// </summary>
    public void startPNGRender()
    {
        readFromFile();
        if (!isRunning)
        {
            screenShotPNG();
        }
    }
    /// <summary>
    /// Screenshots the station map into a PNG file and Damps it to the users local device 
    /// </summary>
    void screenShotPNG()
    {
        isRunning = true;
        //Figure out the size of the files before we render
        if (sizes.value == 0)
        {
            resMultiplier = 1;
        }

        if (sizes.value == 1)
        {
            resMultiplier = 2;
        }
        if (sizes.value == 2)
        {
            resMultiplier = 3;
        }
        if (sizes.value == 3)
        {
            resMultiplier = 4;
        }



        // Each tile renders at 128 pixels per unit of multiplier, so a 10x8 station at the largest
        // size (multiplier 4) gives a 5120x4096 texture.
        rt = RenderTexture.GetTemporary(savefile.width * 128 * resMultiplier, savefile.height * 128 * resMultiplier, 32);
        t2d = new Texture2D(rt.width, rt.height);
        //Turn the camera components on
        PNGCamera.gameObject.SetActive(true);

        //Change the orthographic size to the full size of our station rather than our screen.
        PNGCamera.orthographicSize = savefile.height * 1.28f / 2f;

        PNGCamera.transparencySortMode = TransparencySortMode.Orthographic;
        PNGCamera.targetTexture = rt;
        PNGCamera.Render();
        // ReadPixels copies from the active render texture, so rt must be made active after
        // rendering and before the read.
        RenderTexture.active = rt;
        t2d.ReadPixels(new Rect(0, 0, rt.width, rt.height), 0, 0);
        t2d.Apply();

        //Figure out the random seed and put yon png into the space stations directory
        stationSeed = Random.Range(1, 8192);
        string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments);
        path = path + "/" + "Space Stations" + "/";
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        path = path + "Space Station " + stationSeed + " " + sizes.captionText.text + " " + tileSet.captionText.text + ".png";

        //Encode and write that file, close the camera again, and clean everything up for checking.
        byte[] bytes = t2d.EncodeToPNG();
        File.WriteAllBytes(path, bytes);
        PNGCamera.gameObject.SetActive(false);
        PNGCamera.targetTexture = null;
        
        // The readback texture is created per render, so it is destroyed here and the temporary
        // render texture is handed back to the pool.
        Destroy(t2d);
        RenderTexture.ReleaseTemporary(rt);

        // The flag is set and cleared in the same call, so it only blocks re-entry during this
        // method.
        isRunning = false;
    }
    /// <summary>
    /// Retrieve all needed infromation from the created save file to properly generate a station. 
    /// </summary>
    private void readFromFile()
    {
        string st;
        // The edited station takes precedence; the generated one is the fallback when no edit has
        // been stored yet.
        if (PlayerPrefs.HasKey("SpaceStation"))
        {
            st = PlayerPrefs.GetString("SpaceStation");
        }
        else
        {
            st = PlayerPrefs.GetString("GenStation");
        }
        
        savefile = JsonUtility.FromJson<SaveFile>(st);

        roomType = new int[savefile.width, savefile.height];
        connections = new int[savefile.width, savefile.height];
        roomRotations = new int[savefile.width, savefile.height];
        stationWidth = savefile.width;
        stationHeight = savefile.height;
        Random.state = savefile.state;
        // Reads the seed after restoring the saved random state; the render path picks its own
        // seed again before use.
        stationSeed = Random.seed;


        // The flat arrays are column-major: index = i * height + j, so tile (2,3) in a 5-tall
        // station is entry 13.
        int countIn = 0;
        for (int i = 0; i < savefile.width; i++)
        {
            for (int j = 0; j < savefile.height; j++)
            {
                roomType[i, j] = savefile.roomsTiles[countIn];
                connections[i, j] = savefile.connections[countIn];
                roomRotations[i, j] = savefile.rotations[countIn];
                countIn++;
            }
        }
    }
    /// <summary>
    /// Update the text boc to show the actual path that will be saved to
    /// </summary>
    public void showPathOnPointerEnter()
    {
        readFromFile();
        // The previewed seed is drawn separately from the one used when rendering, so the shown
        // name will differ from the saved one.
        stationSeed = Random.Range(1, 8192);
        string path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments) + "/" + "Space Stations" + "/" + "Space Station " + stationSeed + " " + sizes.captionText.text + " " + tileSet.captionText.text + ".png";
        pathText.text = path;
    }
    /// <summary>
    /// Disables the text display shortly after the mouse pointer is above the button
    /// </summary>
    public void showPathOnPointerExit()
    {
        StartCoroutine(disableText());
    }
    IEnumerator disableText()
    {
        // The path stays visible for three seconds after the pointer leaves before it is cleared.
        yield return new WaitForSeconds(3);
        pathText.text = string.Empty;
    }
}
