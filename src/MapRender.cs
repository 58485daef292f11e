/*
 * Turns a space-station layout saved as JSON in PlayerPrefs into visuals: either six tiled meshes
 * (floor, walls, room art, grid, fog and room labels) plus TextMeshPro coordinate labels, or up to
 * three SpriteRenderer objects per tile. readFromFile must run first, because it fills the shared
 * [x, y] grids that meshRend, quadRend and both placeSprite overloads read; renderStation chains
 * readFromFile and meshRend. Both renderers walk the grid from the bottom-left tile centre in
 * 1.28-unit steps, which centres the station on the origin, and the UI dropdowns choose atlases,
 * overlays and coordinate numbering at render time.
 */
using Random = UnityEngine.Random;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine.UI;
using System;

/// <summary>
/// Start and Update are empty, so renderStation is the only public member that draws anything. Each
/// call rebuilds from the stored save rather than patching the previous result.
/// </summary>
public class MapRender : MonoBehaviour {

    /// <summary>
    /// manageCamera sets the zoom on this camera but reads the BuildCameraMovement component from
    /// Camera.main.
    /// </summary>
    public Camera mainCam;

    /// <summary>
    /// Value 0 to 4 picks the default, GS, Let, Dark or Light material trio for floor, walls and
    /// rooms. Value 2 also makes both renderers ignore stored room rotations, and values above 4
    /// leave the materials from the last render in place.
    /// </summary>
    public TMP_Dropdown tileSet;
    /// <summary>
    /// 0 hides the grid overlay; 1 to 4 select atlas columns 0 to 3 on row 0 of the grid material.
    /// </summary>
    public TMP_Dropdown gridSet;
    /// <summary>
    /// 0 draws no fog; 1 selects fowLight and any other value selects fowDark.
    /// </summary>
    public TMP_Dropdown fow;
    /// <summary>
    /// 0 disables coordinate text; 1 shows (col, row) as stored, 2 mirrors x, 3 mirrors y and 4
    /// mirrors both.
    /// </summary>
    public TMP_Dropdown coordsDropdown;
    /// <summary>
    /// 0 puts coordinate text at z -6 and 1 at z -4.5; any other value keeps the depth from the
    /// previous render.
    /// </summary>
    public TMP_Dropdown coordPos;
    /// <summary>
    /// Picks English or German label atlases for every tile set, and for tile set 2 also the room
    /// atlas.
    /// </summary>
    public Toggle isEnglish;

    [Header("Renderer Objects")]
    public GameObject floorRenderer;
    public GameObject wallsRenderer;
    public GameObject roomsRenderer;
    public GameObject gridRenderer;
    public GameObject fowRenderer;
    /// <summary>
    /// Parent for the generated coordinate text objects; meshRend destroys all of its children at
    /// the start of each render.
    /// </summary>
    public GameObject coords;
    public GameObject labels;

    /// <summary>
    /// Every atlas is read as an 8 by 8 grid with v growing upwards, so cell (c, r) spans u from
    /// c/8 to c/8 + 0.125 and v from r/8 to r/8 + 0.125. For example, cell (3, 6) covers u 0.375 to
    /// 0.5 and v 0.75 to 0.875.
    /// </summary>
    public Material floorAtlas;
    public Material GSFloorAtlas;
    public Material LetFloorAtlas;
    public Material DarkFloorAtlas;
    public Material LightFloorAtlas;

    /// <summary>
    /// Label atlases are sampled at the same cell as the room art: a Med tile reads cell (3, 1)
    /// from both the rooms atlas and the labels atlas.
    /// </summary>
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
    /// Fog cells use row 0 for fog value 1 and row 1 for fog value 2, each with eight columns
    /// picked by Perlin noise.
    /// </summary>
    public Material fowDark;
    public Material fowLight;

    /// <summary>
    /// Font given to every coordinate label that meshRend creates.
    /// </summary>
    public TMP_FontAsset orbitusR;

    [Header("Sprite Floor Tiles")]
    public Sprite[] baseSprites;
    /// <summary>
    /// quadRend picks one of these by exact match on the tile's connect value. connect.Empty has no
    /// sprite, so such corridor tiles get no floor.
    /// </summary>
    public Sprite corridorFloorN, corridorFloorE, corridorFloorS, corridorFloorW;
    public Sprite corridorFloorNE, corridorFloorNW, corridorFloorSE, corridorFloorSW;
    public Sprite corridorFloorNS, corridorFloorEW;
    public Sprite corridorFloorWNE, corridorFloorNES, corridorFloorESW, corridorFloorSWN;
    public Sprite corridorFloorNESW;

    [Header("Sprite Wall Tiles")]
    public Sprite corridorWallN, corridorWallE, corridorWallS, corridorWallW;
    public Sprite corridorWallNE, corridorWallNW, corridorWallSE, corridorWallSW;
    public Sprite corridorWallNS, corridorWallEW;
    public Sprite corridorWallWNE, corridorWallNES, corridorWallESW, corridorWallSWN;
    public Sprite corridorWallNESW;

    /// <summary>
    /// Wall overlays in quadRend for every tile that is not None, Corridor or Landing, chosen by
    /// the same connect value.
    /// </summary>
    public Sprite doorsN, doorsE, doorsS, doorsW;
    public Sprite doorsNE, doorsNW, doorsSE, doorsSW;
    public Sprite doorsNS, doorsEW;
    public Sprite doorsWNE, doorsNES, doorsESW, doorsSWN;
    public Sprite doorsNESW;

    [Header("Sprite Room Tiles")]
    public Sprite landingPad;
    public Sprite debfriefRoom;
    public Sprite cargoBay;
    public Sprite lifeSupportRoom;
    public Sprite livingQuartersRoom;
    public Sprite medBay;
    public Sprite messHallRoom;
    public Sprite opsRoom;
    public Sprite powerGenRoom;
    public Sprite barRoom;
    public Sprite serverRoom;
    public Sprite shopsRoom;
    public Sprite lectureRoom;
    public Sprite arboretumRoom;
    public Sprite barracksRoom;
    public Sprite armoryRoom;
    public Sprite recreationRoom;
    public Sprite engineeringRoom;
    public Sprite brigRoom;
    public Sprite researchRoom;

    /// <summary>
    /// Stored per tile in SaveFile.connections. Both renderers test each value by equality, so a
    /// tile takes at most one corridor or door cell. Empty, or any unlisted number, matches
    /// nothing: a corridor then gets neither floor nor wall, and a room keeps its floor but gets no
    /// wall.
    /// </summary>
    enum connect { N = 0, E = 1, S = 2, W = 3, NE = 4, SE = 5, SW = 6, NW = 7, NS = 8, EW = 9, WNE = 10, NES = 11, ESW = 12, SWN = 13, NESW = 14, Empty = 15}

    /// <summary>
    /// Stored per tile in SaveFile.roomsTiles. Every layer except fog skips None. Corridor takes
    /// connection-based floors and walls. Landing gets a floor and room art but no wall. Any other
    /// value gets a noise floor and a door overlay, and the twenty values from Landing to Research,
    /// leaving out Corridor, each have room art.
    /// </summary>
    enum room { None = 100, Edge = 101, Unreserved = 102, Landing = 103, Debrief = 104, Corridor = 105, Cargo = 106, Ops = 107, Power = 108, Life = 109, Liv = 110, Med = 111,
    Mess = 112, Bar = 113, Servers = 114, Shops = 115, Lecture = 116, Hydroponics = 117, Barracks = 118, Armory = 119, Recroom = 120, Engineering = 121, Brig = 122, Research = 123, Empty = 124}

    /// <summary>
    /// Stored per tile in SaveFile.rotations. Both renderers draw the art unrotated for 1 and for
    /// any value outside 1 to 8.
    /// </summary>
    enum rotations { None = 1, Ninety = 2, OneEighty = 3, TwoSeventy = 4, FlipH = 5, FlipHrot90 = 6, FlipHrot180 = 7, FlipHrot270 = 8}

    /// <summary>
    /// Indexed [x, y]: x counts columns from the left and y counts rows from the bottom, because
    /// tilePos.y grows with the row index. connections, roomRotations and fogOfWar use the same
    /// indexing and are sized from savefile.width and height.
    /// </summary>
    private int[,] roomType;
    private int[,] connections;
    private int[,] roomRotations;
    private int[,] floorTiles;
    /// <summary>
    /// 0 means no fog; 1 and 2 select fog atlas rows 0 and 1.
    /// </summary>
    private int[,] fogOfWar;

    /// <summary>
    /// World z for coordinate text; it stays 0 until a render sets it from coordPos.
    /// </summary>
    private float coordDepth;

    /// <summary>
    /// Root object created by quadRend. Both placeSprite overloads parent to it, so quadRend must
    /// have created it before they run.
    /// </summary>
    GameObject parentGameObject;

    /// <summary>
    /// Scales the normalised tile position fed to Perlin noise. At 1.0 the inputs span [0, 1)
    /// across the whole station, so variants change gradually from tile to tile.
    /// </summary>
    float scale = 1.0f;

    /// <summary>
    /// Starts empty, with width and height 0 and null arrays. readFromFile overwrites it only when
    /// the PlayerPrefs key exists; otherwise it reuses the last loaded save, and if none was ever
    /// loaded the grids become 0 by 0.
    /// </summary>
    SaveFile savefile = new SaveFile();

    void Start()
    {
        
    }

    void Update()
    {

    }

    /// <summary>
    /// JsonUtility serialises this class's public fields. The four int arrays hold the grid
    /// flattened x-major at index x * height + y: with height 4, tile (2, 1) is at index 9. Each
    /// array must hold at least width * height entries.
    /// </summary>
    [System.Serializable]
    public class SaveFile
    {
        public int width;
        public int height;
        public int numberOfEdgeTiles;
        public List<int> freeRow = new List<int>();
        public List<int> freeCol = new List<int>();
        public int maxCorridors;
        public Random.State state;
        /// <summary>
        /// roomsTiles holds room values, connections holds connect values, rotations holds rotation
        /// values and fogofwar holds fog values, all in the same flattened order.
        /// </summary>
        public int[] roomsTiles;
        public int[] connections;
        public int[] rotations;
        public int[] fogofwar;
    }

    /// <summary>
    /// Loads the save from PlayerPrefs and unpacks its flat arrays into the four [x, y] grids. The
    /// grids are reallocated on every call, so they always match the current width and height, even
    /// when a new save is smaller than the last.
    /// </summary>
    void readFromFile()
    {
        // Without the key nothing is deserialised, and the grids are rebuilt from whatever
        // savefile already holds.
        if (PlayerPrefs.HasKey("SpaceStation"))
        {
            string sf = PlayerPrefs.GetString("SpaceStation");
            // Replaces savefile as a whole; its width and height then size every grid allocated
            // below.
            savefile = JsonUtility.FromJson<SaveFile>(sf);
        }

        // Fresh arrays drop every value from the previous load, so no tile outside the new bounds
        // survives.
        roomType = new int[savefile.width, savefile.height];
        connections = new int[savefile.width, savefile.height];
        roomRotations = new int[savefile.width, savefile.height];
        fogOfWar = new int[savefile.width, savefile.height];

        // i walks the flat arrays while y varies fastest: with height 3, tile (0, 2) reads index 2
        // and tile (1, 0) reads index 3. If an array is too short, an IndexOutOfRangeException is
        // thrown partway through and the grids are left partly filled.
        int i = 0;
        for (int x = 0; x < savefile.width; x++)
        {
            for (int y = 0; y < savefile.height; y++)
            {
                roomType[x, y] = savefile.roomsTiles[i];
                connections[x, y] = savefile.connections[i];
                roomRotations[x, y] = savefile.rotations[i];
                fogOfWar[x, y] = savefile.fogofwar[i];
                i++;
            }
        }
    }

    /// <summary>
    /// Reloads the stored save, then regenerates all meshes and coordinate labels, so calling it
    /// again after a dropdown change redraws everything from scratch.
    /// </summary>
    public void renderStation()
    {
        // Order matters: meshRend sizes its buffers from savefile and reads the grids that
        // readFromFile fills.
        readFromFile();

        meshRend();
    }

    /// <summary>
    /// Writes one 1.28 by 1.28 quad centred on quadCentre. The four vertices go into slots
    /// vertCount to vertCount + 3 (top-left, top-right, bottom-left, bottom-right) and the six
    /// indices into slots indexCount to indexCount + 5. The caller owns both counters and must
    /// advance them by 4 and 6 afterwards, and must write UVs in the same corner order.
    /// </summary>
    void placeQuad(Vector3 quadCentre, ref Vector3[] vertices, ref int[] indices, int row, int col, int vertCount, int indexCount)
    {
        //Vertices
        vertices[vertCount] = new Vector3(quadCentre.x - 0.64f, quadCentre.y + 0.64f, quadCentre.z);
        // Half-size 0.64 is half the 1.28 step meshRend uses between tile centres, so neighbouring
        // quads meet edge to edge with no gap or overlap.
        vertices[vertCount + 1] = new Vector3(quadCentre.x + 0.64f, quadCentre.y + 0.64f, quadCentre.z);
        vertices[vertCount + 2] = new Vector3(quadCentre.x - 0.64f, quadCentre.y - 0.64f, quadCentre.z);
        vertices[vertCount + 3] = new Vector3(quadCentre.x + 0.64f, quadCentre.y - 0.64f, quadCentre.z);

        // Indices
        indices[indexCount] = vertCount;
        // The triangles are (TL, TR, BL) and (BR, BL, TR). Both wind clockwise as seen from
        // negative z, where manageCamera places the camera, and Unity draws clockwise faces as
        // front faces.
        indices[indexCount + 1] = vertCount + 1;
        indices[indexCount + 2] = vertCount + 2;
        indices[indexCount + 3] = vertCount + 3;
        indices[indexCount + 4] = vertCount + 2;
        indices[indexCount + 5] = vertCount + 1;
    }

    /// <summary>
    /// Builds six meshes in one sweep over the grid, each with its own vertex counter (indexN, step
    /// 4) and index counter (indexNb, step 6). Each tile adds at most one quad to each mesh, so
    /// buffers sized for width * height quads always fit. Unfilled slots stay zero; their triangles
    /// all point at vertex 0 and cover no area.
    /// </summary>
    void meshRend()
    {
        Vector3 tilePos = Vector3.zero;
        // Starts at the bottom-left tile centre: width 10 gives x = -(9 * 1.28) / 2 = -5.76, so
        // the last column lands at +5.76 and the station is centred on the origin.
        tilePos = new Vector3(tilePos.x - (savefile.width - 1) * 1.28f / 2, tilePos.y - (savefile.height - 1) * 1.28f / 2, tilePos.z);

        // Destroy is deferred to the end of the frame, so the old labels and the new ones briefly
        // coexist under coords.
        foreach (Transform child in coords.transform)
        {
            Destroy(child.gameObject);
        }

        //Mesh 1 - Floor Tiles
        int numQuads = savefile.width * savefile.height;

        Vector3[] vertices1 = new Vector3[numQuads * 4];
        Vector2[] uvs1 = new Vector2[numQuads * 4];
        int[] quadIndices1 = new int[numQuads * 6];

        MeshFilter meshFilter1 = floorRenderer.GetComponent<MeshFilter>();
        Mesh mesh1 = new Mesh();
        // Reading MeshFilter.mesh returns this filter's own mesh. Destroying it frees the mesh
        // built by the previous render, so repeated renders do not leave old meshes behind.
        Destroy(meshFilter1.mesh);
        meshFilter1.mesh = mesh1;
        mesh1.Clear();

        // index1 counts vertices written to the floor buffers and index1b counts indices. They
        // keep a 4 to 6 ratio, so after n floor quads they read 4n and 6n.
        int index1 = 0;
        int index1b = 0;

        //Mesh 2 - Wall Tiles
        Vector3[] vertices2 = new Vector3[numQuads * 4];
        Vector2[] uvs2 = new Vector2[numQuads * 4];
        int[] quadIndices2 = new int[numQuads * 6];

        // Receives corridor walls and room door overlays; Landing and None tiles add nothing to
        // this mesh.
        MeshFilter meshFilter2 = wallsRenderer.GetComponent<MeshFilter>();
        Mesh mesh2 = new Mesh();
        Destroy(meshFilter2.mesh);
        meshFilter2.mesh = mesh2;
        mesh2.Clear();

        int index2 = 0;
        int index2b = 0;

        //Mesh 3 - Room Tiles
        Vector3[] vertices3 = new Vector3[numQuads * 4];
        Vector2[] uvs3 = new Vector2[numQuads * 4];
        int[] quadIndices3 = new int[numQuads * 6];

        // Receives room art only, with its UV corners permuted by each tile's stored rotation.
        MeshFilter meshFilter3 = roomsRenderer.GetComponent<MeshFilter>();
        Mesh mesh3 = new Mesh();
        Destroy(meshFilter3.mesh);
        meshFilter3.mesh = mesh3;
        mesh3.Clear();

        int index3 = 0;
        int index3b = 0;

        //Mesh 4 - Grid
        Vector3[] vertices4 = new Vector3[numQuads * 4];
        Vector2[] uvs4 = new Vector2[numQuads * 4];
        int[] quadIndices4 = new int[numQuads * 6];

        // Grid overlay; this method never changes its material, so it keeps whatever gridRenderer
        // already uses.
        MeshFilter meshFilter4 = gridRenderer.GetComponent<MeshFilter>();
        Mesh mesh4 = new Mesh();
        Destroy(meshFilter4.mesh);
        meshFilter4.mesh = mesh4;
        mesh4.Clear();

        int index4 = 0;
        int index4b = 0;

        //Mesh 5 - Fog of War
        Vector3[] vertices5 = new Vector3[numQuads * 4];
        Vector2[] uvs5 = new Vector2[numQuads * 4];
        int[] quadIndices5 = new int[numQuads * 6];

        // Fog quads. This is the only layer that can cover None tiles.
        MeshFilter meshFilter5 = fowRenderer.GetComponent<MeshFilter>();
        Mesh mesh5 = new Mesh();
        Destroy(meshFilter5.mesh);
        meshFilter5.mesh = mesh5;
        mesh5.Clear();

        int index5 = 0;
        int index5b = 0;

        // Mesh 6 - Labels
        Vector3[] vertices6 = new Vector3[numQuads * 4];
        Vector2[] uvs6 = new Vector2[numQuads * 4];
        int[] quadIndices6 = new int[numQuads * 6];

        // Label quads, sampled from the same cells as the room art but never rotated.
        MeshFilter meshFilter6 = labels.GetComponent<MeshFilter>();
        Mesh mesh6 = new Mesh();
        Destroy(meshFilter6.mesh);
        meshFilter6.mesh = mesh6;
        mesh6.Clear();

        int index6 = 0;
        int index6b = 0;

        // Loop cursors. col still equals savefile.width when each inner loop ends, and the row
        // step at the bottom relies on that.
        int col = 0;
        int row = 0;

        // Atlas cell shared by every layer of every tile; each branch sets both values just before
        // writing its UVs.
        int randomTileRow = 0;
        int randomTileCol = 0;

        // Materials are swapped before any geometry is built, so the whole render uses one tile
        // set.
        if(tileSet.value == 0)
        {
            floorRenderer.GetComponent<Renderer>().material = floorAtlas;
            wallsRenderer.GetComponent<Renderer>().material = wallsAtlas;
            roomsRenderer.GetComponent<Renderer>().material = roomsAtlas;
        }
        else if(tileSet.value == 1)
        {
            floorRenderer.GetComponent<Renderer>().material = GSFloorAtlas;
            wallsRenderer.GetComponent<Renderer>().material = GSWallsAtlas;
            roomsRenderer.GetComponent<Renderer>().material = GSRoomsAtlas;
        }
        else if (tileSet.value == 2)
        {
            // Only tile set 2 has a German room atlas; its floor and wall atlases are the same for
            // both languages.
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

        // Labels follow the language toggle for every tile set, independently of the room atlas
        // choice above.
        if (isEnglish.isOn)
        {
                labels.GetComponent<Renderer>().material = labelsAtlas;
        }
        else
        {
            labels.GetComponent<Renderer>().material = labelsAtlasGerman;
        }

        // Value 0 still assigns fowDark, but the loop adds no fog quads for it, so nothing shows.
        if (fow.value == 1)
        {
            fowRenderer.GetComponent<Renderer>().material = fowLight;
        }
        else if(fow.value == 2)
        {
            fowRenderer.GetComponent<Renderer>().material = fowDark;
        }
        else
        {
            fowRenderer.GetComponent<Renderer>().material = fowDark;
        }

        // Must be set before the loop, which places every coordinate label at this depth.
        if (coordPos.value == 1)
        {
            coordDepth = -4.5f;
        }
        else if (coordPos.value == 0)
        {
            coordDepth = -6f;
        }

        // row walks y from bottom to top and col walks x from left to right. tilePos advances in
        // step, so tile (col, row) is always centred on tilePos.
        for (row = 0; row < savefile.height; row++)
        {
            for (col = 0; col < savefile.width; col++)
            {
                // Noise inputs lie in [0, scale): in a 10 by 10 station, tile (5, 2) samples (0.5,
                // 0.2). Perlin noise is deterministic, so a tile keeps its floor and fog variants
                // across renders of the same save.
                float xPos = (float)col / savefile.width * scale;
                float yPos = (float)row / savefile.height * scale;

                // Grid squares cover every non-None tile while the option is on. Option 3 picks
                // cell (2, 0), which is u 0.25 to 0.375 and v 0 to 0.125.
                if (roomType[col, row] != (int)room.None && gridSet.value != 0)
                {
                    placeQuad(tilePos, ref vertices4, ref quadIndices4, col, row, index4, index4b);

                    if (gridSet.value == 1)
                    {
                        randomTileCol = 0;
                        randomTileRow = 0;
                    }
                    else if (gridSet.value == 2)
                    {
                        randomTileCol = 1;
                        randomTileRow = 0;
                    }
                    else if (gridSet.value == 3)
                    {
                        randomTileCol = 2;
                        randomTileRow = 0;
                    }
                    else if (gridSet.value == 4)
                    {
                        randomTileCol = 3;
                        randomTileRow = 0;
                    }

                    // Corner UVs for cell (c, r), in placeQuad's vertex order. Cell (1, 0) gives
                    // top-left (0.125, 0.125) and bottom-right (0.25, 0).
                    uvs4[index4] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs4[index4 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs4[index4 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs4[index4 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    // Advancing only after the UVs are written keeps the next quad of this mesh in
                    // fresh slots.
                    index4 += 4;
                    index4b += 6;
                }

                // This test does not check roomType, so empty space can be fogged as well.
                if (fogOfWar[col, row] != 0 && fow.value != 0)
                {
                    // The noise is scaled to 0..8 and rounded: 0.44 gives 3.52, which rounds to 4.
                    // % 8 folds a rounded 8 back to 0, and Abs keeps a slightly negative sample in
                    // range, so the column is always 0 to 7.
                    int randomTile = Mathf.Abs(Mathf.RoundToInt(Mathf.PerlinNoise(xPos, yPos) * 8 ) % 8);

                    if (fogOfWar[col, row] == 1)
                    {
                        randomTileCol = randomTile;
                        randomTileRow = 0;
                    }
                    else if(fogOfWar[col, row] == 2)
                    {
                        randomTileCol = randomTile;
                        randomTileRow = 1;
                    }

                    // Placed at the same centre as the grid quad, but in the fog buffers with
                    // their own counters.
                    placeQuad(tilePos, ref vertices5, ref quadIndices5, col, row, index5, index5b);

                    uvs5[index5] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs5[index5 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs5[index5 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs5[index5 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index5 += 4;
                    index5b += 6;
                }

                // Creates a new TextMeshPro object per non-None tile on each render; the objects
                // destroyed at the top of this method are the ones from the previous render.
                if (roomType[col, row] != (int)room.None && coordsDropdown.value != 0)
                {
                    GameObject go = new GameObject();
                    // The object name always uses the stored col and row, whichever numbering the
                    // text shows.
                    go.name = col.ToString() + ", " + row.ToString();
                    // Unity throws when assigning a tag that is not defined in the project, so
                    // "Room Details" must exist in the tag list.
                    go.tag = "Room Details";
                    go.layer = 11;
                    TMP_Text text = go.AddComponent<TextMeshPro>();
                    text.transform.SetParent(coords.transform);
                    // Set after parenting, so this is a world position independent of the coords
                    // transform, with depth taken from coordPos.
                    text.transform.position = new Vector3(tilePos.x, tilePos.y, coordDepth);
                    text.rectTransform.sizeDelta = new Vector2(1.0f, 1.0f);
                    text.font = orbitusR;
                    text.fontSize = 3f;
                    text.outlineWidth = 0.66f;
                    text.outlineColor = Color.black;

                    // Value 1 keeps the stored numbering, with (0, 0) at the bottom-left tile.
                    if (coordsDropdown.value == 1)
                    {
                        text.text = col.ToString() + ", " + row.ToString();
                    }
                    else if (coordsDropdown.value == 2)
                    {
                        // Mirrors x: in a 10-wide station, col 2 reads 7.
                        text.text = ((savefile.width - 1) - col).ToString() + ", " + row.ToString();
                    }
                    else if (coordsDropdown.value == 3)
                    {
                        // Mirrors y: in a 6-high station, row 0 reads 5.
                        text.text = col + ", " + ((savefile.height - 1) - row).ToString();
                    }
                    else if (coordsDropdown.value == 4)
                    {
                        // Mirrors both axes: in a 10 by 6 station, tile (2, 0) reads "7, 5".
                        text.text = ((savefile.width - 1) - col).ToString() + ", " + ((savefile.height - 1) - row).ToString();
                    }
                }

                // Every non-None type other than Corridor, including Landing, Edge and Unreserved,
                // gets a floor cell from atlas row 7 with a noise-picked column.
                if (roomType[col, row] != (int)room.None && roomType[col, row] != (int)room.Corridor)
                {
                    int randomTile = Mathf.Abs(Mathf.RoundToInt(Mathf.PerlinNoise(xPos, yPos) * 8) % 8);

                    placeQuad(tilePos, ref vertices1, ref quadIndices1, col, row, index1, index1b);

                    randomTileCol = randomTile;
                    randomTileRow = 7;

                    // Row 7 is the top strip of the atlas, v 0.875 to 1.0, so noise varies only
                    // the column.
                    uvs1[index1] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs1[index1 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs1[index1 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs1[index1 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index1 += 4;
                    index1b += 6;
                }
                else if (roomType[col, row] == (int)room.Corridor)
                {
                    // Corridor floors depend only on the connect value, tested by equality, so at
                    // most one of these branches runs. Corner, T and cross pieces fill columns 0
                    // to 2 of rows 4 to 6 (NE, WNE, NW; NES, NESW, SWN; SE, ESW, SW). N, NS and S
                    // sit in column 0 rows 1 to 3, and E, EW and W in row 6 columns 3 to 5.
                    if (connections[col, row] == (int)connect.NESW)
                    {
                        // Cross piece at cell (1, 5), the centre of the 3 by 3 block: u 0.125 to
                        // 0.25, v 0.625 to 0.75. Its wall overlay sits one row up at (1, 6).
                        placeQuad(tilePos, ref vertices1, ref quadIndices1, col, row, index1, index1b);

                        randomTileCol = 1;
                        randomTileRow = 5;

                        uvs1[index1] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                        uvs1[index1 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                        uvs1[index1 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                        uvs1[index1 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                        index1 += 4;
                        index1b += 6;
                    }
                    if (connections[col, row] == (int)connect.N)
                    {
                        // Cell (0, 1): u 0 to 0.125, v 0.125 to 0.25, the lowest corridor piece in
                        // column 0. Its wall is at (0, 2).
                        placeQuad(tilePos, ref vertices1, ref quadIndices1, col, row, index1, index1b);

                        randomTileCol = 0;
                        randomTileRow = 1;

                        uvs1[index1] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                        uvs1[index1 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                        uvs1[index1 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                        uvs1[index1 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                        index1 += 4;
                        index1b += 6;
                    }
                    if (connections[col, row] == (int)connect.E)
                    {
                        // Cell (3, 6): u 0.375 to 0.5, v 0.75 to 0.875, the left end of the E, EW,
                        // W run. Its wall is at (3, 7).
                        placeQuad(tilePos, ref vertices1, ref quadIndices1, col, row, index1, index1b);

                        randomTileCol = 3;
                        randomTileRow = 6;

                        uvs1[index1] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                        uvs1[index1 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                        uvs1[index1 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                        uvs1[index1 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                        index1 += 4;
                        index1b += 6;
                    }
                    if (connections[col, row] == (int)connect.S)
                    {
                        // Cell (0, 3): v 0.375 to 0.5, two rows above the N piece. Its wall is at
                        // (0, 4).
                        placeQuad(tilePos, ref vertices1, ref quadIndices1, col, row, index1, index1b);

                        randomTileCol = 0;
                        randomTileRow = 3;

                        uvs1[index1] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                        uvs1[index1 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                        uvs1[index1 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                        uvs1[index1 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                        index1 += 4;
                        index1b += 6;
                    }
                    if (connections[col, row] == (int)connect.W)
                    {
                        // Cell (5, 6): u 0.625 to 0.75, v 0.75 to 0.875, the right end of the E,
                        // EW, W run. Its wall is at (5, 7).
                        placeQuad(tilePos, ref vertices1, ref quadIndices1, col, row, index1, index1b);

                        randomTileCol = 5;
                        randomTileRow = 6;

                        uvs1[index1] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                        uvs1[index1 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                        uvs1[index1 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                        uvs1[index1 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                        index1 += 4;
                        index1b += 6;
                    }
                    if (connections[col, row] == (int)connect.NS)
                    {
                        // Cell (0, 2): v 0.25 to 0.375, between the N and S pieces. Its wall is at
                        // (0, 3).
                        placeQuad(tilePos, ref vertices1, ref quadIndices1, col, row, index1, index1b);

                        randomTileCol = 0;
                        randomTileRow = 2;

                        uvs1[index1] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                        uvs1[index1 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                        uvs1[index1 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                        uvs1[index1 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                        index1 += 4;
                        index1b += 6;
                    }
                    if (connections[col, row] == (int)connect.EW)
                    {
                        // Cell (4, 6): u 0.5 to 0.625, between the E and W pieces. Its wall is at
                        // (4, 7).
                        placeQuad(tilePos, ref vertices1, ref quadIndices1, col, row, index1, index1b);

                        randomTileCol = 4;
                        randomTileRow = 6;

                        uvs1[index1] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                        uvs1[index1 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                        uvs1[index1 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                        uvs1[index1 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                        index1 += 4;
                        index1b += 6;
                    }
                    if (connections[col, row] == (int)connect.NE)
                    {
                        // Cell (0, 4): v 0.5 to 0.625, the first cell of the corner block. Its
                        // wall is at (0, 5).
                        placeQuad(tilePos, ref vertices1, ref quadIndices1, col, row, index1, index1b);

                        randomTileCol = 0;
                        randomTileRow = 4;

                        uvs1[index1] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                        uvs1[index1 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                        uvs1[index1 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                        uvs1[index1 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                        index1 += 4;
                        index1b += 6;
                    }
                    if (connections[col, row] == (int)connect.NW)
                    {
                        // Cell (2, 4): u 0.25 to 0.375, v 0.5 to 0.625. Its wall is at (2, 5).
                        placeQuad(tilePos, ref vertices1, ref quadIndices1, col, row, index1, index1b);

                        randomTileCol = 2;
                        randomTileRow = 4;

                        uvs1[index1] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                        uvs1[index1 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                        uvs1[index1 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                        uvs1[index1 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                        index1 += 4;
                        index1b += 6;
                    }
                    if (connections[col, row] == (int)connect.SE)
                    {
                        // Cell (0, 6): v 0.75 to 0.875. Its wall is at (0, 7), in the top row.
                        placeQuad(tilePos, ref vertices1, ref quadIndices1, col, row, index1, index1b);

                        randomTileCol = 0;
                        randomTileRow = 6;

                        uvs1[index1] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                        uvs1[index1 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                        uvs1[index1 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                        uvs1[index1 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                        index1 += 4;
                        index1b += 6;
                    }
                    if (connections[col, row] == (int)connect.SW)
                    {
                        // Cell (2, 6): u 0.25 to 0.375, v 0.75 to 0.875. Its wall is at (2, 7).
                        placeQuad(tilePos, ref vertices1, ref quadIndices1, col, row, index1, index1b);

                        randomTileCol = 2;
                        randomTileRow = 6;

                        uvs1[index1] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                        uvs1[index1 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                        uvs1[index1 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                        uvs1[index1 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                        index1 += 4;
                        index1b += 6;
                    }
                    if (connections[col, row] == (int)connect.WNE)
                    {
                        // Cell (1, 4): u 0.125 to 0.25, v 0.5 to 0.625, between NE and NW. Its
                        // wall is at (1, 5).
                        placeQuad(tilePos, ref vertices1, ref quadIndices1, col, row, index1, index1b);

                        randomTileCol = 1;
                        randomTileRow = 4;

                        uvs1[index1] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                        uvs1[index1 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                        uvs1[index1 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                        uvs1[index1 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                        index1 += 4;
                        index1b += 6;
                    }
                    if (connections[col, row] == (int)connect.NES)
                    {
                        // Cell (0, 5): v 0.625 to 0.75, left of the cross piece. Its wall is at
                        // (0, 6).
                        placeQuad(tilePos, ref vertices1, ref quadIndices1, col, row, index1, index1b);

                        randomTileCol = 0;
                        randomTileRow = 5;

                        uvs1[index1] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                        uvs1[index1 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                        uvs1[index1 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                        uvs1[index1 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                        index1 += 4;
                        index1b += 6;
                    }
                    if (connections[col, row] == (int)connect.ESW)
                    {
                        // Cell (1, 6): u 0.125 to 0.25, v 0.75 to 0.875, one row above the cross
                        // piece. Its wall is at (1, 7).
                        placeQuad(tilePos, ref vertices1, ref quadIndices1, col, row, index1, index1b);

                        randomTileCol = 1;
                        randomTileRow = 6;

                        uvs1[index1] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                        uvs1[index1 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                        uvs1[index1 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                        uvs1[index1 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                        index1 += 4;
                        index1b += 6;
                    }
                    if (connections[col, row] == (int)connect.SWN)
                    {
                        // Cell (2, 5): u 0.25 to 0.375, v 0.625 to 0.75, right of the cross piece.
                        // Its wall is at (2, 6).
                        placeQuad(tilePos, ref vertices1, ref quadIndices1, col, row, index1, index1b);

                        randomTileCol = 2;
                        randomTileRow = 5;

                        uvs1[index1] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                        uvs1[index1 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                        uvs1[index1 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                        uvs1[index1 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                        index1 += 4;
                        index1b += 6;
                    }

                }

                // Adds walls and door overlays for every non-None tile to mesh 2, using that
                // mesh's own counters and the same centre as the floor quad.
                if (roomType[col, row] != (int)room.None) //pass 2 for wall tiles
                {
                    // Corridor wall cells sit exactly one row above the matching floor cells, so
                    // floor cell (c, r) becomes wall cell (c, r + 1): the N floor at (0, 1) has
                    // its wall at (0, 2), and the cross piece moves from (1, 5) to (1, 6).
                    if (roomType[col, row] == (int)room.Corridor && roomType[col, row] != (int)room.Landing)
                    {
                        if (connections[col, row] == (int)connect.NESW)
                        {
                            // Cell (1, 6): u 0.125 to 0.25, v 0.75 to 0.875.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 1;
                            randomTileRow = 6;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.N)
                        {
                            // Cell (0, 2): u 0 to 0.125, v 0.25 to 0.375.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 0;
                            randomTileRow = 2;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.E)
                        {
                            // Cell (3, 7): u 0.375 to 0.5, v 0.875 to 1.0, the top row of the
                            // atlas.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 3;
                            randomTileRow = 7;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.S)
                        {
                            // Cell (0, 4): u 0 to 0.125, v 0.5 to 0.625.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 0;
                            randomTileRow = 4;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.W)
                        {
                            // Cell (5, 7): u 0.625 to 0.75, v 0.875 to 1.0.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 5;
                            randomTileRow = 7;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.NS)
                        {
                            // Cell (0, 3): v 0.375 to 0.5, between the N and S walls.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 0;
                            randomTileRow = 3;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.EW)
                        {
                            // Cell (4, 7): u 0.5 to 0.625, v 0.875 to 1.0.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 4;
                            randomTileRow = 7;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.NE)
                        {
                            // Cell (0, 5): v 0.625 to 0.75.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 0;
                            randomTileRow = 5;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.NW)
                        {
                            // Cell (2, 5): u 0.25 to 0.375, v 0.625 to 0.75.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 2;
                            randomTileRow = 5;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.SE)
                        {
                            // Cell (0, 7): v 0.875 to 1.0, the top-left cell of the atlas.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 0;
                            randomTileRow = 7;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.SW)
                        {
                            // Cell (2, 7): u 0.25 to 0.375, v 0.875 to 1.0.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 2;
                            randomTileRow = 7;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.WNE)
                        {
                            // Cell (1, 5): u 0.125 to 0.25, v 0.625 to 0.75.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 1;
                            randomTileRow = 5;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.NES)
                        {
                            // Cell (0, 6): v 0.75 to 0.875.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 0;
                            randomTileRow = 6;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.ESW)
                        {
                            // Cell (1, 7): u 0.125 to 0.25, v 0.875 to 1.0.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 1;
                            randomTileRow = 7;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.SWN)
                        {
                            // Cell (2, 6): u 0.25 to 0.375, v 0.75 to 0.875.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 2;
                            randomTileRow = 6;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                    }
                    else if (roomType[col, row] != (int)room.Corridor && roomType[col, row] != (int)room.Landing)
                    {
                        // Landing tiles skip both branches and get no overlay. Door overlays reuse
                        // the corridor-wall arrangement in other cells: the corner, T and cross
                        // block is moved 5 columns right and 5 rows down, to columns 5 to 7 of
                        // rows 0 to 2. E, EW and W sit in row 0 columns 2 to 4, and N, NS and S in
                        // column 7 rows 3 to 5, so no door cell overlaps a corridor wall cell.
                        if (connections[col, row] == (int)connect.NESW)
                        {
                            // Cell (6, 1): u 0.75 to 0.875, v 0.125 to 0.25; the corridor cross
                            // wall uses (1, 6).
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 6;
                            randomTileRow = 1;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.NS)
                        {
                            // Cell (7, 4): u 0.875 to 1.0, v 0.5 to 0.625, between the N and S
                            // doors.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 7;
                            randomTileRow = 4;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.EW)
                        {
                            // Cell (3, 0): u 0.375 to 0.5, v 0 to 0.125, between the E and W doors
                            // on the bottom row.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 3;
                            randomTileRow = 0;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.NE)
                        {
                            // Cell (5, 0): u 0.625 to 0.75, v 0 to 0.125; the corridor NE wall
                            // uses (0, 5).
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 5;
                            randomTileRow = 0;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.NW)
                        {
                            // Cell (7, 0): u 0.875 to 1.0, v 0 to 0.125, the bottom-right cell of
                            // the atlas.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 7;
                            randomTileRow = 0;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.SE)
                        {
                            // Cell (5, 2): u 0.625 to 0.75, v 0.25 to 0.375; the corridor SE wall
                            // uses (0, 7).
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 5;
                            randomTileRow = 2;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.SW)
                        {
                            // Cell (7, 2): u 0.875 to 1.0, v 0.25 to 0.375.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 7;
                            randomTileRow = 2;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.WNE)
                        {
                            // Cell (6, 0): u 0.75 to 0.875, v 0 to 0.125, between NE and NW.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 6;
                            randomTileRow = 0;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.NES)
                        {
                            // Cell (5, 1): u 0.625 to 0.75, v 0.125 to 0.25, left of the cross
                            // door.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 5;
                            randomTileRow = 1;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.ESW)
                        {
                            // Cell (6, 2): u 0.75 to 0.875, v 0.25 to 0.375, one row above the
                            // cross door.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 6;
                            randomTileRow = 2;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.SWN)
                        {
                            // Cell (7, 1): u 0.875 to 1.0, v 0.125 to 0.25, right of the cross
                            // door.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 7;
                            randomTileRow = 1;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.N)
                        {
                            // Cell (7, 3): u 0.875 to 1.0, v 0.375 to 0.5; the corridor N wall
                            // uses (0, 2).
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 7;
                            randomTileRow = 3;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.E)
                        {
                            // Cell (2, 0): u 0.25 to 0.375, v 0 to 0.125, the left end of the E,
                            // EW, W run.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 2;
                            randomTileRow = 0;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.S)
                        {
                            // Cell (7, 5): u 0.875 to 1.0, v 0.625 to 0.75.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 7;
                            randomTileRow = 5;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                        if (connections[col, row] == (int)connect.W)
                        {
                            // Cell (4, 0): u 0.5 to 0.625, v 0 to 0.125, the right end of the E,
                            // EW, W run.
                            placeQuad(tilePos, ref vertices2, ref quadIndices2, col, row, index2, index2b);

                            randomTileCol = 4;
                            randomTileRow = 0;

                            uvs2[index2] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                            uvs2[index2 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                            uvs2[index2 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                            uvs2[index2 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                            index2 += 4;
                            index2b += 6;
                        }
                    }
                }
                
                // Room UVs are written to slots index3 + tlsubrow and so on, not to fixed offsets
                // 0 to 3. The four values are a permutation of 0 to 3 that moves each atlas corner
                // onto a different vertex, which rotates or mirrors the art without changing the
                // geometry. They start as the identity.
                int tlsubrow = 0;
                int trsubrow = 1;
                int blsubrow = 2;
                int brsubrow = 3;

                if (roomRotations[col, row] == ((int)rotations.None))
                {
                    // Restores the identity. For tile set 2 every later test fails, so the
                    // identity from the declarations stands for all rotations.
                    tlsubrow = 0;
                    trsubrow = 1;
                    blsubrow = 2;
                    brsubrow = 3;
                }
                else if(roomRotations[col, row] == ((int)rotations.Ninety) && tileSet.value != 2)
                {
                    // The atlas top-left corner goes to vertex 1 (top right), top-right to vertex
                    // 3 (bottom right) and bottom-left to vertex 0 (top left), so the art turns 90
                    // degrees clockwise.
                    tlsubrow = 1;
                    trsubrow = 3;
                    blsubrow = 0;
                    brsubrow = 2;
                }
                else if (roomRotations[col, row] == ((int)rotations.OneEighty) && tileSet.value !=2)
                {
                    // Each corner trades places with its diagonal opposite, which turns the art
                    // 180 degrees.
                    tlsubrow = 3;
                    trsubrow = 2;
                    blsubrow = 1;
                    brsubrow = 0;
                }
                else if (roomRotations[col, row] == ((int)rotations.TwoSeventy) && tileSet.value != 2)
                {
                    // Top-left goes to vertex 2 (bottom left) and top-right to vertex 0 (top
                    // left), so the art turns 90 degrees counterclockwise.
                    tlsubrow = 2;
                    trsubrow = 0;
                    blsubrow = 3;
                    brsubrow = 1;
                }
                else if (roomRotations[col, row] == ((int)rotations.FlipH) && tileSet.value != 2)
                {
                    // Top and bottom corners swap while the left and right sides stay, so the art
                    // is mirrored top to bottom.
                    tlsubrow = 2;
                    trsubrow = 3;
                    blsubrow = 0;
                    brsubrow = 1;
                }
                else if (roomRotations[col, row] == ((int)rotations.FlipHrot90) && tileSet.value != 2)
                {
                    // Top-left and bottom-right stay while top-right and bottom-left swap: a
                    // mirror across the diagonal through the top-left and bottom-right corners.
                    tlsubrow = 0;
                    trsubrow = 2;
                    blsubrow = 1;
                    brsubrow = 3;
                }
                else if (roomRotations[col, row] == ((int)rotations.FlipHrot180) && tileSet.value != 2)
                {
                    // Left and right corners swap while the top and bottom stay, so the art is
                    // mirrored left to right.
                    tlsubrow = 1;
                    trsubrow = 0;
                    blsubrow = 3;
                    brsubrow = 2;
                }
                else if (roomRotations[col, row] == ((int)rotations.FlipHrot270) && tileSet.value != 2)
                {
                    // Top-right and bottom-left stay while top-left and bottom-right swap: a
                    // mirror across the diagonal through the top-right and bottom-left corners.
                    tlsubrow = 3;
                    trsubrow = 1;
                    blsubrow = 2;
                    brsubrow = 0;
                }

                // Room art fills columns 0 to 3 of rows 0 to 4, one distinct cell per type: row 0
                // Landing, Debrief, Cargo, Ops; row 1 Armory, Barracks, Brig, Med; row 2
                // Engineering, Hydroponics, Power, Research; row 3 Lecture, Life, Liv, Servers;
                // row 4 Bar, Mess, Recroom, Shops. Each branch adds a room quad and a label quad
                // over the same cell.
                if (roomType[col, row] == (int)room.Landing) 
                {
                    // Cell (0, 0): u 0 to 0.125, v 0 to 0.125.
                    placeQuad(tilePos, ref vertices3, ref quadIndices3, col, row, index3, index3b);

                    randomTileCol = 0;
                    randomTileRow = 0;

                    // With Ninety, the top-left UV (0, 0.125) is written to vertex index3 + 1, the
                    // quad's top-right corner.
                    uvs3[index3 + tlsubrow] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs3[index3 + trsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs3[index3 + blsubrow] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs3[index3 + brsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    // index3 advances by 4 whatever the permutation, because the four slots
                    // written are always index3 to index3 + 3.
                    index3 += 4;
                    index3b += 6;

                    // The label quad reuses the cell just chosen but writes its corners in fixed
                    // order, so labels ignore the tile's rotation.
                    placeQuad(tilePos, ref vertices6, ref quadIndices6, col, row, index6, index6b);

                    uvs6[index6] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs6[index6 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs6[index6 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs6[index6 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index6 += 4;
                    index6b += 6;

                }
                else if (roomType[col, row] == (int)room.Debrief)
                {
                    // Cell (1, 0): u 0.125 to 0.25, v 0 to 0.125; the label quad below uses the
                    // same rectangle.
                    placeQuad(tilePos, ref vertices3, ref quadIndices3, col, row, index3, index3b);

                    randomTileCol = 1;
                    randomTileRow = 0;

                    uvs3[index3 + tlsubrow] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs3[index3 + trsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs3[index3 + blsubrow] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs3[index3 + brsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index3 += 4;
                    index3b += 6;

                    placeQuad(tilePos, ref vertices6, ref quadIndices6, col, row, index6, index6b);

                    uvs6[index6] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs6[index6 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs6[index6 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs6[index6 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index6 += 4;
                    index6b += 6;
                }
                else if (roomType[col, row] == (int)room.Armory)
                {
                    // Cell (0, 1): u 0 to 0.125, v 0.125 to 0.25.
                    placeQuad(tilePos, ref vertices3, ref quadIndices3, col, row, index3, index3b);

                    randomTileCol = 0;
                    randomTileRow = 1;

                    uvs3[index3 + tlsubrow] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs3[index3 + trsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs3[index3 + blsubrow] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs3[index3 + brsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index3 += 4;
                    index3b += 6;

                    placeQuad(tilePos, ref vertices6, ref quadIndices6, col, row, index6, index6b);

                    uvs6[index6] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs6[index6 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs6[index6 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs6[index6 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index6 += 4;
                    index6b += 6;
                }
                else if (roomType[col, row] == (int)room.Bar)
                {
                    // Cell (0, 4): u 0 to 0.125, v 0.5 to 0.625, the top-left cell of the room
                    // block.
                    placeQuad(tilePos, ref vertices3, ref quadIndices3, col, row, index3, index3b);

                    randomTileCol = 0;
                    randomTileRow = 4;

                    uvs3[index3 + tlsubrow] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs3[index3 + trsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs3[index3 + blsubrow] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs3[index3 + brsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index3 += 4;
                    index3b += 6;

                    placeQuad(tilePos, ref vertices6, ref quadIndices6, col, row, index6, index6b);

                    uvs6[index6] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs6[index6 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs6[index6 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs6[index6 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index6 += 4;
                    index6b += 6;
                }
                else if (roomType[col, row] == (int)room.Barracks)
                {
                    // Cell (1, 1): u 0.125 to 0.25, v 0.125 to 0.25.
                    placeQuad(tilePos, ref vertices3, ref quadIndices3, col, row, index3, index3b);

                    randomTileCol = 1;
                    randomTileRow = 1;

                    uvs3[index3 + tlsubrow] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs3[index3 + trsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs3[index3 + blsubrow] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs3[index3 + brsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index3 += 4;
                    index3b += 6;

                    placeQuad(tilePos, ref vertices6, ref quadIndices6, col, row, index6, index6b);

                    uvs6[index6] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs6[index6 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs6[index6 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs6[index6 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index6 += 4;
                    index6b += 6;
                }
                else if (roomType[col, row] == (int)room.Brig)
                {
                    // Cell (2, 1): u 0.25 to 0.375, v 0.125 to 0.25.
                    placeQuad(tilePos, ref vertices3, ref quadIndices3, col, row, index3, index3b);

                    randomTileCol = 2;
                    randomTileRow = 1;

                    uvs3[index3 + tlsubrow] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs3[index3 + trsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs3[index3 + blsubrow] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs3[index3 + brsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index3 += 4;
                    index3b += 6;

                    placeQuad(tilePos, ref vertices6, ref quadIndices6, col, row, index6, index6b);

                    uvs6[index6] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs6[index6 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs6[index6 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs6[index6 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index6 += 4;
                    index6b += 6;
                }
                else if (roomType[col, row] == (int)room.Cargo)
                {
                    // Cell (2, 0): u 0.25 to 0.375, v 0 to 0.125.
                    placeQuad(tilePos, ref vertices3, ref quadIndices3, col, row, index3, index3b);

                    randomTileCol = 2;
                    randomTileRow = 0;

                    uvs3[index3 + tlsubrow] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs3[index3 + trsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs3[index3 + blsubrow] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs3[index3 + brsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index3 += 4;
                    index3b += 6;

                    placeQuad(tilePos, ref vertices6, ref quadIndices6, col, row, index6, index6b);

                    uvs6[index6] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs6[index6 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs6[index6 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs6[index6 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index6 += 4;
                    index6b += 6;
                }
                else if (roomType[col, row] == (int)room.Engineering)
                {
                    // Cell (0, 2): u 0 to 0.125, v 0.25 to 0.375.
                    placeQuad(tilePos, ref vertices3, ref quadIndices3, col, row, index3, index3b);

                    randomTileCol = 0;
                    randomTileRow = 2;

                    uvs3[index3 + tlsubrow] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs3[index3 + trsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs3[index3 + blsubrow] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs3[index3 + brsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index3 += 4;
                    index3b += 6;

                    placeQuad(tilePos, ref vertices6, ref quadIndices6, col, row, index6, index6b);

                    uvs6[index6] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs6[index6 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs6[index6 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs6[index6 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index6 += 4;
                    index6b += 6;
                }
                else if (roomType[col, row] == (int)room.Hydroponics)
                {
                    // Cell (1, 2): u 0.125 to 0.25, v 0.25 to 0.375.
                    placeQuad(tilePos, ref vertices3, ref quadIndices3, col, row, index3, index3b);

                    randomTileCol = 1;
                    randomTileRow = 2;

                    uvs3[index3 + tlsubrow] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs3[index3 + trsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs3[index3 + blsubrow] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs3[index3 + brsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index3 += 4;
                    index3b += 6;

                    placeQuad(tilePos, ref vertices6, ref quadIndices6, col, row, index6, index6b);

                    uvs6[index6] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs6[index6 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs6[index6 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs6[index6 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index6 += 4;
                    index6b += 6;
                }
                else if (roomType[col, row] == (int)room.Lecture)
                {
                    // Cell (0, 3): u 0 to 0.125, v 0.375 to 0.5.
                    placeQuad(tilePos, ref vertices3, ref quadIndices3, col, row, index3, index3b);

                    randomTileCol = 0;
                    randomTileRow = 3;

                    uvs3[index3 + tlsubrow] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs3[index3 + trsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs3[index3 + blsubrow] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs3[index3 + brsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index3 += 4;
                    index3b += 6;

                    placeQuad(tilePos, ref vertices6, ref quadIndices6, col, row, index6, index6b);

                    uvs6[index6] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs6[index6 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs6[index6 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs6[index6 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index6 += 4;
                    index6b += 6;
                }
                else if (roomType[col, row] == (int)room.Life)
                {
                    // Cell (1, 3): u 0.125 to 0.25, v 0.375 to 0.5.
                    placeQuad(tilePos, ref vertices3, ref quadIndices3, col, row, index3, index3b);

                    randomTileCol = 1;
                    randomTileRow = 3;

                    uvs3[index3 + tlsubrow] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs3[index3 + trsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs3[index3 + blsubrow] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs3[index3 + brsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index3 += 4;
                    index3b += 6;

                    placeQuad(tilePos, ref vertices6, ref quadIndices6, col, row, index6, index6b);

                    uvs6[index6] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs6[index6 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs6[index6 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs6[index6 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index6 += 4;
                    index6b += 6;
                }
                else if (roomType[col, row] == (int)room.Liv)
                {
                    // Cell (2, 3): u 0.25 to 0.375, v 0.375 to 0.5.
                    placeQuad(tilePos, ref vertices3, ref quadIndices3, col, row, index3, index3b);

                    randomTileCol = 2;
                    randomTileRow = 3;

                    uvs3[index3 + tlsubrow] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs3[index3 + trsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs3[index3 + blsubrow] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs3[index3 + brsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index3 += 4;
                    index3b += 6;

                    placeQuad(tilePos, ref vertices6, ref quadIndices6, col, row, index6, index6b);

                    uvs6[index6] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs6[index6 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs6[index6 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs6[index6 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index6 += 4;
                    index6b += 6;
                }
                else if (roomType[col, row] == (int)room.Med)
                {
                    // Cell (3, 1): u 0.375 to 0.5, v 0.125 to 0.25.
                    placeQuad(tilePos, ref vertices3, ref quadIndices3, col, row, index3, index3b);

                    randomTileCol = 3;
                    randomTileRow = 1;

                    uvs3[index3 + tlsubrow] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs3[index3 + trsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs3[index3 + blsubrow] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs3[index3 + brsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index3 += 4;
                    index3b += 6;

                    placeQuad(tilePos, ref vertices6, ref quadIndices6, col, row, index6, index6b);

                    uvs6[index6] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs6[index6 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs6[index6 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs6[index6 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index6 += 4;
                    index6b += 6;
                }
                else if (roomType[col, row] == (int)room.Mess)
                {
                    // Cell (1, 4): u 0.125 to 0.25, v 0.5 to 0.625.
                    placeQuad(tilePos, ref vertices3, ref quadIndices3, col, row, index3, index3b);

                    randomTileCol = 1;
                    randomTileRow = 4;

                    uvs3[index3 + tlsubrow] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs3[index3 + trsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs3[index3 + blsubrow] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs3[index3 + brsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index3 += 4;
                    index3b += 6;

                    placeQuad(tilePos, ref vertices6, ref quadIndices6, col, row, index6, index6b);

                    uvs6[index6] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs6[index6 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs6[index6 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs6[index6 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index6 += 4;
                    index6b += 6;
                }
                else if (roomType[col, row] == (int)room.Ops)
                {
                    // Cell (3, 0): u 0.375 to 0.5, v 0 to 0.125, the bottom-right cell of the room
                    // block.
                    placeQuad(tilePos, ref vertices3, ref quadIndices3, col, row, index3, index3b);

                    randomTileCol = 3;
                    randomTileRow = 0;

                    uvs3[index3 + tlsubrow] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs3[index3 + trsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs3[index3 + blsubrow] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs3[index3 + brsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index3 += 4;
                    index3b += 6;

                    placeQuad(tilePos, ref vertices6, ref quadIndices6, col, row, index6, index6b);

                    uvs6[index6] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs6[index6 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs6[index6 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs6[index6 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index6 += 4;
                    index6b += 6;
                }
                else if (roomType[col, row] == (int)room.Power)
                {
                    // Cell (2, 2): u 0.25 to 0.375, v 0.25 to 0.375.
                    placeQuad(tilePos, ref vertices3, ref quadIndices3, col, row, index3, index3b);

                    randomTileCol = 2;
                    randomTileRow = 2;

                    uvs3[index3 + tlsubrow] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs3[index3 + trsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs3[index3 + blsubrow] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs3[index3 + brsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index3 += 4;
                    index3b += 6;

                    placeQuad(tilePos, ref vertices6, ref quadIndices6, col, row, index6, index6b);

                    uvs6[index6] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs6[index6 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs6[index6 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs6[index6 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index6 += 4;
                    index6b += 6;
                }
                else if (roomType[col, row] == (int)room.Recroom)
                {
                    // Cell (2, 4): u 0.25 to 0.375, v 0.5 to 0.625.
                    placeQuad(tilePos, ref vertices3, ref quadIndices3, col, row, index3, index3b);

                    randomTileCol = 2;
                    randomTileRow = 4;

                    uvs3[index3 + tlsubrow] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs3[index3 + trsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs3[index3 + blsubrow] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs3[index3 + brsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index3 += 4;
                    index3b += 6;

                    placeQuad(tilePos, ref vertices6, ref quadIndices6, col, row, index6, index6b);

                    uvs6[index6] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs6[index6 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs6[index6 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs6[index6 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index6 += 4;
                    index6b += 6;
                }
                else if (roomType[col, row] == (int)room.Research)
                {
                    // Cell (3, 2): u 0.375 to 0.5, v 0.25 to 0.375.
                    placeQuad(tilePos, ref vertices3, ref quadIndices3, col, row, index3, index3b);

                    randomTileCol = 3;
                    randomTileRow = 2;

                    uvs3[index3 + tlsubrow] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs3[index3 + trsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs3[index3 + blsubrow] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs3[index3 + brsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index3 += 4;
                    index3b += 6;

                    placeQuad(tilePos, ref vertices6, ref quadIndices6, col, row, index6, index6b);

                    uvs6[index6] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs6[index6 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs6[index6 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs6[index6 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index6 += 4;
                    index6b += 6;
                }
                else if (roomType[col, row] == (int)room.Servers)
                {
                    // Cell (3, 3): u 0.375 to 0.5, v 0.375 to 0.5.
                    placeQuad(tilePos, ref vertices3, ref quadIndices3, col, row, index3, index3b);

                    randomTileCol = 3;
                    randomTileRow = 3;

                    uvs3[index3 + tlsubrow] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs3[index3 + trsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs3[index3 + blsubrow] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs3[index3 + brsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index3 += 4;
                    index3b += 6;

                    placeQuad(tilePos, ref vertices6, ref quadIndices6, col, row, index6, index6b);

                    uvs6[index6] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs6[index6 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs6[index6 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs6[index6 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index6 += 4;
                    index6b += 6;
                }
                else if (roomType[col, row] == (int)room.Shops)
                {
                    // Cell (3, 4): u 0.375 to 0.5, v 0.5 to 0.625, the top-right cell of the room
                    // block.
                    placeQuad(tilePos, ref vertices3, ref quadIndices3, col, row, index3, index3b);

                    randomTileCol = 3;
                    randomTileRow = 4;

                    uvs3[index3 + tlsubrow] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs3[index3 + trsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs3[index3 + blsubrow] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs3[index3 + brsubrow] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index3 += 4;
                    index3b += 6;

                    placeQuad(tilePos, ref vertices6, ref quadIndices6, col, row, index6, index6b);

                    uvs6[index6] = new Vector2(randomTileCol / 8.0f, (randomTileRow / 8.0f) + 0.125f); // Top Left
                    uvs6[index6 + 1] = new Vector2((randomTileCol / 8.0f) + 0.125f, (randomTileRow / 8.0f) + 0.125f); // Top Right
                    uvs6[index6 + 2] = new Vector2(randomTileCol / 8.0f, randomTileRow / 8.0f); // Bottom Left
                    uvs6[index6 + 3] = new Vector2((randomTileCol / 8.0f) + 0.125f, randomTileRow / 8.0f); // Bottom Right

                    index6 += 4;
                    index6b += 6;
                }

                // Steps one tile right once every layer for this tile has been written.
                tilePos = new Vector3(tilePos.x + 1.28f, tilePos.y, tilePos.z);
            }
            // col equals savefile.width here, so this rewinds x to the first column and moves up
            // one row; width 10 subtracts 12.8.
            tilePos = new Vector3(tilePos.x - 1.28f * col, tilePos.y + 1.28f, tilePos.z);
        }

        // Vertices are assigned before triangles because Unity rejects triangle indices beyond the
        // current vertex count. The UV array must match the vertex array in length, which holds
        // because both were sized numQuads * 4. By now meshFilter1.mesh is mesh1, so the UVs land
        // on the same mesh.
        mesh1.vertices = vertices1;
        mesh1.triangles = quadIndices1;
        meshFilter1.mesh.uv = uvs1;
        // Normals follow the clockwise winding set in placeQuad, so every face normal points
        // towards negative z, the camera side.
        mesh1.RecalculateNormals();

        mesh2.vertices = vertices2;
        mesh2.triangles = quadIndices2;
        meshFilter2.mesh.uv = uvs2;
        mesh2.RecalculateNormals();

        mesh3.vertices = vertices3;
        mesh3.triangles = quadIndices3;
        meshFilter3.mesh.uv = uvs3;
        mesh3.RecalculateNormals();

        mesh4.vertices = vertices4;
        mesh4.triangles = quadIndices4;
        meshFilter4.mesh.uv = uvs4;
        mesh4.RecalculateNormals();

        mesh5.vertices = vertices5;
        mesh5.triangles = quadIndices5;
        meshFilter5.mesh.uv = uvs5;
        mesh5.RecalculateNormals();

        mesh6.vertices = vertices6;
        mesh6.triangles = quadIndices6;
        meshFilter6.mesh.uv = uvs6;
        mesh6.RecalculateNormals();
    }

    /// <summary>
    /// Sizes the orthographic view to the larger station side and passes pan limits to
    /// BuildCameraMovement. orthographicSize is half the view height: a 10 by 20 station gives (20
    /// + 1) * 1.28 / 2 = 13.44, which is the half-height 12.8 plus half a tile.
    /// </summary>
    void manageCamera()
    {
        float orthSize = 1;
        // The two conditions cover every width and height pair, so orthSize always replaces its
        // initial value of 1.
        if (savefile.height >= savefile.width)
        {
            orthSize = (savefile.height + 1) * 1.28f / 2.0f;
            mainCam.orthographicSize = orthSize;
        }
        else if (savefile.width > savefile.height)
        {
            orthSize = (savefile.width + 1) * 1.28f / 2.0f;
            mainCam.orthographicSize = orthSize;
        }

        // GetComponent returns null when Camera.main has no BuildCameraMovement, and the next line
        // then throws a NullReferenceException.
        BuildCameraMovement cam = Camera.main.GetComponent<BuildCameraMovement>();
        // maxCamSize and orthoSize both receive the fitted size, so the starting zoom equals the
        // value passed as maxCamSize.
        cam.maxCamSize = orthSize;
        cam.orthoSize = orthSize;
        // Width 10 gives (10 - 3) * 1.28 / 2 = 4.48, which is 1.5 tiles short of the grid's
        // half-width of 6.4. A width under 3 makes this bound negative.
        cam.xBound = (savefile.width - 3) * 1.28f / 2.0f;
        cam.yBound = (savefile.height - 3) * 1.28f / 2.0f;
        // Recentres on the origin, where both renderers centre the station. z -10 keeps the camera
        // in front of sprites at about z -1 and labels at -4.5 or -6.
        Camera.main.transform.position = new Vector3(0, 0, -10);
    }

    /// <summary>
    /// Makes one sprite GameObject under parentGameObject. Depth is (tilePos.z - layer) / 10, so
    /// with tilePos.z at 0, layers 10, 11 and 12 sit at z -1, -1.1 and -1.2, with each higher layer
    /// nearer the camera at z -10. The layer number also becomes the object's Unity layer, so it
    /// must be within 0 to 31.
    /// </summary>
    void placeSprite(Vector3 tilePos, Sprite tileSprite, int layer)
    {
        GameObject tile = new GameObject();
        tile.transform.parent = parentGameObject.transform;
        tile.transform.position = new Vector3(tilePos.x, tilePos.y, ((tilePos.z) - layer) / 10);
        tile.AddComponent<SpriteRenderer>();
        tile.GetComponent<SpriteRenderer>().sprite = tileSprite;
        // Reading Renderer.material gives this object its own material instance, whose shader is
        // then replaced; Shader.Find needs Sprites/Diffuse to be available at runtime.
        tile.GetComponent<Renderer>().material.shader = Shader.Find("Sprites/Diffuse");
        tile.layer = layer;
    }

    /// <summary>
    /// Room-art version of placeSprite. It uses the same placement and depth, and adds a
    /// descriptive name plus a rotation or mirror taken from roomRotations[rowS, colS]; quadRend
    /// passes x as rowS and y as colS.
    /// </summary>
    void placeSprite(Vector3 tilePos, Sprite tileSprite, int layer, int rowS, int colS) //tilepos, sprite, layer, coordinate position
    {
        // The name shows x, then y counted from the top, then the sprite name: in a 20-high
        // station, tile (4, 0) is named "4,19: " followed by the sprite's name. tileSprite must
        // not be null, because its name is read here.
        GameObject tile = new GameObject((rowS.ToString() + "," + (savefile.height - colS - 1).ToString()) + ": " + tileSprite.name);
        tile.transform.parent = parentGameObject.transform;

        tile.transform.position = new Vector3(tilePos.x, tilePos.y, ((tilePos.z) - layer) / 10);
        tile.AddComponent<SpriteRenderer>();
        tile.GetComponent<SpriteRenderer>().sprite = tileSprite;
        tile.GetComponent<Renderer>().material.shader = Shader.Find("Sprites/Diffuse");
        tile.layer = layer;

        // Tile set 2 leaves every room sprite unrotated and unmirrored.
        if (tileSet.value == 2)
        {

        }
        else
        {
            // Rotations use Euler z angles, which turn the sprite counterclockwise as seen from
            // the camera: Ninety becomes 180 degrees, OneEighty 270 and TwoSeventy 90. The mirror
            // cases use a negative scale on x or y.
            if (roomRotations[rowS, colS] == (int)rotations.None)
            {

            }
            else if (roomRotations[rowS, colS] == (int)rotations.Ninety)
            {
                tile.transform.rotation = Quaternion.identity * Quaternion.Euler(0, 0, 180);
            }
            else if (roomRotations[rowS, colS] == (int)rotations.FlipH)
            {
                // A -1 x scale mirrors the sprite left to right about its centre.
                tile.transform.localScale = new Vector3(-1, 1, 1);
            }
            else if (roomRotations[rowS, colS] == (int)rotations.FlipHrot90)
            {
                // A -1 y scale mirrors the sprite top to bottom about its centre.
                tile.transform.localScale = new Vector3(1, -1, 1);
            }
            else if (roomRotations[rowS, colS] == (int)rotations.FlipHrot180)
            {
                // Unity applies scale before rotation, so mirroring x and then turning 270 degrees
                // maps (x, y) to (y, x): a mirror across the diagonal through the bottom-left and
                // top-right corners.
                tile.transform.localScale = new Vector3(-1, 1, 1);
                tile.transform.rotation = Quaternion.identity * Quaternion.Euler(0, 0, 270);
            }
            else if (roomRotations[rowS, colS] == (int)rotations.FlipHrot270)
            {
                // Mirroring y and then turning 270 degrees maps (x, y) to (-y, -x): a mirror
                // across the diagonal through the top-left and bottom-right corners.
                tile.transform.localScale = new Vector3(1, -1, 1);
                tile.transform.rotation = Quaternion.identity * Quaternion.Euler(0, 0, 270);
            }
            else if (roomRotations[rowS, colS] == (int)rotations.OneEighty)
            {
                tile.transform.rotation = Quaternion.identity * Quaternion.Euler(0, 0, 270);
            }
            else if (roomRotations[rowS, colS] == (int)rotations.TwoSeventy)
            {
                tile.transform.rotation = Quaternion.identity * Quaternion.Euler(0, 0, 90);
            }
        }
    }

    /// <summary>
    /// Sprite-based counterpart of meshRend. It rebuilds the station as GameObjects under a fresh
    /// SpaceStation root: a floor on layer 10, a wall or door on layer 11 and room art on layer 12.
    /// It needs readFromFile first, and the only UI option it reads is tileSet, through
    /// placeSprite.
    /// </summary>
    void quadRend()
    {
        Vector3 tilePos = Vector3.zero;

        // Uses the same bottom-left starting centre as meshRend, so both renderers place tile (x,
        // y) at the same world position.
        tilePos = new Vector3(tilePos.x - (savefile.width - 1) * 1.28f / 2, tilePos.y - (savefile.height - 1) * 1.28f / 2, tilePos.z);

        // The old root, found by name, is destroyed at the end of the frame, while the new root
        // with the same name is created immediately.
        Destroy(GameObject.Find("SpaceStation"));

        // Must be set before the loop, because every placeSprite call parents to it.
        parentGameObject = new GameObject("SpaceStation");
        int row = 0;
        int col = 0;

        // Here col counts rows (y) and row counts columns (x), so roomType[row, col] still reads
        // [x, y]. row equals savefile.width when the inner loop ends.
        for (col = 0; col < savefile.height; col++)
        {
            for (row = 0; row < savefile.width; row++)
            {
                // Uses the same noise inputs as meshRend, so both renderers sample the same value
                // for a given tile.
                float xPos = (float)row / savefile.width * scale;
                float yPos = (float)col / savefile.height * scale;

                if (roomType[row, col] != (int)room.None && roomType[row, col] != (int)room.Corridor)
                {
                    // With 4 base sprites, noise 0.6 gives 2.4, which rounds to 2. % and Abs keep
                    // the index within 0 to Length - 1, and an empty array makes the modulus
                    // divide by zero.
                    int randomTile = Mathf.Abs(Mathf.RoundToInt(Mathf.PerlinNoise(xPos, yPos) * baseSprites.Length) % baseSprites.Length);

                    // Layer 10 is the lowest of the three, so the floor sits at z -1 behind walls
                    // and room art.
                    placeSprite(tilePos, baseSprites[randomTile], 10);
                }
                else if (roomType[row, col] == (int)room.Corridor)
                {
                    //floor connections
                    if (connections[row, col] == ((int)connect.NESW))
                    {
                        // Exact-match tests as in meshRend: each corridor tile gets at most one
                        // floor sprite, and none for connect.Empty.
                        placeSprite(tilePos, corridorFloorNESW, 10);
                    }
                    if (connections[row, col] == ((int)connect.N))
                    {
                        placeSprite(tilePos, corridorFloorN, 10);
                    }
                    if (connections[row, col] == ((int)connect.E))
                    {
                        placeSprite(tilePos, corridorFloorE, 10);
                    }
                    if (connections[row, col] == ((int)connect.S))
                    {
                        placeSprite(tilePos, corridorFloorS, 10);
                    }
                    if (connections[row, col] == ((int)connect.W))
                    {
                        placeSprite(tilePos, corridorFloorW, 10);
                    }
                    if (connections[row, col] == ((int)connect.NS))
                    {
                        placeSprite(tilePos, corridorFloorNS, 10);
                    }
                    if (connections[row, col] == ((int)connect.EW))
                    {
                        placeSprite(tilePos, corridorFloorEW, 10);
                    }
                    if (connections[row, col] == ((int)connect.NE))
                    {
                        placeSprite(tilePos, corridorFloorNE, 10);
                    }
                    if (connections[row, col] == ((int)connect.NW))
                    {
                        placeSprite(tilePos, corridorFloorNW, 10);
                    }
                    if (connections[row, col] == ((int)connect.SE))
                    {
                        placeSprite(tilePos, corridorFloorSE, 10);
                    }
                    if (connections[row, col] == ((int)connect.SW))
                    {
                        placeSprite(tilePos, corridorFloorSW, 10);
                    }
                    if (connections[row, col] == ((int)connect.WNE))
                    {
                        placeSprite(tilePos, corridorFloorWNE, 10);
                    }
                    if (connections[row, col] == ((int)connect.NES))
                    {
                        placeSprite(tilePos, corridorFloorNES, 10);
                    }
                    if (connections[row, col] == ((int)connect.ESW))
                    {
                        placeSprite(tilePos, corridorFloorESW, 10);
                    }
                    if (connections[row, col] == ((int)connect.SWN))
                    {
                        placeSprite(tilePos, corridorFloorSWN, 10);
                    }
                }

                // Wall pass on layer 11 for every non-None tile: corridors get corridor walls,
                // Landing gets nothing, and every other type gets a door overlay.
                if (roomType[row, col] != ((int)room.None)) //wall tiles
                {
                    if (roomType[row, col] == (int)room.Corridor && roomType[row, col] != (int)room.Landing)
                    {
                        if (connections[row, col] == ((int)connect.NESW))
                        {
                            placeSprite(tilePos, corridorWallNESW, 11);
                        }
                        if (connections[row, col] == ((int)connect.N))
                        {
                            placeSprite(tilePos, corridorWallN, 11);

                        }
                        if (connections[row, col] == ((int)connect.E))
                        {
                            placeSprite(tilePos, corridorWallE, 11);

                        }
                        if (connections[row, col] == ((int)connect.S))
                        {
                            placeSprite(tilePos, corridorWallS, 11);

                        }
                        if (connections[row, col] == ((int)connect.W))
                        {
                            placeSprite(tilePos, corridorWallW, 11);

                        }
                        if (connections[row, col] == ((int)connect.NS))
                        {
                            placeSprite(tilePos, corridorWallNS, 11);

                        }
                        if (connections[row, col] == ((int)connect.EW))
                        {
                            placeSprite(tilePos, corridorWallEW, 11);

                        }
                        if (connections[row, col] == ((int)connect.NE))
                        {
                            placeSprite(tilePos, corridorWallNE, 11);

                        }
                        if (connections[row, col] == ((int)connect.NW))
                        {
                            placeSprite(tilePos, corridorWallNW, 11);

                        }
                        if (connections[row, col] == ((int)connect.SE))
                        {
                            placeSprite(tilePos, corridorWallSE, 11);

                        }
                        if (connections[row, col] == ((int)connect.SW))
                        {
                            placeSprite(tilePos, corridorWallSW, 11);

                        }
                        if (connections[row, col] == ((int)connect.WNE))
                        {
                            placeSprite(tilePos, corridorWallWNE, 11);

                        }
                        if (connections[row, col] == ((int)connect.NES))
                        {
                            placeSprite(tilePos, corridorWallNES, 11);

                        }
                        if (connections[row, col] == ((int)connect.ESW))
                        {
                            placeSprite(tilePos, corridorWallESW, 11);

                        }
                        if (connections[row, col] == ((int)connect.SWN))
                        {
                            placeSprite(tilePos, corridorWallSWN, 11);

                        }
                    }
                    else if (roomType[row, col] != (int)room.Corridor && roomType[row, col] != (int)room.Landing)
                    {
                        // Door sprites are tested in a different order from the corridor walls,
                        // but every test is an exact match, so the order does not change which
                        // sprite is placed.
                        if (connections[row, col] == ((int)connect.NESW))
                        {
                            placeSprite(tilePos, doorsNESW, 11);
                        }
                        if (connections[row, col] == ((int)connect.NS))
                        {
                            placeSprite(tilePos, doorsNS, 11);

                        }
                        if (connections[row, col] == ((int)connect.EW))
                        {
                            placeSprite(tilePos, doorsEW, 11);

                        }
                        if (connections[row, col] == ((int)connect.NE))
                        {
                            placeSprite(tilePos, doorsNE, 11);

                        }
                        if (connections[row, col] == ((int)connect.NW))
                        {
                            placeSprite(tilePos, doorsNW, 11);

                        }
                        if (connections[row, col] == ((int)connect.SE))
                        {
                            placeSprite(tilePos, doorsSE, 11);

                        }
                        if (connections[row, col] == ((int)connect.SW))
                        {
                            placeSprite(tilePos, doorsSW, 11);

                        }
                        if (connections[row, col] == ((int)connect.WNE))
                        {
                            placeSprite(tilePos, doorsWNE, 11);

                        }
                        if (connections[row, col] == ((int)connect.NES))
                        {
                            placeSprite(tilePos, doorsNES, 11);

                        }
                        if (connections[row, col] == ((int)connect.ESW))
                        {
                            placeSprite(tilePos, doorsESW, 11);

                        }
                        if (connections[row, col] == ((int)connect.SWN))
                        {
                            placeSprite(tilePos, doorsSWN, 11);

                        }
                        if (connections[row, col] == ((int)connect.N))
                        {
                            placeSprite(tilePos, doorsN, 11);

                        }
                        if (connections[row, col] == ((int)connect.E))
                        {
                            placeSprite(tilePos, doorsE, 11);

                        }
                        if (connections[row, col] == ((int)connect.S))
                        {
                            placeSprite(tilePos, doorsS, 11);

                        }
                        if (connections[row, col] == ((int)connect.W))
                        {
                            placeSprite(tilePos, doorsW, 11);

                        }
                    }

                }

                // Room art goes through the five-argument overload, so only this layer responds to
                // roomRotations. Corridor, Edge, Unreserved, Empty and None fall through every
                // test.
                if (roomType[row, col] == ((int)room.Landing)) //room pass
                {
                    // Layer 12 puts room art at z -1.2, in front of floors and walls.
                    placeSprite(tilePos, landingPad, 12, row, col);
                }
                else if (roomType[row, col] == ((int)room.Debrief))
                {
                    placeSprite(tilePos, debfriefRoom, 12, row, col);
                }
                else if (roomType[row, col] == ((int)room.Armory))
                {
                    placeSprite(tilePos, armoryRoom, 12, row, col);
                }
                else if (roomType[row, col] == ((int)room.Bar))
                {
                    placeSprite(tilePos, barRoom, 12, row, col);
                }
                else if (roomType[row, col] == ((int)room.Barracks))
                {
                    placeSprite(tilePos, barracksRoom, 12, row, col);
                }
                else if (roomType[row, col] == ((int)room.Brig))
                {
                    placeSprite(tilePos, brigRoom, 12, row, col);
                }
                else if (roomType[row, col] == ((int)room.Cargo))
                {
                    placeSprite(tilePos, cargoBay, 12, row, col);
                }
                else if (roomType[row, col] == ((int)room.Engineering))
                {
                    placeSprite(tilePos, engineeringRoom, 12, row, col);
                }
                else if (roomType[row, col] == ((int)room.Hydroponics))
                {
                    // Hydroponics tiles draw the arboretumRoom sprite.
                    placeSprite(tilePos, arboretumRoom, 12, row, col);
                }
                else if (roomType[row, col] == ((int)room.Lecture))
                {
                    placeSprite(tilePos, lectureRoom, 12, row, col);
                }
                else if (roomType[row, col] == ((int)room.Life))
                {
                    placeSprite(tilePos, lifeSupportRoom, 12, row, col);
                }
                else if (roomType[row, col] == ((int)room.Liv))
                {
                    placeSprite(tilePos, livingQuartersRoom, 12, row, col);
                }
                else if (roomType[row, col] == ((int)room.Med))
                {
                    placeSprite(tilePos, medBay, 12, row, col);
                }
                else if (roomType[row, col] == ((int)room.Mess))
                {
                    placeSprite(tilePos, messHallRoom, 12, row, col);
                }
                else if (roomType[row, col] == ((int)room.Ops))
                {
                    placeSprite(tilePos, opsRoom, 12, row, col);
                }
                else if (roomType[row, col] == ((int)room.Power))
                {
                    placeSprite(tilePos, powerGenRoom, 12, row, col);
                }
                else if (roomType[row, col] == ((int)room.Recroom))
                {
                    placeSprite(tilePos, recreationRoom, 12, row, col);
                }
                else if (roomType[row, col] == ((int)room.Research))
                {
                    placeSprite(tilePos, researchRoom, 12, row, col);
                }
                else if (roomType[row, col] == ((int)room.Servers))
                {
                    placeSprite(tilePos, serverRoom, 12, row, col);
                }
                else if (roomType[row, col] == ((int)room.Shops))
                {
                    placeSprite(tilePos, shopsRoom, 12, row, col);
                }
                
                // Steps one tile right after all three layers for this tile are placed.
                tilePos = new Vector3(tilePos.x + 1.28f, tilePos.y, tilePos.z);
            }
            // row equals savefile.width here, so this rewinds x to the first column and moves up
            // one row, as in meshRend.
            tilePos = new Vector3(tilePos.x - 1.28f * row, tilePos.y + 1.28f, tilePos.z);
        }
    }
}
