// Jobs 6 to 11: generate, room balance, view options, fog of war, presets, the generator's language.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests of the station generator scene; each test starts "Building Test" anew through Play's
/// Start, drives it with text commands and reads the results from PlayerPrefs and scene objects.
/// </summary>
public class GeneratorTests : Play
{
    /// <summary>
    /// Parses the station last saved under "SpaceStation" in PlayerPrefs; each call reads it
    /// afresh, so it reflects the latest generation.
    /// </summary>
    static MapRender.SaveFile Station() => JsonUtility.FromJson<MapRender.SaveFile>(PlayerPrefs.GetString("SpaceStation"));

    /// <summary>
    /// Each call re-reads the saved station, so a count taken after a regeneration sees the new
    /// tiles.
    /// </summary>
    static int Count(int room) => Station().roomsTiles.Count(t => t == room);

    // The quads a layer's mesh holds: quad k uses vertices 4k to 4k+3, unused entries stay 0.
    static int Quads(string layer) => (Get<MeshFilter>(layer).mesh.triangles.Max() + 1) / 4;

    [Fact]
    public void GenerateBuildsTheStationTheSameSeedTheSameStationAndABadSeedIsLogged()
    {
        Start("Building Test");
        // Three frames let the scene generate and render its first station before anything is
        // checked.
        Run("frames 3");
        Assert.NotEqual("", PlayerPrefs.GetString("MapGen"));
        // Each tile other than 100 must get one floor quad; with 150 such tiles the highest
        // triangle index is 599, and (599 + 1) / 4 gives 150.
        Assert.Equal(Station().roomsTiles.Count(t => t != 100), Quads("Floor Renderer"));
        // The other layers must have a mesh even when it holds no quads, as the grid and fog
        // layers do by default.
        Assert.All(new[] { "Walls", "Rooms", "Grid", "FoW", "Labels" }, l => Assert.NotNull(Get<MeshFilter>(l + " Renderer").mesh));
        string first = PlayerPrefs.GetString("SpaceStation");
        // Without a seed, Generate makes a different station, so the saved JSON changes.
        Run("click Generate Button");
        Assert.NotEqual(first, PlayerPrefs.GetString("SpaceStation"));

        // Setting a seed regenerates by itself, and while a seed is set the Generate button is
        // disabled.
        Run("set Seed 42", "frames 3");
        int[] seeded = Station().roomsTiles;
        Assert.False(Get<Button>("Generate Button").interactable);
        Run("set Seed 7", "frames 3");
        int[] seven = Station().roomsTiles;
        // Two seeds give different tiles, and going back to 42 must reproduce the first station
        // exactly.
        Assert.NotEqual(seeded, seven);
        Run("set Seed 42", "frames 3");
        Assert.Equal(seeded, Station().roomsTiles);

        // Console.Error is redirected to capture the logged exception and restored in finally, so
        // later tests keep the real stream even if Run throws.
        var errors = new StringWriter();
        TextWriter stderr = Console.Error;
        Console.SetError(errors);
        try
        {
            // "4.5" is not an integer seed; it must be logged as a FormatException, and seed 7
            // must then rebuild the same station as before, so the bad seed changed nothing.
            Run("set Seed 4.5", "frames 2", "set Seed 7", "frames 3");
        }
        finally
        {
            Console.SetError(stderr);
        }
        Assert.Contains("FormatException", errors.ToString());
        Assert.Equal(seven, Station().roomsTiles);

        // A diamond is as high as it is wide, whatever the hidden height slider held.
        Run("set Width 30", "set Height 10", "frames 3", "set Station Type Diamond", "frames 1");
        // The generator's own settings, saved under "MapGen", hold the size it used.
        MapGen.SaveFile map = JsonUtility.FromJson<MapGen.SaveFile>(PlayerPrefs.GetString("MapGen"));
        // Width 30 gives 32 on both sides: the height follows the width instead of the 10 set, and
        // both grow by 2.
        Assert.Equal((32, 32), (map.width, map.height));
    }

    [Fact]
    public void RoomSlidersAsCountsAndGroupTogglesRefurnishTheStation()
    {
        Start("Building Test");
        // A station shrunk below the rooms counted for the larger one is still furnished, with its
        // landing pads scattered and within the navy sector.
        Run("frames 3", "set Control Level 2");
        // Runs once with the navy sector off and once with it on.
        foreach (string navy in new[] { "off", "on" })
        {
            // Growing to 40 by 40 and then shrinking to 5 by 5 leaves room counts that were set
            // for a much larger station.
            Run($"set Navy Sector {navy}", "set Width 40", "set Height 40", "frames 3", "set Width 5", "set Height 5", "frames 5");
            // At most 5 tiles plus one blank tile on each side.
            Assert.True(Station().width <= 7);
            // The label must report the station tiles of the shrunken station, not of the larger
            // one.
            Assert.Equal("Available Rooms: " + Station().roomsTiles.Count(t => t != 100), Get<TMP_Text>("Path Text").text);
        }

        // With weighting off the corridor slider is taken as a count, so setting it to 10 must
        // give exactly ten tiles of code 105.
        Run("set Navy Sector off", "set Width 16", "set Height 16", "frames 3", "set Corridors Weighted off", "frames 1", "set Corridors 10", "frames 3");
        int tiles = Station().roomsTiles.Count(t => t != 100);
        Assert.Equal("Available Rooms: " + tiles, Get<TMP_Text>("Path Text").text);
        Assert.Equal(10, Count(105));
        // The Bar Count label shows how many tiles hold code 113.
        Assert.Equal(Get<TMP_Text>("Bar Count").text, Count(113).ToString());

        string before = PlayerPrefs.GetString("SpaceStation");
        // Grouping the bars changes the layout but must keep both counts.
        Run("set Bar Grouped on", "frames 3");
        Assert.NotEqual(before, PlayerPrefs.GetString("SpaceStation"));
        Assert.Equal(10, Count(105));
        Assert.Equal(Get<TMP_Text>("Bar Count").text, Count(113).ToString());
        // The saved free tiles are the ones no room took.
        MapRender.SaveFile st = Station();
        // freeCol and freeRow hold one entry per tile of code 102.
        Assert.Equal(Count(102), st.freeCol.Count);
        // Each pair is found at freeRow[k] * height + freeCol[k]; the tile there must hold 102.
        Assert.All(st.freeCol.Select((c, k) => st.roomsTiles[st.freeRow[k] * st.height + c]), t => Assert.Equal(102, t));
    }

    [Fact]
    public void ViewOptionsRerenderAndTheLabelButtonShowsAndHidesTheLabels()
    {
        Start("Building Test");
        Run("frames 3");
        int tiles = Station().roomsTiles.Count(t => t != 100);
        // By default the floor uses "Floor Atlas", and the grid and fog layers hold no quads.
        Assert.Equal("Floor Atlas", Get<Renderer>("Floor Renderer").material.name);
        Assert.Equal(0, Quads("Grid Renderer"));
        Assert.Equal(0, Quads("FoW Renderer"));

        // After one frame the floor material switches, and the grid and fog layers get one quad
        // per station tile.
        Run("set Tile Set 1", "set Grid 1", "set Fog of War 1", "set Coordinates 2", "set Coordinate Position 1", "frames 1");
        Assert.Equal("GS Floor Atlas", Get<Renderer>("Floor Renderer").material.name);
        Assert.Equal(tiles, Quads("Grid Renderer"));
        Assert.Equal(tiles, Quads("FoW Renderer"));
        Transform labels = Get<Transform>("Coordinate Labels");
        // One coordinate label per station tile.
        Assert.Equal(tiles, labels.childCount);
        TMP_Text label = labels.GetChild(0).GetComponent<TMP_Text>();
        string[] xy = label.name.Split(", ");
        // The label's name holds "x, y" and its text mirrors x; with width 16 the name "3, 5"
        // shows "12, 5".
        Assert.Equal($"{Station().width - 1 - int.Parse(xy[0])}, {xy[1]}", label.text);
        Assert.Equal(-4.5f, label.transform.position.z);

        Run("click Room Labels Button");
        // GameObject.Find only finds active objects, so null means the labels layer is hidden.
        Assert.Null(GameObject.Find("Labels Renderer"));
        Run("click Room Labels Button");
        Assert.NotNull(GameObject.Find("Labels Renderer"));
    }

    [Fact]
    public void ClickWithFogOnClearsTheTileAndTheCorridorInSight()
    {
        Start("Building Test");
        Run("frames 3", "set Fog of War 1", "frames 1");
        MapRender.SaveFile st = Station();
        // A tile index is x * h + y, so k / h is x, k % h is y and k + 1 is the tile to the north.
        int h = st.height;
        // A station tile with an exit to the north (y + 1).
        int k = Enumerable.Range(0, st.width * h).First(i => st.roomsTiles[i] != 100 && new[] { 0, 4, 7, 8, 10, 11, 13, 14 }.Contains(st.connections[i]));
        Camera cam = Camera.main;
        // Pixels per world unit: an orthographic camera shows orthographicSize units above and
        // below the screen centre.
        float unit = Screen.height / (2 * cam.orthographicSize);
        // Tile x is taken from the station's centre at 1.28 units per tile, less the camera's
        // offset, then turned into pixels; with width 16 and x = 3 that is (3 - 7.5) * 1.28 =
        // -5.76 units.
        float sx = Screen.width / 2 + ((k / h - (st.width - 1) / 2f) * 1.28f - cam.transform.position.x) * unit;
        float sy = Screen.height / 2 + ((k % h - (h - 1) / 2f) * 1.28f - cam.transform.position.y) * unit;
        // Invariant formatting keeps a '.' decimal point in any culture; pressing and releasing
        // around one frame makes a click.
        Run(FormattableString.Invariant($"mouse {sx} {sy}"), "press 0", "frames 1", "up 0");
        int[] fog = Station().fogofwar;
        // The clicked tile must read 0 and its northern neighbour 2, and at least one tile must
        // read 1.
        Assert.Equal(0, fog[k]);
        Assert.Equal(2, fog[k + 1]);
        Assert.Contains(1, fog);
    }

    [Fact]
    public void PresetsSaveUnderANameSetTheControlsAndBuiltInsStay()
    {
        // Copies the built-in presets into the temporary folder, so adding and deleting presets
        // never touches the shipped files.
        string presets = Path.Combine(folder, "Presets");
        Directory.CreateDirectory(presets);
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Presets")))
            File.Copy(file, Path.Combine(presets, Path.GetFileName(file)));
        Start("Building Test");
        Run("frames 2", "set Control Level 2", "set Corridors 7", "set Bar Grouped on", "set Preset Name Big", "click Save Preset Button");
        Assert.True(File.Exists(Path.Combine(presets, "Big.pset")));
        Assert.Equal("Big", Get<TMP_Dropdown>("Presets").captionText.text);
        // A fresh start reads the presets folder again, so the saved preset must be listed exactly
        // once.
        Start("Building Test");
        Run("frames 2", "set Control Level 2");
        Assert.Equal(13, Get<TMP_Dropdown>("Presets").options.Count);
        Assert.Single(Get<TMP_Dropdown>("Presets").options, o => o.text == "Big");
        // Default sets the corridors back to 3 with grouping off, and Big restores 7 with grouping
        // on.
        Run("set Presets Default");
        Assert.Equal(3, Get<Slider>("Corridors").value);
        Assert.False(Get<Toggle>("Bar Grouped").isOn);
        Run("set Presets Big");
        Assert.Equal(7, Get<Slider>("Corridors").value);
        Assert.True(Get<Toggle>("Bar Grouped").isOn);

        // With an empty name the preset is saved as "Unnamed".
        Run("set Preset Name", "click Save Preset Button");
        Assert.True(File.Exists(Path.Combine(presets, "Unnamed.pset")));
        Run("set Presets ShipYard", "click Delete Preset Button");
        // Deleting a built-in preset keeps its file, while deleting Big removes both the file and
        // its option.
        Assert.True(File.Exists(Path.Combine(presets, "ShipYard.pset")));
        Run("set Presets Big", "click Delete Preset Button");
        Assert.False(File.Exists(Path.Combine(presets, "Big.pset")));
        Assert.DoesNotContain(Get<TMP_Dropdown>("Presets").options, o => o.text == "Big");
        Assert.Contains(Get<TMP_Dropdown>("Presets").options, o => o.text == "ShipYard");

        // In German a built-in's English name is still taken, and its German label loads it.
        File.WriteAllText(Path.Combine(presets, "ShipYard.pset"), "{\"name\":\"ShipYard\",\"corridors\":9}");
        // Saving in German under a built-in's English name writes "ShipYard+" instead of
        // overwriting it.
        Run("set Language Selector off", "set Preset Name ShipYard", "click Save Preset Button");
        Assert.True(File.Exists(Path.Combine(presets, "ShipYard+.pset")));
        Run("set Presets Schiffswerft");
        // The German label loads the file rewritten above, so the corridors read 9.
        Assert.Equal(9, Get<Slider>("Corridors").value);
    }

    [Fact]
    public void LanguageSwitchRewritesConfigLabelsAndOptionsWhichTheNextStartReads()
    {
        Start("Building Test");
        Run("frames 2");
        string config = Path.Combine(Persistent, "config.ini");
        // config.ini holds a single JSON flag, and it is written on start.
        Assert.Equal("{\"isEnglish\":true}", File.ReadAllText(config).Trim());
        Run("set Language Selector off");
        // Turning the selector off switches to German, rewrites the file at once and translates
        // labels and options.
        Assert.Equal("{\"isEnglish\":false}", File.ReadAllText(config).Trim());
        Assert.Equal("Landeplatz", Get<TMP_Text>("Landing Pad Name").text);
        Assert.Equal("A", Get<TMP_Text>("Bar N").text);
        Assert.Equal("Kreis", Get<TMP_Dropdown>("Station Type").options[1].text);

        Start("Building Test");
        Run("frames 1");
        // A new start reads the flag and opens with German captions.
        Assert.Equal("Zufällig", Get<TMP_Dropdown>("Station Type").captionText.text);
        Assert.Equal("Raster Aus", Get<TMP_Dropdown>("Grid").captionText.text);

        // An empty settings file starts in English and is written anew.
        File.WriteAllText(config, "");
        Start("Building Test");
        Run("frames 1");
        Assert.Equal("{\"isEnglish\":true}", File.ReadAllText(config).Trim());
    }
}
