// Job 30, the self-running demo, and job 31, the post-processing example's wheel and materials.
using System;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.PostProcessing;
using Xunit;

public class DemoTests : Play
{
    [Fact]
    public void DemoRendersAStationSweepsOverItBuildsANewOneAndLeavesOnAnyKey()
    {
        Start("Demo");
        Run("frames 1");
        Mesh floor = Get<MeshFilter>("Floor Renderer").mesh;
        Assert.Contains(floor.vertices, v => v != Vector3.zero);
        // From the first frame both meshes are drawn and a station is stored.
        Assert.Contains(Get<MeshFilter>("Rooms Renderer").mesh.vertices, v => v != Vector3.zero);
        string station = PlayerPrefs.GetString("SpaceStation");
        Assert.NotEqual("", station);
        float camX = Get<Transform>("Main Camera").position.x;
        var stars = new ParticleSystem.Particle[300];
        Get<ParticleSystem>("Star Field").GetParticles(stars);
        float starX = stars[0].position.x;

        Run("frames 600");
        float moved = Get<Transform>("Main Camera").position.x - camX;
        // Over 600 frames the camera drifts more than 3 units along x.
        Assert.True(moved > 3);
        Get<ParticleSystem>("Star Field").GetParticles(stars);
        // The first star shifts against the camera's motion by a quarter of the camera's travel.
        Assert.Equal(starX - moved * 0.25f, stars[0].position.x, 3);
        Assert.Same(floor, Get<MeshFilter>("Floor Renderer").mesh);
        Run("frames 10300");
        // The same floor mesh stays until, within another 10300 frames, a new station replaces
        // both it and the stored station.
        Assert.NotSame(floor, Get<MeshFilter>("Floor Renderer").mesh);
        Assert.NotEqual(station, PlayerPrefs.GetString("SpaceStation"));

        Run("set Station Shape 2", "frames 1");
        Assert.NotNull(GameObject.Find("Cross Arm Group"));
        Assert.Null(GameObject.Find("Height Group"));
        // Shape 2 shows the cross-arm group and hides the height group, and the height slider
        // reads 50.
        Assert.Equal(50, Get<DemoSliderUI>("Settings Panel").stationHeight.value);
        Assert.Equal("Width", Get<TMP_Text>("Width Name").text);

        // Any key leaves for the Menu scene within five frames.
        Run("key x", "frames 5");
        Assert.Equal("Menu", host.Scene);
    }

    [Fact]
    public void HoldingUpSpinsTheWheelAndSetsTheMotionAmountOfItsFactoryMaterial()
    {
        Start("Wheel");
        Material material = Get<Renderer>("Wheel").material;
        MaterialFactory factory = Get<WheelMaterials>("Wheel").factory;
        // The factory hands out the very material the renderer uses and throws on a name it does
        // not know.
        Assert.Same(material, factory.Get(WheelScene.MotionVectors));
        Assert.Throws<ArgumentException>(() => factory.Get("Post FX/Unknown"));
        int motion = Shader.PropertyToID("_MotionAmount");

        Run("hold up", "frames 12");
        // After 12 frames of up, the spin is -12 and motion 0.12. After 120 more frames the spin
        // is -100 rather than the -132 a steady rise would reach, and motion is 0.25.
        Assert.Equal(-12, Get<Rigidbody>("Wheel").angularVelocity.x, 3);
        Assert.Equal(0.12f, material.floats[motion], 3);
        Run("frames 120");
        Assert.Equal(-100, Get<Rigidbody>("Wheel").angularVelocity.x, 3);
        Assert.Equal(0.25f, material.floats[motion]);

        Run("scene Menu", "frames 1");
        // Unity's overloaded == reports a destroyed object as null, so the material is gone once
        // the scene has changed.
        Assert.True(material == null);
    }
}
