/*
 * Edits a station grid with the mouse. In one mode a room or corridor tile is picked up, follows
 * the cursor as an image and is dropped on another cell; in the other mode dragging paints a chain
 * of corridor cells. Every action loads the grid from the JSON string under the PlayerPrefs key
 * "GenStation" into per-cell arrays, changes them, writes the string back and then calls the
 * CreatorRoomEdit and CreatorMapRenderer components on "_Map Gen". addExit, removeExit and
 * fixExits keep a cell's corridor exits matched with its neighbours' exits. Mouse editing only
 * works while the fog-of-war dropdown shows no fog, while Ctrl+Z and Ctrl+Y reach the undo
 * component at any time.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Between frames of one drag only the drag image, the dragging flag, the picked values,
/// prevX/prevY and the last cursor cell carry over. Each method that starts an action reloads the
/// grids from the save first, so it works on the saved copy rather than on arrays left from an
/// earlier frame.
/// </summary>
public class StationDragDrop : MonoBehaviour
{
    /// <summary>
    /// Room codes 100 to 126, kept in roomType and in the saved roomsTiles. None and Unreserved
    /// cells can't be picked up, and together with Empty they count as free targets for a dropped
    /// corridor. Corridor switches beginTileDrag to the corridor texture and to the atlas lookup by
    /// exit set.
    /// </summary>
    public enum room { None = 100, Edge = 101, Unreserved = 102, Landing = 103, Debrief = 104, Corridor = 105, Cargo = 106, Ops = 107, Power = 108, Life = 109, Liv = 110, Med = 111, Mess = 112, Bar = 113, Servers = 114, Shops = 115, Lecture = 116, Hydroponics = 117, Barracks = 118, Armory = 119, Recroom = 120, Engineering = 121, Brig = 122, Research = 123, Empty = 124, Rotator = 125, CorridorSelect = 126 };
    /// <summary>
    /// Corridor exit sets kept in connections; each letter is an open side. N opens toward y+1, S
    /// toward y-1, E toward x+1 and W toward x-1. Empty marks a cell with no corridor data and is
    /// what a picked-up cell is reset to. None is a corridor with no exits and is what removeExit
    /// leaves after the last exit goes. addExit treats both as exitless, while fixExits only
    /// extends a neighbour holding None. Neither helper handles Dead.
    /// </summary>
    public enum connect { N = 0, E = 1, S = 2, W = 3, NE = 4, SE = 5, SW = 6, NW = 7, NS = 8, EW = 9, WNE = 10, NES = 11, ESW = 12, SWN = 13, NESW = 14, Empty = 15, None = 16, Dead = 17 };
    /// <summary>
    /// Orientation codes start at 1. The last three names are aliases that reuse the values 6, 7
    /// and 8. beginTileDrag turns codes 2 to 8 into a clockwise z rotation of 90, 180 or 270
    /// degrees, and the Flip codes also negate the image's y scale.
    /// </summary>
    public enum rotations { None = 1, Ninety = 2, OneEighty = 3, TwoSeventy = 4, FlipH = 5, FlipHrot90 = 6, FlipHrot180 = 7, FlipHrot270 = 8, FlipV = 9, FlipHNinety = FlipHrot90, FlipVNone = FlipHrot180, FlipVNinety = FlipHrot270 };
    /// <summary>
    /// Used only for its orthographicSize when sizing the drag image; getClickCoords converts the
    /// cursor with Camera.main instead.
    /// </summary>
    public Camera maincamera;
    /// <summary>
    /// Played at half volume by tileDrop: roomClick after a room drop, corridorClick after a
    /// corridor drop.
    /// </summary>
    public AudioClip roomClick;
    public AudioClip corridorClick;
    /// <summary>
    /// While this object is active in the hierarchy, no press or drag step inside the editing area
    /// is handled. A release still ends a drag through the block at the end of Update.
    /// </summary>
    public GameObject quitScreen;

    /// <summary>
    /// When on, mouse drags paint corridors through corBeginDrag and corDrag; when off, they move
    /// whole tiles.
    /// </summary>
    public Toggle dragCor;
    /// <summary>
    /// Its caption, in English or in German, chooses which of the five texture sets the drag image
    /// uses.
    /// </summary>
    public TMP_Dropdown tileSet;
    /// <summary>
    /// Compared by caption in Update; any caption other than the two no-fog strings turns off all
    /// mouse editing.
    /// </summary>
    public TMP_Dropdown fow;
    /// <summary>
    /// When on, a room dropped by tileDrop gets a corridor exit from autoFillCor that points at a
    /// neighbouring room.
    /// </summary>
    public Toggle autoFill;

    /// <summary>
    /// Only the width of its RectTransform is read, as the left edge of the editing area in
    /// 1920-wide reference pixels.
    /// </summary>
    public RawImage left;

    /// <summary>
    /// Each of these three rows holds one texture per tile set, in the same order. The first row is
    /// the room sheet, the second replaces it for an Empty room, and the third holds corridors.
    /// beginTileDrag shows one eighth by one eighth of a sheet, so each is read as an 8 by 8 grid
    /// of cells.
    /// </summary>
    public Texture2D standardRoom, greyRoom, letterRoom, alienDarkRoom, alienLightRoom;
    public Texture2D standardHover, greyHover, letHover, aliendDHoever, alienLHover;
    public Texture2D standardCor, greyCor, letterCor, alienDarkCor, alienLightCor;


    /// <summary>
    /// The image that follows the cursor. beginTileDrag creates it under the object tagged Canvas,
    /// and it is destroyed at the end of tileDrop.
    /// </summary>
    private GameObject roomDragCopy;

    /// <summary>
    /// Grids indexed [x, y]: x runs from 0 to width-1 left to right and y from 0 to height-1 bottom
    /// to top. They hold room, connect and rotations codes, and readFromFile allocates them afresh
    /// from the save on every action.
    /// </summary>
    private int[,] roomType;
    private int[,] connections;
    private int[,] roomRotations;
    /// <summary>
    /// Never read or changed here; it is only carried from the save back into it, so writeToFile
    /// keeps the values.
    /// </summary>
    private int[,] fogOfWar;
    private int sibIndex;
    /// <summary>
    /// Width and height from the last readFromFile. getClickCoords, tileDrop and writeToFile use
    /// these, while most bounds checks read savefile directly.
    /// </summary>
    private int stationWidth;
    private int stationHeight;
    /// <summary>
    /// Carried through from the save unchanged, like fogOfWar and the free lists.
    /// </summary>
    private int totalEdge;
    private int maxCorridors;

    /// <summary>
    /// The AudioSource on this object; tileDrop adds one when it is missing.
    /// </summary>
    private AudioSource audio1;
    /// <summary>
    /// Divisor applied to a corridor drag image's scale. With the default 0.25, a corridor image is
    /// four times the size a room image gets before the 0.9 shrink.
    /// </summary>
    public float corridorScale = 0.25f;

    /// <summary>
    /// Parallel lists that are only copied between the save and writeToFile; readFromFile walks
    /// both by freeCol's count.
    /// </summary>
    private List<int> freeRow = new List<int>();

    private List<int> freeCol = new List<int>();

    /// <summary>
    /// The last deserialized save, whose width and height bound most clicks. Before any save exists
    /// it is a new SaveFile with width and height 0, so no cell passes those checks.
    /// </summary>
    private SaveFile savefile = new SaveFile();

    private Vector3 startPos;
    Vector2 clickLocation = Vector2.zero;
    /// <summary>
    /// The cell under the cursor as set by getClickCoords; it may be negative or past the grid.
    /// corDrag overwrites these with its one-cell step, and the checks in Update read whatever
    /// value was left last.
    /// </summary>
    int xLocation, yLocation;
    /// <summary>
    /// The last random pick in autoFillCor, from 1 up to the number of candidate exits.
    /// </summary>
    private int r;

    /// <summary>
    /// What the picked-up cell held. currentCor also serves fixExits as the exit set to mirror onto
    /// neighbours, so it must hold the placed cell's exits whenever fixExits runs.
    /// </summary>
    private int currentRoom, currentCor, currentRot;
    /// <summary>
    /// Column and row of the atlas cell shown by the drag image, each 0 to 7. They are floats so
    /// that xPos / 8 is not integer division.
    /// </summary>
    private float xPos, yPos;
    /// <summary>
    /// The last cell reached by a corridor drag; each corDrag step starts from here.
    /// </summary>
    private int prevX, prevY;

    /// <summary>
    /// True from a press that starts a drag until the release that ends it; it guards the drag and
    /// drop calls.
    /// </summary>
    private bool dragging;

    /// <summary>
    /// Serializable so JsonUtility can turn its public fields into the string stored under
    /// "GenStation". The four arrays are the grids flattened with x as the outer loop, so each must
    /// hold width times height entries.
    /// </summary>
    [System.Serializable]
    public class SaveFile
    {

        public int width;
        public int height;
        public int numberOfEdgeTiles;
        public int maxCorridors;
        /// <summary>
        /// Random generator state written by writeToFile; nothing here reads it back.
        /// </summary>
        public UnityEngine.Random.State state;
        public int[] roomsTiles;
        public int[] connections;
        public int[] rotations;
        public int[] fogofwar;

        /// <summary>
        /// Parallel with freeCol. readFromFile reads freeRow at every index below freeCol's count,
        /// so freeRow must be at least that long.
        /// </summary>
        public List<int> freeRow = new List<int>();

        public List<int> freeCol = new List<int>();

    }
    // Update is called once per frame
    void Update()
    {
        //Don't allow drag-and-drop if fog of war is enabled.
        if (fow.captionText.text == "No Fog of War" || fow.captionText.text == "Kein Fog of War")
        {
            //Check if mouse over things.
            if (Input.mousePosition.x < Screen.width - (275 * (Screen.width / 1920f)))
            {
                // With the check above, the cursor must lie between the left panel and a 275-pixel
                // right panel, both scaled by Screen.width / 1920. At 1280 wide the factor is
                // 0.667, so the right limit is 1280 - 183.3 = 1096.7 pixels.
                if (Input.mousePosition.x > (left.GetComponent<RectTransform>().sizeDelta.x * (Screen.width / 1920f)))
                {
                    // The bottom band is 110 reference pixels, also scaled by the width factor:
                    // 73.3 pixels at 1280 wide.
                    if (Input.mousePosition.y > (110f * (Screen.width / 1920f)) && quitScreen.activeInHierarchy == false)
                    {
                        //Check if we're dragging and dropping tiles, or dragging and dropping corridors.


                        if (dragCor.isOn == false)
                        {
                            //If I press the left-mouse button, grab the tile that I'm over.
                            if (Input.GetMouseButtonDown(0))
                            {

                                // Loads the grid and the cell first, so the test below sees the
                                // saved state under the cursor.
                                readFromFile();
                                getClickCoords();


                                //Not over a blank tile, not over an unreserved tile
                                //Not within any sort of weird bounds;
                                if (xLocation >= 0 && xLocation <= savefile.width - 1 && yLocation >= 0 && yLocation <= savefile.height - 1)
                                {
                                    // Any code except None and Unreserved can be lifted; those two
                                    // cells start no drag.
                                    if (roomType[xLocation, yLocation] != (int)room.None && roomType[xLocation, yLocation] != (int)room.Unreserved)
                                    {
                                        // beginTileDrag reloads the save and the coordinates
                                        // itself, stores the picked values and clears the source
                                        // cell before dragging is set.
                                        beginTileDrag();
                                        dragging = true;
                                    }
                                }

                            }


                            //If I'm dragging an already dropped tile
                            else if (Input.GetMouseButton(0) && dragging == true)
                            {
                                // tileDrag never recomputes coordinates, so this compares the cell
                                // recorded at the press, and the image keeps following the cursor
                                // wherever it goes.
                                if (xLocation >= 0 && xLocation < savefile.width && yLocation >= 0 && yLocation < savefile.height)
                                {
                                    //Don't allow dragging off station.
                                        tileDrag();
                                }
                            }


                            //If the left mouse button is let up
                            else if (Input.GetMouseButtonUp(0) && dragging == true)
                            {
                                // tileDrop runs before dragging is cleared. Clearing it here also
                                // stops the release block at the end of Update from dropping a
                                // second time.
                                tileDrop();
                                dragging = false;

                            }
                        }


                        //Cor editing, drag mode.
                        else
                        {
                            //If I press the left-mouse button, grab the tile that I'm over.
                            if (Input.GetMouseButtonDown(0))
                            {


                                readFromFile();
                                getClickCoords();


                                // Corridor mode starts on any in-grid cell, whatever it holds.
                                if (xLocation >= 0 && xLocation < savefile.width && yLocation >= 0 && yLocation < savefile.height)
                                {
                                    // Set before corBeginDrag, which makes the press cell
                                    // prevX/prevY, the start of the painted chain.
                                    dragging = true;
                                    corBeginDrag();

                                }

                            }


                            //If I'm dragging an already dropped tile
                            else if (Input.GetMouseButton(0) && dragging == true)
                            {
                                // The cell tested here is the one left by the previous corDrag
                                // step, not the current cursor cell. corDrag moves toward the
                                // cursor by at most one cell per frame.
                                if (xLocation >= 0 && xLocation < savefile.width && yLocation >= 0 && yLocation < savefile.height)
                                {
                                    corDrag();
                                }
                            }


                            //If the left mouse button is let up
                            else if (Input.GetMouseButtonUp(0) && dragging == true)
                            {
                                // Nothing is written on release in corridor mode, because corDrag
                                // already saved each step.
                                dragging = false;
                            }
                        }

                    }
                }
            }

            // A release over a side panel, the bottom band or the quit screen still ends the drag,
            // so the picked tile is dropped and its image destroyed.
            if (Input.GetMouseButtonUp(0) && dragging == true)
            {
                // Only tile mode has an image to drop; a corridor drag simply ends.
                if (dragCor.isOn == false)
                {
                    tileDrop();
                }
                dragging = false;
            }
        }

        //redo/undo

        if(Input.GetKey(KeyCode.LeftControl))
        {
            if(Input.GetKeyDown(KeyCode.Z))
            {
                // Each keypress looks up "_Map Gen" by name and calls its CreatorUndo component.
                // This runs even while fog of war turns editing off.
                GameObject.Find("_Map Gen").GetComponent<CreatorUndo>().undoState();
            }
            if (Input.GetKeyDown(KeyCode.Y))
            {
                GameObject.Find("_Map Gen").GetComponent<CreatorUndo>().redoState();
            }
        }


    }





    /// <summary>
    /// Lifts the cell under the cursor. It stores the cell's room, exits and rotation and builds a
    /// cursor image showing the matching atlas cell in the same orientation. Unless Left Ctrl is
    /// held, it also clears the cell and strips neighbours' exits into it. The grid is then saved
    /// and the two map components are called. It expects the cursor over an in-grid cell, since its
    /// array reads are not bounds-checked.
    /// </summary>
    public void beginTileDrag()
    {

        readFromFile();
        getClickCoords();
        //Store original values.

        currentRoom = roomType[xLocation, yLocation];
        currentCor = connections[xLocation, yLocation];
        currentRot = roomRotations[xLocation, yLocation];


        // The image is parented to the object tagged Canvas, sized 128 by 128 and placed at the
        // mouse position further down.
        roomDragCopy = new GameObject();
        roomDragCopy.transform.SetParent(GameObject.FindGameObjectWithTag("Canvas").transform);
        RawImage roomImg = roomDragCopy.AddComponent<RawImage>();
        roomDragCopy.GetComponent<RectTransform>().sizeDelta = new Vector2(128, 128);

        //Find which tile set is active

        if (currentRoom != (int)room.Corridor)
        {
         // Each tile set has an English and a German caption. An Empty room is drawn from that
         // set's hover sheet and every other room from its room sheet; both use the cell table
         // below.
         if (tileSet.captionText.text=="Standard Tiles" || tileSet.captionText.text == "Normale")
            {
                if (currentRoom == (int)room.Empty)
                {
                    roomImg.texture = standardHover;
                }
                else
                {
                    roomImg.texture = standardRoom;
                }
                
            }
         if (tileSet.captionText.text == "Greyscale Tiles" || tileSet.captionText.text == "Graustufen")
            {
                if (currentRoom == (int)room.Empty)
                {
                    roomImg.texture = greyHover;
                }
                else
                {
                    roomImg.texture = greyRoom;
                }
            }
         if (tileSet.captionText.text == "Lettered Tiles" || tileSet.captionText.text == "Nur Raumnamen")
            {
                if (currentRoom == (int)room.Empty)
                {
                    roomImg.texture = letHover;
                }
                else
                {
                    roomImg.texture = letterRoom;
                }
            }
         if (tileSet.captionText.text == "Alien Dark Tiles" || tileSet.captionText.text == "Alien (dunkel)")
            {
                if (currentRoom == (int)room.Empty)
                {
                    roomImg.texture = aliendDHoever;
                }
                else
                {
                    roomImg.texture = alienDarkRoom;
                }
            }
         if (tileSet.captionText.text == "Alien Light Tiles" || tileSet.captionText.text == "Alien (hell)")
            {
                if (currentRoom == (int)room.Empty)
                {
                    roomImg.texture = alienLHover;
                }
                else
                {
                    roomImg.texture = alienLightRoom;
                }
            }



            // Atlas cell for each room type, as column and row. Rooms fill columns 0 to 3 of rows
            // 0 to 4, and Empty sits at column 4 of row 0. Row 0 is the bottom of the texture,
            // since uvRect y counts up from the bottom.
            if (currentRoom == (int)room.Landing)
            {
                xPos = 0;
                yPos = 0;
            }
            else if (currentRoom == (int)room.Debrief)
            {
                xPos = 1;
                yPos = 0;
            }
            else if (currentRoom == (int)room.Cargo)
            {
                xPos = 2;
                yPos = 0;
            }
            else if (currentRoom == (int)room.Ops)
            {
                xPos = 3;
                yPos = 0;
            }
            else if (currentRoom == (int)room.Armory)
            {
                xPos = 0;
                yPos = 1;
            }
            else if (currentRoom == (int)room.Barracks)
            {
                xPos = 1;
                yPos = 1;
            }
            else if (currentRoom == (int)room.Brig)
            {
                xPos = 2;
                yPos = 1;
            }
            else if (currentRoom == (int)room.Med)
            {
                xPos = 3;
                yPos = 1;
            }
            else if (currentRoom == (int)room.Engineering)
            {
                xPos = 0;
                yPos = 2;
            }
            else if (currentRoom == (int)room.Hydroponics)
            {
                xPos = 1;
                yPos = 2;
            }
            else if (currentRoom == (int)room.Power)
            {
                xPos = 2;
                yPos = 2;
            }
            else if (currentRoom == (int)room.Research)
            {
                xPos = 3;
                yPos = 2;
            }
            else if (currentRoom == (int)room.Lecture)
            {
                xPos = 0;
                yPos = 3;
            }
            else if (currentRoom == (int)room.Life)
            {
                xPos = 1;
                yPos = 3;
            }
            else if (currentRoom == (int)room.Liv)
            {
                xPos = 2;
                yPos = 3;
            }
            else if (currentRoom == (int)room.Servers)
            {
                xPos = 3;
                yPos = 3;
            }
            else if (currentRoom == (int)room.Bar)
            {
                xPos = 0;
                yPos = 4;
            }
            else if (currentRoom == (int)room.Mess)
            {
                xPos = 1;
                yPos = 4;
            }
            else if (currentRoom == (int)room.Recroom)
            {
                xPos = 2;
                yPos = 4;
            }
            else if (currentRoom == (int)room.Shops)
            {
                xPos = 3;
                yPos = 4;
            }
            else if (currentRoom == (int)room.Empty)
            {
                xPos = 4;
                yPos = 0;
            }
        }
        else
        {
            if (tileSet.captionText.text == "Standard Tiles" || tileSet.captionText.text == "Normale")
            {
                roomImg.texture = standardCor;
            }
            if (tileSet.captionText.text == "Greyscale Tiles" || tileSet.captionText.text == "Graustufen")
            {
                roomImg.texture = greyCor;
            }
            if (tileSet.captionText.text == "Lettered Tiles" || tileSet.captionText.text == "Nur Raumnamen")
            {
                roomImg.texture = letterCor;
            }
            if (tileSet.captionText.text == "Alien Dark Tiles" || tileSet.captionText.text == "Alien (dunkel)")
            {
                roomImg.texture = alienDarkCor;
            }
            if (tileSet.captionText.text == "Alien Light Tiles" || tileSet.captionText.text == "Alien (hell)")
            {
                roomImg.texture = alienLightCor;
            }
            //place corridor picture
            if (currentCor == (int)connect.N)
            {
                // Corridor cells follow the exit set. Column 0 holds N, NS, S, NE, NES and SE in
                // rows 1 to 6, and row 6 holds ESW, SW, E, EW and W in columns 1 to 5. NESW, SWN,
                // WNE and NW sit in rows 4 and 5.
                xPos = 0;
                yPos = 1;
            }
            if (currentCor == (int)connect.E)
            {
                xPos = 3;
                yPos = 6;
            }
            if (currentCor == (int)connect.S)
            {
                xPos = 0;
                yPos = 3;
            }
            if (currentCor == (int)connect.W)
            {
                xPos = 5;
                yPos = 6;
            }
            if (currentCor == (int)connect.NE)
            {
                xPos = 0;
                yPos = 4;
            }
            if (currentCor == (int)connect.NW)
            {
                xPos = 2;
                yPos = 4;
            }
            if (currentCor == (int)connect.SE)
            {
                xPos = 0;
                yPos = 6;
            }
            if (currentCor == (int)connect.SW)
            {
                xPos = 2;
                yPos = 6;
            }
            if (currentCor == (int)connect.NS)
            {
                xPos = 0;
                yPos = 2;
            }
            if (currentCor == (int)connect.EW)
            {
                xPos = 4;
                yPos = 6;
            }
            if (currentCor == (int)connect.NES)
            {
                xPos = 0;
                yPos = 5;
            }
            if (currentCor == (int)connect.ESW)
            {
                xPos = 1;
                yPos = 6;
            }
            if (currentCor == (int)connect.SWN)
            {
                xPos = 2;
                yPos = 5;
            }
            if (currentCor == (int)connect.WNE)
            {
                xPos = 1;
                yPos = 4;
            }
            if (currentCor == (int)connect.NESW)
            {
                xPos = 1;
                yPos = 5;
            }
        }
        // Shows one 1/8 by 1/8 cell of the 8 by 8 sheet. For Med at column 3, row 1 the rect
        // starts at (0.375, 0.125); for an NESW corridor at column 1, row 5 it starts at (0.125,
        // 0.625).
        roomImg.uvRect = new Rect(xPos / 8, yPos / 8, .125f, .125f);
        roomDragCopy.transform.position = Input.mousePosition;

        // The ratio of screen pixels per world unit to 100. A 1080-pixel-high screen with
        // orthographic size 5.4 shows 10.8 units, so the ratio is 1080 / 1080 = 1. Zooming out to
        // size 10.8 halves it to 0.5, so the image shrinks with the map.
        float orthoRatio = Screen.height / (maincamera.orthographicSize * 2 * 100);




        //Dimentions for the copy that follows the cursor
        //Scaling is used for corridors that have been previously edited, so their scaling is really weird.
        if (currentRoom == (int)room.Corridor)
        {
            // Corridors multiply the scale by orthoRatio / corridorScale and then by 0.9. With a
            // ratio of 1 and corridorScale 0.25 the factor is 4 × 0.9 = 3.6, against 0.9 for a
            // room in the else branch.
            roomDragCopy.transform.localScale = new Vector3(roomDragCopy.transform.localScale.x * (orthoRatio) / corridorScale, roomDragCopy.transform.localScale.y * (orthoRatio) / corridorScale, 1);
            roomDragCopy.transform.localScale = new Vector3(roomDragCopy.transform.localScale.x * .9f, roomDragCopy.transform.localScale.y * .9f, roomDragCopy.transform.localScale.z);

        }
        else
        {
            roomDragCopy.transform.localScale = new Vector3(roomDragCopy.transform.localScale.x * (orthoRatio), roomDragCopy.transform.localScale.y * (orthoRatio), 1);
            roomDragCopy.transform.localScale = new Vector3(roomDragCopy.transform.localScale.x * .9f, roomDragCopy.transform.localScale.y * .9f, roomDragCopy.transform.localScale.z);
        }

        if (currentRot == (int)rotations.None) { }

        else if (currentRot == (int)rotations.Ninety)
        {
            // A negative z rotation turns the image clockwise on screen, so Ninety is a quarter
            // turn clockwise.
            roomDragCopy.transform.Rotate(new Vector3(0, 0, -90));
        }
        else if (currentRot == (int)rotations.OneEighty)
        {
            roomDragCopy.transform.Rotate(new Vector3(0, 0, -180));
        }
        else if (currentRot == (int)rotations.TwoSeventy)
        {
            roomDragCopy.transform.Rotate(new Vector3(0, 0, -270));
        }
        else if (currentRot == (int)rotations.FlipH)
        {
            // A flip negates the y scale, which mirrors the image top to bottom. The combined
            // codes add the same rotation as their plain counterparts.
            roomDragCopy.transform.localScale = new Vector3(roomDragCopy.transform.localScale.x, roomDragCopy.transform.localScale.y * -1, roomDragCopy.transform.localScale.z);
        }
        else if (currentRot == (int)rotations.FlipHrot90)
        {
            roomDragCopy.transform.Rotate(new Vector3(0, 0, -90));
            roomDragCopy.transform.localScale = new Vector3(roomDragCopy.transform.localScale.x, roomDragCopy.transform.localScale.y * -1, roomDragCopy.transform.localScale.z);
        }
        else if (currentRot == (int)rotations.FlipHrot180)
        {
            roomDragCopy.transform.Rotate(new Vector3(0, 0, -180));
            roomDragCopy.transform.localScale = new Vector3(roomDragCopy.transform.localScale.x, roomDragCopy.transform.localScale.y * -1, roomDragCopy.transform.localScale.z);
        }

        else if (currentRot == (int)rotations.FlipHrot270)
        {
            roomDragCopy.transform.Rotate(new Vector3(0, 0, -270));
            roomDragCopy.transform.localScale = new Vector3(roomDragCopy.transform.localScale.x, roomDragCopy.transform.localScale.y * -1, roomDragCopy.transform.localScale.z);
        }

        //Remove the original value
        //Remove any corridor exits that would connect with the old tile.
        //A copy (Ctrl held) leaves both as they are.
        if (!Input.GetKey(KeyCode.LeftControl))
        {
            // The source cell becomes None with no rotation and Empty exits, so it reads as a free
            // cell. The neighbour checks below are inside this branch too, so a Ctrl copy leaves
            // the grid untouched.
            roomType[xLocation, yLocation] = (int)room.None;
            roomRotations[xLocation, yLocation] = (int)rotations.None;
            connections[xLocation, yLocation] = (int)connect.Empty;

        //Removing corridors from OUTSIDE of the station

        if (xLocation == 0)
        {
            //If the orginal tile has a EAST exit
            if (connections[xLocation + 1, yLocation] == (int)connect.NW || connections[xLocation + 1, yLocation] == (int)connect.SW || connections[xLocation + 1, yLocation] == (int)connect.EW || connections[xLocation + 1, yLocation] == (int)connect.WNE || connections[xLocation + 1, yLocation] == (int)connect.ESW || connections[xLocation + 1, yLocation] == (int)connect.SWN || connections[xLocation + 1, yLocation] == (int)connect.NESW || connections[xLocation + 1, yLocation] == (int)connect.W)
            {
                // The x+1 neighbour loses its W exit, which led into the removed cell. The eight
                // values listed are every exit set that contains W.
                removeExit(xLocation + 1, yLocation, 3); //Exit goes away.
            }
        }

        else if (xLocation == savefile.width - 1)
        {
            //If the orginal tile has a WEST exit
            if (connections[xLocation - 1, yLocation] == (int)connect.NE || connections[xLocation - 1, yLocation] == (int)connect.SE || connections[xLocation - 1, yLocation] == (int)connect.EW || connections[xLocation - 1, yLocation] == (int)connect.WNE || connections[xLocation - 1, yLocation] == (int)connect.ESW || connections[xLocation - 1, yLocation] == (int)connect.NES || connections[xLocation - 1, yLocation] == (int)connect.NESW || connections[xLocation - 1, yLocation] == (int)connect.E)
            {
                removeExit(xLocation - 1, yLocation, 1); //exit goes away.
            }

        }

        else if (xLocation > 0 && xLocation < savefile.width - 1)
        {
            //If the orginal tile has a EAST exit
            if (connections[xLocation + 1, yLocation] == (int)connect.NW || connections[xLocation + 1, yLocation] == (int)connect.SW || connections[xLocation + 1, yLocation] == (int)connect.EW || connections[xLocation + 1, yLocation] == (int)connect.WNE || connections[xLocation + 1, yLocation] == (int)connect.ESW || connections[xLocation + 1, yLocation] == (int)connect.SWN || connections[xLocation + 1, yLocation] == (int)connect.NESW || connections[xLocation + 1, yLocation] == (int)connect.W)
            {
                removeExit(xLocation + 1, yLocation, 3); //Exit goes away.
            }

            //If the orginal tile has a WEST exit
            if (connections[xLocation - 1, yLocation] == (int)connect.NE || connections[xLocation - 1, yLocation] == (int)connect.SE || connections[xLocation - 1, yLocation] == (int)connect.EW || connections[xLocation - 1, yLocation] == (int)connect.WNE || connections[xLocation - 1, yLocation] == (int)connect.ESW || connections[xLocation - 1, yLocation] == (int)connect.NES || connections[xLocation - 1, yLocation] == (int)connect.NESW || connections[xLocation - 1, yLocation] == (int)connect.E)
            {
                removeExit(xLocation - 1, yLocation, 1); //exit goes away.
            }
        }


        // The same is done on the y axis: the y+1 neighbour loses its S exit and the y-1 neighbour
        // loses its N exit. Edge rows only test the neighbour that exists, as in the x branches
        // above.
        if (yLocation == 0)
        {
            //If the orginal tile has a SOUTH exit        
            if (connections[xLocation, yLocation + 1] == (int)connect.SE || connections[xLocation, yLocation + 1] == (int)connect.SW || connections[xLocation, yLocation + 1] == (int)connect.NS || connections[xLocation, yLocation + 1] == (int)connect.NES || connections[xLocation, yLocation + 1] == (int)connect.ESW || connections[xLocation, yLocation + 1] == (int)connect.SWN || connections[xLocation, yLocation + 1] == (int)connect.NESW || connections[xLocation, yLocation + 1] == (int)connect.S)
            {

                removeExit(xLocation, yLocation + 1, 2); //exit goes away.
            }
        }

        else if (yLocation == savefile.height - 1)
        {
            //If the original tile has a NORTH exit
            if (connections[xLocation, yLocation - 1] == (int)connect.NE || connections[xLocation, yLocation - 1] == (int)connect.NW || connections[xLocation, yLocation - 1] == (int)connect.NS || connections[xLocation, yLocation - 1] == (int)connect.NES || connections[xLocation, yLocation - 1] == (int)connect.WNE || connections[xLocation, yLocation - 1] == (int)connect.SWN || connections[xLocation, yLocation - 1] == (int)connect.NESW || connections[xLocation, yLocation - 1] == (int)connect.N)
            {
                removeExit(xLocation, yLocation - 1, 0); //exit goes away.
            }
        }

        else if (yLocation > 0 && yLocation < savefile.height - 1)
        {
            //If the orginal tile has a SOUTH exit        
            if (connections[xLocation, yLocation + 1] == (int)connect.SE || connections[xLocation, yLocation + 1] == (int)connect.SW || connections[xLocation, yLocation + 1] == (int)connect.NS || connections[xLocation, yLocation + 1] == (int)connect.NES || connections[xLocation, yLocation + 1] == (int)connect.ESW || connections[xLocation, yLocation + 1] == (int)connect.SWN || connections[xLocation, yLocation + 1] == (int)connect.NESW || connections[xLocation, yLocation + 1] == (int)connect.S)
            {

                removeExit(xLocation, yLocation + 1, 2); //exit goes away.
            }


            //If the original tile has a NORTH exit
            if (connections[xLocation, yLocation - 1] == (int)connect.NE || connections[xLocation, yLocation - 1] == (int)connect.NW || connections[xLocation, yLocation - 1] == (int)connect.NS || connections[xLocation, yLocation - 1] == (int)connect.NES || connections[xLocation, yLocation - 1] == (int)connect.WNE || connections[xLocation, yLocation - 1] == (int)connect.SWN || connections[xLocation, yLocation - 1] == (int)connect.NESW || connections[xLocation, yLocation - 1] == (int)connect.N)
            {
                removeExit(xLocation, yLocation - 1, 0); //exit goes away.
            }
        }
        }



        // Saved before the two map components run, so the string under "GenStation" already holds
        // the cleared cell when they are called.
        writeToFile();

        //Go through the rest of this code after putting everything back.
        GameObject.Find("_Map Gen").GetComponent<CreatorRoomEdit>().passthrough();


        // renderStation follows passthrough in each of the three places that save a change.
        GameObject.Find("_Map Gen").GetComponent<CreatorMapRenderer>().renderStation();
    }

    /// <summary>
    /// Moves the drag image to the cursor in screen pixels; the grid data is untouched until
    /// tileDrop.
    /// </summary>
    public void tileDrag()
    {
        roomDragCopy.transform.position = Input.mousePosition;
    }

    /// <summary>
    /// Puts the lifted values into the cell under the cursor at release, then saves, calls the two
    /// map components and destroys the drag image. A release outside the grid writes nothing. A
    /// moved tile, already cleared by beginTileDrag, is then gone, while a Ctrl copy leaves its
    /// source as it was.
    /// </summary>
    public void tileDrop()
    {

        readFromFile();
        getClickCoords();

        // Adds an AudioSource the first time one is needed, so PlayOneShot below has a source.
        if (!gameObject.GetComponent<AudioSource>())
        {
            gameObject.AddComponent<AudioSource>();
        }
        audio1 = GetComponent<AudioSource>();

        if (xLocation >= 0 && xLocation <= stationWidth - 1 && yLocation >= 0 && yLocation <= stationHeight - 1)
        {
            if (currentRoom == (int)room.Corridor)
            {
                // A corridor dropped on a free cell (Empty, Unreserved or None) takes both the
                // Corridor code and the exits. fixExits then adds or removes the facing exits on
                // the four neighbours, based on currentCor. The cell's rotation is left as it was.
                if (roomType[xLocation, yLocation] == (int)room.Empty || roomType[xLocation, yLocation] == (int)room.Unreserved || roomType[xLocation, yLocation] == (int)room.None)
                {
                    connections[xLocation, yLocation] = currentCor;
                    roomType[xLocation, yLocation] = currentRoom;
                    fixExits(xLocation, yLocation);
                    audio1.PlayOneShot(corridorClick, .5f);
                }
                else
                {
                    // Over a room, the toggle named "Overwrite Rooms" decides whether the room
                    // code becomes Corridor. The exits are replaced and mirrored either way, so a
                    // room that is kept ends up with corridor exits.
                    GameObject overWriteToggleObj = GameObject.Find("Overwrite Rooms");
                    Toggle overWriteToggle = overWriteToggleObj.GetComponent<Toggle>();

                    if (overWriteToggle.isOn)
                    {
                        roomType[xLocation, yLocation] = currentRoom;
                    }

                    connections[xLocation, yLocation] = currentCor;
                    fixExits(xLocation, yLocation);
                    audio1.PlayOneShot(corridorClick, .5f);
                }
            }
            else
            {
                // A room drop sets only the code and the rotation. The target keeps its
                // connections value, and neighbours are untouched unless auto-fill rewrites the
                // exits.
                roomType[xLocation, yLocation] = currentRoom;
                roomRotations[xLocation, yLocation] = currentRot;

                if (autoFill.isOn)
                {
                    // autoFillCor rewrites this cell's exits toward a neighbouring room and
                    // mirrors them onto the neighbours.
                    autoFillCor(xLocation, yLocation);
                }


                audio1.PlayOneShot(roomClick, .5f);
            }
            // Saved only for an in-grid drop.
            writeToFile();
        }

        //Go through the rest of this code after putting everything back.
        GameObject.Find("_Map Gen").GetComponent<CreatorRoomEdit>().passthrough();

        GameObject.Find("_Map Gen").GetComponent<CreatorMapRenderer>().renderStation();

        // Destroyed whether or not the drop landed in the grid.
        Destroy(roomDragCopy);
    }



    /// <summary>
    /// Starts a corridor drag. It records the press cell in prevX/prevY and turns it into Corridor
    /// if it was Unreserved or None, leaving its exits alone. It saves but calls neither map
    /// component.
    /// </summary>
    public void corBeginDrag()
    {
        readFromFile();
        getClickCoords();

        prevX = xLocation;
        prevY = yLocation;

        if (roomType[xLocation, yLocation] == (int)room.Unreserved || roomType[xLocation, yLocation] == (int)room.None)
        {
            roomType[xLocation, yLocation] = (int)room.Corridor;
        }
        writeToFile();
    }

    /// <summary>
    /// Moves the corridor chain one cell toward the cursor. The new cell becomes Corridor if it was
    /// Unreserved or None, the new and previous cells gain facing exits, and prev moves to the new
    /// cell. Only one axis changes per call, so exactly one of the four direction blocks runs. Any
    /// other room type keeps its code and just gains the exits.
    /// </summary>
    public void corDrag()
    {
        readFromFile();
        getClickCoords();
        // One cell a call, first across and then up or down, so a cursor that jumps or moves
        // diagonally is followed through the cells between over the next frames.
        xLocation = prevX + System.Math.Sign(xLocation - prevX);
        // Example: prev at (2, 2) and cursor cell (5, 4). The x step gives 3, so y stays 2 and
        // this call moves to (3, 2). Later frames reach (4, 2) and (5, 2), and only then does y
        // step to (5, 3) and (5, 4).
        yLocation = xLocation != prevX ? prevY : prevY + System.Math.Sign(yLocation - prevY);
        // If the cursor is still over prev, both steps are 0 and nothing is written or drawn.
        if (prevX != xLocation || prevY != yLocation)
        {


            // A step toward a cursor outside the grid lands off it and is skipped.
            if (xLocation >= 0 && xLocation < savefile.width && yLocation >= 0 && yLocation < savefile.height)
            {

                //Moving East
                if (xLocation > prevX)
                {
                    //Make a corridor if it isnt.
                    if (roomType[xLocation, yLocation] == (int)room.Unreserved || roomType[xLocation, yLocation] == (int)room.None)
                    {
                        roomType[xLocation, yLocation] = (int)room.Corridor;
                    }

                    // Moving to x+1: the new cell opens W back toward prev and prev opens E toward
                    // it. addExit leaves an already open side unchanged.
                    addExit(xLocation, yLocation, 3);

                    addExit(prevX, prevY, 1);

                    // Updating prevX makes the next step start from this cell.
                    prevX = xLocation;
                }

                //Moving West
                if (xLocation < prevX)
                {
                    //Make a corridor if it isnt.
                    if (roomType[xLocation, yLocation] == (int)room.Unreserved || roomType[xLocation, yLocation] == (int)room.None)
                    {
                        roomType[xLocation, yLocation] = (int)room.Corridor;
                    }

                    // Moving to x-1: the new cell opens E and prev opens W.
                    addExit(xLocation, yLocation, 1);

                    addExit(prevX, prevY, 3);

                    prevX = xLocation;
                }

                //Moving North
                if (yLocation > prevY)
                {
                    //Make a corridor if it isnt.
                    if (roomType[xLocation, yLocation] == (int)room.Unreserved || roomType[xLocation, yLocation] == (int)room.None)
                    {
                        roomType[xLocation, yLocation] = (int)room.Corridor;
                    }

                    // Moving to y+1: the new cell opens S and prev opens N.
                    addExit(xLocation, yLocation, 2);

                    addExit(prevX, prevY, 0);

                    prevY = yLocation;
                }

                //Moving South
                if (yLocation < prevY)
                {
                    //Make a corridor if it isnt.
                    if (roomType[xLocation, yLocation] == (int)room.Unreserved || roomType[xLocation, yLocation] == (int)room.None)
                    {
                        roomType[xLocation, yLocation] = (int)room.Corridor;
                    }

                    // Moving to y-1: the new cell opens N and prev opens S.
                    addExit(xLocation, yLocation, 0);

                    addExit(prevX, prevY, 2);

                    prevY = yLocation;
                }

                // Each step saves and redraws at once, so a long drag writes the whole save once
                // for every cell it crosses.
                writeToFile();

                GameObject.Find("_Map Gen").GetComponent<CreatorRoomEdit>().passthrough();
                GameObject.Find("_Map Gen").GetComponent<CreatorMapRenderer>().renderStation();
            }

        }

    }

    /// <summary>
    /// Gives a dropped room one corridor exit toward a neighbouring room; row is the x index and
    /// col the y index. A neighbour counts if it holds any code except Unreserved, None and
    /// Corridor, and sides beyond the grid count as false. No neighbour gives None, one gives an
    /// exit toward it, and two to four give a random one. currentCor is set before fixExits, which
    /// mirrors the exit and strips the other neighbours' exits into this cell.
    /// </summary>
    public void autoFillCor(int row, int col)
    {
        //Reset Random Seed

        UnityEngine.Random.InitState(Mathf.RoundToInt(Time.time));

        // Random has just been reseeded with the elapsed time rounded to whole seconds, so 12.6 s
        // gives seed 13. Drops within the same rounded second therefore make the same picks, and
        // writeToFile later saves this reseeded state.
        bool north = true;
        bool south = true;
        bool east = true;
        bool west = true;

        if (row == 0)
        {
            // north comes from the row + 1 neighbour, the x+1 cell, and is answered with an E
            // exit; south is the row - 1 cell, answered with W.
            if (roomType[row + 1, col] == (int)room.Unreserved || roomType[row + 1, col] == (int)room.None || roomType[row + 1, col] == (int)room.Corridor)
            {
                north = false;
            }
            else
            {
                north = true;
            }

            // In the first column there is no row - 1 neighbour, so south is false.
            south = false;
        }
        else if (row == savefile.width - 1)
        {
            north = false;
            if (roomType[row - 1, col] == (int)room.Unreserved || roomType[row - 1, col] == (int)room.None || roomType[row - 1, col] == (int)room.Corridor)
            {

                south = false;
            }
            else
            {
                south = true;
            }
        }
        else if (row > 0 && row < savefile.width - 1)
        {
            if (roomType[row + 1, col] == (int)room.Unreserved || roomType[row + 1, col] == (int)room.None || roomType[row + 1, col] == (int)room.Corridor)
            {
                north = false;
            }
            else
            {
                north = true;
            }
            if (roomType[row - 1, col] == (int)room.Unreserved || roomType[row - 1, col] == (int)room.None || roomType[row - 1, col] == (int)room.Corridor)
            {

                south = false;
            }
            else
            {
                south = true;
            }
        }

        if (col == 0)
        {
            // east comes from the col + 1 neighbour, the y+1 cell, and is answered with an N exit;
            // west is col - 1, answered with S.
            if (roomType[row, col + 1] == (int)room.Unreserved || roomType[row, col + 1] == (int)room.None || roomType[row, col + 1] == (int)room.Corridor)
            {
                east = false;
            }
            else
            {
                east = true;
            }
            west = false;
        }
        else if (col == savefile.height - 1)
        {
            east = false;
            if (roomType[row, col - 1] == (int)room.Unreserved || roomType[row, col - 1] == (int)room.None || roomType[row, col - 1] == (int)room.Corridor)
            {
                west = false;
            }
            else
            {
                west = true;
            }
        }
        else if (col > 0 && col < savefile.height - 1)
        {
            if (roomType[row, col + 1] == (int)room.Unreserved || roomType[row, col + 1] == (int)room.None || roomType[row, col + 1] == (int)room.Corridor)
            {
                east = false;
            }
            else
            {
                east = true;
            }
            if (roomType[row, col - 1] == (int)room.Unreserved || roomType[row, col - 1] == (int)room.None || roomType[row, col - 1] == (int)room.Corridor)
            {
                west = false;
            }
            else
            {
                west = true;
            }
        }

        //Determine which corridor type to autogenerate

        if (east == false && north == false && west == false && south == false) //Single Corridor Block
        {
            // No neighbouring room: the exits become None, currentCor is unchanged and fixExits is
            // not called, so the neighbours keep the exits they had.
            connections[row, col] = (int)connect.None;
        }
        else if (east == true && north == false && west == false && south == false)
        {
            // With a single neighbour, the one true flag decides the exit: east alone, a room at
            // y+1, gives N.
            connections[row, col] = (int)connect.N;
            currentCor = (int)connect.N;
            fixExits(row, col);
        }
        else if (east == false && north == false && west == true && south == false)
        {
            connections[row, col] = (int)connect.S;
            currentCor = (int)connect.S;
            fixExits(row, col);
        }
        else if (east == false && north == true && west == false && south == false)
        {
            connections[row, col] = (int)connect.E;
            currentCor = (int)connect.E;
            fixExits(row, col);
        }

        else if (east == false && north == false && west == false && south == true)
        {
            connections[row, col] = (int)connect.W;
            currentCor = (int)connect.W;
            fixExits(row, col);
        }

        else if (east == true && north == true && west == false && south == false)
        {
            // Range with int arguments excludes the upper bound, so (1, 3) yields 1 or 2, each
            // leading to one of the two open sides. The (1, 4) and (1, 5) calls below cover three
            // and four sides.
            r = UnityEngine.Random.Range(1, 3);
            if (r == 1)
            {
                connections[row, col] = (int)connect.N;
                currentCor = (int)connect.N;
                fixExits(row, col);
            }
            else if (r == 2)
            {
                connections[row, col] = (int)connect.E;
                currentCor = (int)connect.E;
                fixExits(row, col);
            }
        }

        else if (east == true && north == false && west == false && south == true)
        {
            r = UnityEngine.Random.Range(1, 3);
            if (r == 1)
            {
                connections[row, col] = (int)connect.N;
                currentCor = (int)connect.N;
                fixExits(row, col);
            }
            else if (r == 2)
            {
                connections[row, col] = (int)connect.W;
                currentCor = (int)connect.W;
                fixExits(row, col);
            }
        }

        else if (east == false && north == true && west == true && south == false)
        {
            r = UnityEngine.Random.Range(1, 3);
            if (r == 1)
            {
                connections[row, col] = (int)connect.S;
                currentCor = (int)connect.S;
                fixExits(row, col);
            }
            else if (r == 2)
            {
                connections[row, col] = (int)connect.E;
                currentCor = (int)connect.E;
                fixExits(row, col);
            }
        }

        else if (east == false && north == false && west == true && south == true)
        {
            r = UnityEngine.Random.Range(1, 3);
            if (r == 1)
            {
                connections[row, col] = (int)connect.S;
                currentCor = (int)connect.S;
                fixExits(row, col);
            }
            else if (r == 2)
            {
                connections[row, col] = (int)connect.W;
                currentCor = (int)connect.W;
                fixExits(row, col);
            }
        }

        else if (east == true && north == false && west == true && south == false)
        {
            r = UnityEngine.Random.Range(1, 3);
            if (r == 1)
            {
                connections[row, col] = (int)connect.S;
                currentCor = (int)connect.S;
                fixExits(row, col);
            }
            else if (r == 2)
            {
                connections[row, col] = (int)connect.N;
                currentCor = (int)connect.N;
                fixExits(row, col);
            }
        }

        else if (east == false && north == true && west == false && south == true)
        {
            r = UnityEngine.Random.Range(1, 3);
            if (r == 1)
            {
                connections[row, col] = (int)connect.E;
                currentCor = (int)connect.E;
                fixExits(row, col);
            }
            else if (r == 2)
            {
                connections[row, col] = (int)connect.W;
                currentCor = (int)connect.W;
                fixExits(row, col);
            }
        }

        else if (east == true && north == true && west == true && south == false)
        {
            r = UnityEngine.Random.Range(1, 4);
            if (r == 1)
            {
                connections[row, col] = (int)connect.N;
                currentCor = (int)connect.N;
                fixExits(row, col);
            }
            else if (r == 2)
            {
                connections[row, col] = (int)connect.E;
                currentCor = (int)connect.E;
                fixExits(row, col);
            }
            else if (r == 3)
            {
                connections[row, col] = (int)connect.S;
                currentCor = (int)connect.S;
                fixExits(row, col);
            }
        }

        else if (east == false && north == true && west == true && south == true)
        {
            r = UnityEngine.Random.Range(1, 4);
            if (r == 1)
            {
                connections[row, col] = (int)connect.W;
                currentCor = (int)connect.W;
                fixExits(row, col);
            }
            else if (r == 2)
            {
                connections[row, col] = (int)connect.E;
                currentCor = (int)connect.E;
                fixExits(row, col);
            }
            else if (r == 3)
            {
                connections[row, col] = (int)connect.S;
                currentCor = (int)connect.S;
                fixExits(row, col);
            }
        }

        else if (east == true && north == false && west == true && south == true)
        {
            r = UnityEngine.Random.Range(1, 4);
            if (r == 1)
            {
                connections[row, col] = (int)connect.W;
                currentCor = (int)connect.W;
                fixExits(row, col);
            }
            else if (r == 2)
            {
                connections[row, col] = (int)connect.N;
                currentCor = (int)connect.N;
                fixExits(row, col);
            }
            else if (r == 3)
            {
                connections[row, col] = (int)connect.S;
                currentCor = (int)connect.S;
                fixExits(row, col);
            }
        }

        else if (east == true && north == true && west == false && south == true)
        {
            r = UnityEngine.Random.Range(1, 4);
            if (r == 1)
            {
                connections[row, col] = (int)connect.W;
                currentCor = (int)connect.W;
                fixExits(row, col);
            }
            else if (r == 2)
            {
                connections[row, col] = (int)connect.N;
                currentCor = (int)connect.N;
                fixExits(row, col);
            }
            else if (r == 3)
            {
                connections[row, col] = (int)connect.E;
                currentCor = (int)connect.E;
                fixExits(row, col);
            }
        }

        else if (east == true && north == true && west == true && south == true)
        {
            r = UnityEngine.Random.Range(1, 5);
            if (r == 1)
            {
                connections[row, col] = (int)connect.W;
                currentCor = (int)connect.W;
                fixExits(row, col);
            }
            else if (r == 2)
            {
                connections[row, col] = (int)connect.N;
                currentCor = (int)connect.N;
                fixExits(row, col);
            }
            else if (r == 3)
            {
                connections[row, col] = (int)connect.E;
                currentCor = (int)connect.E;
                fixExits(row, col);
            }
            else if (r == 4)
            {
                connections[row, col] = (int)connect.S;
                currentCor = (int)connect.S;
                fixExits(row, col);
            }
        }

    }

    /// <summary>
    /// Makes the four neighbours agree with currentCor, the exits just given to (row, col). On each
    /// side where currentCor is open, the neighbour gains the facing exit if it holds None or a set
    /// still lacking that side; a neighbour holding Empty or Dead gains nothing. On each closed
    /// side, removeExit takes the facing exit away. Sides beyond the grid are skipped.
    /// </summary>
    private void fixExits(int row, int col)
    {
        if (row == 0)
        {
            if (currentCor == (int)connect.E || currentCor == (int)connect.NE || currentCor == (int)connect.SE || currentCor == (int)connect.EW || currentCor == (int)connect.NES || currentCor == (int)connect.ESW || currentCor == (int)connect.WNE || currentCor == (int)connect.NESW)
            {
                // Example: currentCor is NE at (3, 3) and the cell at (4, 3) holds N. N is in this
                // list, so addExit with 3 turns it into NW, which opens toward the placed cell.
                if (connections[row + 1, col] == (int)connect.N || connections[row + 1, col] == (int)connect.S || connections[row + 1, col] == (int)connect.E || connections[row + 1, col] == (int)connect.NE || connections[row + 1, col] == (int)connect.SE || connections[row + 1, col] == (int)connect.NS || connections[row + 1, col] == (int)connect.NES || connections[row + 1, col] == (int)connect.None)
                {
                    addExit(row + 1, col, 3);
                }
            }
            else
            {
                // currentCor has no E, so any W exit on the x+1 neighbour is removed; a neighbour
                // without W is left as it is.
                removeExit(row + 1, col, 3);
            }
        }

        else if (row == savefile.width - 1)
        {
            if (currentCor == (int)connect.WNE || currentCor == (int)connect.NW || currentCor == (int)connect.SWN || currentCor == (int)connect.EW || currentCor == (int)connect.NESW || currentCor == (int)connect.ESW || currentCor == (int)connect.SW || currentCor == (int)connect.W)
            {
                if (connections[row - 1, col] == (int)connect.N || connections[row - 1, col] == (int)connect.S || connections[row - 1, col] == (int)connect.W || connections[row - 1, col] == (int)connect.SW || connections[row - 1, col] == (int)connect.NW || connections[row - 1, col] == (int)connect.NS || connections[row - 1, col] == (int)connect.SWN || connections[row - 1, col] == (int)connect.None)
                {
                    addExit(row - 1, col, 1);
                }
            }
            else
            {
                removeExit(row - 1, col, 1);
            }
        }

        else if (row > 0 && row < savefile.width - 1)
        {
            if (currentCor == (int)connect.E || currentCor == (int)connect.NE || currentCor == (int)connect.SE || currentCor == (int)connect.EW || currentCor == (int)connect.NES || currentCor == (int)connect.ESW || currentCor == (int)connect.WNE || currentCor == (int)connect.NESW)
            {
                if (connections[row + 1, col] == (int)connect.N || connections[row + 1, col] == (int)connect.S || connections[row + 1, col] == (int)connect.E || connections[row + 1, col] == (int)connect.NE || connections[row + 1, col] == (int)connect.SE || connections[row + 1, col] == (int)connect.NS || connections[row + 1, col] == (int)connect.NES || connections[row + 1, col] == (int)connect.None)
                {
                    addExit(row + 1, col, 3);
                }
            }
            else
            {
                removeExit(row + 1, col, 3);
            }

            if (currentCor == (int)connect.WNE || currentCor == (int)connect.NW || currentCor == (int)connect.SWN || currentCor == (int)connect.EW || currentCor == (int)connect.NESW || currentCor == (int)connect.ESW || currentCor == (int)connect.SW || currentCor == (int)connect.W)
            {
                if (connections[row - 1, col] == (int)connect.N || connections[row - 1, col] == (int)connect.S || connections[row - 1, col] == (int)connect.W || connections[row - 1, col] == (int)connect.SW || connections[row - 1, col] == (int)connect.NW || connections[row - 1, col] == (int)connect.NS || connections[row - 1, col] == (int)connect.SWN || connections[row - 1, col] == (int)connect.None)
                {
                    addExit(row - 1, col, 1);
                }
            }
            else
            {
                removeExit(row - 1, col, 1);
            }
        }

        if (col == 0)
        {
            // The y axis follows the same pattern: an N side on currentCor adds S to the y+1
            // neighbour, and an S side adds N to the y-1 neighbour.
            if (currentCor == (int)connect.N || currentCor == (int)connect.NE || currentCor == (int)connect.NW || currentCor == (int)connect.NS || currentCor == (int)connect.NES || currentCor == (int)connect.SWN || currentCor == (int)connect.WNE || currentCor == (int)connect.NESW)
            {
                if (connections[row, col + 1] == (int)connect.N || connections[row, col + 1] == (int)connect.E || connections[row, col + 1] == (int)connect.W || connections[row, col + 1] == (int)connect.EW || connections[row, col + 1] == (int)connect.NE || connections[row, col + 1] == (int)connect.NW || connections[row, col + 1] == (int)connect.WNE || connections[row, col + 1] == (int)connect.None)
                {
                    addExit(row, col + 1, 2);
                }

            }
            else
            {
                removeExit(row, col + 1, 2);
            }
        }

        else if (col == savefile.height - 1)
        {
            if (currentCor == (int)connect.S || currentCor == (int)connect.SE || currentCor == (int)connect.SW || currentCor == (int)connect.NS || currentCor == (int)connect.ESW || currentCor == (int)connect.NES || currentCor == (int)connect.NESW || currentCor == (int)connect.SWN)
            {
                if (connections[row, col - 1] == (int)connect.E || connections[row, col - 1] == (int)connect.S || connections[row, col - 1] == (int)connect.W || connections[row, col - 1] == (int)connect.EW || connections[row, col - 1] == (int)connect.SE || connections[row, col - 1] == (int)connect.SW || connections[row, col - 1] == (int)connect.ESW || connections[row, col - 1] == (int)connect.None)
                {
                    addExit(row, col - 1, 0);
                }

            }
            else
            {
                removeExit(row, col - 1, 0);
            }
        }

        else if (col > 0 && col < savefile.height - 1)
        {
            if (currentCor == (int)connect.N || currentCor == (int)connect.NE || currentCor == (int)connect.NW || currentCor == (int)connect.NS || currentCor == (int)connect.NES || currentCor == (int)connect.SWN || currentCor == (int)connect.WNE || currentCor == (int)connect.NESW)
            {
                if (connections[row, col + 1] == (int)connect.N || connections[row, col + 1] == (int)connect.E || connections[row, col + 1] == (int)connect.W || connections[row, col + 1] == (int)connect.EW || connections[row, col + 1] == (int)connect.NE || connections[row, col + 1] == (int)connect.NW || connections[row, col + 1] == (int)connect.WNE || connections[row, col + 1] == (int)connect.None)
                {
                    addExit(row, col + 1, 2);
                }

            }
            else
            {
                removeExit(row, col + 1, 2);
            }

            if (currentCor == (int)connect.S || currentCor == (int)connect.SE || currentCor == (int)connect.SW || currentCor == (int)connect.NS || currentCor == (int)connect.ESW || currentCor == (int)connect.NES || currentCor == (int)connect.NESW || currentCor == (int)connect.SWN)
            {
                if (connections[row, col - 1] == (int)connect.E || connections[row, col - 1] == (int)connect.S || connections[row, col - 1] == (int)connect.W || connections[row, col - 1] == (int)connect.EW || connections[row, col - 1] == (int)connect.SE || connections[row, col - 1] == (int)connect.SW || connections[row, col - 1] == (int)connect.ESW || connections[row, col - 1] == (int)connect.None)
                {
                    addExit(row, col - 1, 0);
                }

            }
            else
            {
                removeExit(row, col - 1, 0);
            }
        }
    }

    /// <summary>
    /// Each branch maps an exit set to the same set minus one side: NES minus N gives SE, and a
    /// single exit gives None. A set without that side, Empty or Dead is left unchanged, so calling
    /// this on a cell that lacks the exit has no effect.
    /// </summary>
    private void removeExit(int row, int col, int dir)
    {
        //dir represents which exit we want to REMOVE:
        //0 = N
        //1 = E
        //2 = S
        //3 = W

        if (dir == 0)
        {
            if (connections[row, col] == (int)connect.N)
            {
                connections[row, col] = (int)connect.None;
            }
            else if (connections[row, col] == (int)connect.NE)
            {
                connections[row, col] = (int)connect.E;
            }
            else if (connections[row, col] == (int)connect.NW)
            {
                connections[row, col] = (int)connect.W;
            }
            else if (connections[row, col] == (int)connect.NS)
            {
                connections[row, col] = (int)connect.S;
            }
            else if (connections[row, col] == (int)connect.NES)
            {
                connections[row, col] = (int)connect.SE;
            }
            else if (connections[row, col] == (int)connect.SWN)
            {
                connections[row, col] = (int)connect.SW;
            }
            else if (connections[row, col] == (int)connect.WNE)
            {
                connections[row, col] = (int)connect.EW;
            }
            else if (connections[row, col] == (int)connect.NESW)
            {
                connections[row, col] = (int)connect.ESW;
            }
        }

        if (dir == 1)
        {
            if (connections[row, col] == (int)connect.E)
            {
                connections[row, col] = (int)connect.None;
            }
            else if (connections[row, col] == (int)connect.NE)
            {
                connections[row, col] = (int)connect.N;
            }
            else if (connections[row, col] == (int)connect.SE)
            {
                connections[row, col] = (int)connect.S;
            }
            else if (connections[row, col] == (int)connect.EW)
            {
                connections[row, col] = (int)connect.W;
            }
            else if (connections[row, col] == (int)connect.NES)
            {
                connections[row, col] = (int)connect.NS;
            }
            else if (connections[row, col] == (int)connect.ESW)
            {
                connections[row, col] = (int)connect.SW;
            }
            else if (connections[row, col] == (int)connect.WNE)
            {
                connections[row, col] = (int)connect.NW;
            }
            else if (connections[row, col] == (int)connect.NESW)
            {
                connections[row, col] = (int)connect.SWN;
            }
        }

        if (dir == 2)
        {
            if (connections[row, col] == (int)connect.S)
            {
                connections[row, col] = (int)connect.None;
            }
            else if (connections[row, col] == (int)connect.SE)
            {
                connections[row, col] = (int)connect.E;
            }
            else if (connections[row, col] == (int)connect.SW)
            {
                connections[row, col] = (int)connect.W;
            }
            else if (connections[row, col] == (int)connect.NS)
            {
                connections[row, col] = (int)connect.N;
            }
            else if (connections[row, col] == (int)connect.NES)
            {
                connections[row, col] = (int)connect.NE;
            }
            else if (connections[row, col] == (int)connect.ESW)
            {
                connections[row, col] = (int)connect.EW;
            }
            else if (connections[row, col] == (int)connect.SWN)
            {
                connections[row, col] = (int)connect.NW;
            }
            else if (connections[row, col] == (int)connect.NESW)
            {
                connections[row, col] = (int)connect.WNE;
            }
        }

        if (dir == 3)
        {
            if (connections[row, col] == (int)connect.W)
            {
                connections[row, col] = (int)connect.None;
            }
            else if (connections[row, col] == (int)connect.NW)
            {
                connections[row, col] = (int)connect.N;
            }
            else if (connections[row, col] == (int)connect.SW)
            {
                connections[row, col] = (int)connect.S;
            }
            else if (connections[row, col] == (int)connect.EW)
            {
                connections[row, col] = (int)connect.E;
            }
            else if (connections[row, col] == (int)connect.ESW)
            {
                connections[row, col] = (int)connect.SE;
            }
            else if (connections[row, col] == (int)connect.SWN)
            {
                connections[row, col] = (int)connect.NS;
            }
            else if (connections[row, col] == (int)connect.WNE)
            {
                connections[row, col] = (int)connect.NE;
            }
            else if (connections[row, col] == (int)connect.NESW)
            {
                connections[row, col] = (int)connect.NES;
            }
        }
    }

    /// <summary>
    /// Opens one side, numbered as in removeExit. Each set lacking that side maps to the set that
    /// has it, and Empty or None becomes the single exit. A set that already has the side, or Dead,
    /// is left unchanged, so adding twice is the same as adding once. Example: SW with dir 0 gives
    /// SWN.
    /// </summary>
    private void addExit(int row, int col, int dir)
    {
        if (dir == 0)
        {
            if (connections[row, col] == (int)connect.Empty || connections[row,col] == (int)connect.None)
            {
                connections[row, col] = (int)connect.N;
            }
            else if (connections[row, col] == (int)connect.E)
            {
                connections[row, col] = (int)connect.NE;
            }
            else if (connections[row, col] == (int)connect.S)
            {
                connections[row, col] = (int)connect.NS;
            }
            else if (connections[row, col] == (int)connect.W)
            {
                connections[row, col] = (int)connect.NW;
            }
            else if (connections[row, col] == (int)connect.EW)
            {
                connections[row, col] = (int)connect.WNE;
            }
            else if (connections[row, col] == (int)connect.ESW)
            {
                connections[row, col] = (int)connect.NESW;
            }
            else if (connections[row, col] == (int)connect.SW)
            {
                connections[row, col] = (int)connect.SWN;
            }
            else if (connections[row, col] == (int)connect.SE)
            {
                connections[row, col] = (int)connect.NES;
            }
        }

        if (dir == 1)
        {
            if (connections[row, col] == (int)connect.Empty || connections[row, col] == (int)connect.None)
            {
                connections[row, col] = (int)connect.E;
            }
            else if (connections[row, col] == (int)connect.N)
            {
                connections[row, col] = (int)connect.NE;
            }
            else if (connections[row, col] == (int)connect.S)
            {
                connections[row, col] = (int)connect.SE;
            }
            else if (connections[row, col] == (int)connect.W)
            {
                connections[row, col] = (int)connect.EW;
            }
            else if (connections[row, col] == (int)connect.NS)
            {
                connections[row, col] = (int)connect.NES;
            }
            else if (connections[row, col] == (int)connect.SWN)
            {
                connections[row, col] = (int)connect.NESW;
            }
            else if (connections[row, col] == (int)connect.NW)
            {
                connections[row, col] = (int)connect.WNE;
            }
            else if (connections[row, col] == (int)connect.SW)
            {
                connections[row, col] = (int)connect.ESW;
            }
        }

        if (dir == 2)
        {
            if (connections[row, col] == (int)connect.Empty || connections[row, col] == (int)connect.None)
            {
                connections[row, col] = (int)connect.S;
            }
            else if (connections[row, col] == (int)connect.N)
            {
                connections[row, col] = (int)connect.NS;
            }
            else if (connections[row, col] == (int)connect.E)
            {
                connections[row, col] = (int)connect.SE;
            }
            else if (connections[row, col] == (int)connect.W)
            {
                connections[row, col] = (int)connect.SW;
            }
            else if (connections[row, col] == (int)connect.NW)
            {
                connections[row, col] = (int)connect.SWN;
            }
            else if (connections[row, col] == (int)connect.WNE)
            {
                connections[row, col] = (int)connect.NESW;
            }
            else if (connections[row, col] == (int)connect.EW)
            {
                connections[row, col] = (int)connect.ESW;
            }
            else if (connections[row, col] == (int)connect.NE)
            {
                connections[row, col] = (int)connect.NES;
            }
        }

        if (dir == 3)
        {
            if (connections[row, col] == (int)connect.Empty || connections[row, col] == (int)connect.None)
            {
                connections[row, col] = (int)connect.W;
            }
            else if (connections[row, col] == (int)connect.N)
            {
                connections[row, col] = (int)connect.NW;
            }
            else if (connections[row, col] == (int)connect.E)
            {
                connections[row, col] = (int)connect.EW;
            }
            else if (connections[row, col] == (int)connect.S)
            {
                connections[row, col] = (int)connect.SW;
            }
            else if (connections[row, col] == (int)connect.NE)
            {
                connections[row, col] = (int)connect.WNE;
            }
            else if (connections[row, col] == (int)connect.SE)
            {
                connections[row, col] = (int)connect.ESW;
            }
            else if (connections[row, col] == (int)connect.NS)
            {
                connections[row, col] = (int)connect.SWN;
            }
            else if (connections[row, col] == (int)connect.NES)
            {
                connections[row, col] = (int)connect.NESW;
            }
        }
    }

    /// <summary>
    /// Converts the mouse position to [xLocation, yLocation] on a grid of 1.28-unit cells centred
    /// on the world origin. Values outside 0 to width-1 or height-1 are returned as they are, and
    /// callers do the bounds checks.
    /// </summary>
    public void getClickCoords()
    {
        //We move the x and Y to accomodate for the negative location.
        clickLocation = Camera.main.ScreenToWorldPoint(Input.mousePosition);

        //Maths is a lot easier if we see where the bottom-left corner of the map is.
        if (stationWidth % 2 == 0)
        {
            // Even width: cell edges fall on the origin. With width 10, world x 0.5 gives 0.39 + 5
            // = 5.39, floor 5, and world x -0.1 gives 4.92, floor 4.
            xLocation = Mathf.FloorToInt(((clickLocation.x) / 1.28f) + (stationWidth / 2));
        }
        else
        {
            // Odd width: width / 2 is integer division, and the extra 0.5 centres the middle cell
            // on the origin. With width 9, world x 0 gives 4.5, floor 4, the middle cell, and
            // world x 0.7 gives 0.55 + 4.5 = 5.05, floor 5.
            xLocation = Mathf.FloorToInt(((clickLocation.x) / 1.28f) + (stationWidth / 2) + .5f);
        }

        if (stationHeight % 2 == 0)
        {
            // The y axis uses the same rule with the height, so y grows upward with world y.
            yLocation = Mathf.FloorToInt(((clickLocation.y) / 1.28f) + (stationHeight / 2));
        }
        else
        {
            yLocation = Mathf.FloorToInt(((clickLocation.y) / 1.28f) + (stationHeight / 2) + .5f);
        }


    }

    /// <summary>
    /// Rebuilds all grids from the string under "GenStation". Without that key the previous
    /// savefile is kept, and with the initial one the grids come out 0 by 0. Each saved array must
    /// hold width times height entries, or the copy loop reads past its end.
    /// </summary>
    private void readFromFile()
    {


        if (PlayerPrefs.HasKey("GenStation"))
        {
            string json = PlayerPrefs.GetString("GenStation");
            savefile = JsonUtility.FromJson<SaveFile>(json);

        }

        // Fresh arrays each time, so nothing from an earlier action survives in the grids.
        roomType = new int[savefile.width, savefile.height];
        connections = new int[savefile.width, savefile.height];
        roomRotations = new int[savefile.width, savefile.height];
        fogOfWar = new int[savefile.width, savefile.height];
        stationWidth = savefile.width;
        stationHeight = savefile.height;
        maxCorridors = savefile.maxCorridors;
        totalEdge = savefile.numberOfEdgeTiles;

        // The flattened order has x as the outer loop and y as the inner one, so cell (i, k) sits
        // at index i × height + k. With height 3, cell (2, 1) is entry 7. writeToFile uses the
        // same order.
        int counter = 0;
        for (int i = 0; i < savefile.width; i++)
        {
            for (int k = 0; k < savefile.height; k++)
            {
                roomType[i, k] = savefile.roomsTiles[counter];
                connections[i, k] = savefile.connections[counter];
                roomRotations[i, k] = savefile.rotations[counter];
                fogOfWar[i, k] = savefile.fogofwar[counter];
                counter++;
            }
        }

        freeCol.Clear();
        freeRow.Clear();

        // freeRow is read at the same indices as freeCol, so the two saved lists must stay the
        // same length.
        for (int i = 0; i < savefile.freeCol.Count; i++)
        {
            freeCol.Add(savefile.freeCol[i]);
            freeRow.Add(savefile.freeRow[i]);
        }

    }

    /// <summary>
    /// Serializes the current grids and carried values into a new SaveFile and stores its JSON
    /// under "GenStation", replacing the previous string. Width and height come from the last
    /// readFromFile and must match the sizes of the grids.
    /// </summary>
    private void writeToFile()
    {
        SaveFile toWrite = new SaveFile();
        toWrite.width = stationWidth;
        toWrite.height = stationHeight;
        toWrite.numberOfEdgeTiles = totalEdge;
        toWrite.maxCorridors = maxCorridors;
        // Saves the generator state as it is now. After a drop with auto-fill, this is the
        // time-based reseed from autoFillCor.
        toWrite.state = UnityEngine.Random.state;
        // Arrays sized height × width, filled in the order readFromFile reads them.
        toWrite.roomsTiles = new int[stationHeight * stationWidth];
        toWrite.connections = new int[stationHeight * stationWidth];
        toWrite.rotations = new int[stationHeight * stationWidth];
        toWrite.fogofwar = new int[stationHeight * stationWidth];
        toWrite.freeCol.Clear();
        toWrite.freeRow.Clear();

        int counter = 0;
        for (int i = 0; i < stationWidth; i++)
        {
            for (int k = 0; k < stationHeight; k++)
            {
                toWrite.roomsTiles[counter] = roomType[i, k];
                toWrite.connections[counter] = connections[i, k];
                toWrite.rotations[counter] = roomRotations[i, k];
                toWrite.fogofwar[counter] = fogOfWar[i, k];
                counter++;
            }
        }

        toWrite.freeCol.Clear();
        toWrite.freeRow.Clear();

        for (int i = 0; i < freeCol.Count; i++)
        {
            toWrite.freeCol.Add(freeCol[i]);
            toWrite.freeRow.Add(freeRow[i]);
        }




        // JsonUtility writes the public fields, including the Random state and the two lists, and
        // the result overwrites the stored string.
        string json = JsonUtility.ToJson(toWrite);
        PlayerPrefs.SetString("GenStation", json);
    }

}
