// The "Building Test" scene, the generator: "_Map Gen" with MapGen, RoomGen, MapRender and
// FogOfWar and the six renderer objects; the shape, view, seed, preset and language controls; the
// 22 room sliders with their count and weight labels, weighted and grouped toggles, and the five
// sector toggles; ValueBalancer, PresetsController, Localisation, ToggleLabels, and
// BuildCameraMovement on the main camera. Each control is one object, kept in the static fields
// below so the other scripts of this scene share it.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The fields are null until Create runs. Anything that reads them must run after Create.
/// </summary>
public static class BuildingTestScene
{
    // The rooms in the order of RoomGen's count labels; every room array below follows it.
    public static readonly string[] rooms =
    {
        "Landing Pad", "Briefing", "Cargo Bay", "Ops", "Armory", "Barracks", "Brig", "Med Bay",
        "Engineering", "Hydroponics", "Power Gen", "Research", "Lecture Hall", "Life Support",
        "Quarters", "Servers", "Bar", "Mess Hall", "Recreation", "Shops", "Corridors", "Unoccupied",
    };
    /// <summary>
    /// Index order here is the order used wherever sectors are handed out: 0 is Navy for RoomGen's
    /// group toggles and for Localisation's type labels alike.
    /// </summary>
    public static readonly string[] sectorNames = { "Navy", "Military", "Engineering", "Support", "Civilian" };

    public static Camera cam;
    /// <summary>
    /// rumble carries the AudioSource that ValueBalancer, createStation, StationGenRefactored,
    /// MusicOnOff and BuildCameraMovement all receive as their shared audio object.
    /// </summary>
    public static GameObject canvas, mapGen, rumble;
    public static Slider width, height, density, crossArm, armOffset, innerDiameter, los, volume;
    // The labels showing the shape sliders' values, in the order of the sliders above.
    public static TMP_Text[] shapeValues;
    public static TMP_Dropdown stationType, sizes, tileSet, grid, coords, coordPos, fog, presets, controlLevel;
    public static TMP_InputField seed, presetName;
    public static Toggle english;
    public static Button generate, labelsButton, savePNG, hideUI, editStation, quit, savePreset, deletePreset;
    public static TextMeshProUGUI path;
    public static Slider[] roomSliders;
    public static TMP_Text[] roomCounts, roomWeights;
    public static Toggle[] roomWeighted, roomGrouped, sectors;

    public static void Create()
    {
        // The camera is made first because MapGen, MapRender, ValueBalancer, the prefab generator
        // and StarField all receive it later in this method.
        cam = Build.MainCamera();
        canvas = Build.Object("Canvas", tag: "Canvas");
        canvas.AddComponent<GraphicRaycaster>();
        rumble = Build.Object("Rumble");
        rumble.AddComponent<AudioSource>();
        // The toggle starts on, so the scene opens in English. Its object is handed to every
        // script below that reads the language.
        english = Build.Toggle("Language Selector", canvas, true);
        // PresetsController starts first: its Start sets the folder that setPresets reads when
        // Localisation then fills the preset dropdown.
        var pc = Build.Add<PresetsController>("Presets Controller");
        var loc = Build.Add<Localisation>("Localisation");
        loc.isEnglish = english;
        // Any flip of the toggle, on or off, calls changeLanguage; the new value itself is ignored
        // here.
        english.onValueChanged.AddListener(on => loc.changeLanguage());

        // Shape: the sliders, their names and value labels.
        TMP_Text[] shapeNames = new TMP_Text[6];
        shapeValues = new TMP_Text[6];
        // Shape fills slot i of both label arrays, so the slider, its name and its value label
        // share an index. The value label starts at the slider's value, for example "16" for
        // width. Density's label is overwritten in Extras.
        Slider Shape(int i, string name, float min, float max, float value, bool whole)
        {
            Slider s = Build.Slider(name, canvas, min, max, value, whole);
            shapeNames[i] = Build.Text(name + " Name", s.gameObject);
            shapeValues[i] = Build.Text(name + " Value", s.gameObject, value.ToString());
            return s;
        }
        // Width and height take whole numbers from 5 to 40 and start at 16. Density runs from 0.1
        // to 0.9 and starts at 0.5. The cross arm runs from 1 to 10 and starts at 2, its offset
        // from 0 to 5 starting at 1, and the inner diameter from 0 to 10 starting at 2, with
        // fractions allowed.
        width = Shape(0, "Width", 5, 40, 16, true);
        height = Shape(1, "Height", 5, 40, 16, true);
        density = Shape(2, "Density", 0.1f, 0.9f, 0.5f, false);
        crossArm = Shape(3, "Cross Arm", 1, 10, 2, true);
        armOffset = Shape(4, "Cross Arm Offset", 0, 5, 1, true);
        innerDiameter = Shape(5, "Inner Diameter", 0, 10, 2, false);
        (loc.width, loc.height, loc.density, loc.crossArmSize, loc.crossArmOffset, loc.innerDiameter) =
            (shapeNames[0], shapeNames[1], shapeNames[2], shapeNames[3], shapeNames[4], shapeNames[5]);

        // The dropdowns start empty: Localisation fills them at Start, MapGen the sizes.
        stationType = loc.stationTypes = Build.Dropdown("Station Type", canvas);
        sizes = loc.resolutions = Build.Dropdown("Sizes", canvas);
        tileSet = loc.tileTypes = Build.Dropdown("Tile Set", canvas);
        grid = loc.grid = Build.Dropdown("Grid", canvas);
        coords = loc.coords = Build.Dropdown("Coordinates", canvas);
        coordPos = loc.coordsPosition = Build.Dropdown("Coordinate Position", canvas);
        fog = loc.fow = Build.Dropdown("Fog of War", canvas);
        presets = loc.presets = Build.Dropdown("Presets", canvas);
        controlLevel = loc.controls = Build.Dropdown("Control Level", canvas);
        // The seed field's child text is the one Localisation writes. The same holds for the
        // preset name below it.
        seed = Build.InputField("Seed", canvas);
        loc.rngSeed = Build.Text("Seed Placeholder", seed.gameObject);
        presetName = Build.InputField("Preset Name", canvas);
        loc.presetName = Build.Text("Preset Name Placeholder", presetName.gameObject);
        // Line of sight takes whole numbers from 0 to 10 and starts at 3. Volume runs from 0 to 1
        // with fractions and starts at full.
        los = Build.Slider("Line of Sight", canvas, 0, 10, 3);
        loc.los = Build.Text("Line of Sight Name", los.gameObject);
        volume = Build.Slider("Volume", canvas, 0, 1, 1, false);
        loc.volume = Build.Text("Volume Name", volume.gameObject);
        path = Build.Text("Path Text", canvas);

        // MapGen, RoomGen, MapRender and FogOfWar share the one "_Map Gen" object. The Generate
        // button drives the first three.
        mapGen = Build.Object("_Map Gen");
        var mg = mapGen.AddComponent<MapGen>();
        var rg = mapGen.AddComponent<RoomGen>();
        var mr = mapGen.AddComponent<MapRender>();
        var fw = mapGen.AddComponent<FogOfWar>();
        // One click runs generateMap, generatRooms and renderStation in that order, each after the
        // previous call returns.
        generate = Build.Button("Generate Button", canvas, () =>
        {
            mg.generateMap();
            rg.generatRooms();
            mr.renderStation();
        });
        loc.generateStation = Build.Text("Generate Text", generate.gameObject);
        // Buttons the settings and screen scripts hook; here they carry their texts.
        Button Labelled(string name, out TMP_Text text)
        {
            Button b = Build.Add<Button>(name + " Button", canvas);
            text = Build.Text(name + " Text", b.gameObject);
            return b;
        }
        labelsButton = Labelled("Room Labels", out loc.roomlabels);
        savePNG = Labelled("Save PNG", out loc.savePNG);
        savePNG.interactable = false; // until the prefab generator's first bake turns it on
        hideUI = Labelled("Hide UI", out loc.hideUI);
        editStation = Labelled("Edit Station", out loc.editStation);
        quit = Labelled("Quit", out loc.quit);
        // The feedback button is kept by no field; only its text reaches Localisation.
        Labelled("Feedback", out loc.giveFeedback);
        savePreset = Labelled("Save Preset", out loc.savePreset);
        deletePreset = Labelled("Delete Preset", out loc.deletePreset);
        // Both screens start hidden. Each of the quit screen's three labels is a child of its
        // button, and Extras finds the buttons again through that parent link.
        GameObject feedbackForm = Build.Object("Feedback Form", canvas);
        feedbackForm.SetActive(false);
        GameObject quitScreen = Build.Object("Quit Screen", canvas);
        quitScreen.SetActive(false);
        loc.query = Build.Text("Quit Query", quitScreen);
        loc.no = Build.Text("Cancel Text", Build.Add<Button>("Cancel Button", quitScreen).gameObject);
        loc.desktop = Build.Text("Desktop Text", Build.Add<Button>("Desktop Button", quitScreen).gameObject);
        loc.title = Build.Text("Title Text", Build.Add<Button>("Title Button", quitScreen).gameObject);

        // The rooms: slider, name, count and weight labels, weighted toggle with its N and W
        // labels, grouped toggle with its G label.
        GameObject panel = Build.Object("Room Panel", canvas);
        // The room arrays are all sized by the rooms list (22 entries), so index i names the same
        // room in each of them.
        int n = rooms.Length;
        roomSliders = new Slider[n];
        roomCounts = new TMP_Text[n];
        roomWeights = new TMP_Text[n];
        roomWeighted = new Toggle[n];
        roomGrouped = new Toggle[n];
        TMP_Text[] names = new TMP_Text[n];
        loc.numbered = new TMP_Text[n];
        loc.weighted = new TMP_Text[n];
        loc.group = new TMP_Text[n];
        for (int i = 0; i < n; i++)
        {
            // The default preset: three corridors and one of each other room, all weighted.
            Slider s = roomSliders[i] = Build.Slider(rooms[i], panel, 0, 10, rooms[i] == "Corridors" ? 3 : 1);
            names[i] = Build.Text(rooms[i] + " Name", s.gameObject);
            roomCounts[i] = Build.Text(rooms[i] + " Count", s.gameObject, "0");
            roomWeights[i] = Build.Text(rooms[i] + " Weight", s.gameObject, "0");
            roomWeighted[i] = Build.Toggle(rooms[i] + " Weighted", s.gameObject, true);
            loc.numbered[i] = Build.Text(rooms[i] + " N", roomWeighted[i].gameObject);
            loc.weighted[i] = Build.Text(rooms[i] + " W", roomWeighted[i].gameObject);
            roomGrouped[i] = Build.Toggle(rooms[i] + " Grouped", s.gameObject, false);
            loc.group[i] = Build.Text(rooms[i] + " G", roomGrouped[i].gameObject);
        }
        sectors = new Toggle[sectorNames.Length];
        TMP_Text[] sectorLabels = new TMP_Text[sectors.Length];
        for (int i = 0; i < sectors.Length; i++)
        {
            // The five sector toggles start off and sit in the room panel after the rooms.
            sectors[i] = Build.Toggle(sectorNames[i] + " Sector", panel, false);
            sectorLabels[i] = Build.Text(sectorNames[i] + " Sector Label", sectors[i].gameObject);
        }
        (loc.landingPad, loc.briefing, loc.cargoBay, loc.ops, loc.armory, loc.barracks, loc.brig, loc.medBay) =
            (names[0], names[1], names[2], names[3], names[4], names[5], names[6], names[7]);
        (loc.engineering, loc.hydroponics, loc.powerGen, loc.research, loc.lectureHall, loc.lifeSupport, loc.quarters) =
            (names[8], names[9], names[10], names[11], names[12], names[13], names[14]);
        (loc.servers, loc.bar, loc.messHall, loc.recreation, loc.shops, loc.corridors, loc.unocupied) =
            (names[15], names[16], names[17], names[18], names[19], names[20], names[21]);
        (loc.navyType, loc.militaryType, loc.engineeringType, loc.supportType, loc.civilianType) =
            (sectorLabels[0], sectorLabels[1], sectorLabels[2], sectorLabels[3], sectorLabels[4]);

        (mg.setMinMaxWidth, mg.setMinMaxHeight, mg.setDensity, mg.setCrossArmWidth, mg.crossArmOffset, mg.innerDiameter) =
            (width, height, density, crossArm, armOffset, innerDiameter);
        (mg.stationType, mg.sizes, mg.randomSeed, mg.isEnglish, mg.mainCam) = (stationType, sizes, seed, english, cam);

        TMP_Text[] c = roomCounts;
        rg.stationType = stationType;
        (rg.LandingPad, rg.Debrief, rg.CargoBay, rg.Ops, rg.Armory, rg.Barracks, rg.Brig, rg.MedBay) =
            (c[0], c[1], c[2], c[3], c[4], c[5], c[6], c[7]);
        (rg.Engineering, rg.Hydroponics, rg.PowerGen, rg.Research, rg.LectureHall, rg.LifeSupport, rg.LivingQuarters) =
            (c[8], c[9], c[10], c[11], c[12], c[13], c[14]);
        (rg.Servers, rg.Bar, rg.MessHall, rg.RecRoom, rg.Shops, rg.Corridors, rg.Empty) =
            (c[15], c[16], c[17], c[18], c[19], c[20], c[21]);
        // g is the grouped-toggle array. It also feeds PresetsController further down.
        Toggle[] g = roomGrouped;
        (rg.groupNAVY, rg.groupMILITARY, rg.groupENGINEERING, rg.groupSUPPORT, rg.groupCIVILIAN) =
            (sectors[0], sectors[1], sectors[2], sectors[3], sectors[4]);
        (rg.groupLP, rg.groupdebrief, rg.groupCargo, rg.groupOps, rg.groupArmory, rg.groupBarracks, rg.groupBrig, rg.groupMedbay) =
            (g[0], g[1], g[2], g[3], g[4], g[5], g[6], g[7]);
        (rg.groupEngineering, rg.groupHydroponics, rg.groupPower, rg.groupResearch, rg.groupLecturehall, rg.groupLifesupport, rg.groupQuarters) =
            (g[8], g[9], g[10], g[11], g[12], g[13], g[14]);
        (rg.groupServers, rg.groupBar, rg.groupMesshall, rg.groupRecroom, rg.groupShops, rg.groupCorridors, rg.groupEmpty) =
            (g[15], g[16], g[17], g[18], g[19], g[20], g[21]);

        // The six layers, each a mesh on its own renderer, and the parent of the coordinates.
        Material M(string name) => new Material(null) { name = name };
        (mr.mainCam, mr.tileSet, mr.gridSet, mr.fow, mr.coordsDropdown, mr.coordPos, mr.isEnglish) =
            (cam, tileSet, grid, fog, coords, coordPos, english);
        (mr.floorRenderer, mr.wallsRenderer, mr.roomsRenderer) = (Build.Layer("Floor Renderer"), Build.Layer("Walls Renderer"), Build.Layer("Rooms Renderer"));
        (mr.gridRenderer, mr.fowRenderer, mr.labels) = (Build.Layer("Grid Renderer"), Build.Layer("FoW Renderer"), Build.Layer("Labels Renderer"));
        // The coordinate labels get an empty parent object of their own; only the six layers carry
        // a mesh.
        mr.coords = Build.Object("Coordinate Labels");
        mr.orbitusR = new TMP_FontAsset { name = "Orbitus" };
        (mr.floorAtlas, mr.wallsAtlas, mr.roomsAtlas) = (M("Floor Atlas"), M("Walls Atlas"), M("Rooms Atlas"));
        (mr.GSFloorAtlas, mr.GSWallsAtlas, mr.GSRoomsAtlas) = (M("GS Floor Atlas"), M("GS Walls Atlas"), M("GS Rooms Atlas"));
        (mr.LetFloorAtlas, mr.LetWallsAtlas, mr.LetRoomsAtlas, mr.LetRoomsAtlasGerman) =
            (M("Let Floor Atlas"), M("Let Walls Atlas"), M("Let Rooms Atlas"), M("Let Rooms Atlas German"));
        (mr.DarkFloorAtlas, mr.DarkWallsAtlas, mr.DarkRoomsAtlas) = (M("Dark Floor Atlas"), M("Dark Walls Atlas"), M("Dark Rooms Atlas"));
        (mr.LightFloorAtlas, mr.LightWallsAtlas, mr.LightRoomsAtlas) = (M("Light Floor Atlas"), M("Light Walls Atlas"), M("Light Rooms Atlas"));
        (mr.labelsAtlas, mr.labelsAtlasGerman, mr.fowLight, mr.fowDark) = (M("Labels Atlas"), M("Labels Atlas German"), M("FoW Light"), M("FoW Dark"));

        (fw.fowDistance, fw.fowNumber, fw.controlType, fw.fow) = (los, Build.Text("Line of Sight Value", los.gameObject), controlLevel, fog);

        // ToggleLabels pairs the Room Labels button with the labels layer.
        var labels = Build.Add<ToggleLabels>("Label Toggle");
        (labels.labelButton, labels.labelRenderer) = (labelsButton, mr.labels);

        var vb = Build.Add<ValueBalancer>("Value Balancer");
        // ValueBalancer gets its own AudioSource, besides the rumble object it is given as its
        // audio object.
        vb.gameObject.AddComponent<AudioSource>();
        (vb.background, vb.click, vb.audioObject) = (Build.Clip("Station Hum", 30), Build.Clip("Click", 0.2f), rumble);
        (vb.tileSet, vb.gridSet, vb.fow, vb.coords, vb.coordPos, vb.stationType) = (tileSet, grid, fog, coords, coordPos, stationType);
        (vb.randomSeed, vb.generate, vb.mainCam, vb.isEnglish, vb.Path) = (seed, generate, cam, english, path);
        (vb.balanceSlider, vb.sliderNumbers, vb.sliderWeights, vb.toggleNumberWeight) = (roomSliders, roomCounts, roomWeights, roomWeighted);
        // The 27 toggles hold the 22 room toggles first and the 5 sector toggles after them, so
        // index 22 is Navy and 26 is Civilian.
        vb.toggleGroupCheck = roomGrouped.Concat(sectors).ToArray();
        // The six shape value labels go over in slider order: width, height, density, cross arm,
        // offset, inner diameter.
        vb.physicalControls = shapeValues;
        (vb.landingPad, vb.lpNumbers, vb.lpWeights, vb.lpToggleNumberWeight) = (roomSliders[0], roomCounts[0], roomWeights[0], roomWeighted[0]);

        (pc.presetter, pc.presetName, pc.isEnglish) = (presets, presetName, english);
        Slider[] r = roomSliders;
        Toggle[] w = roomWeighted;
        (pc.landingPad, pc.landingPadWeight, pc.landingPadGroup) = (r[0], w[0], g[0]);
        (pc.briefing, pc.briefingWeight, pc.briefingGroup) = (r[1], w[1], g[1]);
        (pc.cargoBay, pc.cargoBayWeight, pc.cargoBayGroup) = (r[2], w[2], g[2]);
        (pc.ops, pc.opsWeight, pc.opsGroup) = (r[3], w[3], g[3]);
        (pc.armory, pc.armoryWeight, pc.armoryGroup) = (r[4], w[4], g[4]);
        (pc.barracks, pc.barracksWeight, pc.barracksGroup) = (r[5], w[5], g[5]);
        (pc.brig, pc.brigWeight, pc.brigGroup) = (r[6], w[6], g[6]);
        (pc.medBay, pc.medBayWeight, pc.medBayGroup) = (r[7], w[7], g[7]);
        (pc.engineering, pc.engineeringWeight, pc.engineeringGroup) = (r[8], w[8], g[8]);
        (pc.hydroponics, pc.hydroponicsWeight, pc.hydroponicsGroup) = (r[9], w[9], g[9]);
        (pc.powerGen, pc.powerGenWeight, pc.powerGenGroup) = (r[10], w[10], g[10]);
        (pc.research, pc.researchWeight, pc.researchGroup) = (r[11], w[11], g[11]);
        (pc.lectureHall, pc.lectureHallWeight, pc.lectureHallGroup) = (r[12], w[12], g[12]);
        (pc.lifeSupport, pc.lifeSupportWeight, pc.lifeSupportGroup) = (r[13], w[13], g[13]);
        (pc.livingQuarters, pc.livingQuartersWeight, pc.livingQuartersGroup) = (r[14], w[14], g[14]);
        (pc.servers, pc.serversWeight, pc.serversGroup) = (r[15], w[15], g[15]);
        (pc.bar, pc.barWeight, pc.barGroup) = (r[16], w[16], g[16]);
        (pc.messHall, pc.messHallWeight, pc.messHallGroup) = (r[17], w[17], g[17]);
        (pc.recRoom, pc.recRoomWeight, pc.recRoomGroup) = (r[18], w[18], g[18]);
        (pc.shops, pc.shopsWeight, pc.shopsGroup) = (r[19], w[19], g[19]);
        (pc.corridors, pc.corridorWeight, pc.corridorGroup) = (r[20], w[20], g[20]);
        (pc.empty, pc.emptyWeight, pc.emptyGroup) = (r[21], w[21], g[21]);
        // Any change of the preset dropdown's selection calls setPresets; the index passed in is
        // not used here.
        presets.onValueChanged.AddListener(i => pc.setPresets());
        savePreset.onClick.AddListener(pc.savePresets);
        deletePreset.onClick.AddListener(pc.deletePreset);

        // The camera's own movement script gets the feedback form, the rumble object and the two
        // text fields.
        var move = cam.gameObject.AddComponent<BuildCameraMovement>();
        (move.feedbackForm, move.audioObject, move.presetName, move.rngSeed) = (feedbackForm, rumble, presetName, seed);
        // PrefabGenerator runs before Extras. Extras reads corridorDensity and secondaryPercent
        // and moves them into the room panel, and it gathers every canvas child, these included,
        // into the interface.
        PrefabGenerator(loc);
        Extras(loc, names);
    }

    // The prefab generator's own controls: the corridor and secondary-room shares and its Create
    // button.
    public static Slider corridorDensity, secondaryPercent;
    public static Button create;

    // createStation clones the "Refactored Station" template, kept under an inactive holder as a
    // prefab is kept out of the running scene; StationGenRefactored reads the generator's
    // controls; createPDF composes the baked layers from the Save PNG button.
    static void PrefabGenerator(Localisation loc)
    {
        Shader.provided.Add("Sprites/Diffuse");
        // Both shares run from 0 to 1 with fractions allowed. The corridor share starts at 0.4,
        // the secondary share at 1.
        corridorDensity = Build.Slider("Corridor Density", canvas, 0, 1, 0.4f, false);
        secondaryPercent = Build.Slider("Secondary Percent", canvas, 0, 1, 1, false);
        // The load bar starts hidden and goes to StationGenRefactored.
        GameObject loadBar = Build.Object("Load Bar", canvas);
        loadBar.SetActive(false);

        var cs = Build.Add<createStation>("Create Station");
        cs.gameObject.AddComponent<AudioSource>();
        // The Create button calls createStation.create.
        create = Build.Button("Create Button", canvas, cs.create);
        GameObject prefabs = Build.Object("Prefabs");
        prefabs.SetActive(false);
        var gen = Build.Add<StationGenRefactored>("Refactored Station", prefabs);
        (cs.Station, cs.click, cs.createButton, cs.savePNG, cs.sizes, cs.isEnglish) = (gen.gameObject, Build.Clip("Click", 0.2f), create, savePNG, sizes, english);

        // Every tile sprite is a blank placeholder with its own readable 128x128 texture.
        Sprite Blank(string name) => new Sprite(name, new Texture2D(128, 128));
        // Every public field typed Sprite gets its own blank, named after the field. Sprite arrays
        // do not match the type test, so baseSprites is filled separately just below.
        foreach (var f in typeof(StationGenRefactored).GetFields())
            if (f.FieldType == typeof(Sprite))
                f.SetValue(gen, Blank(f.Name));
        gen.baseSprites = new[] { Blank("baseSprite") };
        (gen.background, gen.LoadBar, gen.createButton, gen.savePNG, gen.savePNGText, gen.audioObject, gen.mainCam) =
            (Build.Clip("Station Hum", 30), loadBar, create, savePNG, (TextMeshProUGUI)loc.savePNG, rumble, cam);
        (gen.setMinMaxWidth, gen.setMinMaxHeight, gen.setDensity, gen.setCrossArmWidth, gen.crossArmOffset, gen.innerDiameter, gen.setShape) =
            (width, height, density, crossArm, armOffset, innerDiameter, stationType);
        (gen.setpercentCorridors, gen.setpercentSecondaries) = (corridorDensity, secondaryPercent);
        Slider[] r = roomSliders;
        (gen.setnumberLanding, gen.setnumberOps, gen.setnumberCargo, gen.setnumberMedbay, gen.setnumberPowergen) = (r[0], r[3], r[2], r[7], r[10]);
        (gen.setnumberLifesupport, gen.setnumberMess, gen.setnumberQuarters, gen.setnumberEmptyPrimaries) = (r[13], r[17], r[14], r[21]);
        (gen.setarmoryWeight, gen.setbarWeight, gen.setbarracksWeight, gen.setbrigWeight, gen.setengineeringWeight, gen.sethydroponicsWeight) =
            (r[4], r[16], r[5], r[6], r[8], r[9]);
        (gen.setlectureWeight, gen.setrecRoomWeight, gen.setresearchWeight, gen.setserverWeight, gen.setshoppingWeight) = (r[12], r[18], r[11], r[15], r[19]);
        // Eighteen grouped toggles are passed. Those of Landing Pad, Briefing, Corridors and
        // Unoccupied are not.
        Toggle[] g = roomGrouped;
        (gen.groupOps, gen.groupPower, gen.groupCargo, gen.groupMedbay, gen.groupQuarters, gen.groupMesshall, gen.groupLifesupport) =
            (g[3], g[10], g[2], g[7], g[14], g[17], g[13]);
        (gen.groupArmory, gen.groupBar, gen.groupBarracks, gen.groupBrig, gen.groupEngineering, gen.groupHydroponics) = (g[4], g[16], g[5], g[6], g[8], g[9]);
        (gen.groupLecturehall, gen.groupRecroom, gen.groupResearch, gen.groupServers, gen.groupShops) = (g[12], g[18], g[11], g[15], g[19]);

        var pdf = Build.Add<createPDF>("PDF Creator");
        (pdf.pathText, pdf.sizes) = (path, sizes);
        // Clicking Save PNG runs createPDF.savePNG. Hovering it shows and hides the path text.
        savePNG.onClick.AddListener(pdf.savePNG);
        Build.Hover(savePNG.gameObject, pdf.showPathOnPointerEnter, pdf.showPathOnPointerExit);
    }

    // The settings panel, achievements, screen helpers, sound, stars and the way out (jobs 12 to
    // 16 and 19), on the controls above. names are the rooms' name texts.
    static void Extras(Localisation loc, TMP_Text[] names)
    {
        // Everything but the Hide UI button is one interface that HideUI hides; the slide-out menu
        // sits in it, retracted.
        GameObject shown = Build.Object("Interface", canvas);
        // Testing against shown keeps the new Interface object from being parented to itself. Hide
        // UI stays a direct canvas child, so it can still be clicked after the interface is
        // hidden.
        foreach (Transform child in canvas.transform)
            if (child != shown.transform && child != hideUI.transform)
                child.SetParent(shown.transform);
        GameObject menu = Build.Object("Menu", shown);
        menu.GetComponent<RectTransform>().anchoredPosition = new Vector2(1435, 513);

        // SliderUI hides a shape slider by its row and shows the density as a percentage; the
        // starting text is the one it writes, so ValueBalancer sees no change on the first frame.
        foreach (Slider s in new[] { width, height, density, crossArm, armOffset, innerDiameter })
            s.transform.SetParent(Build.Object(s.name + " Row", shown).transform);
        // Density starts at 0.5, and the label written as a percentage is 0.5 × 100 = "50%".
        shapeValues[2].text = "50%";
        var ui = Build.Add<SliderUI>("Slider UI");
        // The first room slider's parent is the Room Panel, so standard is that panel.
        GameObject standard = roomSliders[0].transform.parent.gameObject;
        (ui.shapes, ui.controlLevel, ui.isEnglish, ui.standard) = (stationType, controlLevel, english, standard);
        (ui.advancedGrouping, ui.advancedNumbers) = (roomGrouped.Concat(sectors).ToArray(), roomCounts);
        (ui.crossArm, ui.crossArmOffset, ui.innerDiameter, ui.innerDiameterText) = (crossArm, armOffset, innerDiameter, (TextMeshProUGUI)shapeValues[5]);
        (ui.stationWidth, ui.stationWidthText, ui.stationWidthName) = (width, (TextMeshProUGUI)shapeValues[0], (TextMeshProUGUI)loc.width);
        (ui.stationHeight, ui.stationHeightText, ui.stationHeightName) = (height, (TextMeshProUGUI)shapeValues[1], (TextMeshProUGUI)loc.height);
        (ui.stationDensity, ui.stationDensityText) = (density, (TextMeshProUGUI)shapeValues[2]);
        (ui.corridorDensity, ui.secondaryPercent) = (corridorDensity, secondaryPercent);
        // The two prefab generator sliders move into the room panel and get value labels there.
        corridorDensity.transform.SetParent(standard.transform);
        secondaryPercent.transform.SetParent(standard.transform);
        ui.corridorDensityText = Build.Text("Corridor Density Value", corridorDensity.gameObject);
        ui.secondaryPercentText = Build.Text("Secondary Percent Value", secondaryPercent.gameObject);
        // The Primary/Secondary button calls changePrimarySecondary. Its label starts with the
        // given text.
        ui.primSecond = Build.Text("Primary Secondary Text", Build.Button("Primary Secondary", standard, ui.changePrimarySecondary).gameObject, "Primary < Secondary");
        // Any change of control level calls changeControlLevel, whatever the new index.
        controlLevel.onValueChanged.AddListener(level => ui.changeControlLevel());
        // The room values SliderUI shows, primary counts and secondary weights, one group shown at
        // a time.
        GameObject primaries = ui.numberPrimaries = Build.Object("Primary Rooms", standard);
        GameObject secondaries = ui.secondaryWeighting = Build.Object("Secondary Rooms", standard);
        // The secondary weights start hidden, so the primary counts are the group shown first.
        secondaries.SetActive(false);
        Slider[] r = roomSliders;
        // P and S each make a new value label on every call, under the primary or the secondary
        // group. Each room index is used once, so every listed room gets exactly one label.
        TextMeshProUGUI P(int i) => Build.Text(rooms[i] + " Value", primaries);
        TextMeshProUGUI S(int i) => Build.Text(rooms[i] + " Value", secondaries);
        (ui.numberLanding, ui.numberLandingText, ui.numberOps, ui.numberOpsText, ui.numberPower, ui.numberPowerText) = (r[0], P(0), r[3], P(3), r[10], P(10));
        (ui.numberCargo, ui.numberCargoText, ui.numberMedBay, ui.numberMedBayText, ui.numberQuarters, ui.numberQuartersText) = (r[2], P(2), r[7], P(7), r[14], P(14));
        (ui.numberMessHall, ui.numberMessHallText, ui.numberLifeSupport, ui.numberLifeSupportText, ui.numberEmpty, ui.numberEmptyText) = (r[17], P(17), r[13], P(13), r[21], P(21));
        (ui.armoryWeight, ui.armoryWeightText, ui.barWeight, ui.barWeightText, ui.barracksWeight, ui.barracksWeightText) = (r[4], S(4), r[16], S(16), r[5], S(5));
        (ui.brigWeight, ui.brigWeightText, ui.engineeringWeight, ui.engineeringWeightText, ui.hydroponicsWeight, ui.hydroponicsWeightText) = (r[6], S(6), r[8], S(8), r[9], S(9));
        (ui.lectureWeight, ui.lectureWeightText, ui.recRoomWeight, ui.recRoomWeightText, ui.researchWeight, ui.researchWeightText) = (r[12], S(12), r[18], S(18), r[11], S(11));
        (ui.serverWeight, ui.serverWeightText, ui.shopsWeight, ui.shopsWeightText) = (r[15], S(15), r[19], S(19));

        // The cross arm and offset controllers sit on their own sliders' objects. They also read
        // width, and the cross arm controller reads the station type too.
        var arm = crossArm.gameObject.AddComponent<CrossArmController>();
        (arm.stationWidth, arm.crossArmOffset, arm.shapes, arm.crossArmText) = (width, armOffset, stationType, (TextMeshProUGUI)shapeValues[3]);
        var offset = armOffset.gameObject.AddComponent<CrossArmOffsetController>();
        (offset.stationWidth, offset.crossArmOffsetText) = (width, (TextMeshProUGUI)shapeValues[4]);

        var ach = Build.Add<Achievements>("Achievements");
        (ach.shape, ach.resolution, ach.tileset, ach.preset, ach.grid, ach.coords, ach.fow) = (stationType, sizes, tileSet, presets, grid, coords, fog);
        (ach.los, ach.rng, ach.labels, ach.deletePreset, ach.savePreset, ach.generate, ach.savePNG, ach.hideUI) =
            (los, seed, labelsButton, deletePreset, savePreset, generate, savePNG, loc.hideUI);
        (ach.roomNumbers, ach.groupRoomTypes, ach.groupRoomArchTypes, ach.weightChange) = (roomSliders, roomGrouped, sectors, roomWeighted);

        var hider = Build.Add<HideUI>("UI Hider");
        (hider.changeUI, hider.hideThese, hider.menu, hider.isEnglish) = ((TextMeshProUGUI)loc.hideUI, shown, menu, english);
        // One click of Hide UI runs both the hider and the achievement hook.
        hideUI.onClick.AddListener(hider.disableUI);
        hideUI.onClick.AddListener(ach.hidenUI);
        Build.Hover(menu, hider.pointerEnterMenu, hider.pointerExitMenu);

        // Hovering a room's name shows its tiles in the one preview.
        GameObject preview = Build.Object("Room Preview", shown);
        preview.SetActive(false);
        RawImage Image(string name) => Build.Add<RawImage>(name, preview);
        (RawImage floor, RawImage wall, RawImage room) = (Image("Floor Image"), Image("Wall Image"), Image("Room Image"));
        // Each texture index matches the assignments below. 0 to 2 are the plain set and 3 to 5
        // the GS set. 6 to 9 are Let, with German rooms at 9, then 10 to 12 Dark and 13 to 15
        // Light.
        Texture[] t = new[] { "Floor", "Walls", "Rooms", "GS Floor", "GS Walls", "GS Rooms", "Let Floor", "Let Walls", "Let Rooms", "Let Rooms German",
            "Dark Floor", "Dark Walls", "Dark Rooms", "Light Floor", "Light Walls", "Light Rooms" }.Select(n => new Texture { name = n + " Atlas" }).ToArray();
        // Each of the 22 room name texts gets its own MouseOvers, all pointing at the same
        // preview, images and textures.
        foreach (TMP_Text name in names)
        {
            var over = name.gameObject.AddComponent<MouseOvers>();
            (over.mouseOver, over.isEnglish, over.tileSet, over.roomName, over.floorImage, over.wallImage, over.roomImage) = (preview, english, tileSet, name, floor, wall, room);
            (over.floorAtlas, over.wallAtlas, over.roomAtlas, over.gsFloorAtlas, over.gsWallAtlas, over.gsRoomAtlas) = (t[0], t[1], t[2], t[3], t[4], t[5]);
            (over.letFloorAtlas, over.letWallAtlas, over.letRoomAtlas, over.letRoomAtlasGerman) = (t[6], t[7], t[8], t[9]);
            (over.darkFloorAtlas, over.darkWallAtlas, over.darkRoomAtlas, over.lightFloorAtlas, over.lightWallAtlas, over.lightRoomAtlas) = (t[10], t[11], t[12], t[13], t[14], t[15]);
            Build.Hover(name.gameObject, over.ponterEnterRoom, over.ponterExitRoom);
        }

        // The controls hint sits inside the interface, so hiding the interface hides it too.
        Build.Add<MouseControls>("Mouse Controls").controls = Build.Object("Controls Hint", shown);

        // The music and ambient buttons sit in the slide-out menu; the ambient sound is the hum
        // ValueBalancer plays on "Rumble".
        var music = Build.Add<MusicOnOff>("Music");
        music.gameObject.AddComponent<AudioSource>();
        (music.musicSource, music.tracks, music.rumbleSource) = (music.gameObject, new[] { Build.Clip("Track 1", 120), Build.Clip("Track 2", 150) }, rumble);
        (music.musicOn, music.musicOff, music.rumbleOn, music.rumbleOff) = (new Sprite("Music On", null), new Sprite("Music Off", null), new Sprite("Rumble On", null), new Sprite("Rumble Off", null));
        music.musicButton = Build.Button("Music Button", menu, music.musicClick).gameObject.AddComponent<Image>();
        music.rumbleButton = Build.Button("Rumble Button", menu, music.rumbleClick).gameObject.AddComponent<Image>();
        (music.musicButton.sprite, music.rumbleButton.sprite) = (music.musicOn, music.rumbleOn);
        Build.Add<VolumeControl>("Volume Control").volume = volume;

        // Three hundred stars, with StarField given the camera's transform.
        Build.Stars("Star Field", 300).gameObject.AddComponent<StarField>().cam = cam.transform;

        // Quit opens the quit screen with its two ways out; Cancel closes it.
        var exit = Build.Add<Quit>("Scene Changer");
        // The quit query was created under the Quit Screen in Create, so its parent is that
        // screen.
        GameObject quitScreen = loc.query.transform.parent.gameObject;
        // Of climbs from a label to its button. It depends on each label having been built as a
        // child of its button.
        Button Of(TMP_Text label) => label.transform.parent.GetComponent<Button>();
        // Edit Station loads the creator, Title loads the menu and Desktop quits.
        editStation.onClick.AddListener(exit.LoadCreator);
        Of(loc.title).onClick.AddListener(exit.LoadMenu);
        Of(loc.desktop).onClick.AddListener(exit.QuitOut);
        quit.onClick.AddListener(() => quitScreen.SetActive(true));
        Of(loc.no).onClick.AddListener(() => quitScreen.SetActive(false));
    }
}

