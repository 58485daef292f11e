/*
 * Draws a saved station, read as JSON from the "SpaceStation" PlayerPrefs key, as a tiled map.
 * renderStation drives each refresh in three steps. readFromFile unpacks the flat save arrays into
 * per-cell grids. meshRend builds seven quad meshes (plan, grid, fog, floor, walls, rooms, labels)
 * and optional coordinate text from those grids and the dropdowns. addAudio retunes the background
 * loop to the grid size. From the tenth refresh on, renderStation also reseeds Unity's random
 * generator, writes that state back and calls an undo hook. Start runs one refresh unless an edit
 * key holds text, then manageCamera fits the camera, and all steps share the savefile field.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreatorMapRenderer : MonoBehaviour
{
    /// <summary>
    /// manageCamera sets this camera's orthographic size, but it takes the movement component from
    /// Camera.main and moves Camera.main.
    /// </summary>
    public Camera mainCam;
    
    /// <summary>
    /// meshRend reads these dropdown indices on every render. tileSet picks one of five atlas
    /// families (0 to 4). gridSet 0 hides the grid and 1 to 4 pick its tile. fow 0 hides fog.
    /// coordsDropdown 0 hides coordinates and 1 to 4 pick axis mirroring. coordPos 0 or 1 picks the
    /// text depth.
    /// </summary>
    public TMPro.TMP_Dropdown tileSet;
    public TMPro.TMP_Dropdown gridSet;
    public TMPro.TMP_Dropdown fow;
    public TMPro.TMP_Dropdown coordsDropdown;
    public TMPro.TMP_Dropdown coordPos;
    /// <summary>
    /// When this toggle is off, meshRend uses the German labels atlas and, with tile set 2, the
    /// German rooms atlas; floors and walls are the same in both languages.
    /// </summary>
    public UnityEngine.UI.Toggle isEnglish;

    /// <summary>
    /// addAudio loops background on the audio2 source, and clickSound plays click on the audio1
    /// source.
    /// </summary>
    public AudioClip background;
    public AudioClip click;
    /// <summary>
    /// This object must carry an AudioSource. Awake reads it into audio2 and sets its volume at
    /// once, so a missing component fails there with a NullReferenceException.
    /// </summary>
    public GameObject audioObject;

    public UnityEngine.UI.RawImage left;
    public UnityEngine.UI.RawImage right;

    /// <summary>
    /// These grids are indexed [col, row] and readFromFile rebuilds them on every render. meshRend
    /// compares roomType against the room enum (100 to 124), connections against connect (0 to 16)
    /// and roomRotations against rotations (1 to 8). It treats a fogOfWar value of 0 as no fog and
    /// 1 or 2 as the two fog tile rows.
    /// </summary>
    private int[,] roomType;
    private int[,] connections;
    private int[,] roomRotations;
    private int[,] floorTiles;
    private int[,] fogOfWar;
    
    [Header("Renderer Objects")]
    public GameObject planRenderer;
    public GameObject floorRenderer;
    public GameObject wallsRenderer;
    public GameObject roomsRenderer;
    public GameObject gridRenderer;
    public GameObject fowRenderer;
    public GameObject coords;
    public GameObject labels;

    [Header("Tile Sets")]
    public Material floorAtlas;
    public Material GSFloorAtlas;
    public Material LetFloorAtlas;
    public Material DarkFloorAtlas;
    public Material LightFloorAtlas;
    public Material labelsAtlas;
    public Material labelsAtlasGerman;

    public Material wallsAtlas;
    public Material GSWallsAtlas;
    public Material LetWallsAtlas;
    public Material DarkWallsAtlas;
    public Material LightWallsAtlas;

    public Material roomsAtlas;
    public Material GSRoomsAtlas;
    public Material LetRoomsAtlas;
    public Material LetRoomsAtlasGerman;
    public Material DarkRoomsAtlas;
    public Material LightRoomsAtlas;
    
    /// <summary>
    /// fow value 1 selects fowLight; 2, 0 and any other value select fowDark, although with 0 no
    /// fog quads are built at all.
    /// </summary>
    public Material fowDark;
    public Material fowLight;

    /// <summary>
    /// This counter counts renderStation calls over the component's lifetime. Nothing resets it, so
    /// once it reaches 10 the save-and-undo block in renderStation runs on every later call too.
    /// </summary>
    private int renderCount = 0;

    /// <summary>
    /// scale multiplies the noise sample coordinates in meshRend. At 1, the samples for an 8-wide
    /// grid are 0, 0.125, ... 0.875, so they always stay below 1.
    /// </summary>
    private float scale = 1f;

    /// <summary>
    /// Every coordinate text object created in meshRend gets this font.
    /// </summary>
    public TMPro.TMP_FontAsset orbitusR;

    /// <summary>
    /// This is the JSON shape stored under the "SpaceStation" key, and JsonUtility fills only its
    /// public serialisable fields. readFromFile reads the four int arrays column by column, so the
    /// value for cell (col, row) sits at index col * height + row. Each array must therefore hold
    /// at least width * height entries. Here only width, height, the arrays and state are used, and
    /// renderStation overwrites state.
    /// </summary>
    [System.Serializable]
    public class SaveFile
    {
        public int width;
        public int height;
        public int numberOfEdgeTiles;
        public int maxCorridors;
        public UnityEngine.Random.State state;
        public List<int> freeRow = new List<int>();
        public List<int> freeCol = new List<int>();
        public int[] roomsTiles;
        public int[] connections;
        public int[] rotations;
        public int[] fogofwar;
    }
    /// <summary>
    /// savefile starts as an empty SaveFile whose width and height are 0 and whose arrays are null.
    /// readFromFile replaces it when the key exists, and renderStation replaces it again from its
    /// tenth call on. meshRend, addAudio and manageCamera all take the grid size from whatever
    /// savefile holds at that moment.
    /// </summary>
    SaveFile savefile = new SaveFile();
    /// <summary>
    /// This is the Z position of the coordinate text. Only coordPos 0 (-6) or 1 (-4.5) changes it;
    /// for any other value the previous value stays, and it starts at 0.
    /// </summary>
    private float coordDepth;
    private GameObject parentGameObject;
    private AudioSource audio1;
    private AudioSource audio2;

    /// <summary>
    /// Both audio sources start muted before Start runs. Only clickSound raises audio1's volume
    /// later, and nothing in this class changes audio2's volume after this.
    /// </summary>
    private void Awake()
    {
        audio1 = GetComponent<AudioSource>();
        audio2 = audioObject.GetComponent<AudioSource>();
        audio1.volume = 0f;
        audio2.volume = 0f;
    }

    void Start()
    {
        // A non-empty "EditStation" value makes Start return before anything is rendered or the
        // camera is set. A missing key, or a key holding an empty string, falls through to the
        // normal first render.
        if (PlayerPrefs.HasKey("EditStation"))
        {
            if(PlayerPrefs.GetString("EditStation") != string.Empty)
            {
                return;
            }
        }
        // GameObject.Find only finds an active object named "_Map Gen". If none exists, or it
        // lacks CreatorRoomEdit, this line throws and the render below never runs. passthrough is
        // called before the first read of the save.
        GameObject.Find("_Map Gen").GetComponent<CreatorRoomEdit>().passthrough();
        renderStation();
        // manageCamera must come after renderStation, because it sizes the camera from the width
        // and height that readFromFile just loaded into savefile.
        manageCamera();
    }

    void Update()
    {
        
    }

    void addAudio()
    {
        // The clip is only assigned when none is set, so a clip already on the source is kept
        // across renders.
        if (audio2.clip == null)
        {
            audio2.clip = background;
        }
        // Pitch falls linearly as the cell count grows. The subtraction is done in ints and then
        // divided by 620 as a float. A 5 by 5 station gives 600 / 620 * 1.5 ≈ 1.452, a 10 by 10
        // one gives 525 / 620 * 1.5 ≈ 1.270, and 25 by 25 gives exactly 0. More than 625 cells
        // gives a negative value.
        float pitch = ((625 - (savefile.width * savefile.height)) / 620f) * 1.5f;
        audio2.pitch = pitch;

        // Play is only called while the source is idle, so a re-render changes the pitch of the
        // running loop without restarting it.
        if (!audio2.isPlaying)
        {
            audio2.loop = true;
            audio2.Play();
        }
    }
    
    public void clickSound()
    {
        // Any click within the first second after the scene loads is silent, because the source
        // volume is 0. After that the source volume is 0.15. PlayOneShot multiplies its own 0.15
        // scale with the source volume, so an audible click plays at 0.15 × 0.15 = 0.0225.
        if(Time.timeSinceLevelLoad < 1)
        {
            audio1.volume = 0;
        } else {
            audio1.volume = 0.15f;
        }
        audio1.PlayOneShot(click, 0.15f);
    }

    private void readFromFile()
    {
        // Without the "SpaceStation" key, the current savefile is kept. A render with no save then
        // reuses the last loaded data, or the empty default, whose width and height of 0 give
        // empty grids and skip the copy loop.
        if (PlayerPrefs.HasKey("SpaceStation"))
        {
            string readFile = PlayerPrefs.GetString("SpaceStation");
            savefile = JsonUtility.FromJson<SaveFile>(readFile);
        }

        // The grids are rebuilt on each call, so a change of width or height between saves is
        // picked up and the old arrays are dropped.
        roomType = new int[savefile.width, savefile.height];
        connections = new int[savefile.width, savefile.height];
        roomRotations = new int[savefile.width, savefile.height];
        fogOfWar = new int[savefile.width, savefile.height];

        int tilesCount = 0;
        // The copy runs column by column: col is the outer loop and row the inner, so tilesCount
        // equals col * height + row. In a 3 by 2 grid, (col 1, row 0) reads index 2 and (col 2,
        // row 1) reads index 5. A save array shorter than width * height throws
        // IndexOutOfRangeException partway through, leaving the grids half filled; a null array
        // throws as soon as a cell is read.
        for (int col = 0; col < savefile.width; col++)
        {
            for (int row = 0; row < savefile.height; row++)
            {
                roomType[col, row] = savefile.roomsTiles[tilesCount];
                connections[col, row] = savefile.connections[tilesCount];
                roomRotations[col, row] = savefile.rotations[tilesCount];
                fogOfWar[col, row] = savefile.fogofwar[tilesCount];
                tilesCount++;
            }
        }
    }

    public void renderStation()
    {
        // The order matters. meshRend indexes the grids and reads savefile's size, so readFromFile
        // must fill both first. addAudio then takes its pitch from that same size.
        readFromFile();
        meshRend();
        addAudio();

        // renderCount only rises here, so the block below runs on the tenth call and on every call
        // after it.
        renderCount++;
        if (renderCount >= 10)
        {
            // The stored JSON is parsed again instead of reusing the object just loaded. What gets
            // written back below is therefore the stored save with only its state field changed.
            savefile = JsonUtility.FromJson<SaveFile>(PlayerPrefs.GetString("SpaceStation"));
            
            var state = UnityEngine.Random.state;
            // InitState(255) reseeds Unity's global generator, so every later UnityEngine.Random
            // call in the game follows this seed's sequence, not only this save. The state read
            // right after seeding is the one stored.
            UnityEngine.Random.InitState(255);
            state = UnityEngine.Random.state;

            savefile.state = state;
            PlayerPrefs.SetString("SpaceStation", JsonUtility.ToJson(savefile));

            // undoAdd is called only after the updated JSON has been written to PlayerPrefs.
            GameObject.Find("_Map Gen").GetComponent<CreatorUndo>().undoAdd();
            return;
        }
    }

    /// <summary>
    /// placeQuad writes one 1.28 by 1.28 square centred on quadCentre into four consecutive vertex
    /// slots starting at vertCount: 0 top-left, 1 top-right, 2 bottom-left, 3 bottom-right. Its
    /// triangles, (0,1,2) and (3,2,1), run clockwise when seen from a camera at negative z looking
    /// along +z, which Unity treats as front-facing. The caller must add 4 and 6 to its counters
    /// after each call, or the next quad overwrites this one.
    /// </summary>
    private void placeQuad(Vector3 quadCentre, ref Vector3[] vertices, ref int[] indices, int row, int col, int vertCount, int indexCount)
    {
        // A half-width of 0.64 makes neighbouring quads, whose centres are 1.28 apart, meet edge
        // to edge. For example, a centre at (-2.56, -1.28, 0) gives corners from x -3.2 to -1.92
        // and y -1.92 to -0.64.
        vertices[vertCount + 0] = new Vector3(quadCentre.x - 0.64f, quadCentre.y + 0.64f, quadCentre.z);
        vertices[vertCount + 1] = new Vector3(quadCentre.x + 0.64f, quadCentre.y + 0.64f, quadCentre.z);
        vertices[vertCount + 2] = new Vector3(quadCentre.x - 0.64f, quadCentre.y - 0.64f, quadCentre.z);
        vertices[vertCount + 3] = new Vector3(quadCentre.x + 0.64f, quadCentre.y - 0.64f, quadCentre.z);
             
        // Indices are absolute vertex numbers, so vertCount is added to each. With vertCount 8 the
        // quad's triangles are (8,9,10) and (11,10,9).
        indices [indexCount + 0] = vertCount + 0;
        indices [indexCount + 1] = vertCount + 1;
        indices [indexCount + 2] = vertCount + 2;
        indices [indexCount + 3] = vertCount + 3;
        indices [indexCount + 4] = vertCount + 2;
        indices [indexCount + 5] = vertCount + 1;
    }

    /// <summary>
    /// meshRend rebuilds every layer from scratch on each call. It walks the cells row by row from
    /// the bottom and adds at most one quad per cell to each of seven layer buffers, plus at most
    /// one coordinate text object per cell. It uploads all the buffers at the end. Each layer keeps
    /// its own vertex and index counters, so layers that skip a cell stay packed.
    /// </summary>
    private void meshRend()
    {
        Vector3 quadCentre = Vector3.zero;
        // Starting at the bottom-left cell centres the whole grid on the origin. For width 5 and
        // height 3, x = -(4 × 1.28) / 2 = -2.56 and y = -(2 × 1.28) / 2 = -1.28. Cell centres then
        // run from -2.56 to 2.56 in x and from -1.28 to 1.28 in y.
        quadCentre = new Vector3(quadCentre.x - (savefile.width - 1)*1.28f/2, quadCentre.y - (savefile.height - 1)*1.28f/2, quadCentre.z);
        
        // Destroy is deferred to the end of the frame, so this loop still visits every child. The
        // old coordinate objects disappear then, while the new ones below are already parented to
        // the same transform.
        foreach(Transform child in coords.transform)
        {
            Destroy(child.gameObject);
        }

        // Each layer buffer has room for one quad per cell. That is the most any layer adds,
        // because each layer's tests compare a single value per cell, so at most one of them
        // fires. Slots left over stay zeroed, so the trailing indices are all 0 and form zero-area
        // triangles on vertex 0 that draw nothing. A 5 by 3 grid allocates 60 vertices and 90
        // indices per layer.
        int numberOfQuads = savefile.width * savefile.height;

        var PlanMesh = new Mesh();
        var Plan_VertList = new Vector3[numberOfQuads * 4];
        var Plan_UVList = new Vector2[numberOfQuads * 4];
        var Plan_TriList = new int[numberOfQuads * 6];
        
        MeshFilter PlanfilterComp = planRenderer.GetComponent<MeshFilter>(); 
        // Each layer's previous mesh is destroyed as its new one is assigned, so re-rendering does
        // not pile up meshes. The new mesh is assigned before it is filled. The .mesh reads near
        // the end of this method therefore return these same Mesh objects, and the UVs land on the
        // meshes built here.
        Destroy(PlanfilterComp.mesh);
        PlanfilterComp.mesh = PlanMesh;
        PlanMesh.Clear();

        // Every cell gets a plan quad, so planVertCount always ends at 4 × width × height. The
        // other layers end lower whenever cells are skipped.
        int planVertCount = 0;
        int planIndexCount = 0;
        
        var Floor_VertList = new Vector3[numberOfQuads * 4];
        var Floor_UVList = new Vector2[numberOfQuads * 4];
        var Floor_TriList = new int[numberOfQuads * 6];
        
        MeshFilter FloorfilterComp = floorRenderer.GetComponent<MeshFilter>();
        var FloorMesh = new Mesh();
        Destroy(FloorfilterComp.mesh);
        FloorfilterComp.mesh = FloorMesh;
        FloorMesh.Clear();
        
        int floorVertCount = 0;
        int floorIndexCount = 0;

        var Wall_VertList = new Vector3[numberOfQuads * 4];
        var Wall_UVList = new Vector2[numberOfQuads * 4];
        var Wall_TriList = new int[numberOfQuads * 6];
        
        MeshFilter WallfilterComp = wallsRenderer.GetComponent<MeshFilter>();
        var WallMesh = new Mesh();
        Destroy(WallfilterComp.mesh);
        WallfilterComp.mesh = WallMesh;
        WallMesh.Clear();
        
        int wallVertCount = 0;
        int wallIndexCount = 0;

        var Room_VertList = new Vector3[numberOfQuads * 4];
        var Room_UVList = new Vector2[numberOfQuads * 4];
        var Room_TriList = new int[numberOfQuads * 6];
        
        MeshFilter RoomfilterComp = roomsRenderer.GetComponent<MeshFilter>();
        var RoomMesh = new Mesh();
        Destroy(RoomfilterComp.mesh);
        RoomfilterComp.mesh = RoomMesh;
        RoomMesh.Clear();

        int roomVertCount = 0;
        int roomIndexCount = 0;

        var Grid_VertList = new Vector3[numberOfQuads * 4];
        var Grid_UVList = new Vector2[numberOfQuads * 4];
        var Grid_TriList = new int[numberOfQuads * 6];
        
        MeshFilter GridfilterComp = gridRenderer.GetComponent<MeshFilter>();
        var GridMesh = new Mesh();
        Destroy(GridfilterComp.mesh);
        GridfilterComp.mesh = GridMesh;
        GridMesh.Clear();
        
        int gridVertCount = 0;
        int gridIndexCount = 0;

        var FogofWar_VertList = new Vector3[numberOfQuads * 4];
        var FogofWar_UVList = new Vector2[numberOfQuads * 4];
        var FogofWar_TriList = new int[numberOfQuads * 6];
        
        MeshFilter FogofWarfilterComp = fowRenderer.GetComponent<MeshFilter>();
        var FogofWarMesh = new Mesh();
        Destroy(FogofWarfilterComp.mesh);
        FogofWarfilterComp.mesh = FogofWarMesh;
        FogofWarMesh.Clear();
        
        int FoWVertCount = 0;
        int FoWIndexCount = 0;
        
        // Label quads sit exactly on the room quads and use the same atlas cell. They always get
        // unrotated UVs and the labels material, so the label overlay keeps its orientation when
        // the room art beneath is rotated or mirrored.
        var Label_VertList = new Vector3[numberOfQuads * 4];
        var Label_UVList = new Vector2[numberOfQuads * 4];
        var Label_TriList = new int[numberOfQuads * 6];
        
        MeshFilter LabelfilterComp = labels.GetComponent<MeshFilter>();
        var LabelMesh = new Mesh();
        Destroy(LabelfilterComp.mesh);
        LabelfilterComp.mesh = LabelMesh;
        LabelMesh.Clear();

        int labelVertCount = 0;
        int labelIndexCount = 0;

        // These atlas coordinates are scratch values shared by every layer in the loop. Each UV
        // write reads whatever pair was assigned last, so a branch must set both values before
        // writing its four UVs.
        int tileSetCol = 0;
        int tileSetRow = 0;

        // These defaults are also what any tileSet value outside 0 to 4 ends up with. The branch
        // for 0 assigns the same three materials again.
        floorRenderer.GetComponent<Renderer>().material = floorAtlas;
        wallsRenderer.GetComponent<Renderer>().material = wallsAtlas;
        roomsRenderer.GetComponent<Renderer>().material = roomsAtlas;

        if (tileSet.value == 0)
        {
            floorRenderer.GetComponent<Renderer>().material = floorAtlas;
            wallsRenderer.GetComponent<Renderer>().material = wallsAtlas;
            roomsRenderer.GetComponent<Renderer>().material = roomsAtlas;
        }
        else if (tileSet.value == 1)
        {
            floorRenderer.GetComponent<Renderer>().material = GSFloorAtlas;
            wallsRenderer.GetComponent<Renderer>().material = GSWallsAtlas;
            roomsRenderer.GetComponent<Renderer>().material = GSRoomsAtlas;
        }
        else if (tileSet.value == 2)
        {
            // Tile set 2 swaps only the rooms atlas by language. Later in the loop, the rotation
            // switch is skipped for this set, so its room tiles are always drawn unrotated.
            if (isEnglish.isOn)
            {
                floorRenderer.GetComponent<Renderer>().material = LetFloorAtlas;
                wallsRenderer.GetComponent<Renderer>().material = LetWallsAtlas;
                roomsRenderer.GetComponent<Renderer>().material = LetRoomsAtlas;
            }
            else
            {
                floorRenderer.GetComponent<Renderer>().material = LetFloorAtlas;
                wallsRenderer.GetComponent<Renderer>().material = LetWallsAtlas;
                roomsRenderer.GetComponent<Renderer>().material = LetRoomsAtlasGerman;
            }
        }
        else if (tileSet.value == 3)
        {
            floorRenderer.GetComponent<Renderer>().material = DarkFloorAtlas;
            wallsRenderer.GetComponent<Renderer>().material = DarkWallsAtlas;
            roomsRenderer.GetComponent<Renderer>().material = DarkRoomsAtlas;
        }
        else if (tileSet.value == 4)
        {
            floorRenderer.GetComponent<Renderer>().material = LightFloorAtlas;
            wallsRenderer.GetComponent<Renderer>().material = LightWallsAtlas;
            roomsRenderer.GetComponent<Renderer>().material = LightRoomsAtlas;
        }


        // The labels material depends only on the language toggle, whatever tileSet is.
        if (isEnglish.isOn)
        {
            labels.GetComponent<Renderer>().material = labelsAtlas;
        }
        else
        {
            labels.GetComponent<Renderer>().material = labelsAtlasGerman;
        }

        // This only chooses the material. Whether fog quads are built at all is decided per cell
        // in the loop, where a fow value of 0 skips every one of them.
        if(fow.value == 1)
        {
            fowRenderer.GetComponent<Renderer>().material = fowLight;
        } else if (fow.value == 2)
        {
            fowRenderer.GetComponent<Renderer>().material = fowDark;
        } else {
            fowRenderer.GetComponent<Renderer>().material = fowDark;
        }

        // The depth is chosen once before the loop and read for every new coordinate object
        // created in it.
        if(coordPos.value == 1)
        {
            coordDepth = -4.5f;
        } else if (coordPos.value == 0)
        {
            coordDepth = -6f;
        }

        // Row is the outer loop and col the inner, which matches how quadCentre moves: x steps
        // right once per column, and after each row x goes back by the full row width while y
        // rises by 1.28. Row 0 is therefore the lowest row and col 0 the leftmost column.
        for (int row = 0; row < savefile.height; row++)
        {
            for (int col = 0; col < savefile.width; col++)
            {
                // The noise samples depend only on the cell position and the grid size. The same
                // station therefore gets the same floor and fog variation on every render. With
                // width 8, col 3 samples at x = 3 / 8 × 1 = 0.375.
                float sampleX = ((float)col / (float)(savefile.width)) * scale;
                float sampleZ = ((float)row / (float)(savefile.height)) * scale;

                placeQuad(quadCentre, ref Plan_VertList, ref Plan_TriList, col, row, 
                    planVertCount, planIndexCount);

                    // Every cell, empty ones included, gets a plan quad with atlas cell (3,1),
                    // whose UVs cover u 0.375 to 0.5 and v 0.125 to 0.25.
                    tileSetCol = 3;
                    tileSetRow = 1;

                    // These UVs map the quad's top-left, top-right, bottom-left and bottom-right
                    // vertices to the same corners of atlas cell (col, row). u runs from col / 8
                    // to col / 8 + 0.125 and v from row / 8 to row / 8 + 0.125, so the tile
                    // appears upright. The same four-line pattern repeats for every layer below.
                    Plan_UVList[planVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                    Plan_UVList[planVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                    Plan_UVList[planVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                    Plan_UVList[planVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                    planVertCount += 4;
                    planIndexCount += 6;

                // Grid quads go only on cells whose room value is not None, and only when gridSet
                // is not 0. gridSet 1 to 4 select atlas columns 0 to 3 in the bottom row.
                if(roomType[col,row] != (int)room.None && gridSet.value != 0)
                {
                    placeQuad(quadCentre, ref Grid_VertList, ref Grid_TriList, col, row, 
                        gridVertCount, gridIndexCount);

                    if (gridSet.value == 1)
                    {
                        tileSetCol = 0;
                        tileSetRow = 0;
                    } else if (gridSet.value == 2)
                    {
                        tileSetCol = 1;
                        tileSetRow = 0;
                    } else if (gridSet.value == 3)
                    {
                        tileSetCol = 2;
                        tileSetRow = 0;
                    } else if (gridSet.value == 4)
                    {
                        tileSetCol = 3;
                        tileSetRow = 0;
                    }
                    
                    Grid_UVList[gridVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                    Grid_UVList[gridVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                    Grid_UVList[gridVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                    Grid_UVList[gridVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                    gridVertCount += 4;
                    gridIndexCount += 6;
                }

                if(fogOfWar[col,row] != 0 && fow.value != 0)
                {
                    // Noise from about 0 to 1, times 8, rounds to 0 to 8. The % 8 folds 8 back to
                    // 0, and Abs keeps the column non-negative. Noise 0.3 gives 2.4, which rounds
                    // to 2; noise 0.97 gives 7.76, which rounds to 8 and then becomes 0.
                    var xRandom1 = Mathf.Abs(Mathf.RoundToInt(Mathf.PerlinNoise(sampleX, sampleZ) * 8f) % 8);
                    
                    //We have two fog of war sets currently. Depending on the colour,
                    // we have different tile locations.

                    if(fogOfWar[col,row] == 1)
                    {
                        tileSetCol = xRandom1;
                        tileSetRow = 0;
                    } else if (fogOfWar[col, row] == 2)
                    {
                        tileSetCol = xRandom1;
                        tileSetRow = 1;
                    }

                    // Fog quads are placed independently of the room value, so a None cell with a
                    // non-zero fog value still gets fog over its plan quad.
                    placeQuad(quadCentre, ref FogofWar_VertList, ref FogofWar_TriList, col, row, 
                        FoWVertCount, FoWIndexCount);
                    
                    FogofWar_UVList[FoWVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                    FogofWar_UVList[FoWVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                    FogofWar_UVList[FoWVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                    FogofWar_UVList[FoWVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                    FoWVertCount += 4;
                    FoWIndexCount += 6;
                }

                // A text object is created for every non-None cell on each render, since the old
                // ones were queued for destruction at the top of this method. The object's name
                // always holds the raw col, row pair, even when the shown text is mirrored.
                if(roomType[col, row] != (int)room.None && coordsDropdown.value != 0) 
                {
                    GameObject nameObject = new GameObject();
                    nameObject.name = col.ToString() + ", " + row.ToString();
                    // "Room Details" must be defined in the project's tag list, or assigning it
                    // throws.
                    nameObject.tag = "Room Details";
                    // The text appears only through cameras whose culling mask includes layer 11.
                    nameObject.layer = 11;
                    TMPro.TMP_Text text = nameObject.AddComponent<TMPro.TextMeshPro>();

                    // After parenting, the position is set in world space, so the text lands on
                    // the cell centre at z = coordDepth wherever the coords object sits.
                    text.transform.SetParent(coords.transform);
                    text.transform.position = new Vector3(quadCentre.x, quadCentre.y, coordDepth);
                    text.rectTransform.sizeDelta = new Vector2(1, 1);
                    text.font = orbitusR;
                    text.fontSize = 3;
                    text.outlineWidth = 0.66f;
                    text.outlineColor = Color.black;

                    // Option 2 mirrors the column, 3 the row and 4 both. With width 5 and height
                    // 3, cell (1, 0) reads "1, 0", "3, 0", "1, 2" and "3, 2" for options 1 to 4.
                    if (coordsDropdown.value == 1)
                    {
                        text.text = col.ToString() + ", " + row.ToString();
                    }
                    else if (coordsDropdown.value == 2)
                    {
                        text.text = (savefile.width - 1 - col).ToString() + ", " + row.ToString();
                    }
                    else if (coordsDropdown.value == 3)
                    {
                        text.text = col.ToString() + ", " + (savefile.height - 1 - row).ToString();
                    }
                    else if (coordsDropdown.value == 4)
                    {
                        text.text = (savefile.width - 1 - col).ToString() + ", " + (savefile.height - 1 - row).ToString();
                    }

                }

                // Every non-None, non-Corridor cell gets a floor tile from the top atlas row (row
                // 7, v 0.875 to 1), with a column chosen by noise. This includes Landing, Edge,
                // Unreserved and Empty. The noise inputs match the fog calculation above, so a
                // cell with both gets the same column in each atlas.
                if (roomType[col, row] != (int)room.None && roomType[col,row] != (int)room.Corridor)
                {
                    var xRandom = Mathf.Abs(Mathf.RoundToInt(Mathf.PerlinNoise(sampleX, sampleZ) * 8f) % 8);

                    placeQuad(quadCentre, ref Floor_VertList, ref Floor_TriList, col, row, 
                        floorVertCount, floorIndexCount);

                    tileSetCol = xRandom;
                    tileSetRow = 7;

                    Floor_UVList[floorVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                    Floor_UVList[floorVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                    Floor_UVList[floorVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                    Floor_UVList[floorVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                    floorVertCount += 4;
                    floorIndexCount += 6;
                }
                else if (roomType[col, row] == (int)room.Corridor)
                {
                    // Corridor floors are chosen by the cell's connection value, and only one of
                    // the tests below can match. Connection values Empty (15) and None (16) match
                    // none of them, so such a corridor cell gets no floor quad.
                    if (connections[col, row] == (int)connect.NESW)
                    {
                        placeQuad(quadCentre, ref Floor_VertList, ref Floor_TriList, col, row, 
                        floorVertCount, floorIndexCount);
                        
                        // A NESW corridor uses floor cell (1,5), covering u 0.125 to 0.25 and v
                        // 0.625 to 0.75.
                        tileSetCol = 1;
                        tileSetRow = 5;
                        Floor_UVList[floorVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Floor_UVList[floorVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        floorVertCount += 4;
                        floorIndexCount += 6;
                    }

                    if (connections[col, row] == (int)connect.N)
                    {
                        placeQuad(quadCentre, ref Floor_VertList, ref Floor_TriList, col, row, 
                        floorVertCount, floorIndexCount);

                        // The N, NS and S floor tiles stack in column 0 at rows 1, 2 and 3. E, EW
                        // and W sit side by side in row 6 at columns 3, 4 and 5.
                        tileSetCol = 0;
                        tileSetRow = 1;
                        Floor_UVList[floorVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Floor_UVList[floorVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        floorVertCount += 4;
                        floorIndexCount += 6;
                    }

                    if (connections[col, row] == (int)connect.E)
                    {
                        placeQuad(quadCentre, ref Floor_VertList, ref Floor_TriList, col, row, 
                        floorVertCount, floorIndexCount);

                        tileSetCol = 3;
                        tileSetRow = 6;
                        Floor_UVList[floorVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Floor_UVList[floorVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        floorVertCount += 4;
                        floorIndexCount += 6;
                    }

                    if (connections[col, row] == (int)connect.S)
                    {
                        placeQuad(quadCentre, ref Floor_VertList, ref Floor_TriList, col, row, 
                        floorVertCount, floorIndexCount);

                        tileSetCol = 0;
                        tileSetRow = 3;
                        Floor_UVList[floorVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Floor_UVList[floorVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        floorVertCount += 4;
                        floorIndexCount += 6;
                    }

                    if (connections[col, row] == (int)connect.W)
                    {
                        placeQuad(quadCentre, ref Floor_VertList, ref Floor_TriList, col, row, 
                        floorVertCount, floorIndexCount);

                        tileSetCol = 5;
                        tileSetRow = 6;
                        Floor_UVList[floorVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Floor_UVList[floorVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        floorVertCount += 4;
                        floorIndexCount += 6;
                    }

                    if (connections[col, row] == (int)connect.NS)
                    {
                        placeQuad(quadCentre, ref Floor_VertList, ref Floor_TriList, col, row, 
                        floorVertCount, floorIndexCount);

                        tileSetCol = 0;
                        tileSetRow = 2;
                        Floor_UVList[floorVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Floor_UVList[floorVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        floorVertCount += 4;
                        floorIndexCount += 6;
                    }

                    if (connections[col, row] == (int)connect.EW)
                    {
                        placeQuad(quadCentre, ref Floor_VertList, ref Floor_TriList, col, row, 
                        floorVertCount, floorIndexCount);

                        tileSetCol = 4;
                        tileSetRow = 6;
                        Floor_UVList[floorVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Floor_UVList[floorVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        floorVertCount += 4;
                        floorIndexCount += 6;
                    }

                    if (connections[col, row] == (int)connect.NE)
                    {
                        placeQuad(quadCentre, ref Floor_VertList, ref Floor_TriList, col, row, 
                        floorVertCount, floorIndexCount);

                        // The NE, WNE, NW, NES, NESW, SWN, SE, ESW and SW floor tiles form a 3 by
                        // 3 block in columns 0 to 2, rows 4 to 6. NESW (1,5) is in the middle, NE
                        // and NW are the row 4 corners, and SE and SW are the row 6 corners.
                        tileSetCol = 0;
                        tileSetRow = 4;
                        Floor_UVList[floorVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Floor_UVList[floorVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        floorVertCount += 4;
                        floorIndexCount += 6;
                    }

                    if (connections[col, row] == (int)connect.NW)
                    {
                        placeQuad(quadCentre, ref Floor_VertList, ref Floor_TriList, col, row, 
                        floorVertCount, floorIndexCount);

                        tileSetCol = 2;
                        tileSetRow = 4;
                        Floor_UVList[floorVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Floor_UVList[floorVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        floorVertCount += 4;
                        floorIndexCount += 6;
                    }

                    if (connections[col, row] == (int)connect.SE)
                    {
                        placeQuad(quadCentre, ref Floor_VertList, ref Floor_TriList, col, row, 
                        floorVertCount, floorIndexCount);

                        tileSetCol = 0;
                        tileSetRow = 6;
                        Floor_UVList[floorVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Floor_UVList[floorVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        floorVertCount += 4;
                        floorIndexCount += 6;
                    }

                    if (connections[col, row] == (int)connect.SW)
                    {
                        placeQuad(quadCentre, ref Floor_VertList, ref Floor_TriList, col, row, 
                        floorVertCount, floorIndexCount);

                        tileSetCol = 2;
                        tileSetRow = 6;
                        Floor_UVList[floorVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Floor_UVList[floorVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        floorVertCount += 4;
                        floorIndexCount += 6;
                    }

                    if (connections[col, row] == (int)connect.WNE)
                    {
                        placeQuad(quadCentre, ref Floor_VertList, ref Floor_TriList, col, row, 
                        floorVertCount, floorIndexCount);

                        tileSetCol = 1;
                        tileSetRow = 4;
                        Floor_UVList[floorVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Floor_UVList[floorVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        floorVertCount += 4;
                        floorIndexCount += 6;
                    }

                    if (connections[col, row] == (int)connect.NES)
                    {
                        placeQuad(quadCentre, ref Floor_VertList, ref Floor_TriList, col, row, 
                        floorVertCount, floorIndexCount);

                        tileSetCol = 0;
                        tileSetRow = 5;
                        Floor_UVList[floorVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Floor_UVList[floorVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        floorVertCount += 4;
                        floorIndexCount += 6;
                    }

                    if (connections[col, row] == (int)connect.ESW)
                    {
                        placeQuad(quadCentre, ref Floor_VertList, ref Floor_TriList, col, row, 
                        floorVertCount, floorIndexCount);

                        tileSetCol = 1;
                        tileSetRow = 6;
                        Floor_UVList[floorVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Floor_UVList[floorVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        floorVertCount += 4;
                        floorIndexCount += 6;
                    }

                    if (connections[col, row] == (int)connect.SWN)
                    {
                        placeQuad(quadCentre, ref Floor_VertList, ref Floor_TriList, col, row, 
                        floorVertCount, floorIndexCount);

                        tileSetCol = 2;
                        tileSetRow = 5;
                        Floor_UVList[floorVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Floor_UVList[floorVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Floor_UVList[floorVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        floorVertCount += 4;
                        floorIndexCount += 6;
                    }
                }

                if (roomType[col, row] != (int)room.None)
                {
                    if (roomType[col, row] == (int)room.Corridor)
                    {
                        // Each corridor wall tile sits exactly one atlas row above the matching
                        // corridor floor tile: N (0,1) becomes (0,2), E (3,6) becomes (3,7), NESW
                        // (1,5) becomes (1,6). The walls atlas is therefore laid out like the
                        // floor atlas shifted up a row. As with floors, connection values Empty
                        // and None get no corridor wall.
                        if (connections[col, row] == (int)connect.NESW)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 1;
                            tileSetRow = 6;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        // The N corridor wall uses (0,2), covering u 0 to 0.125 and v 0.25 to
                        // 0.375. This is the same cell the NS corridor floor uses, but here it is
                        // read from the walls atlas.
                        if (connections[col, row] == (int)connect.N)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 0;
                            tileSetRow = 2;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.E)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 3;
                            tileSetRow = 7;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.S)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 0;
                            tileSetRow = 4;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.W)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 5;
                            tileSetRow = 7;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.NS)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 0;
                            tileSetRow = 3;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.EW)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 4;
                            tileSetRow = 7;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        // The corridor wall corners and junctions fill a 3 by 3 block in columns 0
                        // to 2, rows 5 to 7, with NESW at (1,6) in its centre.
                        if (connections[col, row] == (int)connect.NE)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 0;
                            tileSetRow = 5;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.NW)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 2;
                            tileSetRow = 5;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.SE)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 0;
                            tileSetRow = 7;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.SW)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 2;
                            tileSetRow = 7;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.WNE)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 1;
                            tileSetRow = 5;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.NES)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 0;
                            tileSetRow = 6;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.ESW)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 1;
                            tileSetRow = 7;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.SWN)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 2;
                            tileSetRow = 6;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }
                    }
                    else if (roomType[col, row] != (int)room.Landing)
                    {
                        // Every remaining non-None cell reaches this chain, except Landing, which
                        // gets no wall quad. Connection None (16) gets a tile of its own at the
                        // end of the chain. Only connection Empty (15) leaves such a cell without
                        // a wall.
                        if (connections[col, row] == (int)connect.NESW)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            // NE, WNE, NW, NES, NESW, SWN, SE, ESW and SW fill a 3 by 3 block in
                            // columns 5 to 7, rows 0 to 2, with NESW at (6,1) in its centre. N, NS
                            // and S stack in column 7 at rows 3, 4 and 5, and E, EW and W run
                            // along row 0 at columns 2, 3 and 4.
                            tileSetCol = 6;
                            tileSetRow = 1;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.NS)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            // The NS room wall uses (7,4), covering u 0.875 to 1 and v 0.5 to
                            // 0.625.
                            tileSetCol = 7;
                            tileSetRow = 4;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.EW)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 3;
                            tileSetRow = 0;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.NE)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 5;
                            tileSetRow = 0;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.NW)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 7;
                            tileSetRow = 0;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.SE)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 5;
                            tileSetRow = 2;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.SW)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 7;
                            tileSetRow = 2;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.WNE)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 6;
                            tileSetRow = 0;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.NES)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 5;
                            tileSetRow = 1;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.ESW)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 6;
                            tileSetRow = 2;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.SWN)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 7;
                            tileSetRow = 1;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.N)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 7;
                            tileSetRow = 3;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.E)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 2;
                            tileSetRow = 0;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.S)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 7;
                            tileSetRow = 5;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        if (connections[col, row] == (int)connect.W)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 4;
                            tileSetRow = 0;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }

                        // A room cell with no connections still gets a wall tile at (1,0). The
                        // corridor chain above has no test for this value.
                        if (connections[col, row] == (int)connect.None)
                        {
                            placeQuad(quadCentre, ref Wall_VertList, ref Wall_TriList, col, row, 
                            wallVertCount, wallIndexCount);

                            tileSetCol = 1;
                            tileSetRow = 0;
                            Wall_UVList[wallVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                            Wall_UVList[wallVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                            Wall_UVList[wallVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                            wallVertCount += 4;
                            wallIndexCount += 6;
                        }
                    }
                }

                if(roomType[col,row] != (int)room.None){
                    // Each sideN is the vertex slot that receives UV corner N. The corners are, in
                    // order, the tile's top-left, top-right, bottom-left and bottom-right,
                    // matching placeQuad's vertex order. The identity 0,1,2,3 draws the tile as
                    // stored. A rotation value not listed below, or any rotation while tileSet is
                    // 2, keeps the identity.
                    int side0 = 0;
                    int side1 = 1;
                    int side2 = 2;
                    int side3 = 3;

                    if (roomRotations[col, row] == (int)rotations.None)
                    {
                        side0 = 0;
                        side1 = 1;
                        side2 = 2;
                        side3 = 3;
                    }
                    else if (roomRotations[col, row] == (int)rotations.Ninety && tileSet.value != 2)
                    {
                        // The tile's top-left goes to vertex 1 (top-right) and its top-right to
                        // vertex 3 (bottom-right), so the tile's top edge runs down the quad's
                        // right side: a quarter turn clockwise.
                        side0 = 1;
                        side1 = 3;
                        side2 = 0;
                        side3 = 2;

                    }
                    else if (roomRotations[col, row] == (int)rotations.OneEighty && tileSet.value != 2)
                    {
                        // Every corner goes to the diagonally opposite vertex, which is a half
                        // turn.
                        side0 = 3;
                        side1 = 2;
                        side2 = 1;
                        side3 = 0;
                    }
                    else if (roomRotations[col, row] == (int)rotations.TwoSeventy && tileSet.value != 2)
                    {
                        // The tile's top-left lands on the bottom-left vertex and its top-right on
                        // the top-left vertex, so the top edge runs up the left side: a quarter
                        // turn anticlockwise.
                        side0 = 2;
                        side1 = 0;
                        side2 = 3;
                        side3 = 1;
                    }
                    else if (roomRotations[col, row] == (int)rotations.FlipH && tileSet.value != 2)
                    {
                        // The tile's top and bottom rows swap while left and right stay in place,
                        // so the tile is mirrored top to bottom.
                        side0 = 2;
                        side1 = 3;
                        side2 = 0;
                        side3 = 1;
                    }
                    else if (roomRotations[col, row] == (int)rotations.FlipHrot90 && tileSet.value != 2)
                    {
                        // Top-left and bottom-right stay, while top-right and bottom-left swap: a
                        // mirror across the diagonal from top-left to bottom-right.
                        side0 = 0;
                        side1 = 2;
                        side2 = 1;
                        side3 = 3;
                    }
                    else if (roomRotations[col, row] == (int)rotations.FlipHrot180 && tileSet.value != 2)
                    {
                        // The tile's left and right columns swap while top and bottom stay, so the
                        // tile is mirrored left to right.
                        side0 = 1;
                        side1 = 0;
                        side2 = 3;
                        side3 = 2;
                    }
                    else if (roomRotations[col, row] == (int)rotations.FlipHrot270 && tileSet.value != 2)
                    {
                        // Top-right and bottom-left stay, while top-left and bottom-right swap: a
                        // mirror across the diagonal from top-right to bottom-left.
                        side0 = 3;
                        side1 = 1;
                        side2 = 2;
                        side3 = 0;
                    }

                    
                     // Each room type below draws one room quad with the side-mapped UVs and one
                     // label quad with the same atlas cell and fixed UVs. Rooms use columns 0 to 3
                     // and rows 0 to 4 of their atlas. Corridor, Edge, Unreserved and Empty match
                     // no branch and get neither quad. A Landing cell shows only floor, room art
                     // and label, since the wall chain skips it.
                     if (roomType[col, row] == (int)room.Landing)
                    {
                        placeQuad(quadCentre, ref Room_VertList, ref Room_TriList, col, row, 
                            roomVertCount, roomIndexCount);

                        tileSetCol = 0;
                        tileSetRow = 0;

                        Room_UVList[roomVertCount + side0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Room_UVList[roomVertCount + side3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        roomVertCount += 4;
                        roomIndexCount += 6;

                        placeQuad(quadCentre, ref Label_VertList, ref Label_TriList, col, row, 
                            labelVertCount, labelIndexCount);

                        // Label UVs always use corner order 0 to 3, whatever the side mapping, so
                        // the label stays readable.
                        Label_UVList[labelVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Label_UVList[labelVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        labelVertCount += 4;
                        labelIndexCount += 6;
                    }
                    else if (roomType[col, row] == (int)room.Debrief)
                    {
                        placeQuad(quadCentre, ref Room_VertList, ref Room_TriList, col, row, 
                            roomVertCount, roomIndexCount);

                        tileSetCol = 1;
                        tileSetRow = 0;

                        // Debrief uses cell (1,0). With no rotation its room UVs span u 0.125 to
                        // 0.25 and v 0 to 0.125.
                        Room_UVList[roomVertCount + side0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Room_UVList[roomVertCount + side3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        roomVertCount += 4;
                        roomIndexCount += 6;

                        placeQuad(quadCentre, ref Label_VertList, ref Label_TriList, col, row, 
                            labelVertCount, labelIndexCount);

                        Label_UVList[labelVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Label_UVList[labelVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        labelVertCount += 4;
                        labelIndexCount += 6;
                    }
                    else if (roomType[col, row] == (int)room.Armory)
                    {
                        placeQuad(quadCentre, ref Room_VertList, ref Room_TriList, col, row, 
                            roomVertCount, roomIndexCount);

                        tileSetCol = 0;
                        tileSetRow = 1;

                        Room_UVList[roomVertCount + side0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Room_UVList[roomVertCount + side3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        roomVertCount += 4;
                        roomIndexCount += 6;

                        placeQuad(quadCentre, ref Label_VertList, ref Label_TriList, col, row, 
                            labelVertCount, labelIndexCount);

                        Label_UVList[labelVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Label_UVList[labelVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        labelVertCount += 4;
                        labelIndexCount += 6;
                    }
                    else if (roomType[col, row] == (int)room.Bar)
                    {
                        placeQuad(quadCentre, ref Room_VertList, ref Room_TriList, col, row, 
                            roomVertCount, roomIndexCount);

                        tileSetCol = 0;
                        tileSetRow = 4;

                        Room_UVList[roomVertCount + side0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Room_UVList[roomVertCount + side3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        roomVertCount += 4;
                        roomIndexCount += 6;

                        placeQuad(quadCentre, ref Label_VertList, ref Label_TriList, col, row, 
                            labelVertCount, labelIndexCount);

                        Label_UVList[labelVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Label_UVList[labelVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        labelVertCount += 4;
                        labelIndexCount += 6;
                    }
                    else if (roomType[col, row] == (int)room.Barracks)
                    {
                        placeQuad(quadCentre, ref Room_VertList, ref Room_TriList, col, row, 
                            roomVertCount, roomIndexCount);

                        tileSetCol = 1;
                        tileSetRow = 1;

                        // Barracks uses cell (1,1). Rotated Ninety, vertex 1 gets (0.125, 0.25),
                        // vertex 3 gets (0.25, 0.25), vertex 0 gets (0.125, 0.125) and vertex 2
                        // gets (0.25, 0.125).
                        Room_UVList[roomVertCount + side0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Room_UVList[roomVertCount + side3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        roomVertCount += 4;
                        roomIndexCount += 6;

                        placeQuad(quadCentre, ref Label_VertList, ref Label_TriList, col, row, 
                            labelVertCount, labelIndexCount);

                        Label_UVList[labelVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Label_UVList[labelVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        labelVertCount += 4;
                        labelIndexCount += 6;
                    }
                    else if (roomType[col, row] == (int)room.Brig)
                    {
                        placeQuad(quadCentre, ref Room_VertList, ref Room_TriList, col, row, 
                            roomVertCount, roomIndexCount);

                        tileSetCol = 2;
                        tileSetRow = 1;

                        Room_UVList[roomVertCount + side0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Room_UVList[roomVertCount + side3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        roomVertCount += 4;
                        roomIndexCount += 6;

                        placeQuad(quadCentre, ref Label_VertList, ref Label_TriList, col, row, 
                            labelVertCount, labelIndexCount);

                        Label_UVList[labelVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Label_UVList[labelVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        labelVertCount += 4;
                        labelIndexCount += 6;
                    }
                    else if (roomType[col, row] == (int)room.Cargo)
                    {
                        placeQuad(quadCentre, ref Room_VertList, ref Room_TriList, col, row, 
                            roomVertCount, roomIndexCount);

                        tileSetCol = 2;
                        tileSetRow = 0;

                        Room_UVList[roomVertCount + side0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Room_UVList[roomVertCount + side3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        roomVertCount += 4;
                        roomIndexCount += 6;

                        placeQuad(quadCentre, ref Label_VertList, ref Label_TriList, col, row, 
                            labelVertCount, labelIndexCount);

                        Label_UVList[labelVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Label_UVList[labelVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        labelVertCount += 4;
                        labelIndexCount += 6;
                    }
                    else if (roomType[col, row] == (int)room.Engineering)
                    {
                        placeQuad(quadCentre, ref Room_VertList, ref Room_TriList, col, row, 
                            roomVertCount, roomIndexCount);

                        tileSetCol = 0;
                        tileSetRow = 2;

                        // Engineering uses cell (0,2), the first column of the third rooms row.
                        // Its label quad reads the same cell from the labels atlas.
                        Room_UVList[roomVertCount + side0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Room_UVList[roomVertCount + side3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        roomVertCount += 4;
                        roomIndexCount += 6;

                        placeQuad(quadCentre, ref Label_VertList, ref Label_TriList, col, row, 
                            labelVertCount, labelIndexCount);

                        Label_UVList[labelVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Label_UVList[labelVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        labelVertCount += 4;
                        labelIndexCount += 6;
                    }
                    else if (roomType[col, row] == (int)room.Hydroponics)
                    {
                        placeQuad(quadCentre, ref Room_VertList, ref Room_TriList, col, row, 
                            roomVertCount, roomIndexCount);

                        tileSetCol = 1;
                        tileSetRow = 2;

                        Room_UVList[roomVertCount + side0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Room_UVList[roomVertCount + side3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        roomVertCount += 4;
                        roomIndexCount += 6;

                        placeQuad(quadCentre, ref Label_VertList, ref Label_TriList, col, row, 
                            labelVertCount, labelIndexCount);

                        Label_UVList[labelVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Label_UVList[labelVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        labelVertCount += 4;
                        labelIndexCount += 6;
                    }
                    else if (roomType[col, row] == (int)room.Lecture)
                    {
                        placeQuad(quadCentre, ref Room_VertList, ref Room_TriList, col, row, 
                            roomVertCount, roomIndexCount);

                        tileSetCol = 0;
                        tileSetRow = 3;

                        Room_UVList[roomVertCount + side0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Room_UVList[roomVertCount + side3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        roomVertCount += 4;
                        roomIndexCount += 6;

                        placeQuad(quadCentre, ref Label_VertList, ref Label_TriList, col, row, 
                            labelVertCount, labelIndexCount);

                        Label_UVList[labelVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Label_UVList[labelVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        labelVertCount += 4;
                        labelIndexCount += 6;
                    }
                    else if (roomType[col, row] == (int)room.Life)
                    {
                        placeQuad(quadCentre, ref Room_VertList, ref Room_TriList, col, row, 
                            roomVertCount, roomIndexCount);

                        tileSetCol = 1;
                        tileSetRow = 3;

                        Room_UVList[roomVertCount + side0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Room_UVList[roomVertCount + side3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        roomVertCount += 4;
                        roomIndexCount += 6;

                        placeQuad(quadCentre, ref Label_VertList, ref Label_TriList, col, row, 
                            labelVertCount, labelIndexCount);

                        Label_UVList[labelVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Label_UVList[labelVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        labelVertCount += 4;
                        labelIndexCount += 6;
                    }
                    else if (roomType[col, row] == (int)room.Liv)
                    {
                        placeQuad(quadCentre, ref Room_VertList, ref Room_TriList, col, row, 
                            roomVertCount, roomIndexCount);

                        tileSetCol = 2;
                        tileSetRow = 3;

                        Room_UVList[roomVertCount + side0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Room_UVList[roomVertCount + side3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        roomVertCount += 4;
                        roomIndexCount += 6;

                        placeQuad(quadCentre, ref Label_VertList, ref Label_TriList, col, row, 
                            labelVertCount, labelIndexCount);

                        Label_UVList[labelVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Label_UVList[labelVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        labelVertCount += 4;
                        labelIndexCount += 6;
                    }
                    else if (roomType[col, row] == (int)room.Med)
                    {
                        placeQuad(quadCentre, ref Room_VertList, ref Room_TriList, col, row, 
                            roomVertCount, roomIndexCount);

                        tileSetCol = 3;
                        tileSetRow = 1;

                        Room_UVList[roomVertCount + side0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Room_UVList[roomVertCount + side3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        roomVertCount += 4;
                        roomIndexCount += 6;

                        placeQuad(quadCentre, ref Label_VertList, ref Label_TriList, col, row, 
                            labelVertCount, labelIndexCount);

                        Label_UVList[labelVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Label_UVList[labelVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        labelVertCount += 4;
                        labelIndexCount += 6;
                    }
                    else if (roomType[col, row] == (int)room.Mess)
                    {
                        placeQuad(quadCentre, ref Room_VertList, ref Room_TriList, col, row, 
                            roomVertCount, roomIndexCount);

                        tileSetCol = 1;
                        tileSetRow = 4;

                        Room_UVList[roomVertCount + side0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Room_UVList[roomVertCount + side3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        roomVertCount += 4;
                        roomIndexCount += 6;

                        placeQuad(quadCentre, ref Label_VertList, ref Label_TriList, col, row, 
                            labelVertCount, labelIndexCount);

                        Label_UVList[labelVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Label_UVList[labelVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        labelVertCount += 4;
                        labelIndexCount += 6;
                    }
                    else if (roomType[col, row] == (int)room.Ops)
                    {
                        placeQuad(quadCentre, ref Room_VertList, ref Room_TriList, col, row, 
                            roomVertCount, roomIndexCount);

                        tileSetCol = 3;
                        tileSetRow = 0;

                        // Ops uses cell (3,0), the last of the four bottom-row room tiles after
                        // Landing, Debrief and Cargo.
                        Room_UVList[roomVertCount + side0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Room_UVList[roomVertCount + side3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        roomVertCount += 4;
                        roomIndexCount += 6;

                        placeQuad(quadCentre, ref Label_VertList, ref Label_TriList, col, row, 
                            labelVertCount, labelIndexCount);

                        Label_UVList[labelVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Label_UVList[labelVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        labelVertCount += 4;
                        labelIndexCount += 6;
                    }
                    else if (roomType[col, row] == (int)room.Power)
                    {
                        placeQuad(quadCentre, ref Room_VertList, ref Room_TriList, col, row, 
                            roomVertCount, roomIndexCount);

                        tileSetCol = 2;
                        tileSetRow = 2;

                        Room_UVList[roomVertCount + side0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Room_UVList[roomVertCount + side3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        roomVertCount += 4;
                        roomIndexCount += 6;

                        placeQuad(quadCentre, ref Label_VertList, ref Label_TriList, col, row, 
                            labelVertCount, labelIndexCount);

                        Label_UVList[labelVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Label_UVList[labelVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        labelVertCount += 4;
                        labelIndexCount += 6;
                    }
                    else if (roomType[col, row] == (int)room.Recroom)
                    {
                        placeQuad(quadCentre, ref Room_VertList, ref Room_TriList, col, row, 
                            roomVertCount, roomIndexCount);

                        tileSetCol = 2;
                        tileSetRow = 4;

                        Room_UVList[roomVertCount + side0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Room_UVList[roomVertCount + side3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        roomVertCount += 4;
                        roomIndexCount += 6;

                        placeQuad(quadCentre, ref Label_VertList, ref Label_TriList, col, row, 
                            labelVertCount, labelIndexCount);

                        Label_UVList[labelVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Label_UVList[labelVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        labelVertCount += 4;
                        labelIndexCount += 6;
                    }
                    else if (roomType[col, row] == (int)room.Research)
                    {
                        placeQuad(quadCentre, ref Room_VertList, ref Room_TriList, col, row, 
                            roomVertCount, roomIndexCount);

                        tileSetCol = 3;
                        tileSetRow = 2;

                        Room_UVList[roomVertCount + side0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Room_UVList[roomVertCount + side3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        roomVertCount += 4;
                        roomIndexCount += 6;

                        placeQuad(quadCentre, ref Label_VertList, ref Label_TriList, col, row, 
                            labelVertCount, labelIndexCount);

                        Label_UVList[labelVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Label_UVList[labelVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        labelVertCount += 4;
                        labelIndexCount += 6;
                    }
                    else if (roomType[col, row] == (int)room.Servers)
                    {
                        placeQuad(quadCentre, ref Room_VertList, ref Room_TriList, col, row, 
                            roomVertCount, roomIndexCount);

                        tileSetCol = 3;
                        tileSetRow = 3;

                        Room_UVList[roomVertCount + side0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Room_UVList[roomVertCount + side3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        roomVertCount += 4;
                        roomIndexCount += 6;

                        placeQuad(quadCentre, ref Label_VertList, ref Label_TriList, col, row, 
                            labelVertCount, labelIndexCount);

                        Label_UVList[labelVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Label_UVList[labelVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        labelVertCount += 4;
                        labelIndexCount += 6;
                    }
                    else if (roomType[col, row] == (int)room.Shops)
                    {
                        placeQuad(quadCentre, ref Room_VertList, ref Room_TriList, col, row, 
                            roomVertCount, roomIndexCount);

                        tileSetCol = 3;
                        tileSetRow = 4;

                        // Shops uses cell (3,4), covering u 0.375 to 0.5 and v 0.5 to 0.625.
                        // Together with Bar, Mess and Recroom it fills row 4, the highest rooms
                        // row used here.
                        Room_UVList[roomVertCount + side0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Room_UVList[roomVertCount + side2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Room_UVList[roomVertCount + side3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        roomVertCount += 4;
                        roomIndexCount += 6;

                        placeQuad(quadCentre, ref Label_VertList, ref Label_TriList, col, row, 
                            labelVertCount, labelIndexCount);

                        Label_UVList[labelVertCount + 0] = new Vector2(tileSetCol / 8f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 1] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f + 0.125f);
                        Label_UVList[labelVertCount + 2] = new Vector2(tileSetCol / 8f, tileSetRow / 8f);
                        Label_UVList[labelVertCount + 3] = new Vector2(tileSetCol / 8f + 0.125f, tileSetRow / 8f);

                        labelVertCount += 4;
                        labelIndexCount += 6;
                    }
                }

                // Move one cell right once all layers for this cell are written. Every placeQuad
                // call for the cell used the same centre.
                quadCentre = new Vector3(quadCentre.x + 1.28f, quadCentre.y, quadCentre.z);

            }

            // Undo one row's worth of steps and move up a row. With width 5, x reaches -2.56 + 5 ×
            // 1.28 = 3.84 and comes back to -2.56.
            quadCentre = new Vector3(quadCentre.x - 1.28f * savefile.width, quadCentre.y + 1.28f, quadCentre.z);
        }
        //------------------------------------------------
        PlanMesh.vertices = Plan_VertList;
        // Triangles are assigned after vertices because Unity checks every index against the
        // current vertex count. The UV array also has to match that count, which is why it comes
        // after the vertices too.
        PlanMesh.triangles = Plan_TriList;
        
        planRenderer.GetComponent<MeshFilter>().mesh.uv = Plan_UVList;

        // Normals come last, computed from the final vertices and triangles. All plan quads are
        // flat, so their normals are equal.
        PlanMesh.RecalculateNormals();
        //------------------------------------------------
        FloorMesh.vertices = Floor_VertList;
        FloorMesh.triangles = Floor_TriList;
        
        // Only the first floorVertCount vertices hold real quads. The rest stay at the origin, and
        // only the zero-area trailing triangles use them.
        floorRenderer.GetComponent<MeshFilter>().mesh.uv = Floor_UVList;

        FloorMesh.RecalculateNormals();
        //------------------------------------------------
        WallMesh.vertices = Wall_VertList;
        WallMesh.triangles = Wall_TriList;
        
        wallsRenderer.GetComponent<MeshFilter>().mesh.uv = Wall_UVList;

        // Landing cells and cells whose connection is Empty add nothing to the walls mesh, so it
        // is often shorter than the plan mesh in real quads.
        WallMesh.RecalculateNormals();
        //------------------------------------------------
        RoomMesh.vertices = Room_VertList;
        RoomMesh.triangles = Room_TriList;
        
        roomsRenderer.GetComponent<MeshFilter>().mesh.uv = Room_UVList;

        RoomMesh.RecalculateNormals();
        //------------------------------------------------
        GridMesh.vertices = Grid_VertList;
        GridMesh.triangles = Grid_TriList;
        
        // With gridSet 0 the grid mesh holds only zeroed vertices and indices, so it draws
        // nothing.
        gridRenderer.GetComponent<MeshFilter>().mesh.uv = Grid_UVList;

        GridMesh.RecalculateNormals();
        //------------------------------------------------
        FogofWarMesh.vertices = FogofWar_VertList;
        FogofWarMesh.triangles = FogofWar_TriList;
        
        // Likewise, with fow 0 the fog mesh is fully degenerate, whatever fog values the save
        // holds.
        fowRenderer.GetComponent<MeshFilter>().mesh.uv = FogofWar_UVList;

        FogofWarMesh.RecalculateNormals();
        //------------------------------------------------
        LabelMesh.vertices = Label_VertList;
        LabelMesh.triangles = Label_TriList;
        
        // The labels mesh has exactly one real quad per cell drawn in the rooms mesh, because both
        // are filled in the same branches.
        labels.GetComponent<MeshFilter>().mesh.uv = Label_UVList;

        LabelMesh.RecalculateNormals();
        //------------------------------------------------
    }

    /// <summary>
    /// These are the connection codes stored in the save's connections array. The numbers are part
    /// of the saved format, so renumbering a member changes how existing saves are drawn. meshRend
    /// draws no floor or wall for Empty, and None gets a wall only on non-corridor cells.
    /// </summary>
    private enum connect
    {
        N = 0,
        E = 1,
        S = 2,
        W = 3,
        NE = 4,
        SE = 5,
        SW = 6,
        NW = 7,
        NS = 8,
        EW = 9,
        WNE = 10,
        NES = 11,
        ESW = 12,
        SWN = 13,
        NESW = 14,
        Empty = 15,
        None = 16,
    }

    /// <summary>
    /// These are the room codes stored in the save's roomsTiles array, starting at 100. meshRend
    /// gives None cells only a plan quad and any fog. Edge, Unreserved and Empty cells get floor,
    /// wall, grid and coordinates, but no room or label quad.
    /// </summary>
    private enum room
    {
        None = 100,
        Edge = 101,
        Unreserved = 102,
        Landing = 103,
        Debrief = 104,
        Corridor = 105,
        Cargo = 106,
        Ops = 107,
        Power = 108,
        Life = 109,
        Liv = 110,
        Med = 111,
        Mess = 112,
        Bar = 113,
        Servers = 114,
        Shops = 115,
        Lecture = 116,
        Hydroponics = 117,
        Barracks = 118,
        Armory = 119,
        Recroom = 120,
        Engineering = 121,
        Brig = 122,
        Research = 123,
        Empty = 124,
    } 

    /// <summary>
    /// These are the rotation codes 1 to 8 from the save's rotations array. A value of 0, or any
    /// value outside the range, matches no branch in meshRend and draws the room unrotated; so does
    /// every code while tileSet is 2.
    /// </summary>
    private enum rotations
    {
        None = 1,
        Ninety = 2,
        OneEighty = 3,
        TwoSeventy = 4,
        FlipH = 5,
        FlipHrot90 = 6,
        FlipHrot180 = 7,
        FlipHrot270 = 8,
    }

    /// <summary>
    /// manageCamera fits the orthographic camera to the longer side of the grid and passes matching
    /// limits to CreatorCameraMovement. It reads savefile, so it must run after readFromFile has
    /// loaded the station.
    /// </summary>
    public void manageCamera()
    {
        float finalSize = 1f;
        if (savefile.height >= savefile.width)
        {
            //This is related to the scale of the tiles (1.28f)
            //and the fact that the pivot is in the centre of
            //each tile. so we need (height + 1) / 2 * 1.28f.
            //it's simplified a bit.
            finalSize = (savefile.height + 1) * 1.28f / 2f;
            mainCam.orthographicSize = finalSize;
        }
        else if (savefile.width > savefile.height)
        {
            // This is the same formula applied to the width when the width is the longer side.
            // Width 10 and height 6 give 11 × 1.28 / 2 = 7.04. The two branches cover every size
            // pair, so finalSize always replaces its initial 1.
            finalSize = (savefile.width + 1) * 1.28f / 2f;
            mainCam.orthographicSize = finalSize;
        }

        // The camera offset is a fixed fraction of the orthographic size, so the grid keeps the
        // same place in the view at every size. For size 7.04 the camera moves to about (-1.558,
        // -0.4125, -10).
        float startX = -0.22135417f;
        float gotoX = startX * mainCam.orthographicSize;

        float startY = -0.05859375f;
        float gotoY = startY * mainCam.orthographicSize;

        // Camera.main must carry CreatorCameraMovement, or the next line throws. The bounds are
        // the distance from the origin to the outermost cell centres, the same values meshRend
        // starts its first cell from. Width 10 and height 6 give xBound = 9 × 1.28 / 2 = 5.76 and
        // yBound = 5 × 1.28 / 2 = 3.2.
        CreatorCameraMovement creatorCameraMovement = Camera.main.GetComponent<CreatorCameraMovement>();
        creatorCameraMovement.maxCamSize = finalSize;
        creatorCameraMovement.orthoSize = finalSize;
        creatorCameraMovement.xBound = (savefile.width - 1) * 1.28f / 2;
        creatorCameraMovement.yBound = (savefile.height - 1) * 1.28f / 2;
        Camera.main.transform.position = new Vector3(gotoX, gotoY, -10f);
    }
}
