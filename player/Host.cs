// The host's part that Unity plays for the scripts: loads a scene (built in code by the scene
// classes), runs Awake/Start/Update/OnDestroy and the coroutines frame by frame, carries out
// Destroy and scene loads at the end of the frame, and turns the player's commands into input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

public partial class Host
{
    // The scenes by the names the scripts load them with; the intro comes first. "Wheel" holds the
    // post-processing example.
    static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>
    {
        ["Intro"] = IntroScene.Create,
        ["Menu"] = MenuScene.Create,
        ["Building Test"] = BuildingTestScene.Create,
        ["Creator"] = CreatorScene.Create,
        ["Demo"] = DemoScene.Create,
        ["Wheel"] = WheelScene.Create,
    };

    static Host current;
    static Host()
    {
        Application.quitting += () => current.quit = true;
        // The stand-in opener comes first on the path, where a process started through the shell
        // looks for the system's handler (xdg-open).
        Environment.SetEnvironmentVariable("PATH", Path.Combine(AppContext.BaseDirectory, "Opener") + ":" + Environment.GetEnvironmentVariable("PATH"));
    }

    public bool quit;
    readonly HashSet<KeyCode> tapped = new HashSet<KeyCode>();

    public Host(string scene, string persistentDataPath, string dataPath)
    {
        current = this;
        GameObject.all.Clear();
        UnityEngine.Object.doomed.Clear();
        SceneManager.requested = null;
        Time.time = Time.timeSinceLevelLoad = 0;
        Time.frameCount = 0;
        Input.held.Clear();
        Input.pressed.Clear();
        Array.Clear(Input.buttons);
        Input.mousePosition = new Vector3(Screen.width / 2, Screen.height / 2, 0);
        AudioListener.volume = 1;
        Application.persistentDataPath = persistentDataPath;
        Application.dataPath = dataPath;
        Directory.CreateDirectory(persistentDataPath);
        Directory.CreateDirectory(dataPath);
        // The user's Documents and Pictures folders are there, as on a desktop.
        Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.Create);
        Environment.GetFolderPath(Environment.SpecialFolder.MyPictures, Environment.SpecialFolderOption.Create);
        Load(scene);
    }

    public string Scene => SceneManager.activeName;

    void Load(string scene)
    {
        // As in Unity, a scene that is not in the build is logged and nothing loads.
        if (!scenes.TryGetValue(scene, out Action build))
        {
            Debug.LogError("Scene '" + scene + "' couldn't be loaded because it is not in the build");
            return;
        }
        foreach (GameObject go in GameObject.all.Where(g => g.transform.parent == null && !g.keepOnLoad).ToList())
            DestroyTree(go);
        var before = new HashSet<GameObject>(GameObject.all);
        GameObject.loading = true;
        try
        {
            build();
        }
        finally
        {
            GameObject.loading = false;
        }
        SceneManager.activeName = scene;
        Time.timeSinceLevelLoad = 0;
        foreach (GameObject go in GameObject.all.Where(g => !before.Contains(g) && g.transform.parent == null).ToList())
            go.WakeTree();
    }

    // One frame of 1/60 s: Start where due, Update, the coroutines, then the end of the frame.
    public void Frame()
    {
        Time.frameCount++;
        Time.time += Time.deltaTime;
        Time.timeSinceLevelLoad += Time.deltaTime;
        foreach (MonoBehaviour b in Running())
            if (!b.started)
            {
                b.started = true;
                b.Send("Start");
            }
        foreach (MonoBehaviour b in Running())
            if (b.started)
                b.Send("Update");
        foreach (MonoBehaviour b in Behaviours())
            foreach (Coroutine c in b.routines.ToList())
            {
                if (!b.gameObject.activeInHierarchy || b.destroyed)
                    c.done = true;
                else if (c.Ready)
                    c.Step();
                if (c.done)
                    b.routines.Remove(c);
            }
        EndOfFrame();
    }

    IEnumerable<MonoBehaviour> Behaviours() =>
        GameObject.all.ToList().SelectMany(g => g.components.OfType<MonoBehaviour>().ToList());

    IEnumerable<MonoBehaviour> Running() =>
        Behaviours().Where(b => !b.destroyed && b.enabled && b.awoken && b.gameObject.activeInHierarchy);

    void EndOfFrame()
    {
        while (UnityEngine.Object.doomed.Count > 0)
        {
            UnityEngine.Object doomed = UnityEngine.Object.doomed[0];
            UnityEngine.Object.doomed.RemoveAt(0);
            if (doomed is GameObject go)
                DestroyTree(go);
            else if (doomed is Component c)
                DestroyComponent(c);
            else
                doomed.destroyed = true;
        }
        AsyncOperation op = SceneManager.pending;
        if (op != null && op.progress < 0.9f)
            op.progress = Math.Min(0.9f, op.progress + 0.3f);
        else if (SceneManager.requested != null)
        {
            string scene = SceneManager.requested;
            SceneManager.requested = null;
            SceneManager.pending = null;
            Load(scene);
            if (op != null)
            {
                op.progress = 1;
                op.isDone = true;
            }
        }
        Input.pressed.Clear();
        Input.held.ExceptWith(tapped);
        tapped.Clear();
        Array.Clear(Input.buttonsDown);
        Array.Clear(Input.buttonsUp);
        Input.scroll = 0;
    }

    static void DestroyTree(GameObject go)
    {
        if (go.destroyed)
            return;
        foreach (Transform child in go.transform.children.ToList())
            DestroyTree(child.gameObject);
        foreach (Component c in go.components.ToList())
            DestroyComponent(c);
        go.destroyed = true;
        go.transform.SetParent(null);
        GameObject.all.Remove(go);
    }

    static void DestroyComponent(Component c)
    {
        if (c.destroyed)
            return;
        if (c is MonoBehaviour b && b.awoken)
            b.Send("OnDestroy");
        c.destroyed = true;
        if (c is not Transform)
            c.gameObject.components.Remove(c);
    }

    // The game ends: every object is destroyed, as Unity does on quitting.
    public void Shutdown()
    {
        foreach (GameObject go in GameObject.all.Where(g => g.transform.parent == null).ToList())
            DestroyTree(go);
    }
}
