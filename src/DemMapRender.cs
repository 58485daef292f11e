/*
 * Builds three flat tile meshes for a grid-based station map: floor, walls and room overlays. The
 * map comes from a JSON save kept in PlayerPrefs. renderStation is the entry point. readFromFile
 * unpacks the save's flat arrays into per-tile grid fields, and meshRend then visits every tile
 * once. For each mesh it appends at most one quad per tile through placeQuad, picking a cell of an
 * 8 by 8 texture atlas from the tile's room type, connection value and rotation. The grid is
 * centred on the world origin with tiles 1.28 units apart, and manageCamera sizes an orthographic
 * camera and a BuildCameraMovement component to that same extent.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using UnityEngine.UI;
/// <summary>
/// The floor, walls and rooms renderer objects must each carry a MeshFilter and a Renderer.
/// meshRend fetches both with GetComponent and replaces their mesh and material on every render.
/// </summary>
public class DemMapRender : MonoBehaviour
{
    /// <summary>
    /// Multiplies the normalised tile coordinates passed to Mathf.PerlinNoise when meshRend picks
    /// floor cells, so it sets how fast the floor pattern varies from tile to tile; quad size and
    /// spacing do not depend on it.
    /// </summary>
    private float scale = 1f;        //use this to control zoom
    /// <summary>
    /// Room type per tile, sized [width, height] so the first index is the column and the second
    /// the row, holding the integer values of the room enum that meshRend compares against.
    /// </summary>
    private int[,] roomType;
    /// <summary>
    /// Connection value per tile, using the connect enum; it selects the corridor floor cell and
    /// the wall cell for that tile.
    /// </summary>
    private int[,] connections;
    /// <summary>
    /// Rotation code per tile from the rotations enum; only the room overlay mesh reads it, to
    /// decide which quad corner receives which corner of the atlas cell.
    /// </summary>
    private int[,] roomRotations;
    private int[,] floorTiles;
    private int[,] fogOfWar;
    private float coordDepth;
    private GameObject parentGameObject;

    /// <summary>
    /// Starts as a fresh instance with width and height 0, so when no save exists readFromFile
    /// builds zero-sized grids and meshRend's loops never run, leaving all three meshes empty. Once
    /// a load succeeds, the last loaded data stays here.
    /// </summary>
    SaveFile savefile = new SaveFile();
    /// <summary>
    /// Shape of the JSON stored under the SpaceStation PlayerPrefs key; JsonUtility fills these
    /// public fields by matching JSON keys to field names, so renaming a field stops that value
    /// from loading.
    /// </summary>
    [Serializable]
    public class SaveFile
    {
        /// <summary>
        /// Number of tile columns: the first grid dimension and the outer loop bound when the flat
        /// arrays are unpacked.
        /// </summary>
        public int width;
        /// <summary>
        /// Number of tile rows: the second grid dimension and the inner loop bound when unpacking.
        /// </summary>
        public int height;
        public int numberOfEdgeTiles;
        public int maxCorridors;
        public List<int> freeRow = new List<int>();
        public List<int> freeCol = new List<int>();
        public UnityEngine.Random.State state;
        /// <summary>
        /// Room types flattened column by column: the tile at column j, row i sits at index j *
        /// height + i. For width 4 and height 3, tile [2, 1] is entry 2 * 3 + 1 = 7. This array and
        /// the three below must each hold at least width * height entries, or the copy loop in
        /// readFromFile runs past the end.
        /// </summary>
        public int[] roomsTiles;
        /// <summary>
        /// Connection values in the same column-major layout as roomsTiles.
        /// </summary>
        public int[] connections;
        /// <summary>
        /// Rotation codes in the same column-major layout as roomsTiles.
        /// </summary>
        public int[] rotations;
        public int[] fogofwar;
    }
    /// <summary>
    /// manageCamera sets the orthographic size on this camera, while the position and
    /// BuildCameraMovement settings go to Camera.main.
    /// </summary>
    public Camera mainCam;

    [Header("Renderer Objects")]
    public GameObject floorRenderer;
    /// <summary>
    /// Receives the wall mesh, one quad per tile whose connection value and room type have a wall
    /// cell.
    /// </summary>
    public GameObject wallsRenderer;
    /// <summary>
    /// Receives the room overlay mesh, the only mesh whose UVs follow the tile's rotation code.
    /// </summary>
    public GameObject roomsRenderer;
    public GameObject gridRenderer;
    public GameObject fowRenderer;
    /// <summary>
    /// Every child of this object is destroyed at the start of meshRend, so anything parented under
    /// it lasts only until the next render.
    /// </summary>
    public GameObject coords;

    /// <summary>
    /// Treated as an 8 by 8 grid of cells, since every UV written for it is a multiple of 0.125.
    /// </summary>
    public Material floorAtlas;
    /// <summary>
    /// Uses the same 8 by 8 cell layout as the floor atlas.
    /// </summary>
    public Material wallsAtlas;
    /// <summary>
    /// Uses the same 8 by 8 cell layout; room cells sit in columns 0 to 3 and rows 0 to 4.
    /// </summary>
    public Material roomsAtlas;

    /// <summary>
    /// Codes start at 1. A value with no member here, such as 0, matches no branch in meshRend, so
    /// the n, e, w, s defaults apply and the room image stays upright.
    /// </summary>
    enum rotations
    {
        None = 1,
        Ninety = 2,
        OneEighty = 3,
        TwoSeventy = 4,
        FlipH = 5,
        FlipHrot90 = 6,
        FlipHrot180 = 7,
        FlipHrot270 = 8,

    };
    /// <summary>
    /// Values start at 100. room.None tiles get no floor, wall or room quad. Corridor and Landing
    /// tiles take their own paths for floor and walls, and only types with a branch of their own in
    /// meshRend get a room overlay quad.
    /// </summary>
    enum room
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
        Empty = 124
    };
    /// <summary>
    /// Values 0 to 14 each pick an atlas cell for corridor floors and for walls. connect.Empty
    /// (15), or any other value, matches no branch, so that tile gets no corridor floor and no wall
    /// quad.
    /// </summary>
    enum connect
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
        Empty = 15
    };

        // Start is called before the first frame update
    void Start()
    {



    }

    // Update is called once per frame
    void Update()
    {
    }
    /// <summary>
    /// Loads the save into the per-tile grids. When the SpaceStation key is absent, the current
    /// savefile is reused: the empty default on a first call, otherwise the previous load. The flat
    /// arrays are walked with the column outer and the row inner, which matches the j * height + i
    /// layout, and n advances once per tile.
    /// </summary>
    private void readFromFile()
    {

        if (PlayerPrefs.HasKey("SpaceStation"))
        {
            // Replaces savefile with a new object built from the stored string, so grids rebuilt
            // below always match the latest save's width and height.
            savefile = JsonUtility.FromJson<SaveFile>(PlayerPrefs.GetString("SpaceStation"));
        }

        // New arrays are allocated on every load, so a save with different dimensions never leaves
        // stale tiles behind from an earlier one.
        roomType = new int[savefile.width, savefile.height];
        connections = new int[savefile.width, savefile.height];
        roomRotations = new int[savefile.width, savefile.height];
        fogOfWar = new int[savefile.width, savefile.height];
        // Flat index into the save arrays; after tile [j, i] it equals j * height + i + 1.
        int n = 0;
        for (int j = 0; j < savefile.width; j++)
        {
            for (int i = 0; i < savefile.height; i++)
            {
                roomType[j, i] = savefile.roomsTiles[n];
                connections[j, i] = savefile.connections[n];
                roomRotations[j, i] = savefile.rotations[n];
                fogOfWar[j,i] = savefile.fogofwar[n];
                n++;
            }
        }

    }

    /// <summary>
    /// Public entry point: reloads the save and rebuilds all three meshes from scratch. The order
    /// matters because meshRend reads the grids, width and height that readFromFile sets. The
    /// camera is left as it is here.
    /// </summary>
    public void renderStation()
    {
        readFromFile();
        meshRend();
    }


    /// <summary>
    /// Writes one 1.28-unit square centred on quadCentre into four vertex slots starting at
    /// vertCount and six index slots starting at indexCount. Corners go top-left, top-right,
    /// bottom-left, bottom-right, and the triangles are (0, 1, 2) and (3, 2, 1) relative to
    /// vertCount. Both wind clockwise seen from negative z. The caller owns the counters and must
    /// add 4 and 6 afterwards, or the next quad overwrites this one.
    /// </summary>
    private void placeQuad(Vector3 quadCentre, ref Vector3[] vertices, ref int[] indices, int row, int col, int vertCount, int indexCount)
    {
        // 0.64 is half the 1.28 tile pitch that meshRend steps by, so neighbouring quads meet edge
        // to edge without gaps or overlap.
        vertices[vertCount] = new Vector3(quadCentre.x - 0.64f, quadCentre.y + 0.64f, quadCentre.z);
        vertices[vertCount+1] = new Vector3(quadCentre.x + 0.64f, quadCentre.y + 0.64f, quadCentre.z);
        vertices[vertCount+2] = new Vector3(quadCentre.x - 0.64f, quadCentre.y - 0.64f, quadCentre.z);
        vertices[vertCount+3] = new Vector3(quadCentre.x + 0.64f, quadCentre.y - 0.64f, quadCentre.z);
        // The first triangle runs top-left, top-right, bottom-left; the second reuses those last
        // two corners with bottom-right, so the square needs only four vertices.
        indices[indexCount] = vertCount;
        indices[indexCount+1] = vertCount+1;
        indices[indexCount+2] = vertCount+2;
        indices[indexCount+3] = vertCount+3;
        indices[indexCount + 4] = vertCount + 2;
        indices[indexCount + 5] = vertCount + 1;
    }

    /// <summary>
    /// Rebuilds the floor, wall and room meshes in one pass over the grid. Each mesh gets arrays
    /// sized for one quad per tile, because no tile adds more than one quad to any mesh. Slots left
    /// unfilled stay zero, so their index triples are 0, 0, 0 and form zero-area triangles that
    /// draw nothing. Tiles are visited row by row from the bottom, left to right, while quadCentre
    /// moves in 1.28-unit steps.
    /// </summary>
    private void meshRend()
    {

        Vector3 quadCentre = Vector3.zero;
        // Shifts the first tile centre so the grid is centred on the origin. For width 5 the x
        // start is -(4 * 1.28) / 2 = -2.56, giving centres -2.56, -1.28, 0, 1.28 and 2.56; height
        // is handled the same way on y.
        quadCentre  = new Vector3(quadCentre.x - (((savefile.width-1) * 1.28f)/2), quadCentre.y - ((savefile.height-1) * 1.28f)/2, quadCentre.z);
        // Destroy takes effect at the end of the frame, so these children still exist while the
        // rest of this method runs.
        foreach (Transform child in coords.transform)
        {
            Destroy(child.gameObject);
        }

        //new floor mesh
        int tileCount = savefile.width * savefile.height;
        // Four vertices, and one UV per vertex, for each possible quad; the UV array must match
        // the vertex array in length when both are assigned to the mesh at the end.
        Vector3[] floorVertices = new Vector3[tileCount * 4];
        Vector2[] floorUV = new Vector2[tileCount * 4];
        // Six indices per possible quad, two triangles of three.
        int[] floorIndices = new int[tileCount * 6];

        MeshFilter floorFilter = floorRenderer.GetComponent<MeshFilter>();
        // A fresh Mesh is made on each render and assigned to the filter, so later writes through
        // floorFilter.mesh reach this same object. The previous render's mesh is destroyed.
        Mesh floor = new Mesh();

        Destroy(floorFilter.mesh);
        floorFilter.mesh = floor;
        floor.Clear();

        // Write positions into the floor arrays. They advance only when a floor quad is placed, so
        // floor quads are packed without gaps regardless of how many tiles are skipped.
        int indexCount = 0;
        int vertCount = 0;

        //new wall mesh
        //we need a vertex for every corner of every tile
        //we also need the UV information
        //we also neeed to make the triangles
        Vector3[] vertices = new Vector3[tileCount * 4];
        // Wall arrays use the same one-quad-per-tile sizing as the floor arrays.
        Vector2[] wallsUV = new Vector2[tileCount * 4];
        int[] indices = new int[tileCount * 6];

        MeshFilter wallFilter = wallsRenderer.GetComponent<MeshFilter>();
        Mesh wallMesh = new Mesh();

        Destroy(wallFilter.mesh);
        wallFilter.mesh = wallMesh;
        wallMesh.Clear();
        // Separate counters for the wall mesh, because a tile can add a wall quad without a floor
        // quad and the reverse: a Landing tile gets floor but no wall, and a room with
        // connect.Empty likewise.
        int indexCount2 = 0;
        int vertCount2 = 0;

        //room mesh setup
        Vector3[] roomVertices = new Vector3[tileCount * 4];
        Vector2[] roomUV = new Vector2[tileCount * 4];
        int[] roomIndices = new int[tileCount * 6];

        MeshFilter roomFilter = roomsRenderer.GetComponent<MeshFilter>();
        Mesh roomMesh = new Mesh();

        Destroy(roomFilter.mesh);
        roomFilter.mesh = roomMesh;
        roomMesh.Clear();
        // Counters for the room overlay mesh; tiles whose room type has no overlay branch add
        // nothing, so these usually trail the floor counters.
        int index3 = 0;
        int vert3 = 0;

        // Declared outside the loops because j, which equals width after each inner loop, is used
        // to move quadCentre back to the left edge at the end of a row.
        int i = 0;
        int j = 0;

        // Materials are assigned on every render, so each mesh is always drawn with the atlas
        // whose cell layout its UVs were computed for.
        floorRenderer.GetComponent<Renderer>().material = floorAtlas;
        wallsRenderer.GetComponent<Renderer>().material = wallsAtlas;
        roomsRenderer.GetComponent<Renderer>().material = roomsAtlas;

        //floor
        for (i = 0; i < savefile.height; i++)
        {
            // Inner loop moves across one row; the grids are indexed [j, i], column first,
            // matching readFromFile.
            for (j = 0; j < savefile.width; j++)
            {
                // xCoord and yCoord run from 0 up to just under scale across the grid. With width
                // 8 and scale 1, column 3 samples x = 0.375.
                float xCoord = (float)j/ (float)savefile.width * scale;
                float yCoord = (float)i/ (float)savefile.height * scale;
                // Every tile that is neither None nor Corridor gets a floor quad from the top
                // atlas row, Landing and Edge included.
                if (roomType[j, i] != (int)room.None && roomType[j, i] != (int)room.Corridor)
                {
                    // The Perlin value times 8 is rounded, wrapped with % 8 and made non-negative,
                    // giving a column 0 to 7. A noise value of 0.53 gives 4.24, which rounds to 4.
                    // A value of 1.0 gives 8, which wraps to 0. The noise is sampled at fixed
                    // coordinates, so the same grid always yields the same columns.
                    int texPick = Mathf.Abs((Mathf.RoundToInt(Mathf.PerlinNoise(xCoord, yCoord) * 8))%8);
                    placeQuad(quadCentre, ref floorVertices, ref floorIndices, j, i, vertCount, indexCount);
                    float atlasXpos = texPick;
                    // Row 7 is the top row of the atlas, covering v from 0.875 to 1.
                    float atlasYpos = 7;

                    // UVs follow placeQuad's corner order: the top-left vertex gets the cell's
                    // left and top edges. Column 4, row 7 maps to u 0.5 to 0.625 and v 0.875 to 1.
                    floorUV[vertCount] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    floorUV[vertCount + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    floorUV[vertCount + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    floorUV[vertCount + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    // Advanced only after both the quad and its UVs are written, keeping vertex,
                    // UV and index slots in step.
                    vertCount += 4;
                    indexCount += 6;
                }
                else if(roomType[j, i] == (int)room.Corridor)
                {
                    // Corridor floors pick a cell from the tile's exact connection value. The
                    // checks are separate ifs, but a tile holds one value, so at most one matches.
                    // connect.NESW uses column 1, row 5: u 0.125 to 0.25, v 0.625 to 0.75.
                    if(connections[j,i] == (int)connect.NESW)
                    {
                        placeQuad(quadCentre, ref floorVertices, ref floorIndices, j, i, vertCount, indexCount);
                        float atlasXpos = 1;
                        float atlasYpos = 5;

                        floorUV[vertCount] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                        floorUV[vertCount + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                        vertCount += 4;
                        indexCount += 6;
                    }
                    // connect.N uses floor cell column 0, row 1: u 0 to 0.125, v 0.125 to 0.25.
                    if(connections[j,i] == (int)connect.N)
                    {
                        placeQuad(quadCentre, ref floorVertices, ref floorIndices, j, i, vertCount, indexCount);
                        float atlasXpos = 0;
                        float atlasYpos = 1;

                        floorUV[vertCount] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                        floorUV[vertCount + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                        vertCount += 4;
                        indexCount += 6;                    
                    }
                    // connect.E uses floor cell column 3, row 6: u 0.375 to 0.5, v 0.75 to 0.875.
                    if(connections[j,i] == (int)connect.E)
                    {
                        placeQuad(quadCentre, ref floorVertices, ref floorIndices, j, i, vertCount, indexCount);
                        float atlasXpos = 3;
                        float atlasYpos = 6;

                        floorUV[vertCount] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                        floorUV[vertCount + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                        vertCount += 4;
                        indexCount += 6;
                    }
                    // connect.S uses floor cell column 0, row 3: u 0 to 0.125, v 0.375 to 0.5.
                    if(connections[j,i] == (int)connect.S)
                    {
                        placeQuad(quadCentre, ref floorVertices, ref floorIndices, j, i, vertCount, indexCount);
                        float atlasXpos = 0;
                        float atlasYpos = 3;

                        floorUV[vertCount] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                        floorUV[vertCount + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                        vertCount += 4;
                        indexCount += 6;

                    }
                    // connect.W uses floor cell column 5, row 6: u 0.625 to 0.75, v 0.75 to 0.875.
                    if(connections[j,i] == (int)connect.W)
                    {
                        placeQuad(quadCentre, ref floorVertices, ref floorIndices, j, i, vertCount, indexCount);
                        float atlasXpos = 5;
                        float atlasYpos = 6;

                        floorUV[vertCount] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                        floorUV[vertCount + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                        vertCount += 4;
                        indexCount += 6;

                    }
                    // connect.NS uses floor cell column 0, row 2: v 0.25 to 0.375.
                    if(connections[j,i] == (int)connect.NS)
                    {
                        placeQuad(quadCentre, ref floorVertices, ref floorIndices, j, i, vertCount, indexCount);
                        float atlasXpos = 0;
                        float atlasYpos = 2;

                        floorUV[vertCount] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                        floorUV[vertCount + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                        vertCount += 4;
                        indexCount += 6;
                    }
                    // connect.EW uses floor cell column 4, row 6: u 0.5 to 0.625.
                    if(connections[j,i] == (int)connect.EW)
                    {
                        placeQuad(quadCentre, ref floorVertices, ref floorIndices, j, i, vertCount, indexCount);
                        float atlasXpos = 4;
                        float atlasYpos = 6;

                        floorUV[vertCount] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                        floorUV[vertCount + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                        vertCount += 4;
                        indexCount += 6;

                    }
                    // connect.NE uses floor cell column 0, row 4: v 0.5 to 0.625.
                    if(connections[j,i] == (int)connect.NE)
                    {
                        placeQuad(quadCentre, ref floorVertices, ref floorIndices, j, i, vertCount, indexCount);
                        float atlasXpos = 0;
                        float atlasYpos = 4;

                        floorUV[vertCount] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                        floorUV[vertCount + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                        vertCount += 4;
                        indexCount += 6;
                    }
                    // connect.NW uses floor cell column 2, row 4: u 0.25 to 0.375, v 0.5 to 0.625.
                    if(connections[j,i] == (int)connect.NW)
                    {
                        placeQuad(quadCentre, ref floorVertices, ref floorIndices, j, i, vertCount, indexCount);
                        float atlasXpos = 2;
                        float atlasYpos = 4;

                        floorUV[vertCount] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                        floorUV[vertCount + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                        vertCount += 4;
                        indexCount += 6;
                    }
                    // connect.SE uses floor cell column 0, row 6: v 0.75 to 0.875.
                    if(connections[j,i] == (int)connect.SE)
                    {
                        placeQuad(quadCentre, ref floorVertices, ref floorIndices, j, i, vertCount, indexCount);
                        float atlasXpos = 0;
                        float atlasYpos = 6;

                        floorUV[vertCount] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                        floorUV[vertCount + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                        vertCount += 4;
                        indexCount += 6;
                    }
                    // connect.SW uses floor cell column 2, row 6.
                    if(connections[j,i] == (int)connect.SW)
                    {
                        placeQuad(quadCentre, ref floorVertices, ref floorIndices, j, i, vertCount, indexCount);
                        float atlasXpos = 2;
                        float atlasYpos = 6;

                        floorUV[vertCount] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                        floorUV[vertCount + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                        vertCount += 4;
                        indexCount += 6;
                    }
                    // connect.WNE uses floor cell column 1, row 4.
                    if(connections[j,i] == (int)connect.WNE)
                    {
                        placeQuad(quadCentre, ref floorVertices, ref floorIndices, j, i, vertCount, indexCount);
                        float atlasXpos = 1;
                        float atlasYpos = 4;

                        floorUV[vertCount] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                        floorUV[vertCount + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                        vertCount += 4;
                        indexCount += 6;
                    }
                    // connect.NES uses floor cell column 0, row 5.
                    if(connections[j,i] == (int)connect.NES)
                    {
                        placeQuad(quadCentre, ref floorVertices, ref floorIndices, j, i, vertCount, indexCount);
                        float atlasXpos = 0;
                        float atlasYpos = 5;

                        floorUV[vertCount] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                        floorUV[vertCount + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                        vertCount += 4;
                        indexCount += 6;
                    }
                    // connect.ESW uses floor cell column 1, row 6.
                    if(connections[j,i] == (int)connect.ESW)
                    {
                        placeQuad(quadCentre, ref floorVertices, ref floorIndices, j, i, vertCount, indexCount);
                        float atlasXpos = 1;
                        float atlasYpos = 6;

                        floorUV[vertCount] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                        floorUV[vertCount + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                        vertCount += 4;
                        indexCount += 6;
                    }
                    // connect.SWN uses floor cell column 2, row 5; any connection value not listed
                    // above leaves the corridor tile without a floor quad.
                    if(connections[j,i] == (int)connect.SWN)
                    {
                        placeQuad(quadCentre, ref floorVertices, ref floorIndices, j, i, vertCount, indexCount);
                        float atlasXpos = 2;
                        float atlasYpos = 5;

                        floorUV[vertCount] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                        floorUV[vertCount + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                        floorUV[vertCount + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                        vertCount += 4;
                        indexCount += 6;
                    }
                }

                //walls
                if (roomType[j,i] != (int)room.None)
                {
                    //corridor walls
                    if (roomType[j, i] == (int)room.Corridor && roomType[j, i] != (int)room.Landing)
                    {
                    // Corridor walls use the wall atlas, one cell per connection value. For every
                    // value, the wall cell sits exactly one row above that value's corridor floor
                    // cell: connect.E uses floor (3, 6) and wall (3, 7). Changing one layout
                    // without the other breaks that pairing. connect.NESW uses column 1, row 6.
                    if (connections[j, i] == (int)connect.NESW)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 1;
                            float atlasYpos = 6;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                        }
                    // connect.N uses wall cell column 0, row 2: u 0 to 0.125, v 0.25 to 0.375.
                    if (connections[j, i] == (int)connect.N)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 0;
                            float atlasYpos = 2;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.E uses wall cell column 3, row 7: v 0.875 to 1.
                    if (connections[j, i] == (int)connect.E)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 3;
                            float atlasYpos = 7;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.S uses wall cell column 0, row 4.
                    if (connections[j, i] == (int)connect.S)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 0;
                            float atlasYpos = 4;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.W uses wall cell column 5, row 7.
                    if (connections[j, i] == (int)connect.W)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 5;
                            float atlasYpos = 7;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.NS uses wall cell column 0, row 3.
                    if (connections[j, i] == (int)connect.NS)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 0;
                            float atlasYpos = 3;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.EW uses wall cell column 4, row 7.
                    if (connections[j, i] == (int)connect.EW)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 4;
                            float atlasYpos = 7;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.NE uses wall cell column 0, row 5.
                    if (connections[j, i] == (int)connect.NE)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 0;
                            float atlasYpos = 5;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.NW uses wall cell column 2, row 5.
                    if (connections[j, i] == (int)connect.NW)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 2;
                            float atlasYpos = 5;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.SE uses wall cell column 0, row 7.
                    if (connections[j, i] == (int)connect.SE)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 0;
                            float atlasYpos = 7;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.SW uses wall cell column 2, row 7.
                    if (connections[j, i] == (int)connect.SW)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 2;
                            float atlasYpos = 7;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.WNE uses wall cell column 1, row 5.
                    if (connections[j, i] == (int)connect.WNE)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 1;
                            float atlasYpos = 5;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.NES uses wall cell column 0, row 6.
                    if (connections[j, i] == (int)connect.NES)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 0;
                            float atlasYpos = 6;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.ESW uses wall cell column 1, row 7.
                    if (connections[j, i] == (int)connect.ESW)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 1;
                            float atlasYpos = 7;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.SWN uses wall cell column 2, row 6.
                    if (connections[j, i] == (int)connect.SWN)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 2;
                            float atlasYpos = 6;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                }
                    else if (roomType[j, i] != (int)room.Corridor && roomType[j, i] != (int)room.Landing)
                    {
                        // Room tiles other than Corridor and Landing take their wall cell from
                        // columns 2 to 7 and rows 0 to 5, chosen by the same connection value.
                        // Landing tiles pass neither branch, so they get no wall quad.
                        // connect.NESW uses column 6, row 1.
                        if (connections[j, i] == (int)connect.NESW)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 6;
                            float atlasYpos = 1;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                        }
                    // connect.NS uses room wall cell column 7, row 4: u 0.875 to 1, v 0.5 to
                    // 0.625.
                    if (connections[j, i] == (int)connect.NS)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 7;
                            float atlasYpos = 4;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                        }
                    // connect.EW uses room wall cell column 3, row 0: u 0.375 to 0.5, v 0 to
                    // 0.125.
                    if (connections[j, i] == (int)connect.EW)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 3;
                            float atlasYpos = 0;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;

                    }
                    // connect.NE uses room wall cell column 5, row 0.
                    if (connections[j, i] == (int)connect.NE)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 5;
                            float atlasYpos = 0;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;        
                        }
                    // connect.NW uses room wall cell column 7, row 0.
                    if (connections[j, i] == (int)connect.NW)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 7;
                            float atlasYpos = 0;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;

                    }
                    // connect.SE uses room wall cell column 5, row 2.
                    if (connections[j, i] == (int)connect.SE)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 5;
                            float atlasYpos = 2;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.SW uses room wall cell column 7, row 2.
                    if (connections[j, i] == (int)connect.SW)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 7;
                            float atlasYpos = 2;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.WNE uses room wall cell column 6, row 0.
                    if (connections[j, i] == (int)connect.WNE)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 6;
                            float atlasYpos = 0;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.NES uses room wall cell column 5, row 1.
                    if (connections[j, i] == (int)connect.NES)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 5;
                            float atlasYpos = 1;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;                    
                    }
                    // connect.ESW uses room wall cell column 6, row 2.
                    if (connections[j, i] == (int)connect.ESW)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 6;
                            float atlasYpos = 2;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.SWN uses room wall cell column 7, row 1.
                    if (connections[j, i] == (int)connect.SWN)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 7;
                            float atlasYpos = 1;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.N uses room wall cell column 7, row 3.
                    if (connections[j, i] == (int)connect.N)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 7;
                            float atlasYpos = 3;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.E uses room wall cell column 2, row 0.
                    if (connections[j, i] == (int)connect.E)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 2;
                            float atlasYpos = 0;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.S uses room wall cell column 7, row 5.
                    if (connections[j, i] == (int)connect.S)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 7;
                            float atlasYpos = 5;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                    }
                    // connect.W uses room wall cell column 4, row 0; a room tile with
                    // connect.Empty matches none of these and gets no wall quad.
                    if (connections[j, i] == (int)connect.W)
                    {
                            placeQuad(quadCentre, ref vertices, ref indices, j, i, vertCount2, indexCount2);
                            float atlasXpos = 4;
                            float atlasYpos = 0;

                            wallsUV[vertCount2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 1] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                            wallsUV[vertCount2 + 2] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                            wallsUV[vertCount2 + 3] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                            vertCount2 += 4;
                            indexCount2 += 6;
                        }
                    }
                }


                //uv corner order for the room's rotation
                int n = 0, s = 3, e = 1, w = 2;
                // n, e, w and s are offsets from vert3 to the quad corner that receives the atlas
                // cell's top-left, top-right, bottom-left and bottom-right UV. placeQuad orders
                // corners 0 top-left, 1 top-right, 2 bottom-left, 3 bottom-right, so 0, 1, 2, 3
                // keeps the image upright. Every branch assigns a permutation of 0 to 3, so all
                // four UV slots are always written.
                if(roomRotations[j,i] == (int)rotations.None)
                {
                    n = 0;
                    s = 3;
                    e = 1;
                    w = 2;
                }
                else if(roomRotations[j,i] == (int)rotations.Ninety)
                {
                    // The image's top-left lands on the quad's top-right and its top-right on the
                    // bottom-right, a quarter turn clockwise.
                    n = 1;
                    s = 2;
                    e = 3;
                    w = 0;
                }
                else if(roomRotations[j,i] == (int)rotations.OneEighty)
                {
                    // Each image corner lands on the opposite quad corner, a half turn.
                    n = 3;
                    s = 0;
                    e = 2;
                    w = 1;
                }
                else if(roomRotations[j,i] == (int)rotations.TwoSeventy)
                {
                    // The image's top-left lands on the bottom-left and its top-right on the
                    // top-left, a quarter turn anticlockwise.
                    n = 2;
                    s = 1;
                    e = 0;
                    w = 3;
                }
                else if(roomRotations[j,i] == (int)rotations.FlipH)
                {
                    // Top and bottom of the image swap while left and right stay put, mirroring it
                    // across the horizontal axis.
                    n = 2;
                    s = 1;
                    e = 3;
                    w = 0;
                }
                else if(roomRotations[j,i] == (int)rotations.FlipHrot90)
                {
                    // Top-left and bottom-right stay while top-right and bottom-left swap,
                    // mirroring across the top-left to bottom-right diagonal.
                    n = 0;
                    s = 3;
                    e = 2;
                    w = 1;
                }
                else if(roomRotations[j,i] == (int)rotations.FlipHrot180)
                {
                    // Left and right of the image swap while top and bottom stay, mirroring across
                    // the vertical axis.
                    n = 1;
                    s = 2;
                    e = 0;
                    w = 3;
                }
                else if(roomRotations[j,i] == (int)rotations.FlipHrot270)
                {
                    // Top-right and bottom-left stay while top-left and bottom-right swap,
                    // mirroring across the other diagonal.
                    n = 3;
                    s = 0;
                    e = 1;
                    w = 2;
                }

                //if room is landing
                if(roomType[j,i] == (int)room.Landing)
                {
                    // Landing uses room atlas cell column 0, row 0. UVs are written through the
                    // rotation offsets rather than fixed slots, so the same four values land on
                    // different corners for each rotation code.
                    placeQuad(quadCentre, ref roomVertices, ref roomIndices, j, i, vert3, index3);
                    float atlasXpos = 0;
                    float atlasYpos = 0;

                    // With rotations.Ninety, n is 1, so this top-left UV (0, 0.125) goes to the
                    // quad's top-right vertex.
                    roomUV[vert3 + n] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + e] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + w] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    roomUV[vert3 + s] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    // Room counters advance only when an overlay quad is placed, in step with
                    // placeQuad's four vertices and six indices.
                    vert3 += 4;
                    index3 += 6;
                }//if room is debrief
                else if(roomType[j,i] == (int)room.Debrief)
                {
                    // Debrief uses room cell column 1, row 0: u 0.125 to 0.25, v 0 to 0.125.
                    placeQuad(quadCentre, ref roomVertices, ref roomIndices, j, i, vert3, index3);
                    float atlasXpos = 1;
                    float atlasYpos = 0;

                    roomUV[vert3 + n] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + e] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + w] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    roomUV[vert3 + s] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    vert3 += 4;
                    index3 += 6;
                }//if room is Armory
                else if (roomType[j, i] == (int)room.Armory)
                {
                    // Armory uses room cell column 0, row 1.
                    placeQuad(quadCentre, ref roomVertices, ref roomIndices, j, i, vert3, index3);
                    float atlasXpos = 0;
                    float atlasYpos = 1;

                    roomUV[vert3 + n] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + e] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + w] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    roomUV[vert3 + s] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    vert3 += 4;
                    index3 += 6;
                }//if room is Bar
                else if (roomType[j, i] == (int)room.Bar)
                {
                    // Bar uses room cell column 0, row 4.
                    placeQuad(quadCentre, ref roomVertices, ref roomIndices, j, i, vert3, index3);
                    float atlasXpos = 0;
                    float atlasYpos = 4;

                    roomUV[vert3 + n] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + e] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + w] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    roomUV[vert3 + s] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    vert3 += 4;
                    index3 += 6;
                }//if room is Barracks
                else if (roomType[j, i] == (int)room.Barracks)
                {
                    // Barracks uses room cell column 1, row 1.
                    placeQuad(quadCentre, ref roomVertices, ref roomIndices, j, i, vert3, index3);
                    float atlasXpos = 1;
                    float atlasYpos = 1;

                    roomUV[vert3 + n] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + e] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + w] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    roomUV[vert3 + s] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    vert3 += 4;
                    index3 += 6;
                }//if brig
                else if (roomType[j, i] == (int)room.Brig)
                {
                    // Brig uses room cell column 2, row 1.
                    placeQuad(quadCentre, ref roomVertices, ref roomIndices, j, i, vert3, index3);
                    float atlasXpos = 2;
                    float atlasYpos = 1;

                    roomUV[vert3 + n] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + e] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + w] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    roomUV[vert3 + s] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    vert3 += 4;
                    index3 += 6;
                }//if room is Cargo
                else if(roomType[j,i] == (int)room.Cargo)
                {
                    // Cargo uses room cell column 2, row 0.
                    placeQuad(quadCentre, ref roomVertices, ref roomIndices, j, i, vert3, index3);
                    float atlasXpos = 2;
                    float atlasYpos = 0;

                    roomUV[vert3 + n] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + e] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + w] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    roomUV[vert3 + s] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    vert3 += 4;
                    index3 += 6;
                }//if room is engineering
                else if (roomType[j, i] == (int)room.Engineering)
                {
                    // Engineering uses room cell column 0, row 2.
                    placeQuad(quadCentre, ref roomVertices, ref roomIndices, j, i, vert3, index3);
                    float atlasXpos = 0;
                    float atlasYpos = 2;

                    roomUV[vert3 + n] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + e] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + w] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    roomUV[vert3 + s] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    vert3 += 4;
                    index3 += 6;
                }//if room is Hydro
                else if (roomType[j, i] == (int)room.Hydroponics)
                {
                    // Hydroponics uses room cell column 1, row 2.
                    placeQuad(quadCentre, ref roomVertices, ref roomIndices, j, i, vert3, index3);
                    float atlasXpos = 1;
                    float atlasYpos = 2;

                    roomUV[vert3 + n] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + e] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + w] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    roomUV[vert3 + s] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    vert3 += 4;
                    index3 += 6;
                }//if room is Lecture
                else if (roomType[j, i] == (int)room.Lecture)
                {
                    // Lecture uses room cell column 0, row 3.
                    placeQuad(quadCentre, ref roomVertices, ref roomIndices, j, i, vert3, index3);
                    float atlasXpos = 0;
                    float atlasYpos = 3;

                    roomUV[vert3 + n] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + e] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + w] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    roomUV[vert3 + s] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    vert3 += 4;
                    index3 += 6;
                }//if room is Life
                else if (roomType[j, i] == (int)room.Life)
                {
                    // Life uses room cell column 1, row 3.
                    placeQuad(quadCentre, ref roomVertices, ref roomIndices, j, i, vert3, index3);
                    float atlasXpos = 1;
                    float atlasYpos = 3;

                    roomUV[vert3 + n] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + e] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + w] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    roomUV[vert3 + s] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    vert3 += 4;
                    index3 += 6;
                }//if room is Liv
                else if (roomType[j, i] == (int)room.Liv)
                {
                    // Liv uses room cell column 2, row 3.
                    placeQuad(quadCentre, ref roomVertices, ref roomIndices, j, i, vert3, index3);
                    float atlasXpos = 2;
                    float atlasYpos = 3;

                    roomUV[vert3 + n] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + e] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + w] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    roomUV[vert3 + s] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    vert3 += 4;
                    index3 += 6;
                }//if room is Med
                else if (roomType[j, i] == (int)room.Med)
                {
                    // Med uses room cell column 3, row 1.
                    placeQuad(quadCentre, ref roomVertices, ref roomIndices, j, i, vert3, index3);
                    float atlasXpos = 3;
                    float atlasYpos = 1;

                    roomUV[vert3 + n] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + e] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + w] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    roomUV[vert3 + s] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    vert3 += 4;
                    index3 += 6;
                }//if room is Mess
                else if (roomType[j, i] == (int)room.Mess)
                {
                    // Mess uses room cell column 1, row 4.
                    placeQuad(quadCentre, ref roomVertices, ref roomIndices, j, i, vert3, index3);
                    float atlasXpos = 1;
                    float atlasYpos = 4;

                    roomUV[vert3 + n] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + e] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + w] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    roomUV[vert3 + s] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    vert3 += 4;
                    index3 += 6;
                }//if room is Ops
                else if(roomType[j,i] == (int)room.Ops)
                {
                    // Ops uses room cell column 3, row 0.
                    placeQuad(quadCentre, ref roomVertices, ref roomIndices, j, i, vert3, index3);
                    float atlasXpos = 3;
                    float atlasYpos = 0;

                    roomUV[vert3 + n] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + e] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + w] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    roomUV[vert3 + s] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    vert3 += 4;
                    index3 += 6;
                }//if room is Power
                else if (roomType[j, i] == (int)room.Power)
                {
                    // Power uses room cell column 2, row 2.
                    placeQuad(quadCentre, ref roomVertices, ref roomIndices, j, i, vert3, index3);
                    float atlasXpos = 2;
                    float atlasYpos = 2;

                    roomUV[vert3 + n] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + e] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + w] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    roomUV[vert3 + s] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    vert3 += 4;
                    index3 += 6;
                }//if room is recroom
                else if (roomType[j, i] == (int)room.Recroom)
                {
                    // Recroom uses room cell column 2, row 4.
                    placeQuad(quadCentre, ref roomVertices, ref roomIndices, j, i, vert3, index3);
                    float atlasXpos = 2;
                    float atlasYpos = 4;

                    roomUV[vert3 + n] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + e] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + w] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    roomUV[vert3 + s] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    vert3 += 4;
                    index3 += 6;
                }//if research
                else if (roomType[j, i] == (int)room.Research)
                {
                    // Research uses room cell column 3, row 2.
                    placeQuad(quadCentre, ref roomVertices, ref roomIndices, j, i, vert3, index3);
                    float atlasXpos = 3;
                    float atlasYpos = 2;

                    roomUV[vert3 + n] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + e] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + w] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    roomUV[vert3 + s] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    vert3 += 4;
                    index3 += 6;
                }//if room is Servers
                else if (roomType[j, i] == (int)room.Servers)
                {
                    // Servers uses room cell column 3, row 3.
                    placeQuad(quadCentre, ref roomVertices, ref roomIndices, j, i, vert3, index3);
                    float atlasXpos = 3;
                    float atlasYpos = 3;

                    roomUV[vert3 + n] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + e] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + w] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    roomUV[vert3 + s] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    vert3 += 4;
                    index3 += 6;
                }//if room is Shops
                else if (roomType[j, i] == (int)room.Shops)
                {
                    // Shops uses room cell column 3, row 4. Tiles of type None, Edge, Unreserved,
                    // Corridor or Empty fall past this chain with no overlay quad.
                    placeQuad(quadCentre, ref roomVertices, ref roomIndices, j, i, vert3, index3);
                    float atlasXpos = 3;
                    float atlasYpos = 4;

                    roomUV[vert3 + n] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + e] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f + 0.125f);
                    roomUV[vert3 + w] = new Vector2((atlasXpos) * 0.125f, (atlasYpos) * 0.125f);
                    roomUV[vert3 + s] = new Vector2((atlasXpos) * 0.125f + 0.125f, (atlasYpos) * 0.125f);


                    vert3 += 4;
                    index3 += 6;
                }


                // Steps one tile right after every tile, whether or not anything was placed, so
                // skipped tiles still leave a gap of the right width.
                quadCentre = new Vector3(quadCentre.x + 1.28f, quadCentre.y, quadCentre.z);
            }
            // After a row, j equals width, so this subtracts the row's full travel and moves up
            // one tile. For width 3 starting at x -1.28, the row ends at 2.56, and 2.56 - 3.84
            // brings x back to -1.28.
            quadCentre = new Vector3(quadCentre.x-((1.28f) * j), quadCentre.y + 1.28f, quadCentre.z);
        }

        // Vertices are assigned before triangles, since Unity rejects triangle indices that point
        // past the current vertex array.
        floor.vertices = floorVertices;
        floor.triangles = floorIndices;
        // floorUV has the same length as floorVertices, as Unity requires for a mesh's UV array.
        floorFilter.mesh.uv = floorUV;
        // Derives per-vertex normals from the triangles; every quad lies at z 0, so all normals
        // point along the z axis.
        floor.RecalculateNormals();

        // The wall mesh is finished in the same vertices, triangles, UV order as the floor.
        wallMesh.vertices = vertices;
        wallMesh.triangles = indices;
        wallFilter.mesh.uv = wallsUV;
        wallMesh.RecalculateNormals();

        // The room overlay mesh is finished in the same order; its UVs already carry each tile's
        // rotation.
        roomMesh.vertices = roomVertices;
        roomMesh.triangles = roomIndices;
        roomFilter.mesh.uv = roomUV;
        roomMesh.RecalculateNormals();

    } //endmesh

    /// <summary>
    /// Fits the view to the grid. It takes the larger of width and height plus one tile of margin,
    /// converts that to world units and halves it, because orthographicSize is half the visible
    /// height. For a 10 by 6 grid that gives (11 * 1.28) / 2 = 7.04. The same value becomes
    /// BuildCameraMovement's maximum and current size.
    /// </summary>
    private void manageCamera()
    {
        float camSize = 1;
        // Equal sides take this branch; together the two conditions cover every case, so the
        // starting value of 1 is always replaced.
        if(savefile.height >= savefile.width)
        {
            camSize = ((savefile.height+1) * 1.28f)/2;
            mainCam.orthographicSize = camSize;
        }else if (savefile.width > savefile.height)
        {
            camSize = ((savefile.width + 1) * 1.28f)/2;
            mainCam.orthographicSize = camSize;

        }
        // BuildCameraMovement is read from Camera.main, the camera tagged MainCamera, and the
        // lines below need that component to be present on it.
        BuildCameraMovement bc = Camera.main.GetComponent<BuildCameraMovement>();
        bc.maxCamSize = camSize;
        bc.orthoSize = camSize;
        // Pan limits are half the span of width minus 3 tiles: for width 10, (10 - 3) * 1.28 / 2 =
        // 4.48 units either side of the origin. A grid narrower than 3 tiles gives a negative
        // bound.
        bc.xBound = (savefile.width-3) * 1.28f / 2;
        bc.yBound = (savefile.height-3) * 1.28f / 2;
        // Centres the camera on the origin, where meshRend centres the grid, and keeps it on the
        // negative-z side of the quads at z 0.
        Camera.main.transform.position = new Vector3(0, 0, -10);
    }
}
