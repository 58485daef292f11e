// The player's commands, one a line, as a user of the game would act: frames, click, set,
// enter/exit, key/hold/release, mouse, press/up, scroll, show, prefs, scene, quit.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public partial class Host
{
    public const string Help = "frames N | click NAME | set NAME VALUE | enter NAME | exit NAME | key KEY | hold KEY | release KEY | "
        + "mouse X Y | press N | up N | scroll D | show NAME | prefs KEY | scene NAME | quit";

    // Runs one command and gives back what it shows.
    public string Command(string line)
    {
        // The line splits at most once, into the command word and the untouched rest, so a name
        // with spaces such as "Width Slider 20" reaches Named whole.
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        // A blank or all-space line runs nothing and answers with an empty string.
        if (words.Length == 0)
            return "";
        // Commands without an argument get an empty rest; those that parse numbers from it throw
        // on empty or non-numeric input.
        string rest = words.Length > 1 ? words[1] : "";
        switch (words[0])
        {
            case "frames":
                // Stops early once quit is true, so "frames 100" after a quit runs no frame. The
                // count comes from int.Parse, so "frames 0" or a negative number runs none.
                for (int i = int.Parse(rest); i > 0 && !quit; i--)
                    Frame();
                return "";
            case "click":
                // The whole rest is the name, so any trailing value Named splits off is dropped.
                return Click(Named(rest, out _));
            case "set":
                // Named splits the rest into an object and a value. For "set Width Slider 20" it
                // matches the object "Width Slider" and hands "20" to Set.
                return Set(Named(rest, out string value), value);
            case "enter":
                return Pointer(Named(rest, out _), p => p.Enter());
            case "exit":
                return Pointer(Named(rest, out _), p => p.Exit());
            case "key":
                // "key" differs from "hold" only by also recording the key in tapped. "release"
                // below only clears it from held.
                tapped.Add(Key(rest));
                Input.pressed.Add(Key(rest));
                Input.held.Add(Key(rest));
                return "";
            case "hold":
                Input.pressed.Add(Key(rest));
                Input.held.Add(Key(rest));
                return "";
            case "release":
                Input.held.Remove(Key(rest));
                return "";
            case "mouse":
                // Both numbers are parsed with the invariant culture, so "12.5" reads the same
                // under any locale. Fewer than two numbers throws when indexing xy.
                float[] xy = rest.Split(' ').Select(n => float.Parse(n, CultureInfo.InvariantCulture)).ToArray();
                Input.mousePosition = new Vector3(xy[0], xy[1], 0);
                return "";
            case "press":
                // Marks button N as both held and pressed this frame. "up" clears the held flag
                // and raises the up flag instead.
                Input.buttons[int.Parse(rest)] = Input.buttonsDown[int.Parse(rest)] = true;
                return "";
            case "up":
                Input.buttons[int.Parse(rest)] = false;
                Input.buttonsUp[int.Parse(rest)] = true;
                return "";
            case "scroll":
                // Parsed with the invariant culture, like "mouse", so a decimal point always
                // works.
                Input.scroll = float.Parse(rest, CultureInfo.InvariantCulture);
                return "";
            case "show":
                return Show(Named(rest, out _));
            case "prefs":
                // A missing key is reported rather than read, so "is not set" is kept apart from a
                // stored zero or empty value.
                if (!PlayerPrefs.HasKey(rest))
                    return rest + " is not set";
                // A non-empty string reading wins. Otherwise the int reading is shown, so a string
                // pref stored as "" appears as its int reading.
                return PlayerPrefs.GetString(rest) is string text && text != "" ? text : PlayerPrefs.GetInt(rest).ToString();
            case "scene":
                SceneManager.LoadScene(rest);
                // One Frame runs after the load before the reply reads Scene.
                Frame();
                return "scene " + Scene;
            case "quit":
                quit = true;
                return "";
            default:
                // Any unknown command word, including a misspelt one, answers with the usage list.
                return "commands: " + Help;
        }
    }

    /// <summary>
    /// Key names are resolved by Input.Named, so the same spelling serves key, hold and release.
    /// </summary>
    static KeyCode Key(string name) => Input.Named(name);

    // The object whose name starts the text (the longest that fits, or a quoted one); the rest is
    // the value. Active objects come first.
    static GameObject Named(string text, out string value)
    {
        // Both branches leave value empty unless something follows the name.
        value = "";
        string name = text;
        if (text.StartsWith("\""))
        {
            int end = text.IndexOf('"', 1);
            // Takes the text between the opening quote and the next quote. A literal backslash-n
            // becomes a newline, so multi-line object names can be matched. A closing quote is
            // needed for end to point past the name.
            name = text.Substring(1, end - 1).Replace("\\n", "\n");
            value = text.Substring(end + 1).Trim();
        }
        else
        {
            string[] words = text.Split(' ');
            // Tries the longest prefix first. For "Volume Control 0.5" it tries all three words,
            // then "Volume Control"; if that names an object, value becomes "0.5".
            for (int n = words.Length; n > 0; n--)
            {
                name = string.Join(" ", words.Take(n));
                // If no prefix matches, the loop ends with name as the first word alone. The
                // lookup below then finds nothing and returns null.
                if (GameObject.all.Any(g => g.name == name))
                {
                    value = string.Join(" ", words.Skip(n));
                    break;
                }
            }
        }
        // Among same-named objects, active ones come first. OrderBy keeps the GameObject.all order
        // within each group. The result is null when no object has the name.
        return GameObject.all.Where(g => g.name == name).OrderBy(g => g.activeInHierarchy ? 0 : 1).FirstOrDefault();
    }

    // As in Unity, a control takes the pointer only while it is shown and interactable and the
    // raycaster of its canvas is enabled.
    static bool Reachable(GameObject go)
    {
        // Objects without a Selectable skip the interactable and enabled checks. Only being active
        // in the hierarchy is required of them.
        if (!go.activeInHierarchy || go.GetComponent<Selectable>() is Selectable s && (!s.interactable || !s.enabled))
            return false;
        // Walks from the object up through its parents. The nearest GraphicRaycaster decides, and
        // an object under no raycaster at all counts as reachable.
        for (Transform t = go.transform; t != null; t = t.parent)
            if (t.GetComponent<GraphicRaycaster>() is GraphicRaycaster r)
                return r.enabled;
        return true;
    }

    static string Click(GameObject go)
    {
        // The null-conditional covers a name Named did not find, so a missing object and a
        // non-button share one answer.
        if (go?.GetComponent<Button>() is not Button button)
            return "no button by that name";
        if (!Reachable(go))
            return go.name + " can't be clicked now";
        // The listeners are invoked directly, after the same reachability check a real pointer
        // would face.
        button.onClick.Invoke();
        return "clicked " + go.name;
    }

    static string Set(GameObject go, string value)
    {
        if (go == null)
            return "no control by that name";
        if (!Reachable(go))
            return go.name + " can't be changed now";
        // The first matching control type wins, checked in this order: Slider, Toggle,
        // TMP_Dropdown, TMP_InputField. Slider text is parsed with the invariant culture.
        if (go.GetComponent<Slider>() is Slider slider)
            slider.value = float.Parse(value, CultureInfo.InvariantCulture);
        else if (go.GetComponent<Toggle>() is Toggle toggle)
            toggle.isOn = value == "on" || value == "true" || value == "1";
        else if (go.GetComponent<TMP_Dropdown>() is TMP_Dropdown dropdown)
            dropdown.value = int.TryParse(value, out int index) ? index : dropdown.options.FindIndex(o => o.text == value);
        else if (go.GetComponent<TMP_InputField>() is TMP_InputField field)
            field.text = value;
        else
            return go.name + " is not a control";
        // Answers with Show, so the reply carries the control's state after the change.
        return Show(go);
    }

    static string Pointer(GameObject go, Action<PointerEvents> act)
    {
        // The null-conditional also turns an unknown name into this message.
        if (go?.GetComponent<PointerEvents>() is not PointerEvents events)
            return "nothing reacts to the pointer by that name";
        // The enter or exit action runs on PointerEvents without any reachability check, unlike
        // click and set.
        act(events);
        return "";
    }

    // What an object shows: whether it is active, where, and each visible component's state.
    public static string Show(GameObject go)
    {
        if (go == null)
            return "nothing by that name";
        // The first line is always present, even for an object with no reported component. The
        // anchored position reads the transform as a RectTransform.
        var lines = new List<string>
        {
            $"{go.name}: {(go.activeInHierarchy ? "shown" : "hidden")} at {go.transform.position}, anchored {((RectTransform)go.transform).anchoredPosition}, scale {go.transform.localScale}"
        };
        foreach (Component c in go.components)
        {
            // Each component is matched against the cases in order, and the first that fits
            // describes it. A Renderer is reported only when its material has float values; their
            // keys are turned into names through Shader.properties. Particles show the count
            // GetParticles fills into a buffer of maxParticles.
            string state = c switch
            {
                TMP_Text t => $"text \"{t.text}\" {t.color}",
                Slider s => $"slider {s.value} ({s.minValue}..{s.maxValue}){(s.interactable ? "" : " locked")}",
                Toggle t => $"toggle {(t.isOn ? "on" : "off")}",
                TMP_Dropdown d => $"dropdown {d.value} \"{d.captionText?.text}\" of [{string.Join(", ", d.options.Select(o => o.text))}]",
                TMP_InputField f => $"input \"{f.text}\"",
                Button b => $"button{(b.interactable ? "" : " locked")}",
                Image i => $"image {i.sprite?.name}",
                RawImage r => $"raw image {r.texture?.name} uv ({r.uvRect.x}, {r.uvRect.y}, {r.uvRect.width}, {r.uvRect.height})",
                AudioSource a => $"audio {a.clip?.name} {(a.isPlaying ? "playing" : "silent")} at {a.volume}",
                VolumeControl => $"master volume {AudioListener.volume}",
                Camera cam => $"camera size {cam.orthographicSize}",
                Rigidbody r => $"spin {r.angularVelocity}",
                Renderer r when r.material.floats.Count > 0 => $"material {r.material.name} {string.Join(", ", r.material.floats.Select(f => Shader.properties[f.Key] + " " + f.Value))}",
                ParticleSystem p => $"particles {p.GetParticles(new ParticleSystem.Particle[p.maxParticles])}",
                _ => null,
            };
            // Components without a case give null and add no line, so only the listed kinds show.
            if (state != null)
                lines.Add("  " + state);
        }
        return string.Join("\n", lines);
    }
}
