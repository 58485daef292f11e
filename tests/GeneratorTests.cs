// Jobs 6 to 11: generate, room balance, view options, fog of war, presets, the generator's language.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GeneratorTests : Play
{
    static MapRender.SaveFile Station() => JsonUtility.FromJson<MapRender.SaveFile>(PlayerPrefs.GetString("SpaceStation"));

    static int Count(int room) => Station().roomsTiles.Count(t => t == room);

    // The quads a layer's mesh holds: quad k uses vertices 4k to 4k+3, unused entries stay 0.
    static int Quads(string layer) => (Get<MeshFilter>(layer).mesh.triangles.Max() + 1) / 4;

    [Fact]
    public void GenerateBuildsTheStationTheSameSeedTheSameStationAndABadSeedIsLogged()
    {
        Start("Building Test");
        Run("frames 3");
        Assert.NotEqual("", PlayerPrefs.GetString("MapGen"));
        Assert.Equal(Station().roomsTiles.Count(t => t != 100), Quads("Floor Renderer"));
        Assert.All(new[] { "Walls", "Rooms", "Grid", "FoW", "Labels" }, l => Assert.NotNull(Get<MeshFilter>(l + " Renderer").mesh));
        string first = PlayerPrefs.GetString("SpaceStation");
        Assert.Equal("clicked Generate Button", host.Command("click Generate Button"));
        Assert.NotEqual(first, PlayerPrefs.GetString("SpaceStation"));

        Run("set Seed 42", "frames 3");
        int[] seeded = Station().roomsTiles;
        Assert.False(Get<Button>("Generate Button").interactable);
        Run("set Seed 7", "frames 3");
        Assert.NotEqual(seeded, Station().roomsTiles);
        Run("set Seed 42", "frames 3");
        Assert.Equal(seeded, Station().roomsTiles);

        var errors = new StringWriter();
        TextWriter stderr = Console.Error;
        Console.SetError(errors);
        try
        {
            Run("set Seed 4.5", "frames 2", "set Seed 7", "frames 3");
        }
        finally
        {
            Console.SetError(stderr);
        }
        Assert.Contains("FormatException", errors.ToString());
        Assert.NotEqual(seeded, Station().roomsTiles);
    }
}
