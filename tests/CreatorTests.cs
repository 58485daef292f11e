// Jobs 20 to 29: the editor opens a station, resizes and clears it, moves and draws on the map,
// places palette items, undoes and redoes, saves, loads and exports, fogs, translates, and moves
// its camera and panels.
using System;
using System.IO;
using System.Linq;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static StationDragDrop;

public class CreatorTests : Play
{
    readonly string stations;

    public CreatorTests() => stations = Path.Combine(folder, "Documents", "Space Stations");

    // Leaves a station in "EditStation" as the generator hands it over: the given cells (x, y,
    // room, exits) on empty ground.
    void Edit(int width, int height, params (int x, int y, room room, connect exits)[] cells)
    {
        Application.persistentDataPath = Persistent;
        // Every grid array is column-major with n entries: cell (x, y) sits at index x * height +
        // y, so in a 6 by 4 station cell (2, 1) is entry 9.
        int n = width * height;
        // Every cell starts with the same fill for rooms, exits and rotations, and with zero fog.
        // Only the listed cells get their own room and exits, and their rotation keeps the fill.
        var save = new SaveFile
        {
            width = width, height = height, fogofwar = new int[n], roomsTiles = Enumerable.Repeat(100, n).ToArray(),
            connections = Enumerable.Repeat(15, n).ToArray(), rotations = Enumerable.Repeat(1, n).ToArray(),
        };
        // The tuple assignment writes room and exits at the same index. A cell listed twice takes
        // the later entry. A y of height or more lands among the next column's entries, and an
        // index of n or more throws.
        foreach (var c in cells)
            (save.roomsTiles[c.x * height + c.y], save.connections[c.x * height + c.y]) = ((int)c.room, (int)c.exits);
        // Only the key is written here; the tests then call Start("Creator"), and the scene takes
        // its station from this key.
        PlayerPrefs.SetString("EditStation", JsonUtility.ToJson(save));
    }

    /// <summary>
    /// Parses the stored JSON afresh on each call, so it reflects the last write under the key,
    /// whichever key is asked for.
    /// </summary>
    static SaveFile Station(string key = "SpaceStation") => JsonUtility.FromJson<SaveFile>(PlayerPrefs.GetString(key));

    /// <summary>
    /// Indexes with the height of the current SpaceStation, so the grid passed in must come from a
    /// station of that height. In a 6 by 6 station, cell (2, 3) is entry 2 * 6 + 3 = 15.
    /// </summary>
    static int Cell(int[] grid, int x, int y) => grid[x * Station().height + y];

    static int Room(int x, int y) => Cell(Station().roomsTiles, x, y);

    // The mouse over the centre of map cell (x, y), as the camera shows it.
    static string Over(int x, int y)
    {
        SaveFile s = Station();
        Camera cam = Camera.main;
        Vector3 at = cam.transform.position;
        // Map cells are 1.28 world units apart, with the grid centred on the origin. In a 6-wide
        // station, x = 1 gives (1 - 2.5) * 1.28 = -1.92.
        float wx = (x - (s.width - 1) / 2f) * 1.28f, wy = (y - (s.height - 1) / 2f) * 1.28f;
        // Maps the offset from the camera onto a 1920 by 1080 screen, where half the view is
        // orthographicSize high and orthographicSize * 16 / 9 wide. With the camera at 0 and size
        // 4.48, wx = -1.92 gives (-1.92 / 7.964 + 1) * 960 ≈ 728.6. Invariant formatting keeps a
        // point as the decimal mark in any culture.
        return FormattableString.Invariant($"mouse {((wx - at.x) / (cam.orthographicSize * 16 / 9f) + 1) * 960} {((wy - at.y) / cam.orthographicSize + 1) * 540}");
    }

    // Drags a palette item from the left panel onto map cell (x, y).
    void Drop(string item, int x, int y) =>
        Run("mouse 100 600", "enter " + item, "press 0", "frames 1", Over(x, y), "frames 1", "up 0", "frames 1", "exit " + item);

    // Drags on the map from one cell to the next.
    void Drag(params (int x, int y)[] cells)
    {
        // Needs at least one cell, since cells[0] throws on an empty array. The button stays down
        // over each later cell, one frame apiece, and is let go over the last.
        Run(Over(cells[0].x, cells[0].y), "press 0", "frames 1");
        foreach (var c in cells.Skip(1))
            Run(Over(c.x, c.y), "frames 1");
        Run("up 0", "frames 1");
    }

    [Fact]
    public void OpensTheStationHandedOverOrABlankGridAndFitsTheCamera()
    {
        // The Landing at (1, 1) opens east onto a corridor at (2, 1) that opens west.
        Edit(6, 4, (1, 1, room.Landing, connect.E), (2, 1, room.Corridor, connect.W));
        Start("Creator");
        Run("frames 2");
        // The editor keeps a copy of the handed-over station under GenStation as well.
        Assert.Equal(Station("EditStation").roomsTiles, Station("GenStation").roomsTiles);
        Assert.Equal((int)room.Landing, Room(1, 1));
        Assert.Equal((6f, 4f), (Get<Slider>("Width Slider").value, Get<Slider>("Height Slider").value));
        // The camera fits the larger side plus one cell: (6 + 1) * 1.28 / 2 = 4.48.
        Assert.Equal(7 * 1.28f / 2, Camera.main.orthographicSize, 3);
        // A rooms mesh with any non-zero vertex shows that the rooms were drawn.
        Assert.Contains(Get<MeshFilter>("Rooms Layer").mesh.vertices, v => v != Vector3.zero);

        // Leaving to the title deletes EditStation, so opening Creator again starts from a blank
        // grid of 100 empty cells.
        Run("click Quit Button", "click Exit to Title", "frames 1", "scene Creator", "frames 1");
        Assert.False(PlayerPrefs.HasKey("EditStation"));
        Assert.Equal(100, Station().roomsTiles.Length);
        Assert.All(Station().roomsTiles, r => Assert.Equal((int)room.None, r));
    }

    [Fact]
    public void GridResizesAroundTheStationClearsAndGetsExits()
    {
        // The Bar at (3, 3) touches none of the other three rooms, which all border the Landing.
        Edit(4, 4, (1, 1, room.Landing, connect.Empty), (2, 1, room.Cargo, connect.Empty), (1, 2, room.Ops, connect.Empty), (3, 3, room.Bar, connect.Empty));
        Start("Creator");
        // Growing to 6 by 6 shifts every room by one cell on each axis, so (1, 1) becomes (2, 2)
        // and (3, 3) becomes (4, 4).
        Run("frames 2", "set Width Slider 6", "set Height Slider 6");
        SaveFile s = Station();
        Assert.Equal((6, 6), (s.width, s.height));
        Assert.Equal((int)room.Landing, Cell(s.roomsTiles, 2, 2));
        Assert.Equal((int)room.Cargo, Cell(s.roomsTiles, 3, 2));
        Assert.Equal((int)room.Ops, Cell(s.roomsTiles, 2, 3));
        Assert.Equal((int)room.Bar, Cell(s.roomsTiles, 4, 4));

        // While the separate Bar is placed, hovering leaves Generate Room Exits disabled. Once the
        // Bar is removed, hovering enables it and a click gives each of the three joined rooms
        // exits.
        Run("enter Generate Room Exits");
        Assert.False(Get<Button>("Generate Room Exits").interactable);
        Drop("Remove Room", 4, 4);
        Run("enter Generate Room Exits", "click Generate Room Exits");
        Assert.True(Get<Button>("Generate Room Exits").interactable);
        Assert.All(new[] { (2, 2), (3, 2), (2, 3) }, c => Assert.NotEqual((int)connect.Empty, Cell(Station().connections, c.Item1, c.Item2)));
        Run("click Clear All Room Exits");
        Assert.Equal((int)connect.Empty, Cell(Station().connections, 2, 2));
        Run("click Clear Station");
        Assert.All(Station().roomsTiles, r => Assert.Equal((int)room.None, r));

        // Shrinking below the occupied span keeps its middle part along either axis.
        Edit(8, 8, (2, 4, room.Landing, connect.Empty), (7, 5, room.Bar, connect.Empty), (3, 2, room.Med, connect.Empty),
            (4, 7, room.Mess, connect.Empty), (5, 3, room.Cargo, connect.Empty), (6, 6, room.Ops, connect.Empty));
        Start("Creator");
        // The rooms span x and y from 2 to 7. Cutting six to four drops one column and one row on
        // each side and keeps 3 to 6. Cargo at (5, 3) goes to (2, 0) and Ops at (6, 6) to (3, 3),
        // while Landing (x 2), Bar (x 7), Med (y 2) and Mess (y 7) fall outside.
        Run("frames 2", "set Width Slider 4", "set Height Slider 4");
        Assert.Equal((int)room.Cargo, Room(2, 0));
        Assert.Equal((int)room.Ops, Room(3, 3));
    }

    [Fact]
    public void DraggingOnTheMapMovesOrCopiesTilesAndDrawsCorridors()
    {
        Edit(6, 6, (1, 1, room.Landing, connect.EW), (2, 1, room.Corridor, connect.W));
        Start("Creator");
        Run("frames 2", "set Draw Corridors on");
        // The path runs from (0, 5) east to (1, 5), then to (1, 4). Each end cell gets one exit
        // toward the path and the bend gets both. y grows upward, so (1, 4) lies south of (1, 5).
        Drag((0, 5), (1, 5), (1, 4));
        Assert.Equal((int)room.Corridor, Room(0, 5));
        Assert.Equal((int)connect.E, Cell(Station().connections, 0, 5));
        Assert.Equal((int)connect.SW, Cell(Station().connections, 1, 5));
        Assert.Equal((int)connect.N, Cell(Station().connections, 1, 4));

        // With LeftControl held, a drag copies: the Landing stays at (1, 1) and also appears at
        // (4, 4), and the corridor beside the source keeps its west exit.
        Run("set Draw Corridors off", "hold LeftControl");
        Drag((1, 1), (4, 4));
        Run("release LeftControl");
        Assert.Equal((int)room.Landing, Room(1, 1));
        Assert.Equal((int)room.Landing, Room(4, 4));
        Assert.Equal((int)connect.W, Cell(Station().connections, 2, 1));
        // Without Control, the same kind of drag moves the tile and empties its source cell.
        Drag((1, 1), (3, 3));
        Assert.Equal((int)room.None, Room(1, 1));
        Assert.Equal((int)room.Landing, Room(3, 3));

        // A tile let go over the right panel, off the station, is dropped there and its image goes.
        Run(Over(3, 3), "press 0", "frames 1", "mouse 1800 500", "frames 1", "up 0", "frames 1");
        Assert.Null(GameObject.Find("New Game Object"));
        Assert.Equal((int)room.None, Room(3, 3));

        // A corridor drawn by a cursor that jumps two cells and one row goes through the cells between.
        Run("set Draw Corridors on", Over(3, 0), "press 0", "frames 1", Over(5, 1), "frames 3", "up 0", "frames 1");
        // From (3, 0) the path runs east along row 0 and turns north at column 5. So (4, 0) is
        // straight, (5, 0) is the bend and (5, 1) is an end.
        Assert.Equal((int)connect.EW, Cell(Station().connections, 4, 0));
        Assert.Equal((int)connect.NW, Cell(Station().connections, 5, 0));
        Assert.Equal((int)connect.S, Cell(Station().connections, 5, 1));
    }

    [Fact]
    public void PaletteItemsPlaceRoomsTurnThemAndLayCorridorsWithHoverTexts()
    {
        Start("Creator");
        Run("frames 2", "enter Landing");
        // Hovering a palette item shows its full name in the group heading and makes it the
        // group's last child, so it is drawn over its siblings.
        Assert.Equal("Landing Pad", Get<TMP_Text>("NAVY").text);
        Assert.Equal(Get<Transform>("NAVY Group").childCount - 1, Get<Transform>("Landing").GetSiblingIndex());
        Run("exit Landing");
        Assert.Equal("NAVY", Get<TMP_Text>("NAVY").text);

        Drop("Landing", 2, 2);
        Assert.Equal((int)room.Landing, Room(2, 2));
        // The drop leaves no clone of the palette object behind.
        Assert.Null(GameObject.Find("Landing(Clone)"));
        Drop("Rotate Ninety", 2, 2);
        Assert.Equal((int)rotations.Ninety, Cell(Station().rotations, 2, 2));
        Drop("Rotate FlipH", 2, 2);
        Assert.Equal((int)rotations.FlipHNinety, Cell(Station().rotations, 2, 2));
        Drop("Rotate FlipH", 2, 2);
        Drop("Rotate Ninety", 2, 2);
        Drop("Rotate Ninety", 2, 2);
        // The end result TwoSeventy means the second FlipH cancelled the first and the two quarter
        // turns added 180 degrees to Ninety.
        Assert.Equal((int)rotations.TwoSeventy, Cell(Station().rotations, 2, 2));
        Drop("Corridor NS", 5, 5);
        Assert.Equal((int)room.Corridor, Room(5, 5));
        // The corridor item places a corridor with its own exits already set.
        Assert.Equal((int)connect.NS, Cell(Station().connections, 5, 5));

        Run("enter Expand Up");
        // Hovering a layout button likewise moves it to the end of the UI's children.
        Assert.Equal(Get<Transform>("UI").childCount - 1, Get<Transform>("Expand Up").GetSiblingIndex());
    }

    [Fact]
    public void UndoAndRedoStepThroughTheEdits()
    {
        Start("Creator");
        Run("frames 2");
        Drop("Landing", 4, 4);
        Drop("Cargo", 5, 5);
        // Each drop is one undo step, and undo takes back the latest first.
        Run("click Undo");
        Assert.Equal((int)room.None, Room(5, 5));
        Assert.Equal((int)room.Landing, Room(4, 4));
        // Control stays held through the Redo click, so the Y below counts as Control+Y. Undo and
        // Control+Z both step back one edit; Redo and Control+Y step forward in the same order.
        Run("hold LeftControl", "key Z", "frames 1");
        Assert.Equal((int)room.None, Room(4, 4));
        Run("click Redo");
        Assert.Equal((int)room.Landing, Room(4, 4));
        Run("key Y", "frames 1", "release LeftControl");
        Assert.Equal((int)room.Cargo, Room(5, 5));
    }

    [Fact]
    public void SavingWritesASasFileThatLoadingBringsBackAndCancelDoesNothing()
    {
        Edit(5, 5, (2, 2, room.Bar, connect.None));
        Start("Creator");
        Run("frames 2");
        // Starting Creator has already put the handed-over station under SpaceStation, and the
        // saved file must hold exactly that text once surrounding whitespace is trimmed.
        string saved = PlayerPrefs.GetString("SpaceStation");
        // The save and load dialogs take the file name from a line of console input here.
        Console.SetIn(new StringReader("mine.sas\n"));
        Run("click Save Station", "frames 1");
        Assert.Equal(saved, File.ReadAllText(Path.Combine(stations, "mine.sas")).Trim());

        Run("click Clear Station");
        Console.SetIn(new StringReader("\n"));
        // One empty line serves both clicks. Save reads an empty name and load reads the end of
        // input; neither does anything, so one file stays and the cell stays empty.
        Run("click Save Station", "click Load Station", "frames 1");
        Assert.Single(Directory.GetFiles(stations));
        Assert.Equal((int)room.None, Room(2, 2));
        Console.SetIn(new StringReader("mine.sas\n"));
        Run("click Load Station", "frames 1");
        Assert.Equal((int)room.Bar, Room(2, 2));
    }

    [Fact]
    public void OpenFolderHandsTheStationsFolderToTheOpener()
    {
        string report = Path.Combine(folder, "opened.txt");
        // The opener writes its report to the file this variable names. The loop polls up to 100
        // times at 50 ms, about five seconds, and the report must name the folder with a trailing
        // slash.
        Environment.SetEnvironmentVariable("STATION_OPENED", report);
        Start("Creator");
        Run("frames 2", "click Open Folder");
        for (int i = 0; i < 100 && !File.Exists(report); i++)
            Thread.Sleep(50);
        Assert.Equal("opened " + stations + "/", File.ReadAllText(report).Trim());
    }

    [Fact]
    public void PngExportWritesTheStationAtTheChosenScale()
    {
        Edit(6, 4, (1, 1, room.Landing, connect.None));
        Start("Creator");
        // Size 1 is the medium scale, which doubles the 128-pixel tile, giving 6 * 128 * 2 = 1536
        // by 4 * 128 * 2 = 1024. Hovering Save PNG shows the target path.
        Run("frames 2", "set Size 1", "enter Save PNG");
        Assert.StartsWith(Path.Combine(stations, "Space Station "), Get<TMP_Text>("Path Text").text);
        // The 200 frames give the export time to write. Afterwards the hover text is empty, and
        // the file name ends with the size and tile set names.
        Run("exit Save PNG", "click Save PNG", "frames 200");
        Assert.Equal("", Get<TMP_Text>("Path Text").text);
        string png = Assert.Single(Directory.GetFiles(stations));
        Assert.EndsWith(" Medium Standard Tiles.png", png);
        var image = new Texture2D(1, 1);
        image.LoadImage(File.ReadAllBytes(png));
        Assert.Equal((6 * 128 * 2, 4 * 128 * 2), (image.width, image.height));
    }

    [Fact]
    public void FogClickRevealsTheTileAndAlongItsExits()
    {
        // The Landing opens east into a corridor that leads on to the Bar. Ops sits just above the
        // Landing with no exits.
        Edit(5, 5, (1, 2, room.Landing, connect.E), (2, 2, room.Corridor, connect.EW), (3, 2, room.Bar, connect.W), (1, 3, room.Ops, connect.None));
        Start("Creator");
        Run("frames 2", "set Language Selector off", "frames 1");
        // Until a fog style is chosen the line-of-sight slider stays disabled; switching the
        // language does not enable it.
        Assert.False(Get<Slider>("Line of Sight").interactable);
        Run("mouse 1800 1000", "set Fog of War Style 1", "set Line of Sight 1");
        Run(Over(1, 2), "press 0", "frames 1", "up 0");
        SaveFile s = Station();
        // With line of sight 1, the clicked tile reads 0, the corridor reached along its exit
        // reads 2, and both the Bar beyond it and Ops beside it read 1.
        Assert.Equal(0, Cell(s.fogofwar, 1, 2));
        Assert.Equal(2, Cell(s.fogofwar, 2, 2));
        Assert.Equal(1, Cell(s.fogofwar, 3, 2));
        Assert.Equal(1, Cell(s.fogofwar, 1, 3));

        // Corridors leading off the top and right edges reveal up to the edge.
        Edit(5, 5, (3, 3, room.Corridor, connect.NE), (3, 4, room.Corridor, connect.NS), (4, 3, room.Corridor, connect.EW));
        Start("Creator");
        Run("frames 2", "mouse 1800 1000", "set Fog of War Style 1", "set Line of Sight 3");
        Run(Over(3, 3), "press 0", "frames 1", "up 0");
        s = Station();
        // With line of sight 3, the corridors in the top row and the right column (index 4 of a 5
        // by 5 grid) both read 2.
        Assert.Equal(new[] { 0, 2, 2 }, new[] { Cell(s.fogofwar, 3, 3), Cell(s.fogofwar, 3, 4), Cell(s.fogofwar, 4, 3) });
    }

    [Fact]
    public void LanguageSwitchChangesLabelsAndOptionsAndIsKept()
    {
        Start("Creator");
        Run("frames 2", "set Language Selector off");
        // Switching the selector off turns the labels, the dropdown caption and the dropdown
        // options German.
        Assert.Equal("MARINE", Get<TMP_Text>("NAVY").text);
        Assert.Equal("Station Speichern", Get<TMP_Text>("Save Station Text").text);
        Assert.Equal("Normale", Get<TMP_Dropdown>("Tile Set").captionText.text);
        Assert.Equal("Kein Fog of War", Get<TMP_Dropdown>("Fog of War Style").options[0].text);

        Start("Creator");
        Run("frames 2");
        // A fresh start keeps the German choice.
        Assert.False(Get<Toggle>("Language Selector").isOn);
        Assert.Equal("Station Laden", Get<TMP_Text>("Load Station Text").text);

        // A settings file cut short starts in English and is written anew.
        File.WriteAllText(Path.Combine(Persistent, "config.ini"), "{\"isEngl");
        Start("Creator");
        Run("frames 2");
        Assert.Equal("Load Station", Get<TMP_Text>("Load Station Text").text);
        Assert.Contains("true", File.ReadAllText(Path.Combine(Persistent, "config.ini")));
    }

    [Fact]
    public void CameraZoomsAndPansAndLayoutButtonsMoveTheirPanels()
    {
        Start("Creator");
        Run("frames 2", "scroll 0.5", "frames 1");
        // The blank grid starts at a size of 7.04, and half a wheel step takes 2.56 off it.
        Assert.Equal(7.04f - 2.56f, Camera.main.orthographicSize, 3);
        Run("hold W", "frames 100", "release W");
        // Holding W stops the camera at 4.5 * 1.28 = 5.76.
        Assert.Equal(4.5f * 1.28f, Camera.main.transform.position.y, 3);
        Run("mouse 960 540", "press 1", "frames 1", "mouse 1152 540", "frames 1", "up 1", "frames 1");
        // A right-button drag of 192 pixels, a tenth of the 1920-pixel width, moves x left by 0.1
        // * 4.48 = 0.448, the current size, from -1.56.
        Assert.Equal(-1.56f - 0.1f * 4.48f, Camera.main.transform.position.x, 2);

        Run("click More Options", "frames 10");
        Assert.Equal(-1, ((RectTransform)Get<Transform>("Standard")).anchoredPosition.y, 3);
        Assert.Equal("Less Options", Get<TMP_Text>("More Options Text").text);
        Run("click Expand Up", "click Expand Across", "frames 10");
        // Expanding both moves the NAVY group to -356. Clicking both again returns it to -110, and
        // the Debrief panel and the background width take the values checked below.
        Assert.Equal(-356, ((RectTransform)Get<Transform>("NAVY Group")).anchoredPosition.y, 3);
        Assert.Equal("Contract Down", Get<TMP_Text>("Expand Up Text").text);
        Run("click Expand Up", "click Expand Across", "frames 10");
        Assert.Equal(-110, ((RectTransform)Get<Transform>("NAVY Group")).anchoredPosition.y, 3);
        Assert.Equal(-716, ((RectTransform)Get<Transform>("Debrief")).anchoredPosition.x, 3);
        Assert.Equal(263, Get<RawImage>("NAVY Background").rectTransform.sizeDelta.x, 3);
        Run("enter Draw Corridors");
        // Hovering a control puts its help text in Path Text, and leaving it clears the text.
        Assert.StartsWith("Draw corridors", Get<TMP_Text>("Path Text").text);
        Run("exit Draw Corridors");
        Assert.Equal("", Get<TMP_Text>("Path Text").text);
        Run("set Language Selector off", "set Tile Set Graustufen");
        // A German tile set name picks the same textures as its English counterpart.
        Assert.Equal("Greyscale Rooms", Get<RawImage>("Landing").texture.name);
    }
}
