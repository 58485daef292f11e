// Jobs 12 to 16 and 19: the settings panel, achievements with Steam, the camera, the screen
// helpers, sound, and editing the station.
using System;
using System.IO;
using Facepunch.Steamworks;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GeneratorExtrasTests : Play
{
    [Fact]
    public void SettingsPanelShowsTheShapesSlidersMovesByLevelAndLimitsTheCrossArms()
    {
        Start("Building Test");
        Run("frames 10");
        RectTransform panel = Get<RectTransform>("Room Panel");
        // At control level 2 the room panel slides from -345 to 0, and the grouped and secondary
        // room rows appear.
        Assert.Equal(-345, panel.anchoredPosition.y);
        Assert.Null(GameObject.Find("Bar Grouped"));
        Run("set Control Level 2", "frames 10", "click Primary Secondary");
        Assert.Equal(0, panel.anchoredPosition.y);
        Assert.NotNull(GameObject.Find("Bar Grouped"));
        Assert.Equal("Primary > Secondary", Get<TMP_Text>("Primary Secondary Text").text);
        Assert.NotNull(GameObject.Find("Secondary Rooms"));

        Run("set Station Type Circle", "frames 1");
        // The circle shape swaps the height slider for an inner diameter and renames width to
        // outer diameter.
        Assert.Null(GameObject.Find("Height"));
        Assert.NotNull(GameObject.Find("Inner Diameter"));
        Assert.Equal("Outer Diameter", Get<TMP_Text>("Width Name").text);
        Run("set Station Type Cross", "frames 2", "set Width 20", "frames 1");
        // A cross 20 wide caps the arm at 9. The B cross with offset 3 caps the offset at 9 and
        // the arm at 7.
        Assert.Equal(9, Get<Slider>("Cross Arm").maxValue);
        Run("set Language Selector off", "set Station Type Kreuz B", "frames 2", "set Cross Arm Offset 3", "frames 1");
        Assert.Equal(9, Get<Slider>("Cross Arm Offset").maxValue);
        Assert.Equal(7, Get<Slider>("Cross Arm").maxValue);
    }

    [Fact]
    public void FeaturesUsedReachAchievesTrackAndFromTheIntroSteam()
    {
        Start("Intro");
        // The Intro runs 220 frames before the test switches to Building Test. Choosing a shape
        // and a seed sets their flags in Achieves and unlocks the Steam achievement.
        Run("frames 220", "scene Building Test", "frames 1", "set Station Type Circle", "set Seed 5", "frames 2");
        Assert.Contains("\"circleUsed\":true", PlayerPrefs.GetString("Achieves"));
        Assert.Contains("\"setRNG\":true", PlayerPrefs.GetString("Achieves"));
        Assert.True(Client.Instance.Achievements.Find("Random Norgstrom Generator").State);
        Run("click Quit Button", "click Desktop Button");
        // Quitting to the desktop marks the host as quit. The achievement files under Persistent
        // are read only after Shutdown.
        Assert.True(host.quit);
        host.Shutdown();
        Assert.Contains("\"setRNG\":true", File.ReadAllText(Path.Combine(Persistent, "track.ach")));
        Assert.Contains("\"setRNG\":true", File.ReadAllText(Path.Combine(Persistent, "steam1.ach")));
    }

    [Fact]
    public void InGermanTheLanguageSwitchAloneSetsNoFlagAndGermanShapesAndTileSetsCount()
    {
        Start("Building Test");
        Run("frames 2", "set Language Selector off", "frames 2");
        string achieves = PlayerPrefs.GetString("Achieves");
        // Switching language on its own sets none of these flags.
        Assert.All(new[] { "reschange", "presetUsed", "gridUsed", "coordsUsed", "fowUsed" }, f => Assert.Contains($"\"{f}\":false", achieves));
        Run("set Station Type Kreis", "set Tile Set Graustufen", "frames 1");
        // German names count as the same choices.
        Assert.Contains("\"circleUsed\":true", PlayerPrefs.GetString("Achieves"));
        Assert.Contains("\"greyscale\":true", PlayerPrefs.GetString("Achieves"));
    }

    [Fact]
    public void CameraFitsTheNewStationZoomsByWheelAndKeysAndPansWithinItsBounds()
    {
        Start("Building Test");
        Run("frames 3", "set Seed 4242", "frames 3", "set Seed 77", "frames 3");
        Camera cam = Camera.main;
        var move = cam.GetComponent<BuildCameraMovement>();
        var station = JsonUtility.FromJson<MapRender.SaveFile>(PlayerPrefs.GetString("SpaceStation"));
        // Seed 77 gives a 17 by 16 station. The camera fits the larger side plus one, 18 * 1.28 /
        // 2 = 11.52, and the x bound is half the width, 17 * 1.28 / 2 = 10.88.
        Assert.Equal((17, 16), (station.width, station.height));
        Assert.Equal(18 * 1.28f / 2, cam.orthographicSize, 3);
        Assert.Equal(17 * 1.28f / 2, move.xBound, 3);
        float size = cam.orthographicSize;
        Run("scroll 1", "frames 1", "key R", "frames 1");
        // One wheel step and the R key together take 5.37 off the size.
        Assert.Equal(size - 5.37f, cam.orthographicSize, 3);
        Run("scroll -100", "frames 1");
        // A large outward scroll stops at maxCamSize.
        Assert.Equal(move.maxCamSize, cam.orthographicSize);
        Run("hold W", "frames 100", "release W");
        Assert.Equal(move.yBound, cam.transform.position.y);
        Run("mouse 960 540", "press 1", "frames 1", "mouse 1152 540", "frames 1", "up 1");
        // A 192-pixel right-button drag, a tenth of the screen width, moves x left by a tenth of
        // maxCamSize.
        Assert.Equal(-0.1f * move.maxCamSize, cam.transform.position.x, 3);
    }

    [Fact]
    public void HideUIPinnedMenuRoomPreviewAndTheControlsHintOnAFirstRun()
    {
        Start("Building Test");
        Run("frames 2");
        GameObject generate = GameObject.Find("Generate Button"), hint = GameObject.Find("Controls Hint");
        Assert.True(hint.activeSelf);
        Run("click Hide UI Button");
        Assert.False(generate.activeInHierarchy);
        Assert.Equal("Show UI", Get<TMP_Text>("Hide UI Text").text);
        Run("click Hide UI Button");
        Assert.True(generate.activeInHierarchy);

        RectTransform menu = Get<RectTransform>("Menu");
        Run("enter Menu", "frames 10");
        // Entering Menu slides it to 740. The first Escape pins it there even after the pointer
        // leaves, and a second Escape sends it back to 1435.
        Assert.Equal(740, menu.anchoredPosition.x);
        Run("key Escape", "frames 1", "exit Menu", "frames 10");
        Assert.Equal(740, menu.anchoredPosition.x);
        Run("key Escape", "frames 1");
        Assert.Equal(1435, menu.anchoredPosition.x);

        Run("set Language Selector off", "set Tile Set 1", "enter Mess Hall Name");
        RawImage room = Get<RawImage>("Room Image");
        Assert.Equal("GS Rooms Atlas", room.texture.name);
        // Hovering a room name in the greyscale set previews an eighth-by-eighth cell of that
        // atlas, starting at (0.125, 0.5).
        Assert.Equal(new Rect(0.125f, 0.5f, 0.125f, 0.125f), room.uvRect);
        Run("exit Mess Hall Name");
        Assert.Null(GameObject.Find("Room Preview"));

        Run("frames 180");
        // The hint hides after 180 frames. Once the stations folder exists, a new start shows no
        // hint at all.
        Assert.False(hint.activeSelf);
        Directory.CreateDirectory(Path.Combine(folder, "Documents", "Space Stations"));
        Start("Building Test");
        Run("frames 1");
        Assert.Null(GameObject.Find("Controls Hint"));
    }

    [Fact]
    public void MusicMutesRumbleSwitchesAndTheSliderSetsTheMasterVolume()
    {
        Start("Building Test");
        Run("frames 2");
        AudioSource music = Get<AudioSource>("Music"), rumble = Get<AudioSource>("Rumble");
        Assert.True(music.isPlaying);
        Run("click Music Button");
        Assert.Equal(0, music.volume);
        Assert.Equal("Music Off", Get<Image>("Music Button").sprite.name);
        Run("click Rumble Button");
        Assert.False(rumble.isPlaying);
        Run("click Rumble Button");
        // The second click re-enables the rumble source and shows the on sprite.
        Assert.True(rumble.enabled);
        Assert.Equal("Rumble On", Get<Image>("Rumble Button").sprite.name);
        Run("set Volume 0.3", "frames 1");
        // The slider value goes straight to the listener's master volume.
        Assert.Equal(0.3f, AudioListener.volume);
    }

    [Fact]
    public void EditStationCopiesTheStationForTheEditor()
    {
        Start("Building Test");
        Run("frames 3", "click Edit Station Button", "frames 1");
        // Edit Station switches to Creator, with EditStation holding the same rooms, exits and
        // freeCol as SpaceStation.
        Assert.Equal("Creator", host.Scene);
        var station = JsonUtility.FromJson<Quit.SaveFile>(PlayerPrefs.GetString("SpaceStation"));
        var copy = JsonUtility.FromJson<Quit.SaveFile>(PlayerPrefs.GetString("EditStation"));
        Assert.Equal(station.roomsTiles, copy.roomsTiles);
        Assert.Equal(station.connections, copy.connections);
        Assert.Equal(station.freeCol, copy.freeCol);
    }
}
