// Helpers the scene classes build their objects with, as the editor would lay them out: named
// objects under a parent, UI controls with their texts, and the events a scene hooks.
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Build
{
    /// <summary>
    /// Makes a bare named object with the given tag. A null parent leaves it at the scene root;
    /// otherwise it is parented under the parent's transform.
    /// </summary>
    public static GameObject Object(string name, GameObject parent = null, string tag = "Untagged")
    {
        var go = new GameObject(name) { tag = tag };
        if (parent != null)
            go.transform.SetParent(parent.transform);
        return go;
    }

    /// <summary>
    /// Each call makes a new object, so every component built this way sits alone on its own object
    /// under the given parent.
    /// </summary>
    public static T Add<T>(string name, GameObject parent = null) where T : Component, new() => Object(name, parent).AddComponent<T>();

    public static TextMeshProUGUI Text(string name, GameObject parent, string text = "")
    {
        TextMeshProUGUI t = Add<TextMeshProUGUI>(name, parent);
        t.text = text;
        return t;
    }

    public static Button Button(string name, GameObject parent, UnityAction onClick)
    {
        Button b = Add<Button>(name, parent);
        b.onClick.AddListener(onClick);
        return b;
    }

    public static Toggle Toggle(string name, GameObject parent, bool isOn)
    {
        Toggle t = Add<Toggle>(name, parent);
        t.isOn = isOn;
        return t;
    }

    /// <summary>
    /// The order of the setters matters. wholeNumbers goes first so the value is rounded, or not,
    /// by the final rule; density's 0.5 would become a whole number under the wrong setting. The
    /// value comes last so it is clamped into the final range. Width's 16 would otherwise be
    /// clamped into the slider's default range before max and min are set.
    /// </summary>
    public static Slider Slider(string name, GameObject parent, float min, float max, float value, bool wholeNumbers = true)
    {
        Slider s = Add<Slider>(name, parent);
        s.wholeNumbers = wholeNumbers;
        s.maxValue = max;
        s.minValue = min;
        s.value = value;
        return s;
    }

    /// <summary>
    /// The caption is a child text named after the dropdown plus " Label". RefreshShownValue runs
    /// after the options are added so the caption shows the selected entry. With no options, which
    /// is how every dropdown in the scene is built, the list stays empty until another script fills
    /// it.
    /// </summary>
    public static TMP_Dropdown Dropdown(string name, GameObject parent, params string[] options)
    {
        TMP_Dropdown d = Add<TMP_Dropdown>(name, parent);
        d.captionText = Text(name + " Label", d.gameObject);
        foreach (string option in options)
            d.options.Add(new TMP_Dropdown.OptionData(option));
        d.RefreshShownValue();
        return d;
    }

    public static TMP_InputField InputField(string name, GameObject parent, string text = "")
    {
        TMP_InputField f = Add<TMP_InputField>(name, parent);
        f.text = text;
        return f;
    }

    public static PointerEvents Hover(GameObject go, UnityAction enter, UnityAction exit, UnityAction over = null)
    {
        // An existing PointerEvents is reused, so hooking the same object twice adds listeners to
        // one component instead of stacking components.
        PointerEvents p = go.GetComponent<PointerEvents>() ?? go.AddComponent<PointerEvents>();
        p.enter.AddListener(enter);
        p.exit.AddListener(exit);
        if (over != null)
            p.over.AddListener(over);
        return p;
    }

    // An object that draws one of the station's meshes.
    public static GameObject Layer(string name, GameObject parent = null)
    {
        GameObject layer = Object(name, parent);
        layer.AddComponent<MeshFilter>();
        layer.AddComponent<MeshRenderer>();
        return layer;
    }

    // A blank placeholder for a sound: a clip of the given length.
    public static AudioClip Clip(string name, float length = 1) => new AudioClip(name, length);

    /// <summary>
    /// The "MainCamera" tag is what Camera.main looks for. Standing at z = -10, the camera sees the
    /// stars placed at z = 10, which are 20 units in front of it.
    /// </summary>
    public static Camera MainCamera()
    {
        Camera cam = Add<Camera>("Main Camera");
        cam.tag = "MainCamera";
        cam.transform.position = new Vector3(0, 0, -10);
        return cam;
    }

    // A star field of particles spread over the 100-unit square around the camera.
    public static ParticleSystem Stars(string name, int count)
    {
        ParticleSystem stars = Add<ParticleSystem>(name);
        var particles = new ParticleSystem.Particle[count];
        // The generator is seeded with the count, so the same count gives the same field on every
        // run. Next(-50, 50) yields whole numbers from -50 to 49.
        var random = new System.Random(count);
        for (int i = 0; i < count; i++)
            particles[i].position = new Vector3(random.Next(-50, 50), random.Next(-50, 50), 10);
        // The particle limit is raised to the count before SetParticles so that all count
        // particles are kept.
        stars.maxParticles = count;
        stars.SetParticles(particles, count);
        return stars;
    }
}
