// Jobs 17 and 18: the prefab station generator and Save PNG.
using System;
using System.Buffers.Binary;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Tests the prefab station's Create button, the baking of its layers and Save PNG.
/// </summary>
public class PrefabGeneratorTests : Play
{
    // The width and height a PNG file's header gives.
    static (int, int) Size(string file)
    {
        byte[] png = File.ReadAllBytes(file);
        // After the 8-byte PNG signature come the IHDR length and type, so the width is at byte 16
        // and the height at byte 20, both big-endian.
        return (BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(16)), BinaryPrimitives.ReadInt32BigEndian(png.AsSpan(20)));
    }

    // A pyramid's first column spans the whole width and its height follows the width; the station
    // keeps a blank tile on each side.
    void CreatePyramid(int width)
    {
        Start("Building Test");
        // Selects station type 5 by index and waits two frames after the width so the pyramid is
        // built before Create.
        Run("frames 3", "set Station Type 5", $"set Width {width}", "frames 2", "click Create Button", "frames 5");
    }

    [Fact]
    public void CreateBuildsTheStationBakesItsLayersAndDropsScalesThatReach8192()
    {
        CreatePyramid(14);
        GameObject station = GameObject.Find("SpaceStation");
        Assert.True(station.transform.childCount > 0);
        // Width 14 gives a 16 by 9 station, width 10 gives 12 by 7, and width 5 gives 7 by 5.
        Assert.Equal((16, 9), (PlayerPrefs.GetInt("Station Width"), PlayerPrefs.GetInt("Station Height")));
        // Room Type holds one entry per tile, 144 here.
        Assert.Equal(16 * 9, PlayerPrefs.GetString("Room Type").Split(',').Length);
        Assert.True(PlayerPrefs.HasKey("Station Seed"));
        Assert.Equal(new[] { "Small", "Medium", "Large" }, Get<TMP_Dropdown>("Sizes").options.Select(o => o.text));
        Assert.False(Get<Button>("Save PNG Button").interactable);

        Run("frames 90");
        Assert.True(Get<Button>("Save PNG Button").interactable);
        Assert.True(Get<Button>("Create Button").interactable);
        // Once the bake ends, each layer is 128 pixels per tile: 2048 by 1152 for a 16 by 9
        // station.
        Assert.All(new[] { "floor", "wall", "room" }, l => Assert.Equal((16 * 128, 9 * 128), Size(Path.Combine(folder, l + "Texture.png"))));

        Run("click Create Button", "frames 5");
        // Creating again replaces the station, so exactly one SpaceStation and one clone remain,
        // and it is a new object.
        Assert.Single(GameObject.all, g => g.name == "SpaceStation");
        Assert.Single(GameObject.all, g => g.name == "Refactored Station(Clone)");
        Assert.NotEqual(station, GameObject.Find("SpaceStation"));

        Run("frames 90", "set Language Selector off", "set Station Type Pyramide", "set Width 10", "frames 2", "click Create Button", "frames 5");
        // In German, the pyramid is chosen by its label "Pyramide".
        Assert.Equal("Pyramide", Get<TMP_Dropdown>("Station Type").captionText.text);
        Assert.Equal((12, 7), (PlayerPrefs.GetInt("Station Width"), PlayerPrefs.GetInt("Station Height")));
    }

    [Fact]
    public void SavePngWaitsForABakeWritesTheChosenScaleToPicturesAndTheHoverShowsThePath()
    {
        Start("Building Test");
        Assert.False(Get<Button>("Save PNG Button").interactable);
        CreatePyramid(5);
        Run("frames 60");
        string stations = Path.Combine(folder, "Pictures", "Space Stations") + "/";
        Run("enter Save PNG Button");
        // Hovering shows the target path under Pictures, using index 0 and the chosen size.
        Assert.Equal(stations + "Space Station 0 Small.png", Get<TMP_Text>("Path Text").text);
        // Once cleared, the label goes back to ValueBalancer's room count.
        Run("exit Save PNG Button", "frames 175");
        // The path stays shown for at least 175 frames after the pointer leaves and is gone within
        // 10 more.
        Assert.StartsWith(stations, Get<TMP_Text>("Path Text").text);
        Run("frames 10");
        Assert.StartsWith("Available Rooms", Get<TMP_Text>("Path Text").text);

        Run("set Sizes 2", "click Save PNG Button");
        // Size 2 is Large, which triples the scale: 7 * 128 * 3 = 2688 by 1920.
        Assert.Equal((7 * 128 * 3, 5 * 128 * 3), Size(stations + "Space Station 0 Large.png"));
    }
}
