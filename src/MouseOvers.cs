/*
 * Drives a hover preview for a room. When the pointer enters, it picks floor, wall and room
 * texture atlases from the tile-set dropdown and, for one tile set, the language toggle. It then
 * sets each RawImage's uvRect to one cell of an 8 by 8 grid, chosen by matching the room label
 * against its English and German names. Leaving hides the preview. placeQuad fills caller-supplied
 * vertex and index arrays with one square.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MouseOvers : MonoBehaviour {

    /// <summary>
    /// Panel shown while the pointer is over a room and hidden on exit.
    /// </summary>
    public GameObject mouseOver;

    /// <summary>
    /// Consulted only for tile set 2, to choose between the English and German room atlas.
    /// </summary>
    public Toggle isEnglish;

    /// <summary>
    /// Values 0 to 4 select an atlas group; any other value leaves the three images on whatever
    /// textures they already had.
    /// </summary>
    public TMP_Dropdown tileSet;

    /// <summary>
    /// Compared against exact strings, including the German labels' embedded "\n" hyphenation, so
    /// any change to a label's text must be matched here.
    /// </summary>
    public TMP_Text roomName;
    public RawImage floorImage;
    public RawImage wallImage;
    public RawImage roomImage;
    /// <summary>
    /// Each group of three atlases shares one 8 by 8 cell layout, since the same uvRects are
    /// applied whichever group is chosen.
    /// </summary>
    public Texture floorAtlas;
    public Texture wallAtlas;
    public Texture roomAtlas;

    public Texture gsFloorAtlas;
    public Texture gsWallAtlas;
    public Texture gsRoomAtlas;

    public Texture letFloorAtlas;
    public Texture letWallAtlas;
    public Texture letRoomAtlas;
    public Texture letRoomAtlasGerman;

    public Texture darkFloorAtlas;
    public Texture darkWallAtlas;
    public Texture darkRoomAtlas;

    public Texture lightFloorAtlas;
    public Texture lightWallAtlas;
    public Texture lightRoomAtlas; 

    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
		
	}

    /// <summary>
    /// Writes a square of side 1.28 centred on the origin at vertCount and its two triangles at
    /// indexCount. The arrays must have room for vertCount+4 vertices and indexCount+6 indices.
    /// Example: vertCount 4 and indexCount 6 yield indices 4,5,6,7,6,5.
    /// </summary>
    void placeQuad(ref Vector3[] vertices, ref int[] indices, int vertCount, int indexCount)
    {
        Vector3 topLeft = new Vector3(-64/100f, 64/100f, 0);
        Vector3 topRight = new Vector3(64/100f, 64/100f, 0);
        Vector3 bottomLeft = new Vector3(-64/100f, -64/100f, 0);
        Vector3 bottomRight = new Vector3(64/100f, -64/100f, 0);

        vertices[vertCount] = topLeft;
        vertices[vertCount + 1] = topRight;
        vertices[vertCount + 2] = bottomLeft;
        vertices[vertCount + 3] = bottomRight;

        // Both triangles, TL-TR-BL and BR-BL-TR, wind the same way, so the whole square faces one
        // side.
        indices[indexCount] = vertCount;
        indices[indexCount + 1] = vertCount + 1;
        indices[indexCount + 2] = vertCount + 2;
        indices[indexCount + 3] = vertCount + 3;
        indices[indexCount + 4] = vertCount + 2;
        indices[indexCount + 5] = vertCount + 1;
    }

    /// <summary>
    /// Textures are set first and UV cells second, so each cell choice applies to whichever atlas
    /// was just chosen.
    /// </summary>
    public void ponterEnterRoom()
    {
        mouseOver.SetActive(true);

        if (tileSet.value == 0) //Space Station
        {
            floorImage.texture = floorAtlas;
            wallImage.texture = wallAtlas;
            roomImage.texture = roomAtlas;
        }
        else if (tileSet.value == 1) //GameSpace
        {
            floorImage.texture = gsFloorAtlas;
            wallImage.texture = gsWallAtlas;
            roomImage.texture = gsRoomAtlas;
        }
        else if (tileSet.value == 2 && isEnglish.isOn) //Lettuce
        {
            floorImage.texture = letFloorAtlas;
            wallImage.texture = letWallAtlas;
            roomImage.texture = letRoomAtlas;
        }
        else if (tileSet.value == 2 && isEnglish.isOn == false) //Lettuce
        {
            floorImage.texture = letFloorAtlas;
            wallImage.texture = letWallAtlas;
            roomImage.texture = letRoomAtlasGerman;
        }
        else if(tileSet.value == 3) //Dark
        {
            floorImage.texture = darkFloorAtlas;
            wallImage.texture = darkWallAtlas;
            roomImage.texture = darkRoomAtlas;
        }
        else if (tileSet.value == 4) //Light
        {
            floorImage.texture = lightFloorAtlas;
            wallImage.texture = lightWallAtlas;
            roomImage.texture = lightRoomAtlas;
        }

        // Cell indices count across and up the grid; a uvRect's x and y are index/8 and its size
        // is one cell. Example: the default wall cell (6,1) gives Rect(0.75, 0.125, 0.125, 0.125).
        int roomTileIndexX = 0;
        int roomTileIndexY = 0;
        // The integer Range excludes its upper bound, so the floor takes a random column 0 to 7 in
        // row 7 and can change on each hover. Example: a roll of 3 gives x = 0.375.
        floorImage.uvRect = new Rect(UnityEngine.Random.Range(0, 8) / 8f, 7f / 8f, 1f / 8f, 1f / 8f);

        int wallTileIndexX = 6;
        int wallTileIndexY = 1;
        wallImage.uvRect = new Rect(wallTileIndexX / 8f, wallTileIndexY / 8f, 1 / 8f, 1 / 8f);

        // Only this room and Corridors replace the default wall cell; the others keep (6,1).
        if(roomName.text == "Landing Pad" || roomName.text == "Landeplatz")
        {
            roomTileIndexX = 0; roomTileIndexY = 0;

            wallTileIndexX = 0; wallTileIndexY = 0;
            wallImage.uvRect = new Rect(wallTileIndexX / 8f, wallTileIndexY / 8f, 1 / 8f, 1 / 8f);

            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);
        }
        else if (roomName.text == "Briefing" || roomName.text == "Einsatz-\nbesprechung")
        {
            roomTileIndexX = 1; roomTileIndexY = 0;

            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);
        }
        else if (roomName.text == "Cargo Bay" || roomName.text == "Laderaum")
        {
            roomTileIndexX = 2; roomTileIndexY = 0;

            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);
        }
        else if (roomName.text == "Ops" || roomName.text == "Operations-\nzentrale")
        {
            roomTileIndexX = 3; roomTileIndexY = 0;

            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);
        }
        else if (roomName.text == "Armory" || roomName.text == "Waffenkammer")
        {
            roomTileIndexX = 0; roomTileIndexY = 1;

            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);

        }
        else if (roomName.text == "Barracks" || roomName.text == "Kaserne")
        {
            roomTileIndexX = 1; roomTileIndexY = 1;

            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);
        }
        else if (roomName.text == "Brig" || roomName.text == "Knast")
        {
            roomTileIndexX = 2; roomTileIndexY = 1;

            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);
        }
        else if (roomName.text == "Med Bay" || roomName.text == "Krankenstation")
        {
            roomTileIndexX = 3; roomTileIndexY = 1;

            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);
        }
        else if (roomName.text == "Engineering" || roomName.text == "Maschinenraum")
        {
            roomTileIndexX = 0; roomTileIndexY = 2;

            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);
        }
        else if (roomName.text == "Hydroponics" || roomName.text == "Hydrokultur")
        {
            roomTileIndexX = 1; roomTileIndexY = 2;

            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);
        }
        else if (roomName.text == "Power Gen" || roomName.text == "Kraftwerk")
        {
            roomTileIndexX = 2; roomTileIndexY = 2;

            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);
        }
        else if (roomName.text == "Research" || roomName.text == "Forschung")
        {
            roomTileIndexX = 3; roomTileIndexY = 2;

            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);
        }
        else if (roomName.text == "Lecture Hall" || roomName.text == "Hörsaal")
        {
            roomTileIndexX = 0; roomTileIndexY = 3;

            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);
        }
        else if (roomName.text == "Life Support" || roomName.text == "Lebenserhal-\ntungssysteme")
        {
            roomTileIndexX = 1; roomTileIndexY = 3;

            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);
        }
        else if (roomName.text == "Quarters" || roomName.text == "Wohnbereiche")
        {
            roomTileIndexX = 2; roomTileIndexY = 3;

            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);
        }
        else if (roomName.text == "Servers" || roomName.text == "Zentralserver")
        {
            roomTileIndexX = 3; roomTileIndexY = 3;

            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);
        }
        else if (roomName.text == "Bar" || roomName.text == "Bar")
        {
            roomTileIndexX = 0; roomTileIndexY = 4;

            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);
        }
        else if (roomName.text == "Mess Hall" || roomName.text == "Kantine")
        {
            roomTileIndexX = 1; roomTileIndexY = 4;

            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);
        }
        else if (roomName.text == "Recreation" || roomName.text == "Freizeitzentrum")
        {
            roomTileIndexX = 2; roomTileIndexY = 4;

            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);
        }
        else if (roomName.text == "Shops" || roomName.text == "Geschäfte")
        {
            roomTileIndexX = 3; roomTileIndexY = 4;

            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);
        }
        else if (roomName.text == "Corridors" || roomName.text == "Korridore")
        {
            // Corridors also replace the random floor and the default wall with fixed cells, (1,5)
            // and (1,6).
            roomTileIndexX = 7; roomTileIndexY = 7;
            floorImage.uvRect = new Rect(1 / 8f, 5 / 8f, 1 / 8f, 1 / 8f);
            wallImage.uvRect = new Rect(1 / 8f, 6 / 8f, 1 / 8f, 1 / 8f);
            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1f / 8f, 1f / 8f);
        }
        else if (roomName.text == "Unoccupied" || roomName.text == "Unbesetzt")
        {
            // Shares cell (7,7) with Corridors but keeps the random floor and default wall.
            roomTileIndexX = 7; roomTileIndexY = 7;
            // A name that matches no branch leaves roomImage on the cell from the previous hover.
            roomImage.uvRect = new Rect(roomTileIndexX / 8f, roomTileIndexY / 8f, 1 / 8f, 1 / 8f);
        }
    }

    /// <summary>
    /// Only hides the panel; textures and cells stay set until the next enter.
    /// </summary>
    public void ponterExitRoom()
    {
        mouseOver.SetActive(false);
    }
}
