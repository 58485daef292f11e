// The "Creator" scene, the editor: "_Map Gen" with the map scripts and the seven layer renderers,
// the palette (rooms in five groups, corridor pieces, special items, rotations and flips, each a
// RoomDragDrop dragged with the mouse), StationDragDrop on the map, the ribbons (size sliders,
// clear, undo/redo, save/load, folder, PNG export, view options, fog), the special controls, the
// layout buttons, the settings menu, the quit screen, the camera and the star fields.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static StationDragDrop;

public static class CreatorScene
{
    /// <summary>
    /// Indexed in step with groups. Group g gets name groupNames[g] and the four rooms in
    /// groups[g].
    /// </summary>
    static readonly string[] groupNames = { "NAVY", "MILITARY", "ENGINEERING", "SUPPORT", "CIVILIAN" };
    /// <summary>
    /// Each group holds exactly four rooms. The palette reads items 1 to 3 of every group for the
    /// expand lists further down.
    /// </summary>
    static readonly room[][] groups =
    {
        new[] { room.Landing, room.Debrief, room.Cargo, room.Ops },
        new[] { room.Armory, room.Barracks, room.Brig, room.Med },
        new[] { room.Engineering, room.Hydroponics, room.Power, room.Research },
        new[] { room.Lecture, room.Life, room.Liv, room.Servers },
        new[] { room.Bar, room.Mess, room.Recroom, room.Shops },
    };
    /// <summary>
    /// Six entries, one rotator item in the palette for each.
    /// </summary>
    static readonly rotations[] turns = { rotations.None, rotations.Ninety, rotations.OneEighty, rotations.TwoSeventy, rotations.FlipH, rotations.FlipV };

    // One blank texture for each tile set, as the palette and drag copies name them.
    static Texture2D[] Atlases(string kind) =>
        new[] { "Standard", "Greyscale", "Lettered", "Alien Dark", "Alien Light" }.Select(set => new Texture2D(1, 1) { name = set + " " + kind }).ToArray();

    public static void Create()
    {
        // "_Map Gen" comes first, so its scripts start before those that read the station it writes.
        GameObject mapGen = Build.Object("_Map Gen");
        // The generator, renderer, room editor and undo all sit on the one "_Map Gen" object,
        // together with its AudioSource.
        CreatorMapGen gen = mapGen.AddComponent<CreatorMapGen>();
        CreatorMapRenderer renderer = mapGen.AddComponent<CreatorMapRenderer>();
        CreatorRoomEdit roomEdit = mapGen.AddComponent<CreatorRoomEdit>();
        CreatorUndo undo = mapGen.AddComponent<CreatorUndo>();
        mapGen.AddComponent<AudioSource>();
        // The seven layer renderers are children of "_Map Gen". The labels layer is later switched
        // on and off directly by the Room Labels toggle.
        renderer.planRenderer = Build.Layer("Plan Layer", mapGen);
        renderer.floorRenderer = Build.Layer("Floor Layer", mapGen);
        renderer.wallsRenderer = Build.Layer("Walls Layer", mapGen);
        renderer.roomsRenderer = Build.Layer("Rooms Layer", mapGen);
        renderer.gridRenderer = Build.Layer("Grid Layer", mapGen);
        renderer.fowRenderer = Build.Layer("Fog of War Layer", mapGen);
        renderer.labels = Build.Layer("Labels Layer", mapGen);
        renderer.coords = Build.Object("Coords", mapGen);

        Camera cam = Build.MainCamera();
        // The generator and renderer share the main camera. The palette items and map dragging get
        // the same camera further down.
        renderer.mainCam = gen.mainCam = cam;
        GameObject ambience = Build.Object("Ambience");
        ambience.AddComponent<AudioSource>();
        // The ambience source is shared by the renderer, the camera movement and the music
        // control's rumble.
        renderer.audioObject = ambience;
        renderer.background = Build.Clip("Background", 60);
        renderer.click = Build.Clip("Click", 0.2f);
        CreatorCameraMovement camMove = cam.gameObject.AddComponent<CreatorCameraMovement>();
        camMove.audioObject = ambience;
        // The plan grid is a plain material with a 1x1 texture.
        camMove.planGrid = new Material(null) { mainTexture = new Texture2D(1, 1) };
        // Both star fields follow the main camera's transform, one with StarField and one with
        // StarParallax.
        Build.Stars("Star Field", 300).gameObject.AddComponent<StarField>().cam = cam.transform;
        Build.Stars("Star Parallax", 200).gameObject.AddComponent<StarParallax>().cam = cam.transform;
        Camera pngCam = Build.Add<Camera>("PNG Camera");
        // The PNG camera starts inactive and is handed to the PNG renderer below.
        pngCam.gameObject.SetActive(false);

        GameObject canvas = Build.Object("Canvas", tag: "Canvas");
        // Reachable finds this raycaster for every control under the canvas. So no control here
        // can be clicked or set while it is disabled.
        canvas.AddComponent<GraphicRaycaster>();
        GameObject ui = Build.Object("UI", canvas);
        TextMeshProUGUI pathText = Build.Text("Path Text", ui);

        // The settings menu slides out on hover; the language toggle lives in it.
        GameObject menu = Build.Object("Settings Menu", canvas);
        // The language toggle starts on. The same toggle is shared by the renderer, generator,
        // localisation, control levels and the Hide UI control.
        Toggle english = Build.Toggle("Language Selector", menu, true);
        renderer.isEnglish = gen.isEnglish = english;
        var loc = Build.Add<CreatorLocalisation>("Creator Localisation");
        loc.isEnglish = english;
        // Switching the toggle makes the localisation retranslate its texts.
        english.onValueChanged.AddListener(on => loc.changeLanguage());

        // Standard ribbon: the control level, the size sliders and the buttons beside them.
        GameObject standard = Build.Object("Standard", ui);
        TMP_Dropdown controls = Build.Dropdown("Control Level", standard);
        // Both size sliders run from 3 to 64 and start at 10.
        Slider height = Build.Slider("Height Slider", standard, 3, 64, 10);
        Slider width = Build.Slider("Width Slider", standard, 3, 64, 10);
        loc.height = Build.Text("Height Text", height.gameObject);
        loc.width = Build.Text("Width Text", width.gameObject);
        // The generator and the undo history each hold the same two slider objects.
        gen.setMinMaxHeight = undo.height = height;
        gen.setMinMaxWidth = undo.width = width;
        TMP_Dropdown sizes = Build.Dropdown("Size", standard);
        TMP_Dropdown tileSet = Build.Dropdown("Tile Set", standard);
        gen.sizes = sizes;
        renderer.tileSet = tileSet;
        loc.controls = controls;
        loc.resolutions = sizes;
        loc.tileTypes = tileSet;

        var levels = Build.Add<CreatorChangeControlLevels>("Control Levels", ui);
        levels.standard = standard;
        levels.controlLevel = controls;
        levels.isEnglish = english;
        // The "More Options" label is one text shared by the control-level script and the
        // localisation.
        levels.buttonText = loc.moreOptions = Build.Text("More Options Text", Build.Button("More Options", ui, levels.changeButtonLevel).gameObject);
        loc.clearStation = Build.Text("Clear Station Text", Build.Button("Clear Station", standard, gen.clearStation).gameObject);
        loc.undo = Build.Text("Undo Text", Build.Button("Undo", standard, undo.undoState).gameObject);
        loc.redo = Build.Text("Redo Text", Build.Button("Redo", standard, undo.redoState).gameObject);

        // The saver shares the size, tile-set and dimension controls with the generator and
        // renderer, the same objects they read.
        var saver = Build.Add<CreatorSaveStation>("Station Saver", ui);
        saver.sizes = sizes;
        saver.tileSet = tileSet;
        saver.width = width;
        saver.height = height;
        loc.openFolder = Build.Text("Open Folder Text", Build.Button("Open Folder", standard, saver.openFolder).gameObject);
        var png = Build.Add<CreatorRenderPNG>("PNG Render", ui);
        png.PNGCamera = pngCam;
        png.sizes = sizes;
        png.tileSet = tileSet;
        png.pathText = pathText;
        // The Save PNG button runs startPNGRender. Hovering it shows and hides the path in "Path
        // Text".
        png.savePNGButton = Build.Button("Save PNG", standard, png.startPNGRender);
        png.savePNGText = Build.Text("Save PNG Text", png.savePNGButton.gameObject);
        loc.savePNG = png.savePNGText;
        Build.Hover(png.savePNGButton.gameObject, png.showPathOnPointerEnter, png.showPathOnPointerExit);

        // Navigation ribbon: save and load, the view options and the fog of war.
        GameObject navigation = Build.Object("Navigation", ui);
        loc.saveStation = Build.Text("Save Station Text", Build.Button("Save Station", navigation, saver.saveStation).gameObject);
        loc.loadStation = Build.Text("Load Station Text", Build.Button("Load Station", navigation, saver.loadStation).gameObject);
        // Each chained assignment hands one dropdown to both the renderer and the localisation.
        // The fog-of-war dropdown is also kept as fow for the fog control and map dragging.
        renderer.gridSet = loc.grid = Build.Dropdown("Grid", navigation);
        renderer.coordsDropdown = loc.coords = Build.Dropdown("Coordinates", navigation);
        renderer.coordPos = loc.coordsPosition = Build.Dropdown("Coordinates Position", navigation);
        TMP_Dropdown fow = renderer.fow = loc.fow = Build.Dropdown("Fog of War Style", navigation);
        var fog = Build.Add<CreatorFogOfWar>("Fog of War Control", navigation);
        // The line-of-sight slider runs from 0 to 5 and starts at 0. Its number and label texts
        // are children of it.
        fog.fowDistance = Build.Slider("Line of Sight", navigation, 0, 5, 0);
        fog.fowNumber = Build.Text("Line of Sight Number", fog.fowDistance.gameObject);
        loc.los = Build.Text("Line of Sight Text", fog.fowDistance.gameObject);
        fog.controlType = controls;
        fog.fow = fow;

        Toggle roomLabels = Build.Toggle("Room Labels", ui, true);
        loc.roomlabels = Build.Text("Room Labels Text", roomLabels.gameObject);
        // The toggle drives the labels layer's SetActive directly, so unticking hides all room
        // labels at once.
        roomLabels.onValueChanged.AddListener(renderer.labels.SetActive);

        // Special controls: corridor drawing, exits, overwriting; their hints go to "Path Text".
        GameObject special = Build.Object("Special Controls", ui);
        var hints = special.AddComponent<PathMouseOver>();
        // All three special toggles start off. Dynamic Exits is also read by every palette item
        // and by map dragging.
        Toggle drawCor = Build.Toggle("Draw Corridors", special, false);
        Toggle autoFill = Build.Toggle("Dynamic Exits", special, false);
        Toggle overwrite = Build.Toggle("Overwrite Rooms", special, false);
        loc.drawCorridors = Build.Text("Draw Corridors Text", drawCor.gameObject);
        loc.dynamicExits = Build.Text("Dynamic Exits Text", autoFill.gameObject);
        loc.overwriteRooms = Build.Text("Overwrite Rooms Text", overwrite.gameObject);
        Button genExits = Build.Button("Generate Room Exits", special, gen.corridorComplete);
        // The condition component is asked to re-check whenever the pointer enters the button,
        // before its hint shows.
        var condition = genExits.gameObject.AddComponent<corridorCondition>();
        Button clearExits = Build.Button("Clear All Room Exits", special, gen.clearCorridors);
        loc.genRoomExits = Build.Text("Generate Room Exits Text", genExits.gameObject);
        loc.clearRoomExits = Build.Text("Clear All Room Exits Text", clearExits.gameObject);
        Build.Hover(drawCor.gameObject, hints.drawCorEnter, hints.clearPathExit);
        Build.Hover(autoFill.gameObject, hints.dynamicExitsEnter, hints.clearPathExit);
        Build.Hover(overwrite.gameObject, hints.overwriteRoomsEnter, hints.clearPathExit);
        Build.Hover(genExits.gameObject, () => { condition.queryEnable(); hints.genRoomExitsEnter(); }, hints.clearPathExit);
        Build.Hover(clearExits.gameObject, hints.clearCorsEnter, hints.clearPathExit);

        // The palette: five room groups on their backgrounds (the first is the left panel's edge),
        // then the corridor pieces, the special items and the rotations.
        AudioClip roomClick = Build.Clip("Room Click", 0.2f), corridorClick = Build.Clip("Corridor Click", 0.2f);
        // Each call makes five one-pixel textures, one per tile set, in the fixed order of
        // Atlases.
        Texture2D[] rooms = Atlases("Rooms"), hovers = Atlases("Hover"), cors = Atlases("Corridors");
        var swap = Build.Add<CreatorUISwap>("UI Swap", ui);
        swap.tileset = tileSet;
        (swap.standard, swap.greyscale, swap.lettered, swap.aliendark, swap.alienlight) = (rooms[0], rooms[1], rooms[2], rooms[3], rooms[4]);
        (swap.corStandard, swap.corGreyscale, swap.corLettered, swap.corAliendark, swap.corAlienlight) = (cors[0], cors[1], cors[2], cors[3], cors[4]);
        // Builds one palette entry. It is a RawImage whose RoomDragDrop is set up with a room,
        // corridor shape and rotation. Corridor shape and rotation default to connect.Empty and
        // rotations.None. The DragEvents on the same object forward its begin, drag and end to the
        // RoomDragDrop.
        RawImage Item(string name, GameObject parent, room r, connect c = connect.Empty, rotations rot = rotations.None)
        {
            RawImage image = Build.Add<RawImage>(name, parent);
            RoomDragDrop drop = image.gameObject.AddComponent<RoomDragDrop>();
            drop.roomDrag = image.gameObject;
            (drop.currentRoom, drop.currentCor, drop.currentRot) = (r, c, rot);
            drop.maincamera = cam;
            (drop.roomClick, drop.corridorClick) = (roomClick, corridorClick);
            drop.autoFill = autoFill;
            drop.setTile = tileSet;
            (drop.standardRooms, drop.greyRooms, drop.letRooms, drop.alienDarkRooms, drop.alienLightRooms) = (rooms[0], rooms[1], rooms[2], rooms[3], rooms[4]);
            var drag = image.gameObject.AddComponent<DragEvents>();
            drag.begin.AddListener(drop.beginDrag);
            drag.drag.AddListener(drop.drag);
            drag.end.AddListener(drop.drop);
            // Hovering sets drag.hovered, so a press begins a drag only on the item under the
            // pointer. It also highlights the item and shows its text.
            Build.Hover(image.gameObject, () => { drag.hovered = true; drop.highlight(); drop.mouseOverText(); },
                () => { drag.hovered = false; drop.unHighlight(); drop.mouseOffText(); });
            return image;
        }

        GameObject palette = Build.Object("Palette", ui);
        var expand = Build.Add<CreatorExpandUI>("Expand UI", ui);
        var panels = new GameObject[5];
        var items = new RawImage[5][];
        var titles = new TMP_Text[5];
        expand.background = new RawImage[5];
        // For each of the five groups: a panel, a 263 by 178 background, a title and the group's
        // four items.
        for (int g = 0; g < 5; g++)
        {
            panels[g] = Build.Object(groupNames[g] + " Group", palette);
            expand.background[g] = Build.Add<RawImage>(groupNames[g] + " Background", panels[g]);
            expand.background[g].rectTransform.sizeDelta = new Vector2(263, 178);
            titles[g] = Build.Text(groupNames[g], panels[g], groupNames[g]);
            items[g] = groups[g].Select(r => Item(r.ToString(), panels[g], r)).ToArray();
        }
        // The first background is tagged "Left". It is the same image handed to map dragging and
        // the renderer as left.
        expand.background[0].tag = "Left";
        (expand.navy, expand.military, expand.support, expand.civilian) = (panels[0], panels[1], panels[3], panels[4]);
        // Each list holds one item per group, the item at that index. That makes five objects in
        // each of second, third and fourth.
        expand.second = items.Select(i => i[1].gameObject).ToArray();
        expand.third = items.Select(i => i[2].gameObject).ToArray();
        expand.fourth = items.Select(i => i[3].gameObject).ToArray();
        // All twenty room items in group order.
        swap.uiTex = items.SelectMany(i => i).ToArray();
        (loc.navyType, loc.militaryType, loc.engineeringType, loc.supportType, loc.civilianType) = (titles[0], titles[1], titles[2], titles[3], titles[4]);

        GameObject corridors = Build.Object("Corridor Pieces", palette);
        loc.specialcorridors = Build.Text("Corridors Text", corridors);
        // Fifteen corridor pieces for connect values 0 to 14. Each is named from its enum value
        // and built with room.Corridor.
        swap.corUITex = Enumerable.Range(0, 15).Select(c => Item("Corridor " + (connect)c, corridors, room.Corridor, (connect)c)).ToArray();
        GameObject specials = Build.Object("Special Items", palette);
        loc.special = Build.Text("Special", specials, "SPECIAL");
        Item("Empty Room", specials, room.Empty);
        // Empty, Remove and No Exits use room.Empty, room.None and room.Corridor with
        // connect.None.
        Item("Remove Room", specials, room.None);
        Item("No Exits", specials, room.Corridor, connect.None);
        GameObject rotators = Build.Object("Rotations", palette);
        loc.rotations = Build.Text("RotationsText", rotators, "ROTATIONS");
        foreach (rotations rot in turns)
            Item("Rotate " + rot, rotators, room.Rotator, connect.Empty, rot);

        // Each button is created inside the call and stored on the expand control, and its label
        // is made with a fixed text.
        expand.expandV = Build.Text("Expand Up Text", (expand.expandVButton = Build.Button("Expand Up", ui, expand.expandVertically)).gameObject, "Expand Up");
        expand.expandH = Build.Text("Expand Across Text", (expand.expandHButton = Build.Button("Expand Across", ui, expand.expandHorizontally)).gameObject, "Expand Across");
        foreach (Button b in new[] { expand.expandVButton, expand.expandHButton })
        {
            // Each expand button gets a MouseHighlight that lifts and drops with hover.
            MouseHighlight lift = b.gameObject.AddComponent<MouseHighlight>();
            Build.Hover(b.gameObject, lift.highlight, lift.unHighlight);
        }

        // Dragging on the map itself: moving and copying tiles, or drawing corridors.
        var mapDrag = Build.Add<StationDragDrop>("Station Drag Drop");
        mapDrag.maincamera = cam;
        (mapDrag.roomClick, mapDrag.corridorClick) = (roomClick, corridorClick);
        (mapDrag.dragCor, mapDrag.autoFill, mapDrag.tileSet, mapDrag.fow) = (drawCor, autoFill, tileSet, fow);
        // Map dragging and the renderer both get the first group's background.
        mapDrag.left = renderer.left = expand.background[0];
        (mapDrag.standardRoom, mapDrag.greyRoom, mapDrag.letterRoom, mapDrag.alienDarkRoom, mapDrag.alienLightRoom) = (rooms[0], rooms[1], rooms[2], rooms[3], rooms[4]);
        (mapDrag.standardHover, mapDrag.greyHover, mapDrag.letHover, mapDrag.aliendDHoever, mapDrag.alienLHover) = (hovers[0], hovers[1], hovers[2], hovers[3], hovers[4]);
        (mapDrag.standardCor, mapDrag.greyCor, mapDrag.letterCor, mapDrag.alienDarkCor, mapDrag.alienLightCor) = (cors[0], cors[1], cors[2], cors[3], cors[4]);

        // Settings menu: volume, music and rumble, generator, feedback and quit.
        var hide = Build.Add<HideUI>("Hide UI", canvas);
        hide.changeUI = Build.Text("Hide UI Text", Build.Button("Hide UI Button", canvas, hide.disableUI).gameObject);
        (hide.hideThese, hide.menu, hide.isEnglish) = (ui, menu, english);
        loc.hideUI = hide.changeUI;
        Build.Hover(menu, hide.pointerEnterMenu, hide.pointerExitMenu);
        // Volume runs from 0 to 1, starts at 1 and allows fractions.
        Slider volumeSlider = Build.Slider("Volume", menu, 0, 1, 1, false);
        Build.Add<VolumeControl>("Volume Control", menu).volume = volumeSlider;
        loc.volume = Build.Text("Volume Text", volumeSlider.gameObject);
        var music = Build.Add<MusicOnOff>("Music", menu);
        music.musicSource = Build.Object("Music Source");
        music.musicSource.AddComponent<AudioSource>();
        music.rumbleSource = ambience;
        music.tracks = new[] { Build.Clip("Track 1", 120), Build.Clip("Track 2", 150) };
        (music.musicOn, music.musicOff, music.rumbleOn, music.rumbleOff) =
            (new Sprite("Music On", null), new Sprite("Music Off", null), new Sprite("Rumble On", null), new Sprite("Rumble Off", null));
        // Each music button's object also gets an Image, which the music control keeps as that
        // button.
        music.musicButton = Build.Button("Music Button", menu, music.musicClick).gameObject.AddComponent<Image>();
        music.rumbleButton = Build.Button("Rumble Button", menu, music.rumbleClick).gameObject.AddComponent<Image>();

        var quit = Build.Add<Quit>("Quit", canvas);
        GameObject quitScreen = Build.Object("Quit Screen", canvas);
        mapDrag.quitScreen = quitScreen;
        loc.generate = Build.Text("Generate Text", Build.Button("Generate", menu, quit.LoadGenerator).gameObject);
        // The Quit button only shows the quit screen. Leaving is done by its Exit buttons.
        loc.quit = Build.Text("Quit Text", Build.Button("Quit Button", menu, () => quitScreen.SetActive(true)).gameObject);
        camMove.feedbackForm = Build.Object("Feedback Form", canvas);
        Build.Button("Close Feedback", camMove.feedbackForm, () => camMove.feedbackForm.SetActive(false));
        loc.giveFeedback = Build.Text("Give Feedback Text", Build.Button("Give Feedback", menu, () => camMove.feedbackForm.SetActive(true)).gameObject);
        loc.query = Build.Text("Quit Query", quitScreen);
        loc.no = Build.Text("Cancel Text", Build.Button("Cancel", quitScreen, () => quitScreen.SetActive(false)).gameObject);
        loc.desktop = Build.Text("Exit to Desktop Text", Build.Button("Exit to Desktop", quitScreen, quit.QuitOut).gameObject);
        loc.title = Build.Text("Exit to Title Text", Build.Button("Exit to Title", quitScreen, quit.LoadMenu).gameObject);
        // The quit screen and feedback form are hidden only after their buttons are built, so both
        // start hidden.
        quitScreen.SetActive(false);
        camMove.feedbackForm.SetActive(false);

        // What the controls run when changed: a new size is generated, handed on and drawn; a view
        // option redraws; each plays the click.
        foreach (Slider size in new[] { width, height })
            size.onValueChanged.AddListener(v => { gen.generateMap(); roomEdit.passthrough(); renderer.renderStation(); renderer.manageCamera(); renderer.clickSound(); });
        // The palette swaps its atlas before the station is redrawn.
        tileSet.onValueChanged.AddListener(v => { swap.swapAtlas(); renderer.renderStation(); renderer.clickSound(); });
        foreach (TMP_Dropdown view in new[] { loc.grid, loc.coords, loc.coordsPosition })
            view.onValueChanged.AddListener(v => { renderer.renderStation(); renderer.clickSound(); });
        // These three only play the click here. Any other reaction to them lies in the components
        // that hold them.
        foreach (TMP_Dropdown other in new[] { sizes, controls, fow })
            other.onValueChanged.AddListener(v => renderer.clickSound());
    }
}

// What a palette item's EventTrigger drag entries do: a press on the hovered item begins a drag,
// each frame the button stays down drags, and the release ends it.
public class DragEvents : MonoBehaviour
{
    /// <summary>
    /// Listeners are added by the palette's Item builder, one per RoomDragDrop method.
    /// </summary>
    public UnityEvent begin = new UnityEvent(), drag = new UnityEvent(), end = new UnityEvent();
    /// <summary>
    /// Set only while the pointer is over the item, so a press elsewhere never starts this item's
    /// drag.
    /// </summary>
    internal bool hovered;
    bool dragging;

    /// <summary>
    /// The else-if chain gives a single step per frame. The press frame only begins, later held
    /// frames drag, and end fires on a frame where the button is no longer held but reads as
    /// released. Once begun, dragging carries on even if the pointer leaves the item.
    /// </summary>
    void Update()
    {
        if (hovered && Input.GetMouseButtonDown(0))
        {
            dragging = true;
            begin.Invoke();
        }
        else if (dragging && Input.GetMouseButton(0))
            drag.Invoke();
        else if (dragging && Input.GetMouseButtonUp(0))
        {
            dragging = false;
            end.Invoke();
        }
    }
}
