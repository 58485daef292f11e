// Jobs 1 to 5: the intro, the menu's intro and hover, its language, leaving it, the star field.
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using Xunit;

/// <summary>
/// Tests of the intro and menu scenes, checked after fixed numbers of frames.
/// </summary>
public class MenuTests : Play
{
    [Fact]
    public void IntroFliesByThenHandsOverToTheMenuKeepingSteam()
    {
        Start("Intro");
        Run("frames 120");
        Assert.True(Get<Transform>("Ship").position.x > -40);
        // The camera follows the ship, matching its x to three decimal places.
        Assert.Equal(Get<Transform>("Ship").position.x, Get<Transform>("Main Camera").position.x, 3);
        Assert.True(Get<AudioSource>("Ship").isPlaying);
        Run("frames 80");
        // The handover lands after 200 frames and before 212.
        Assert.Equal("Intro", host.Scene);
        Run("frames 12");
        Assert.Equal("Menu", host.Scene);
        // Steam survives the change of scene and the ship does not, and the persistent folder
        // gains steam1.ach.
        Assert.NotNull(GameObject.Find("Steam"));
        Assert.Null(GameObject.Find("Ship"));
        Assert.True(File.Exists(Path.Combine(Persistent, "steam1.ach")));
    }

    [Fact]
    public void MenuItemsAppearOneAfterTheOtherAndTextsColourOnHover()
    {
        Start("Menu");
        // The items appear in turn: Generate by frame 73, Create between frames 73 and 77, and
        // Quit by frame 117.
        Run("frames 73");
        Assert.NotNull(GameObject.Find("Generate Button"));
        Assert.Null(GameObject.Find("Create Button"));
        Run("frames 4");
        Assert.NotNull(GameObject.Find("Create Button"));
        Assert.Null(GameObject.Find("Quit Button"));
        Run("frames 40");
        Assert.NotNull(GameObject.Find("Quit Button"));
        Assert.True(Get<AudioSource>("Menu Manager").volume > 0);

        Run("enter Generate Button");
        Assert.NotEqual(Color.white, Get<TMP_Text>("Generate Text").color);
        Run("exit Generate Button");
        Assert.Equal(Color.white, Get<TMP_Text>("Generate Text").color);

        // Hovering over the credits swaps the title and moves the credits to y = -205; leaving
        // restores the spaced title.
        Run("enter Credits", "frames 1");
        Assert.StartsWith("Please tell a friend", Get<TMP_Text>("Credits Title").text);
        Assert.Equal(-205, Get<Transform>("Credits").localPosition.y);
        Run("exit Credits");
        Assert.Equal("C r e d i t s", Get<TMP_Text>("Credits Title").text);
    }

    [Fact]
    public void LanguageSwitchRewritesTextsAndConfigWhichTheNextStartReads()
    {
        Start("Menu");
        Assert.Equal("{\"isEnglish\":true}", File.ReadAllText(Path.Combine(Persistent, "config.ini")).Trim());
        Run("frames 1");
        // Before the menu's intro has run, the command answers that the language can't be changed.
        Assert.Contains("can't be changed", host.Command("set Language Selector off"));
        Run("frames 120", "set Language Selector off");
        Assert.Equal("GENERIEREN", Get<TMP_Text>("Generate Text").text);
        Assert.Equal("Sprache: Deutsch", Get<TMP_Text>("Language Text").text);
        Assert.Equal("{\"isEnglish\":false}", File.ReadAllText(Path.Combine(Persistent, "config.ini")).Trim());

        Start("Menu");
        // The text is searched in GameObject.all, since the menu items only appear after some
        // frames.
        Assert.Equal("NEUBAU", GameObject.all.First(g => g.name == "Create Text").GetComponent<TMP_Text>().text);

        // A settings file cut short starts in English and is written anew.
        File.WriteAllText(Path.Combine(Persistent, "config.ini"), "{\"isEngl");
        Start("Menu");
        Assert.Equal("{\"isEnglish\":true}", File.ReadAllText(Path.Combine(Persistent, "config.ini")).Trim());
    }

    [Fact]
    public void LoadButtonShowsTheBarBlocksClicksAndLoadsTheScene()
    {
        Start("Menu");
        Run("frames 120");
        // Once loading starts, the bar appears and clicks on other items are refused.
        Run("click Create Button");
        Assert.NotNull(GameObject.Find("Loading Bar"));
        Assert.Contains("can't be clicked", host.Command("click Generate Button"));
        Run("frames 3");
        // The bar must have grown within three frames, and the Creator scene loads two frames
        // later.
        Assert.True(Get<Transform>("Loading Bar").localScale.x > 0);
        Run("frames 2");
        Assert.Equal("Creator", host.Scene);

        Start("Menu");
        Run("frames 120", "click Quit Button");
        Assert.True(host.quit);
    }

    [Fact]
    public void StarFieldKeepsItsParticlesAroundTheCamera()
    {
        Start("Menu");
        // With the camera moved far from the origin, every particle must be within 50 units of it
        // in x and y.
        Get<Transform>("Main Camera").position = new Vector3(130, -70, -10);
        Run("frames 2");
        // The buffer holds 300 particles, and GetParticles returns how many it filled.
        var stars = new ParticleSystem.Particle[300];
        Assert.Equal(300, Get<ParticleSystem>("Star Field").GetParticles(stars));
        Assert.All(stars, s => Assert.InRange(s.position.x, 80, 180));
        Assert.All(stars, s => Assert.InRange(s.position.y, -120, -20));
    }
}
