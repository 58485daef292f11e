// The "Demo" scene: "_Map Gen" with the demo's generator, room placer and mesh renderer and their
// renderer objects, the main camera sweeping over the station with DemoCamera, the parallax stars,
// and the settings panel of DemoSliderUI.
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class DemoScene
{
    public static void Create()
    {
        // "_Map Gen" comes first, so DemoMapGen.Start, which clears PlayerPrefs, runs before
        // DemoCamera.Start builds the station shown (and saved) at start.
        GameObject mapGen = Build.Object("_Map Gen");
        Camera cam = Build.MainCamera();
        DemoCamera sweep = cam.gameObject.AddComponent<DemoCamera>();
        // The sweep is given the "_Map Gen" object as its manager.
        sweep.manager = mapGen;
        // The demo grid is 50 x 25 tiles of 1.28 units around the origin; the bounds leave out
        // three tiles of each span, as the generator's camera does.
        sweep.xBound = (50 - 3) * 1.28f / 2;
        sweep.yBound = (25 - 3) * 1.28f / 2;
        // A single star field with StarParallax follows the camera.
        Build.Stars("Star Field", 300).gameObject.AddComponent<StarParallax>().cam = cam.transform;

        // The generator, room placer and renderer sit on "_Map Gen" in that order. The generator
        // and renderer share the main camera.
        mapGen.AddComponent<DemoMapGen>().mainCam = cam;
        mapGen.AddComponent<DemoRoomGen>();
        DemMapRender render = mapGen.AddComponent<DemMapRender>();
        render.mainCam = cam;
        render.floorRenderer = Build.Layer("Floor Renderer");
        render.wallsRenderer = Build.Layer("Walls Renderer");
        render.roomsRenderer = Build.Layer("Rooms Renderer");
        render.coords = Build.Object("Coords");
        // The three atlases are plain materials that carry only a name.
        render.floorAtlas = new Material(null) { name = "Floor Atlas" };
        render.wallsAtlas = new Material(null) { name = "Walls Atlas" };
        render.roomsAtlas = new Material(null) { name = "Rooms Atlas" };

        GameObject canvas = Build.Object("Canvas", tag: "Canvas");
        canvas.AddComponent<GraphicRaycaster>();
        // The panel object is the DemoSliderUI's own, and every control below hangs under it.
        DemoSliderUI ui = Build.Add<DemoSliderUI>("Settings Panel", canvas);
        GameObject panel = ui.gameObject;
        // Seven shapes, listed in the order of their dropdown indices, starting with "Random Path"
        // at 0.
        ui.shapes = Build.Dropdown("Station Shape", panel, "Random Path", "Circle", "Cross", "B Cross", "Diamond", "Pyramid", "Spindle");
        ui.controlLevel = Build.Dropdown("Control Level", panel, "Basic", "Standard", "Advanced");
        // Changing the level calls changeControlLevel regardless of the new index.
        ui.controlLevel.onValueChanged.AddListener(level => ui.changeControlLevel());
        ui.primSecond = Build.Text("Primary Secondary Text", Build.Button("Primary Secondary", panel, ui.changePrimarySecondary).gameObject, "Primary < Secondary");

        // Width 10 to 50 starting at 50, and height starting at 25. These starting sizes match the
        // 50 x 25 grid the camera bounds assume.
        ui.stationWidth = Slider("Width", panel, 10, 50, 50, out ui.stationWidthText);
        ui.stationWidthName = Build.Text("Width Name", ui.stationWidth.gameObject);
        ui.stationHeight = Slider("Height", Build.Object("Height Group", panel), 10, 50, 25, out ui.stationHeightText);
        ui.stationHeightName = Build.Text("Height Name", ui.stationHeight.gameObject);
        // Density allows fractions from 0 to 1 and starts at 0.5.
        ui.stationDensity = Slider("Station Density", Build.Object("Density Group", panel), 0, 1, 0.5f, out ui.stationDensityText, false);
        // The cross-arm sliders keep no value text.
        ui.crossArm = Slider("Cross Arm", Build.Object("Cross Arm Group", panel), 1, 20, 3, out _);
        ui.crossArmOffset = Slider("Cross Arm Offset", Build.Object("Cross Arm Offset Group", panel), 0, 20, 0, out _);
        ui.innerDiameter = Slider("Inner Diameter", Build.Object("Inner Diameter Group", panel), 0, 46, 0, out ui.innerDiameterText);

        // The Standard group holds corridor density, the secondary share and both room lists.
        ui.standard = Build.Object("Standard", panel);
        ui.corridorDensity = Slider("Corridor Density", ui.standard, 0, 1, 0.25f, out ui.corridorDensityText, false);
        ui.secondaryPercent = Slider("Secondary Percent", ui.standard, 0, 1, 0.5f, out ui.secondaryPercentText, false);
        GameObject primaries = ui.numberPrimaries = Build.Object("Primary Rooms", ui.standard);
        ui.numberLanding = Slider("Landing", primaries, 0, 20, 0, out ui.numberLandingText);
        ui.numberOps = Slider("Ops", primaries, 0, 20, 2, out ui.numberOpsText);
        ui.numberPower = Slider("Power", primaries, 0, 20, 2, out ui.numberPowerText);
        ui.numberCargo = Slider("Cargo", primaries, 0, 20, 2, out ui.numberCargoText);
        ui.numberMedBay = Slider("Med Bay", primaries, 0, 20, 2, out ui.numberMedBayText);
        ui.numberQuarters = Slider("Quarters", primaries, 0, 20, 2, out ui.numberQuartersText);
        ui.numberMessHall = Slider("Mess Hall", primaries, 0, 20, 2, out ui.numberMessHallText);
        ui.numberLifeSupport = Slider("Life Support", primaries, 0, 20, 2, out ui.numberLifeSupportText);
        ui.numberEmpty = Slider("Empty", primaries, 0, 20, 2, out ui.numberEmptyText);
        // The children of "Primary Rooms" are the nine sliders just made, in creation order. So
        // advancedGrouping and advancedNumbers line up with them index by index.
        Slider[] rooms = primaries.transform.children.Select(t => t.GetComponent<Slider>()).ToArray();
        // Each group toggle and number text is made a child of its slider.
        ui.advancedGrouping = rooms.Select(s => Build.Toggle(s.name + " Group", s.gameObject, false)).ToArray();
        ui.advancedNumbers = rooms.Select(s => Build.Text(s.name + " Number", s.gameObject)).ToArray();

        GameObject secondaries = ui.secondaryWeighting = Build.Object("Secondary Rooms", ui.standard);
        // The secondary weights start hidden. Each runs from 0 to 10 and starts at 5.
        secondaries.SetActive(false);
        ui.armoryWeight = Slider("Armory", secondaries, 0, 10, 5, out ui.armoryWeightText);
        ui.barWeight = Slider("Bar", secondaries, 0, 10, 5, out ui.barWeightText);
        ui.barracksWeight = Slider("Barracks", secondaries, 0, 10, 5, out ui.barracksWeightText);
        ui.brigWeight = Slider("Brig", secondaries, 0, 10, 5, out ui.brigWeightText);
        ui.engineeringWeight = Slider("Engineering", secondaries, 0, 10, 5, out ui.engineeringWeightText);
        ui.hydroponicsWeight = Slider("Hydroponics", secondaries, 0, 10, 5, out ui.hydroponicsWeightText);
        ui.lectureWeight = Slider("Lecture", secondaries, 0, 10, 5, out ui.lectureWeightText);
        ui.recRoomWeight = Slider("Rec Room", secondaries, 0, 10, 5, out ui.recRoomWeightText);
        ui.researchWeight = Slider("Research", secondaries, 0, 10, 5, out ui.researchWeightText);
        ui.serverWeight = Slider("Servers", secondaries, 0, 10, 5, out ui.serverWeightText);
        ui.shopsWeight = Slider("Shops", secondaries, 0, 10, 5, out ui.shopsWeightText);
    }

    // A slider of the panel with the text showing its value.
    static Slider Slider(string name, GameObject parent, float min, float max, float value, out TextMeshProUGUI text, bool wholeNumbers = true)
    {
        // Wraps Build.Slider and adds a value text as a child, named after the slider with "
        // Text".
        Slider slider = Build.Slider(name, parent, min, max, value, wholeNumbers);
        text = Build.Text(name + " Text", slider.gameObject);
        return slider;
    }
}
