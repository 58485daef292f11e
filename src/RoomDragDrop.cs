/*
 * Lets the user drag a palette tile onto the station grid and applies it to the station saved in
 * PlayerPrefs. beginDrag makes a scaled copy of the palette item, and drag keeps that copy under
 * the mouse. drop reloads the whole station from the "GenStation" JSON, turns the mouse position
 * into a grid cell, and changes that cell's room type, corridor exits or orientation. It then
 * writes the grid back and asks the map generator object to redraw. Corridor exits are kept
 * two-way: fixExits uses addExit and removeExit so each neighbour's facing side matches the placed
 * tile, and autoFillCor picks one exit toward an adjacent room. mouseOverText and mouseOffText
 * swap a category heading between a tile name and the heading, in English or German.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System;
using static StationDragDrop;

/// <summary>
/// What a drop places depends on currentRoom. Corridor writes currentCor as the cell's exits,
/// Rotator combines currentRot with the cell's stored orientation, and any other value writes a
/// room type and resets the orientation. The grid fields are replaced by a fresh load at the start
/// of every drop, so edits always start from the stored copy rather than from what an earlier drop
/// left in memory.
/// </summary>
public class RoomDragDrop : MonoBehaviour {

    /// <summary>
    /// Only its orthographicSize is read, to scale the drag copy; getClickCoords converts the mouse
    /// position with Camera.main instead.
    /// </summary>
    public Camera maincamera;
    /// <summary>
    /// The palette UI object. It is raised above its siblings on hover and copied at drag start;
    /// the copy, not this object, follows the mouse.
    /// </summary>
    public GameObject roomDrag;
    public AudioClip roomClick;
    public AudioClip corridorClick;
    /// <summary>
    /// When on, dropping a room also gives that cell one corridor exit toward a neighbouring room
    /// through autoFillCor.
    /// </summary>
    public Toggle autoFill;
    /// <summary>
    /// Exists from beginDrag until the left button is released in drop, which destroys it.
    /// </summary>
    private GameObject roomDragCopy;
    /// <summary>
    /// One texture per tile style; beginDrag puts the one that matches the dropdown caption onto
    /// the drag copy.
    /// </summary>
    public Texture2D standardRooms, greyRooms, letRooms, alienDarkRooms, alienLightRooms;
    /// <summary>
    /// The style is chosen by the caption text, not the option index. The text is compared against
    /// both English and German labels.
    /// </summary>
    public TMP_Dropdown setTile;
    /// <summary>
    /// Keeps its last value when the caption matches none of the labels, and is null until the
    /// first match.
    /// </summary>
    private Texture2D correctTex;

    /// <summary>
    /// freeRow and freeCol are filled pairwise from the save file and written back pairwise. This
    /// class never edits them, it only carries them through so that a save keeps them.
    /// </summary>
    private List<int> freeRow = new List<int>(); //list for all free rows
    private List<int> freeCol = new List<int>(); //list for all free columns
    /// <summary>
    /// roomType, connections, roomRotations and fogOfWar are indexed [x, y] and sized stationWidth
    /// by stationHeight. They hold the int values of room, connect and rotations members; fogOfWar
    /// is only copied through.
    /// </summary>
    private int[,] roomType;
    private int[,] connections;
    private int[,] roomRotations;
    private int[,] fogOfWar;
    /// <summary>
    /// Sibling position saved by highlight so that unHighlight can restore it; it is meaningful
    /// only after highlight has run.
    /// </summary>
    private int sibIndex;
    /// <summary>
    /// Copied from the save file in readFromFile. getClickCoords uses them to centre the grid on
    /// the world origin, and drop uses them to bound the cell indices.
    /// </summary>
    private int stationWidth;
    private int stationHeight;
    /// <summary>
    /// totalEdge and maxCorridors are read in readFromFile and saved back unchanged; nothing here
    /// edits them.
    /// </summary>
    private int totalEdge;
    private int maxCorridors;
    /// <summary>
    /// Looked up in drop after an AudioSource has been added to this object if it had none.
    /// </summary>
    private AudioSource audio1;
    private Vector3 startPos;
    /// <summary>
    /// Grid cell under the mouse, set by getClickCoords. It can fall outside the grid, including
    /// negative values, which drop checks before any array access.
    /// </summary>
    private int xLocation;
    private int yLocation;
    /// <summary>
    /// Holds the random pick in autoFillCor, from 1 up to the number of candidate exits.
    /// </summary>
    private int r;
    public room currentRoom;
    /// <summary>
    /// The exits a Corridor drop writes. autoFillCor overwrites it with the single exit it picked,
    /// so after a room drop with autoFill on it no longer holds the value it had before, and the
    /// hover texts compare against that new value.
    /// </summary>
    public connect currentCor;
    public rotations currentRot;
    /// <summary>
    /// On means English labels and headings, off means German.
    /// </summary>
    private Toggle isEnglish;
    /// <summary>
    /// The width of this image's RectTransform sets the left edge of the area where drops count.
    /// </summary>
    private RawImage left;

    /// <summary>
    /// The last save loaded by readFromFile. If the key is missing it keeps its previous contents;
    /// on first use that is a fresh SaveFile with width and height 0. autoFillCor and fixExits read
    /// width and height from it. writeToFile builds a separate object and does not update this one.
    /// </summary>
    private SaveFile savefile = new SaveFile();

    /// <summary>
    /// World-space mouse position; converting to Vector2 drops the z value.
    /// </summary>
    private Vector2 clickLocation = Vector2.zero;

    /// <summary>
    /// The corridor drag copy's scale is divided by this, so 0.25 makes it four times larger than a
    /// room copy at the same screen ratio.
    /// </summary>
    public float corridorScale = 0.25f;

    /// <summary>
    /// Looks the objects up by name and tag, so a "Language Selector" with a Toggle and an object
    /// tagged "Left" with a RawImage must exist when Start runs.
    /// </summary>
    public void Start() {
        isEnglish = GameObject.Find("Language Selector").GetComponent<Toggle>();
        left = GameObject.FindGameObjectWithTag("Left").GetComponent<RawImage>();
    }

    /// <summary>
    /// Saves the current sibling index, then moves roomDrag to the end of its parent's children.
    /// Unity UI draws later siblings over earlier ones, so the hovered tile appears on top.
    /// </summary>
    public void highlight() {
        sibIndex = roomDrag.transform.GetSiblingIndex();
        roomDrag.transform.SetAsLastSibling();
    }

    /// <summary>
    /// Puts roomDrag back at the index saved by highlight, so it depends on highlight having run
    /// first.
    /// </summary>
    public void unHighlight() {
        roomDrag.transform.SetSiblingIndex(sibIndex);
    }

    /// <summary>
    /// Acts only while the left button is held without the right one. The copy is created at this
    /// component's transform and parented under roomDrag, so it lies above the palette item while
    /// dragged.
    /// </summary>
    public void beginDrag() {
        if (Input.GetMouseButton(0) && !Input.GetMouseButton(1)) {
            startPos = roomDrag.transform.position;
            roomDragCopy = Instantiate(roomDrag, transform.position, transform.rotation);
            roomDragCopy.transform.parent = roomDrag.transform;
            RawImage img = roomDragCopy.GetComponent<RawImage>();

            // Maps the dropdown caption to a texture sheet. Each style accepts its English or its
            // German caption, so switching language does not change the chosen style.
            if (setTile.captionText.text == "Standard Tiles" || setTile.captionText.text == "Normale") {
                correctTex = standardRooms;
            }
            else if (setTile.captionText.text == "Greyscale Tiles" || setTile.captionText.text == "Graustufen") {
                correctTex = greyRooms;
            }
            else if (setTile.captionText.text == "Lettered Tiles" || setTile.captionText.text == "Nur Raumnamen") {
                correctTex = letRooms;
            }
            else if (setTile.captionText.text == "Alien Dark Tiles" || setTile.captionText.text == "Alien (dunkel)") {
                correctTex = alienDarkRooms;
            }
            else if (setTile.captionText.text == "Alien Light Tiles" || setTile.captionText.text == "Alien (hell)") {
                correctTex = alienLightRooms;
            }

            
            // The sheet texture replaces the copied texture only for real rooms. Rotator,
            // Corridor, None, Empty, Edge and Unreserved keep whatever texture was copied from
            // roomDrag.
            if (currentRoom != room.Rotator && currentRoom != room.Corridor && currentRoom != room.None && currentRoom != room.Empty && currentRoom != room.Edge && currentRoom != room.Unreserved) {
                img.texture = correctTex;
            }
            
            // Removes every child from the copy so that only the copy's own image is dragged.
            foreach (Transform child in roomDragCopy.transform) {
                GameObject.Destroy(child.gameObject);
            }

            // Screen height divided by 100 times the camera's vertical world extent. For example,
            // Screen.height 1080 with orthographicSize 5.4 gives 1080 / 1080 = 1.0; zooming out to
            // 10.8 gives 0.5, halving the copy.
            float screenRatio = (float)Screen.height / ((maincamera.orthographicSize * 2f) * 100);

            if (currentRoom != room.Corridor) {
                // A room copy is scaled by screenRatio and then by 0.9. With a ratio of 1.0 and a
                // starting scale of 1, it ends at 0.9.
                roomDragCopy.transform.localScale = new Vector3(roomDragCopy.transform.localScale.x * screenRatio, roomDragCopy.transform.localScale.y * screenRatio, 1f);
                roomDragCopy.transform.localScale = new Vector3(roomDragCopy.transform.localScale.x * 0.9f, roomDragCopy.transform.localScale.y * 0.9f, roomDragCopy.transform.localScale.z);
            }
            else {
                // A corridor copy is also divided by corridorScale. With a ratio of 1.0 and
                // corridorScale 0.25 the scale becomes 4, and then 3.6 after the 0.9 step.
                roomDragCopy.transform.localScale = new Vector3(roomDragCopy.transform.localScale.x * screenRatio / corridorScale, roomDragCopy.transform.localScale.y * screenRatio / corridorScale, 1f);
                roomDragCopy.transform.localScale = new Vector3(roomDragCopy.transform.localScale.x * 0.9f, roomDragCopy.transform.localScale.y * 0.9f, roomDragCopy.transform.localScale.z);
            }
        }
        else { }
    }

    /// <summary>
    /// Moves the copy to the raw screen-space mouse position each drag event while the left button
    /// alone is held.
    /// </summary>
    public void drag() {
        if (Input.GetMouseButton(0) && !Input.GetMouseButton(1)) {
            roomDragCopy.transform.position = Input.mousePosition;
        }
        else { }
    }

    /// <summary>
    /// Runs only in the frame the left button is released. Placement happens only inside the grid
    /// and inside the screen area not covered by side or bottom panels, but the redraw and the
    /// removal of the copy happen on every left release.
    /// </summary>
    public void drop() {
        if (Input.GetMouseButtonUp(0) && !Input.GetMouseButtonUp(1)) {
            // Must run before getClickCoords, because the cell conversion reads stationWidth and
            // stationHeight, which readFromFile sets.
            readFromFile();
            getClickCoords();

            // Adds an AudioSource on the first drop so that PlayOneShot has a source to play from.
            if (!gameObject.GetComponent<AudioSource>()) {
                gameObject.AddComponent<AudioSource>();
            }
            audio1 = GetComponent<AudioSource>();

            // Keeps the cell index inside 0 to stationWidth-1 and 0 to stationHeight-1. A load
            // with width 0 therefore rejects every drop.
            if (xLocation >= 0 && xLocation <= stationWidth - 1) {
                if (yLocation >= 0 && yLocation <= stationHeight - 1) {
                    // Margins are given for a 1920-pixel-wide screen and scaled by Screen.width /
                    // 1920. At 1280 wide the factor is 0.667, so the right margin is 183.3 px and
                    // the bottom margin 73.3 px; the bottom margin also uses the width factor.
                    if (Input.mousePosition.x < (Screen.width - (275f * (Screen.width / 1920f)))) {
                        if (Input.mousePosition.x > (left.GetComponent<RectTransform>().sizeDelta.x * (Screen.width / 1920f))) {
                            if (Input.mousePosition.y > (110f * (Screen.width / 1920f))) {
                                // A corridor drop always writes currentCor into the cell's exits
                                // and updates the neighbours. Only the room type write depends on
                                // what the cell already holds.
                                if (currentRoom == room.Corridor) {
                                    // An existing corridor or a removed cell is simply turned into
                                    // a corridor with the new exits.
                                    if (roomType[xLocation, yLocation] == (int)room.Corridor || roomType[xLocation, yLocation] == (int)room.None) {
                                        connections[xLocation, yLocation] = (int)currentCor;
                                        roomType[xLocation, yLocation] = (int)currentRoom;
                                        fixExits(xLocation, yLocation);
                                        audio1.PlayOneShot(corridorClick, 0.5f);
                                    }
                                    else if (roomType[xLocation, yLocation] == (int)room.CorridorSelect) {
                                        Toggle overWrite = GameObject.Find("Overwrite Rooms").GetComponent<Toggle>();
                                        if (overWrite.isOn == true) {
                                            roomType[xLocation, yLocation] = (int)currentRoom;
                                        }
                                        connections[xLocation, yLocation] = (int)currentCor;
                                        fixExits(xLocation, yLocation);
                                        audio1.PlayOneShot(corridorClick, 0.5f);
                                    }
                                    else {
                                        // On a room cell, the exits are written even when
                                        // overwrite is off, so a room keeps its type but takes the
                                        // new exits.
                                        Toggle overWrite = GameObject.Find("Overwrite Rooms").GetComponent<Toggle>();
                                        if (overWrite.isOn == true) {
                                            roomType[xLocation, yLocation] = (int)currentRoom;
                                        }
                                        connections[xLocation, yLocation] = (int)currentCor;
                                        fixExits(xLocation, yLocation);
                                        audio1.PlayOneShot(corridorClick, 0.5f);
                                    }
                                }
                                else if (currentRoom == room.Rotator) {
                                    // Combines the chosen rotation or flip with the cell's stored
                                    // orientation. Quarter turns add up modulo 360, a repeated
                                    // flip cancels out, and choosing None always resets the cell.
                                    // A stored value that matches none of the listed cases is left
                                    // unchanged.
                                    if (roomRotations[xLocation, yLocation] == (int)rotations.None) {
                                        // From an unrotated cell, a vertical flip is stored as
                                        // FlipVNone; any other choice is stored as it is.
                                        if (currentRot == rotations.FlipV) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.FlipVNone;
                                        }
                                        else {
                                            roomRotations[xLocation, yLocation] = (int)currentRot;
                                        }
                                    }
                                    else if (roomRotations[xLocation, yLocation] == (int)rotations.Ninety) {
                                        // Starting from 90: adding 90 gives 180, adding 180 gives
                                        // 270, and adding 270 comes back to None. The flips give
                                        // the flipped-at-90 states.
                                        if (currentRot == rotations.FlipH) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.FlipHNinety;
                                        }
                                        else if (currentRot == rotations.FlipV) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.FlipVNinety;
                                        }
                                        else if (currentRot == rotations.Ninety) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.OneEighty;
                                        }
                                        else if (currentRot == rotations.OneEighty) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.TwoSeventy;
                                        }
                                        else if (currentRot == rotations.TwoSeventy) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.None;
                                        }
                                        else if (currentRot == rotations.None) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.None;
                                        }
                                    }
                                    else if (roomRotations[xLocation, yLocation] == (int)rotations.OneEighty) {
                                        // Starting from 180, a horizontal flip gives FlipVNone and
                                        // a vertical flip gives FlipH, since two perpendicular
                                        // flips equal a half turn. Quarter turns add, for example
                                        // 180 + 270 = 450, which wraps to 90.
                                        if (currentRot == rotations.FlipH) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.FlipVNone;
                                        }
                                        else if (currentRot == rotations.FlipV) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.FlipH;
                                        }
                                        else if (currentRot == rotations.Ninety) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.TwoSeventy;
                                        }
                                        else if (currentRot == rotations.OneEighty) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.None;
                                        }
                                        else if (currentRot == rotations.TwoSeventy) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.Ninety;
                                        }
                                        else if (currentRot == rotations.None) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.None;
                                        }
                                    }
                                    else if (roomRotations[xLocation, yLocation] == (int)rotations.TwoSeventy) {
                                        // Starting from 270, adding 90 gives 360 and returns to
                                        // None, and adding 180 gives 90.
                                        if (currentRot == rotations.FlipH) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.FlipVNinety;
                                        }
                                        else if (currentRot == rotations.FlipV) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.FlipHNinety;
                                        }
                                        else if (currentRot == rotations.Ninety) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.None;
                                        }
                                        else if (currentRot == rotations.OneEighty) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.Ninety;
                                        }
                                        else if (currentRot == rotations.TwoSeventy) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.OneEighty;
                                        }
                                        else if (currentRot == rotations.None) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.None;
                                        }
                                    }
                                    else if (roomRotations[xLocation, yLocation] == (int)rotations.FlipH) {
                                        // Starting from FlipH, flipping horizontally again cancels
                                        // to None, and a vertical flip gives OneEighty.
                                        if (currentRot == rotations.FlipH) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.None;
                                        }
                                        else if (currentRot == rotations.FlipV) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.OneEighty;
                                        }
                                        else if (currentRot == rotations.Ninety) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.FlipVNinety;
                                        }
                                        else if (currentRot == rotations.OneEighty) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.FlipVNone;
                                        }
                                        else if (currentRot == rotations.TwoSeventy) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.FlipHNinety;
                                        }
                                        else if (currentRot == rotations.None) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.None;
                                        }
                                    }
                                    else if (roomRotations[xLocation, yLocation] == (int)rotations.FlipVNinety) {
                                        // In the table from here on, the flip-plus-turn states
                                        // turn into each other, or back into plain turns, when the
                                        // flips cancel.
                                        if (currentRot == rotations.FlipH) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.TwoSeventy;
                                        }
                                        else if (currentRot == rotations.FlipV) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.Ninety;
                                        }
                                        else if (currentRot == rotations.Ninety) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.FlipVNone;
                                        }
                                        else if (currentRot == rotations.OneEighty) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.FlipHNinety;
                                        }
                                        else if (currentRot == rotations.TwoSeventy) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.FlipH;
                                        }
                                        else if (currentRot == rotations.None) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.None;
                                        }
                                    }
                                    else if (roomRotations[xLocation, yLocation] == (int)rotations.FlipVNone) {
                                        if (currentRot == rotations.FlipH) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.OneEighty;
                                        }
                                        else if (currentRot == rotations.FlipV) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.None;
                                        }
                                        else if (currentRot == rotations.Ninety) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.FlipHNinety;
                                        }
                                        else if (currentRot == rotations.OneEighty) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.FlipH;
                                        }
                                        else if (currentRot == rotations.TwoSeventy) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.FlipVNinety;
                                        }
                                        else if (currentRot == rotations.None) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.None;
                                        }
                                    }
                                    else if (roomRotations[xLocation, yLocation] == (int)rotations.FlipHNinety) {
                                        if (currentRot == rotations.FlipH) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.Ninety;
                                        }
                                        else if (currentRot == rotations.FlipV) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.TwoSeventy;
                                        }
                                        else if (currentRot == rotations.Ninety) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.FlipH;
                                        }
                                        else if (currentRot == rotations.OneEighty) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.FlipVNinety;
                                        }
                                        else if (currentRot == rotations.TwoSeventy) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.FlipVNone;
                                        }
                                        else if (currentRot == rotations.None) {
                                            roomRotations[xLocation, yLocation] = (int)rotations.None;
                                        }
                                    }
                                    // The corridor click sound also plays for rotations.
                                    audio1.PlayOneShot(corridorClick, 0.5f);
                                }
                                else {
                                    // Any other palette value writes a room type. It resets the
                                    // orientation to None so that an earlier tile's rotation does
                                    // not carry over.
                                    roomType[xLocation, yLocation] = (int)currentRoom;
                                    roomRotations[xLocation, yLocation] = (int)rotations.None;
                                    if (autoFill.isOn) {
                                        // Called only after the room type is written, because
                                        // autoFillCor reads roomType around the cell.
                                        autoFillCor(xLocation, yLocation);
                                    }
                                    audio1.PlayOneShot(roomClick, 0.5f);
                                }
                                // Saves only after an accepted edit; a drop outside the grid or
                                // over a panel leaves the stored station untouched.
                                writeToFile();
                            }
                        }
                    }
                }
            }

            // Both calls happen on every left release, including rejected drops, so the map is
            // redrawn each time.
            GameObject.Find("_Map Gen").GetComponent<CreatorRoomEdit>().passthrough();
            GameObject.Find("_Map Gen").GetComponent<CreatorMapRenderer>().renderStation();

            Destroy(roomDragCopy);
        }
        else { }
    }

    /// <summary>
    /// Gives the cell at [row, col] one exit toward an adjacent tile that is a room, meaning any
    /// type other than Corridor or None. When several neighbours qualify, one is picked at random.
    /// The pick goes into both connections and currentCor, and fixExits then gives the chosen
    /// neighbour the facing exit and strips facing exits from the others.
    /// </summary>
    public void autoFillCor(int row, int col) {


        // Reseeds Unity's global generator with the rounded game time. Drops at 11.6 s and 12.4 s
        // both seed with 12 and make the same pick. The reseed also changes the state that
        // writeToFile saves.
        UnityEngine.Random.InitState(Mathf.RoundToInt(Time.time));

        //check all the directions
        bool up = true;
        // up and down look at row+1 and row-1, and right and left look at col+1 and col-1. In exit
        // terms this becomes right → N, left → S, up → E and down → W, which matches the sides
        // that fixExits tests.
        bool down = true;
        bool right = true;
        bool left = true;

        // On the first and last row, the missing neighbour counts as false, so no exit points off
        // the grid.
        if (row == 0) {
            if (roomType[row + 1, col] == (int)room.Corridor || roomType[row + 1, col] == (int)room.None) {
                up = false;
            }
            else {
                up = true;
            }
            down = false;
        }
        else if (row == savefile.width - 1) {
            up = false;
            if (roomType[row - 1, col] == (int)room.Corridor || roomType[row - 1, col] == (int)room.None) {
                down = false;
            }
            else {
                down = true;
            }
        }
        else if (row > 0 && row < savefile.width - 1) {
            if (roomType[row + 1, col] == (int)room.Corridor || roomType[row + 1, col] == (int)room.None) {
                up = false;
            }
            else {
                up = true;
            }
            if (roomType[row - 1, col] == (int)room.Corridor || roomType[row - 1, col] == (int)room.None) {
                down = false;
            }
            else {
                down = true;
            }
        }

        // The same edge rule applies on the first and last column.
        if (col == 0) {
            if (roomType[row, col + 1] == (int)room.Corridor || roomType[row, col + 1] == (int)room.None) {
                right = false;
            }
            else {
                right = true;
            }
            left = false;
        }
        else if (col == savefile.height - 1) {
            right = false;
            if (roomType[row, col - 1] == (int)room.Corridor || roomType[row, col - 1] == (int)room.None) {
                left = false;
            }
            else {
                left = true;
            }
        }
        else if (col > 0 && col < savefile.height - 1) {
            if (roomType[row, col + 1] == (int)room.Corridor || roomType[row, col + 1] == (int)room.None) {
                right = false;
            }
            else {
                right = true;
            }
            if (roomType[row, col - 1] == (int)room.Corridor || roomType[row, col - 1] == (int)room.None) {
                left = false;
            }
            else {
                left = true;
            }
        }

        //set connections

        //if nothing else draw none


        if (!right && !up && !left && !down) {
            // When no neighbour is a room, the cell gets no exits, and fixExits is not called, so
            // the neighbours keep their exits.
            connections[row, col] = (int)connect.None;
        }
        //if only right is true
        else if (right && !up && !left && !down) {
            // The single-neighbour cases leave no choice. For example, a room only at col+1 gives
            // N, and fixExits then adds S to that neighbour.
            connections[row, col] = (int)connect.N;
            currentCor = connect.N;
            fixExits(row, col);
        }
        //if only left is true
        else if (!right && !up && left && !down) {
            connections[row, col] = (int)connect.S;
            currentCor = connect.S;
            fixExits(row, col);
        }
        //if only up is true
        else if (!right && up && !left && !down) {
            connections[row, col] = (int)connect.E;
            currentCor = connect.E;
            fixExits(row, col);
        }
        //if only down is true
        else if (!right && !up && !left && down) {
            connections[row, col] = (int)connect.W;
            currentCor = connect.W;
            fixExits(row, col);
        }
        // if up and right is true
        else if (right && up && !left && !down) {
            // Random.Range with int bounds excludes the upper bound, so (1, 3) yields 1 or 2, each
            // branch covering one of the two neighbours.
            r = UnityEngine.Random.Range(1, 3);
            if (r == 1) {
                connections[row, col] = (int)connect.N;
                currentCor = connect.N;
                fixExits(row, col);
            }
            else if (r == 2) {
                connections[row, col] = (int)connect.E;
                currentCor = connect.E;
                fixExits(row, col);
            }
        }
        //if right and down is true
        else if (right && !up && !left && down) {
            // For example, a room at row-1 and one at col+1 make this a choice between W and N,
            // each with probability one half.
            r = UnityEngine.Random.Range(1, 3);
            if (r == 1) {
                connections[row, col] = (int)connect.N;
                currentCor = connect.N;
                fixExits(row, col);
            }
            else if (r == 2) {
                connections[row, col] = (int)connect.W;
                currentCor = connect.W;
                fixExits(row, col);
            }
        }
        //if up and left is true
        else if (!right && up && left && !down) {
            r = UnityEngine.Random.Range(1, 3);
            if (r == 1) {
                connections[row, col] = (int)connect.S;
                currentCor = connect.S;
                fixExits(row, col);
            }
            else if (r == 2) {
                connections[row, col] = (int)connect.E;
                currentCor = connect.E;
                fixExits(row, col);
            }
        }
        //if down and left is true
        else if (!right && !up && left && down) {
            r = UnityEngine.Random.Range(1, 3);
            if (r == 1) {
                connections[row, col] = (int)connect.S;
                currentCor = connect.S;
                fixExits(row, col);
            }
            else if (r == 2) {
                connections[row, col] = (int)connect.W;
                currentCor = connect.W;
                fixExits(row, col);
            }
        }
        //if right and left is true
        else if (right && !up && left && !down) {
            r = UnityEngine.Random.Range(1, 3);
            if (r == 1) {
                connections[row, col] = (int)connect.S;
                currentCor = connect.S;
                fixExits(row, col);
            }
            else if (r == 2) {
                connections[row, col] = (int)connect.N;
                currentCor = connect.N;
                fixExits(row, col);
            }
        }
        //if up and down is true
        else if (!right && up && !left && down) {
            r = UnityEngine.Random.Range(1, 3);
            if (r == 1) {
                connections[row, col] = (int)connect.E;
                currentCor = connect.E;
                fixExits(row, col);
            }
            else if (r == 2) {
                connections[row, col] = (int)connect.W;
                currentCor = connect.W;
                fixExits(row, col);
            }
        }
        //if up and right and left is true
        else if (right && up && left && !down) {
            // With three qualifying neighbours, Range(1, 4) gives 1 to 3, one value per neighbour,
            // so each exit has a one-in-three chance.
            r = UnityEngine.Random.Range(1, 4);
            if (r == 1) {
                connections[row, col] = (int)connect.N;
                currentCor = connect.N;
                fixExits(row, col);
            }
            else if (r == 2) {
                connections[row, col] = (int)connect.E;
                currentCor = connect.E;
                fixExits(row, col);
            }
            else if (r == 3) {
                connections[row, col] = (int)connect.S;
                currentCor = connect.S;
                fixExits(row, col);
            }
        }
        //if up and left and down is true
        else if (!right && up && left && down) {
            r = UnityEngine.Random.Range(1, 4);
            if (r == 1) {
                connections[row, col] = (int)connect.W;
                currentCor = connect.W;
                fixExits(row, col);
            }
            else if (r == 2) {
                connections[row, col] = (int)connect.E;
                currentCor = connect.E;
                fixExits(row, col);
            }
            else if (r == 3) {
                connections[row, col] = (int)connect.S;
                currentCor = connect.S;
                fixExits(row, col);
            }
        }
        //if down and right and left is true
        else if (right && !up && left && down) {
            r = UnityEngine.Random.Range(1, 4);
            if (r == 1) {
                connections[row, col] = (int)connect.W;
                currentCor = connect.W;
                fixExits(row, col);
            }
            else if (r == 2) {
                connections[row, col] = (int)connect.N;
                currentCor = connect.N;
                fixExits(row, col);
            }
            else if (r == 3) {
                connections[row, col] = (int)connect.S;
                currentCor = connect.S;
                fixExits(row, col);
            }
        }
        //if right and up and down is true
        else if (right && up && !left && down) {
            r = UnityEngine.Random.Range(1, 4);
            if (r == 1) {
                connections[row, col] = (int)connect.W;
                currentCor = connect.W;
                fixExits(row, col);
            }
            else if (r == 2) {
                connections[row, col] = (int)connect.N;
                currentCor = connect.N;
                fixExits(row, col);
            }
            else if (r == 3) {
                connections[row, col] = (int)connect.E;
                currentCor = connect.E;
                fixExits(row, col);
            }
        }

        //if all are true
        else if (right && up && left && down) {
            // With all four neighbours being rooms, Range(1, 5) gives 1 to 4, which covers every
            // side.
            r = UnityEngine.Random.Range(1, 5);
            if (r == 1) {
                connections[row, col] = (int)connect.W;
                currentCor = connect.W;
                fixExits(row, col);
            }
            else if (r == 2) {
                connections[row, col] = (int)connect.N;
                currentCor = connect.N;
                fixExits(row, col);
            }
            else if (r == 3) {
                connections[row, col] = (int)connect.E;
                currentCor = connect.E;
                fixExits(row, col);
            }
            else if (r == 4) {
                connections[row, col] = (int)connect.S;
                currentCor = connect.S;
                fixExits(row, col);
            }
        }
    }

    /// <summary>
    /// Replaces a category heading with the hovered tile's name. Each room family writes into its
    /// own heading object found by name, and the special and rotation tiles write into "Special"
    /// and "RotationsText". A corridor with exits other than None changes no text.
    /// </summary>
    public void mouseOverText() {
        if (currentRoom == room.Landing) {
            // GameObject.Find runs on every hover, so each heading object must be active and named
            // exactly as written.
            TMP_Text text = GameObject.Find("NAVY").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Landing Pad";
            }
            else {
                text.text = "Landeplatz";
            }
        }
        else if (currentRoom == room.Debrief) {
            TMP_Text text = GameObject.Find("NAVY").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Briefing Room";
            }
            else {
                text.text = "Einsatz-besprechung";
            }
        }
        else if (currentRoom == room.Cargo) {
            TMP_Text text = GameObject.Find("NAVY").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Cargo Bay";
            }
            else {
                text.text = "Laderaum";
            }
        }
        else if (currentRoom == room.Ops) {
            TMP_Text text = GameObject.Find("NAVY").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Ops";
            }
            else {
                text.text = "Operations-zentrale";
            }
        }
        else if (currentRoom == room.Armory) {
            TMP_Text text = GameObject.Find("MILITARY").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Armory";
            }
            else {
                text.text = "Waffenkammer";
            }
        }
        else if (currentRoom == room.Barracks) {
            TMP_Text text = GameObject.Find("MILITARY").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Barracks";
            }
            else {
                text.text = "Kaserne";
            }
        }
        else if (currentRoom == room.Brig) {
            TMP_Text text = GameObject.Find("MILITARY").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Brig";
            }
            else {
                text.text = "Knast";
            }
        }
        else if (currentRoom == room.Med) {
            TMP_Text text = GameObject.Find("MILITARY").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Med Bay";
            }
            else {
                text.text = "Krankenstation";
            }
        }
        else if (currentRoom == room.Engineering) {
            TMP_Text text = GameObject.Find("ENGINEERING").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Engineering";
            }
            else {
                text.text = "Technik";
            }
        }
        else if (currentRoom == room.Hydroponics) {
            TMP_Text text = GameObject.Find("ENGINEERING").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Hydroponics";
            }
            else {
                text.text = "Hydrokultur";
            }
        }
        else if (currentRoom == room.Power) {
            TMP_Text text = GameObject.Find("ENGINEERING").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Power Gen";
            }
            else {
                text.text = "Kraftwerk";
            }
        }
        else if (currentRoom == room.Research) {
            TMP_Text text = GameObject.Find("ENGINEERING").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Research";
            }
            else {
                text.text = "Forschung";
            }
        }
        else if (currentRoom == room.Lecture) {
            TMP_Text text = GameObject.Find("SUPPORT").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Lecture Hall";
            }
            else {
                text.text = "Hörsaal";
            }
        }
        else if (currentRoom == room.Life) {
            TMP_Text text = GameObject.Find("SUPPORT").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Life Support";
            }
            else {
                text.text = "Lebenserhal-tungssysteme";
            }
        }
        else if (currentRoom == room.Liv) {
            TMP_Text text = GameObject.Find("SUPPORT").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Living Quarters";
            }
            else {
                text.text = "Wohnbereiche";
            }
        }
        else if (currentRoom == room.Servers) {
            TMP_Text text = GameObject.Find("SUPPORT").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Servers";
            }
            else {
                text.text = "Server";
            }
        }
        else if (currentRoom == room.Bar) {
            TMP_Text text = GameObject.Find("CIVILIAN").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Bar";
            }
            else {
                text.text = "Bar";
            }
        }
        else if (currentRoom == room.Mess) {
            TMP_Text text = GameObject.Find("CIVILIAN").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Mess Hall";
            }
            else {
                text.text = "Kantine";
            }
        }
        else if (currentRoom == room.Recroom) {
            TMP_Text text = GameObject.Find("CIVILIAN").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Recreation";
            }
            else {
                text.text = "Erholung";
            }
        }
        else if (currentRoom == room.Shops) {
            TMP_Text text = GameObject.Find("CIVILIAN").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Shops";
            }
            else {
                text.text = "Geschäfte";
            }
        }
        else if (currentRoom == room.Empty && currentCor == connect.Empty && currentRot == rotations.None) {
            // The Empty label needs currentCor Empty and currentRot None as well, so an Empty tile
            // with other settings shows no name.
            TMP_Text text = GameObject.Find("Special").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Empty Room";
            }
            else {
                text.text = "Leerer Raum";
            }
        }
        else if (currentRoom == room.Corridor && currentCor == connect.None) {
            // Only the corridor with no exits has a label; other corridor tiles leave the heading
            // as it is.
            TMP_Text text = GameObject.Find("Special").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "No Exits";
            }
            else {
                text.text = "Keine Ausgänge";
            }
        }
        else if (currentRoom == room.None && currentCor == connect.Empty && currentRot == rotations.None) {
            // Room None with Empty exits is the remove tile; its label needs all three values to
            // match.
            TMP_Text text = GameObject.Find("Special").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Remove Room";
            }
            else {
                text.text = "Raum Entfernen";
            }
        }
        else if (currentRoom == room.Rotator && currentRot == rotations.FlipH) {
            // Each rotation choice has its own label on the shared "RotationsText" heading.
            TMP_Text text = GameObject.Find("RotationsText").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Flip on Horizontal";
            }
            else {
                text.text = "Horizontal Kippen";
            }
        }
        else if (currentRoom == room.Rotator && currentRot == rotations.Ninety) {
            TMP_Text text = GameObject.Find("RotationsText").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Rotate 90°";
            }
            else {
                text.text = "90° Drehen";
            }
        }
        else if (currentRoom == room.Rotator && currentRot == rotations.OneEighty) {
            TMP_Text text = GameObject.Find("RotationsText").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Rotate 180°";
            }
            else {
                text.text = "180° Drehen";
            }
        }
        else if (currentRoom == room.Rotator && currentRot == rotations.TwoSeventy) {
            TMP_Text text = GameObject.Find("RotationsText").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Rotate -90°";
            }
            else {
                text.text = "-90° Drehen";
            }
        }
        else if (currentRoom == room.Rotator && currentRot == rotations.None) {
            TMP_Text text = GameObject.Find("RotationsText").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Reset Rotation";
            }
            else {
                text.text = "Zurücksetzen";
            }
        }
        else if (currentRoom == room.Rotator && currentRot == rotations.FlipV) {
            TMP_Text text = GameObject.Find("RotationsText").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "Flip on Vertical";
            }
            else {
                text.text = "Vertikal Kippen";
            }
        }

    }

    /// <summary>
    /// Restores the heading that mouseOverText changed. It groups the values the same way, so each
    /// tile resets the same object it wrote to. The German SUPPORT heading is the same as the
    /// English one.
    /// </summary>
    public void mouseOffText() {
        if (currentRoom == room.Landing || currentRoom == room.Debrief || currentRoom == room.Cargo || currentRoom == room.Ops) {
            TMP_Text text = GameObject.Find("NAVY").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "NAVY";
            }
            else {
                text.text = "MARINE";
            }
        }
        else if (currentRoom == room.Armory || currentRoom == room.Barracks || currentRoom == room.Brig || currentRoom == room.Med) {
            TMP_Text text = GameObject.Find("MILITARY").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "MILITARY";
            }
            else {
                text.text = "MILITÄR";
            }
        }
        else if (currentRoom == room.Engineering || currentRoom == room.Hydroponics || currentRoom == room.Power || currentRoom == room.Research) {
            TMP_Text text = GameObject.Find("ENGINEERING").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "ENGINEERING";
            }
            else {
                text.text = "TECHNIK";
            }
        }
        else if (currentRoom == room.Lecture || currentRoom == room.Life || currentRoom == room.Liv || currentRoom == room.Servers) {
            TMP_Text text = GameObject.Find("SUPPORT").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "SUPPORT";
            }
            else {
                text.text = "SUPPORT";
            }
        }
        else if (currentRoom == room.Bar || currentRoom == room.Mess || currentRoom == room.Recroom || currentRoom == room.Shops) {
            TMP_Text text = GameObject.Find("CIVILIAN").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "CIVILIAN";
            }
            else {
                text.text = "ZIVILISTEN";
            }
        }
        else if (currentRoom == room.Empty || ((currentRoom == room.Corridor && currentCor == connect.None) || (currentRoom == room.None && currentCor == connect.Empty && currentRot == rotations.None))) {
            // Any Empty tile resets "Special" here, even though mouseOverText labels Empty only
            // with matching exit and rotation values.
            TMP_Text text = GameObject.Find("Special").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "SPECIAL";
            }
            else {
                text.text = "SPEZIAL";
            }
        }
        else if (currentRoom == room.Rotator && (currentRot == rotations.FlipH || currentRot == rotations.Ninety || currentRot == rotations.OneEighty || currentRot == rotations.TwoSeventy || currentRot == rotations.None || currentRot == rotations.FlipV)) {
            // Every rotation value that mouseOverText labels is listed, so each rotation tile
            // restores the "ROTATIONS" heading.
            TMP_Text text = GameObject.Find("RotationsText").GetComponent<TMP_Text>();

            if (isEnglish.isOn == true) {
                text.text = "ROTATIONS";
            }
            else {
                text.text = "DREHUNGEN";
            }
        }
    }

    /// <summary>
    /// Makes the four neighbours of [row, col] agree with currentCor, not with the cell's stored
    /// exits, so callers set currentCor first. Example for inner cell (2,3) with NE: east neighbour
    /// S becomes SW, west neighbour EW loses E and becomes W, north neighbour None becomes S, south
    /// neighbour NS loses N and becomes S.
    /// </summary>
    void fixExits(int row, int col) {
        if (row == 0) { //if left most room
            // When the placed tile opens east, row+1 gains a west exit, but only if it holds one
            // of the eight values without W, None included. The neighbour's room type is not
            // checked.
            if (currentCor == connect.E || currentCor == connect.NE || currentCor == connect.SE || currentCor == connect.EW || currentCor == connect.NES || currentCor == connect.ESW || currentCor == connect.WNE || currentCor == connect.NESW) {
                if (connections[row + 1, col] == (int)connect.N || connections[row + 1, col] == (int)connect.S || connections[row + 1, col] == (int)connect.E || connections[row + 1, col] == (int)connect.NE || connections[row + 1, col] == (int)connect.SE || connections[row + 1, col] == (int)connect.NS || connections[row + 1, col] == (int)connect.NES || connections[row + 1, col] == (int)connect.None) {
                    addExit(row + 1, col, 3);
                }
            }
            else {
                removeExit(row + 1, col, 3);//change the connections[][] at x+1 , y to exclude  3  connect.W (nescessary for proper generation
            }
        }
        else if (row == savefile.width - 1) //if right most room
          {
            // On the last row, only row-1 is touched: it gains an east exit when the placed tile
            // opens west, or loses it otherwise.
            if (currentCor == connect.W || currentCor == connect.NW || currentCor == connect.SW || currentCor == connect.EW || currentCor == connect.ESW || currentCor == connect.SWN || currentCor == connect.WNE || currentCor == connect.NESW) {
                if (connections[row - 1, col] == (int)connect.N || connections[row - 1, col] == (int)connect.S || connections[row - 1, col] == (int)connect.W || connections[row - 1, col] == (int)connect.NW || connections[row - 1, col] == (int)connect.SW || connections[row - 1, col] == (int)connect.NS || connections[row - 1, col] == (int)connect.SWN || connections[row - 1, col] == (int)connect.None) {
                    addExit(row - 1, col, 1);
                }
            }
            else {
                removeExit(row - 1, col, 1);
            }
        }
        else if (row > 0 && row < savefile.width - 1) //else if its an inner room
          {
            // An inner row has both side neighbours, so both the east and the west rules apply in
            // turn.
            if (currentCor == connect.E || currentCor == connect.NE || currentCor == connect.SE || currentCor == connect.EW || currentCor == connect.NES || currentCor == connect.ESW || currentCor == connect.WNE || currentCor == connect.NESW) {
                if (connections[row + 1, col] == (int)connect.N || connections[row + 1, col] == (int)connect.S || connections[row + 1, col] == (int)connect.E || connections[row + 1, col] == (int)connect.NE || connections[row + 1, col] == (int)connect.SE || connections[row + 1, col] == (int)connect.NS || connections[row + 1, col] == (int)connect.NES || connections[row + 1, col] == (int)connect.None) {
                    addExit(row + 1, col, 3);
                }
            }
            else {
                removeExit(row + 1, col, 3);
            }

            if (currentCor == connect.W || currentCor == connect.NW || currentCor == connect.SW || currentCor == connect.EW || currentCor == connect.ESW || currentCor == connect.SWN || currentCor == connect.WNE || currentCor == connect.NESW) {
                if (connections[row - 1, col] == (int)connect.N || connections[row - 1, col] == (int)connect.S || connections[row - 1, col] == (int)connect.W || connections[row - 1, col] == (int)connect.NW || connections[row - 1, col] == (int)connect.SW || connections[row - 1, col] == (int)connect.NS || connections[row - 1, col] == (int)connect.SWN || connections[row - 1, col] == (int)connect.None) {
                    addExit(row - 1, col, 1);
                }
            }
            else {
                removeExit(row - 1, col, 1);
            }
        }


        if (col == 0)//if top row
          {
            // On the first column, only col+1 is touched: it gains S when the placed tile opens N,
            // or loses S otherwise.
            if (currentCor == connect.N || currentCor == connect.NE || currentCor == connect.NW || currentCor == connect.NS || currentCor == connect.NES || currentCor == connect.SWN || currentCor == connect.WNE || currentCor == connect.NESW) {
                if (connections[row, col + 1] == (int)connect.N || connections[row, col + 1] == (int)connect.E || connections[row, col + 1] == (int)connect.W || connections[row, col + 1] == (int)connect.EW || connections[row, col + 1] == (int)connect.NE || connections[row, col + 1] == (int)connect.NW || connections[row, col + 1] == (int)connect.WNE || connections[row, col + 1] == (int)connect.None) {
                    addExit(row, col + 1, 2); //+1 to account for the up movement
                }
            }
            else {
                removeExit(row, col + 1, 2);
            }
        }
        else if (col == savefile.height - 1)//if bottom row
          {
            // On the last column, only col-1 is touched: it gains N when the placed tile opens S,
            // or loses N otherwise.
            if (currentCor == connect.S || currentCor == connect.SE || currentCor == connect.SW || currentCor == connect.NS || currentCor == connect.NES || currentCor == connect.ESW || currentCor == connect.SWN || currentCor == connect.NESW) {
                if (connections[row, col - 1] == (int)connect.S || connections[row, col - 1] == (int)connect.E || connections[row, col - 1] == (int)connect.W || connections[row, col - 1] == (int)connect.EW || connections[row, col - 1] == (int)connect.SE || connections[row, col - 1] == (int)connect.SW || connections[row, col - 1] == (int)connect.ESW || connections[row, col - 1] == (int)connect.None) {
                    addExit(row, col - 1, 0); //-1 to account for the down movement
                }
            }
            else {
                removeExit(row, col - 1, 0);
            }
        }
        else if (col > 0 && col < savefile.height - 1) {
            // An inner column applies both the col+1 and the col-1 rules.
            if (currentCor == connect.N || currentCor == connect.NE || currentCor == connect.NW || currentCor == connect.NS || currentCor == connect.NES || currentCor == connect.SWN || currentCor == connect.WNE || currentCor == connect.NESW) {
                if (connections[row, col + 1] == (int)connect.N || connections[row, col + 1] == (int)connect.E || connections[row, col + 1] == (int)connect.W || connections[row, col + 1] == (int)connect.EW || connections[row, col + 1] == (int)connect.NE || connections[row, col + 1] == (int)connect.NW || connections[row, col + 1] == (int)connect.WNE || connections[row, col + 1] == (int)connect.None) {
                    addExit(row, col + 1, 2); //+1 to account for the up movement
                }
            }
            else {
                removeExit(row, col + 1, 2);
            }

            if (currentCor == connect.S || currentCor == connect.SE || currentCor == connect.SW || currentCor == connect.NS || currentCor == connect.NES || currentCor == connect.ESW || currentCor == connect.SWN || currentCor == connect.NESW) {
                if (connections[row, col - 1] == (int)connect.S || connections[row, col - 1] == (int)connect.E || connections[row, col - 1] == (int)connect.W || connections[row, col - 1] == (int)connect.EW || connections[row, col - 1] == (int)connect.SE || connections[row, col - 1] == (int)connect.SW || connections[row, col - 1] == (int)connect.ESW || connections[row, col - 1] == (int)connect.None) {
                    addExit(row, col - 1, 0); //-1 to account for the down movement
                }
            }
            else {
                removeExit(row, col - 1, 0);
            }
        }
    }

    /// <summary>
    /// Removes one side from an exit set; dir 0 is N, 1 is E, 2 is S and 3 is W. A set without that
    /// side matches no branch and stays unchanged. For example, removing N from NE leaves E, and
    /// removing W from W leaves None.
    /// </summary>
    void removeExit(int row, int col, int dir) {
        //true if we are northbound
        if (dir == 0) {
            // Each branch maps a set to the same set minus N, so NESW becomes ESW and NES becomes
            // SE.
            if (connections[row, col] == (int)connect.N) {
                connections[row, col] = (int)connect.None;
            }
            else if (connections[row, col] == (int)connect.NE) {
                connections[row, col] = (int)connect.E;
            }
            else if (connections[row, col] == (int)connect.NW) {
                connections[row, col] = (int)connect.W;
            }
            else if (connections[row, col] == (int)connect.NS) {
                connections[row, col] = (int)connect.S;
            }
            else if (connections[row, col] == (int)connect.NES) {
                connections[row, col] = (int)connect.SE;
            }
            else if (connections[row, col] == (int)connect.SWN) {
                connections[row, col] = (int)connect.SW;
            }
            else if (connections[row, col] == (int)connect.WNE) {
                connections[row, col] = (int)connect.EW;
            }
            else if (connections[row, col] == (int)connect.NESW) {
                connections[row, col] = (int)connect.ESW;
            }
        }

        //true if we are E bound
        if (dir == 1) {
            // E removal: WNE becomes NW and NESW becomes SWN.
            if (connections[row, col] == (int)connect.E) {
                connections[row, col] = (int)connect.None;
            }
            else if (connections[row, col] == (int)connect.NE) {
                connections[row, col] = (int)connect.N;
            }
            else if (connections[row, col] == (int)connect.SE) {
                connections[row, col] = (int)connect.S;
            }
            else if (connections[row, col] == (int)connect.EW) {
                connections[row, col] = (int)connect.W;
            }
            else if (connections[row, col] == (int)connect.NES) {
                connections[row, col] = (int)connect.NS;
            }
            else if (connections[row, col] == (int)connect.ESW) {
                connections[row, col] = (int)connect.SW;
            }
            else if (connections[row, col] == (int)connect.WNE) {
                connections[row, col] = (int)connect.NW;
            }
            else if (connections[row, col] == (int)connect.NESW) {
                connections[row, col] = (int)connect.SWN;
            }
        }

        //true if we are S bound
        if (dir == 2) {
            // S removal: ESW becomes EW and SWN becomes NW.
            if (connections[row, col] == (int)connect.S) {
                connections[row, col] = (int)connect.None;
            }
            else if (connections[row, col] == (int)connect.SE) {
                connections[row, col] = (int)connect.E;
            }
            else if (connections[row, col] == (int)connect.SW) {
                connections[row, col] = (int)connect.W;
            }
            else if (connections[row, col] == (int)connect.NS) {
                connections[row, col] = (int)connect.N;
            }
            else if (connections[row, col] == (int)connect.NES) {
                connections[row, col] = (int)connect.NE;
            }
            else if (connections[row, col] == (int)connect.ESW) {
                connections[row, col] = (int)connect.EW;
            }
            else if (connections[row, col] == (int)connect.SWN) {
                connections[row, col] = (int)connect.NW;
            }
            else if (connections[row, col] == (int)connect.NESW) {
                connections[row, col] = (int)connect.WNE;
            }
        }

        //true if we are W bound
        if (dir == 3) {
            // W removal: SWN becomes NS and WNE becomes NE.
            if (connections[row, col] == (int)connect.W) {
                connections[row, col] = (int)connect.None;
            }
            else if (connections[row, col] == (int)connect.NW) {
                connections[row, col] = (int)connect.N;
            }
            else if (connections[row, col] == (int)connect.EW) {
                connections[row, col] = (int)connect.E;
            }
            else if (connections[row, col] == (int)connect.SW) {
                connections[row, col] = (int)connect.S;
            }
            else if (connections[row, col] == (int)connect.SWN) {
                connections[row, col] = (int)connect.NS;
            }
            else if (connections[row, col] == (int)connect.ESW) {
                connections[row, col] = (int)connect.SE;
            }
            else if (connections[row, col] == (int)connect.WNE) {
                connections[row, col] = (int)connect.NE;
            }
            else if (connections[row, col] == (int)connect.NESW) {
                connections[row, col] = (int)connect.NES;
            }
        }
    }

    /// <summary>
    /// Adds one side to an exit set, with the same direction codes as removeExit. A set that
    /// already has that side matches no branch and stays unchanged, so adding twice has no further
    /// effect.
    /// </summary>
    void addExit(int row, int col, int dir) {
        //true if were heading N
        if (dir == 0) {
            // None and Dead are both treated as having no exits, so either becomes the single
            // requested exit.
            if (connections[row, col] == (int)connect.None || connections[row, col] == (int)connect.Dead) {
                connections[row, col] = (int)connect.N;
            }
            else if (connections[row, col] == (int)connect.E) {
                connections[row, col] = (int)connect.NE;
            }
            else if (connections[row, col] == (int)connect.S) {
                connections[row, col] = (int)connect.NS;
            }
            else if (connections[row, col] == (int)connect.W) {
                connections[row, col] = (int)connect.NW;
            }
            else if (connections[row, col] == (int)connect.SE) {
                connections[row, col] = (int)connect.NES;
            }
            else if (connections[row, col] == (int)connect.EW) {
                connections[row, col] = (int)connect.WNE;
            }
            else if (connections[row, col] == (int)connect.SW) {
                connections[row, col] = (int)connect.SWN;
            }
            else if (connections[row, col] == (int)connect.ESW) {
                connections[row, col] = (int)connect.NESW;
            }
        }

        //true if were heading E
        if (dir == 1) {
            // E addition: SW becomes ESW and SWN becomes NESW.
            if (connections[row, col] == (int)connect.None || connections[row, col] == (int)connect.Dead) {
                connections[row, col] = (int)connect.E;
            }
            else if (connections[row, col] == (int)connect.N) {
                connections[row, col] = (int)connect.NE;
            }
            else if (connections[row, col] == (int)connect.S) {
                connections[row, col] = (int)connect.SE;
            }
            else if (connections[row, col] == (int)connect.NW) {
                connections[row, col] = (int)connect.WNE;
            }
            else if (connections[row, col] == (int)connect.SW) {
                connections[row, col] = (int)connect.ESW;
            }
            else if (connections[row, col] == (int)connect.NS) {
                connections[row, col] = (int)connect.NES;
            }
            else if (connections[row, col] == (int)connect.W) {
                connections[row, col] = (int)connect.EW;
            }
            else if (connections[row, col] == (int)connect.SWN) {
                connections[row, col] = (int)connect.NESW;
            }
        }

        //true if we are heading S
        if (dir == 2) {
            // S addition: NW becomes SWN and WNE becomes NESW.
            if (connections[row, col] == (int)connect.None || connections[row, col] == (int)connect.Dead) {
                connections[row, col] = (int)connect.S;
            }
            else if (connections[row, col] == (int)connect.N) {
                connections[row, col] = (int)connect.NS;
            }
            else if (connections[row, col] == (int)connect.W) {
                connections[row, col] = (int)connect.SW;
            }
            else if (connections[row, col] == (int)connect.E) {
                connections[row, col] = (int)connect.SE;
            }
            else if (connections[row, col] == (int)connect.NW) {
                connections[row, col] = (int)connect.SWN;
            }
            else if (connections[row, col] == (int)connect.EW) {
                connections[row, col] = (int)connect.ESW;
            }
            else if (connections[row, col] == (int)connect.NE) {
                connections[row, col] = (int)connect.NES;
            }
            else if (connections[row, col] == (int)connect.WNE) {
                connections[row, col] = (int)connect.NESW;
            }
        }
        //true if we are heading W
        if (dir == 3) {
            // W addition: NS becomes SWN and NES becomes NESW.
            if (connections[row, col] == (int)connect.None || connections[row, col] == (int)connect.Dead) {
                connections[row, col] = (int)connect.W;
            }
            else if (connections[row, col] == (int)connect.N) {
                connections[row, col] = (int)connect.NW;
            }
            else if (connections[row, col] == (int)connect.E) {
                connections[row, col] = (int)connect.EW;
            }
            else if (connections[row, col] == (int)connect.S) {
                connections[row, col] = (int)connect.SW;
            }
            else if (connections[row, col] == (int)connect.NS) {
                connections[row, col] = (int)connect.SWN;
            }
            else if (connections[row, col] == (int)connect.SE) {
                connections[row, col] = (int)connect.ESW;
            }
            else if (connections[row, col] == (int)connect.NE) {
                connections[row, col] = (int)connect.WNE;
            }
            else if (connections[row, col] == (int)connect.NES) {
                connections[row, col] = (int)connect.NESW;
            }
        }
    }

    /// <summary>
    /// Turns the mouse's world position into a cell, treating 1.28 world units as one grid step and
    /// centring the grid on the world origin. It needs stationWidth and stationHeight from
    /// readFromFile.
    /// </summary>
    public void getClickCoords() {
        clickLocation = Camera.main.ScreenToWorldPoint(Input.mousePosition);


        if (stationWidth % 2 == 0) {
            // With an even width, the integer half-width is added directly. For width 10, world x
            // 0 gives floor(5.0) = 5 and world x -0.1 gives floor(4.92) = 4.
            xLocation = Mathf.FloorToInt(clickLocation.x / 1.28f + (stationWidth / 2));
        }
        else {
            // With an odd width, the extra 0.5 centres the middle cell. For width 9, world x 0
            // gives floor(4 + 0.5) = 4 and world x 0.64 gives floor(5.0) = 5.
            xLocation = Mathf.FloorToInt(clickLocation.x / 1.28f + (stationWidth / 2) + (.5f));
        }

        if (stationHeight % 2 == 0) {
            // The y index uses the same rule with stationHeight.
            yLocation = Mathf.FloorToInt(clickLocation.y / 1.28f + (stationHeight / 2));
        }
        else {
            yLocation = Mathf.FloorToInt(clickLocation.y / 1.28f + (stationHeight / 2) + (.5f));
        }
    }

    /// <summary>
    /// Loads the station into the grid fields. Any change made in memory since the last write is
    /// discarded.
    /// </summary>
    private void readFromFile() {
        if (PlayerPrefs.HasKey("GenStation")) {
            string json = PlayerPrefs.GetString("GenStation");
            // When the key is missing, the previous savefile contents stay in use.
            savefile = JsonUtility.FromJson<SaveFile>(json);
        }

        // The arrays are rebuilt on every load, so a save with different dimensions replaces the
        // old grid instead of being copied into it.
        roomType = new int[savefile.width, savefile.height];
        connections = new int[savefile.width, savefile.height];
        roomRotations = new int[savefile.width, savefile.height];
        fogOfWar = new int[savefile.width, savefile.height];

        stationWidth = savefile.width;
        stationHeight = savefile.height;
        maxCorridors = savefile.maxCorridors;
        totalEdge = savefile.numberOfEdgeTiles;

        // The flat arrays are read with x as the outer loop, so the index is x times height plus
        // y. With height 2, cell (1,0) is entry 2. writeToFile uses the same order.
        int count = 0;
        for (int i = 0; i < savefile.width; i++) {
            for (int j = 0; j < savefile.height; j++) {
                roomType[i, j] = savefile.roomsTiles[count];
                connections[i, j] = savefile.connections[count];
                roomRotations[i, j] = savefile.rotations[count];
                fogOfWar[i, j] = savefile.fogofwar[count];

                count += 1;
            }
        }

        //fill our freecol and freerow
        freeCol.Clear();
        freeRow.Clear();

        // The lists are copied pairwise by freeCol's count, so freeRow must have at least as many
        // entries.
        for (int i = 0; i < savefile.freeCol.Count; i++) {
            freeCol.Add(savefile.freeCol[i]);
            freeRow.Add(savefile.freeRow[i]);
        }


    }

    /// <summary>
    /// Serialises the grid fields into a new SaveFile and stores it as JSON under the same key
    /// readFromFile uses. It replaces the whole previous save.
    /// </summary>
    private void writeToFile() {
        // This local object hides the savefile field, so the field keeps the loaded copy until the
        // next readFromFile.
        SaveFile savefile = new SaveFile();

        savefile.width = stationWidth;
        savefile.height = stationHeight;
        savefile.numberOfEdgeTiles = totalEdge;
        savefile.maxCorridors = maxCorridors;
        // Stores Unity's global random state as it is at save time, which includes any reseed done
        // by autoFillCor during this drop.
        savefile.state = UnityEngine.Random.state;

        // Each flat array holds width times height entries. For an 8 by 6 station that is 48
        // entries.
        savefile.roomsTiles = new int[(stationHeight * stationWidth)];
        savefile.connections = new int[(stationHeight * stationWidth)];
        savefile.rotations = new int[(stationHeight * stationWidth)];
        savefile.fogofwar = new int[(stationHeight * stationWidth)];

        savefile.freeCol.Clear();
        savefile.freeRow.Clear();
        int count = 0;
        // Uses the same x-outer order as readFromFile, so a write followed by a read gives back
        // the same grid.
        for (int i = 0; i < stationWidth; i++) {
            for (int j = 0; j < stationHeight; j++) {
                savefile.roomsTiles[count] = roomType[i, j];
                savefile.connections[count] = connections[i, j];
                savefile.rotations[count] = roomRotations[i, j];
                savefile.fogofwar[count] = fogOfWar[i, j];

                count += 1;
            }
        }




        savefile.freeCol.Clear();
        savefile.freeRow.Clear();

        // The lists are written pairwise in the order they were loaded.
        for (int i = 0; i < freeCol.Count; i++) {
            savefile.freeCol.Add(freeCol[i]);
            savefile.freeRow.Add(freeRow[i]);
        }

        PlayerPrefs.SetString("GenStation", JsonUtility.ToJson(savefile));
    }

    /// <summary>
    /// The JSON shape of a station. JsonUtility serialises these public fields, including the two
    /// lists and the Random.State struct.
    /// </summary>
    [Serializable]
    public class SaveFile {
        public int width;
        public int height;
        public int numberOfEdgeTiles;
        public int maxCorridors;
        /// <summary>
        /// The random generator state captured when the station was written.
        /// </summary>
        public UnityEngine.Random.State state;
        /// <summary>
        /// Flat per-cell arrays of length width times height, indexed as in readFromFile; they are
        /// null until filled, but readFromFile only touches them when width and height are
        /// non-zero.
        /// </summary>
        public int[] roomsTiles;
        public int[] connections;
        public int[] rotations;
        public int[] fogofwar;
        /// <summary>
        /// Created empty with the object, so a new SaveFile has zero counts rather than null lists.
        /// </summary>
        public List<int> freeRow = new List<int>();
        public List<int> freeCol = new List<int>();
    }


}
