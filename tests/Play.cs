// Starts a scene through the player's own setup, with its data folders and the system's home
// (Documents, Pictures) in a fresh temporary folder, and reads objects of the running scene. Tests
// share the engine's state, so they run one at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "station-tests-" + Guid.NewGuid().ToString("N"));
    protected Host host;
    static readonly string[] homeVariables = { "HOME", "XDG_CONFIG_HOME" };
    readonly string[] home = homeVariables.Select(Environment.GetEnvironmentVariable).ToArray();

    protected Play()
    {
        Environment.SetEnvironmentVariable("HOME", folder);
        Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", null);
    }

    protected string Persistent => Path.Combine(folder, "persistent");
    protected string Data => Path.Combine(folder, "Data");

    protected Host Start(string scene) => host = new Host(scene, Persistent, Data);

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
            host.Command(command);
    }

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public void Dispose()
    {
        for (int i = 0; i < homeVariables.Length; i++)
            Environment.SetEnvironmentVariable(homeVariables[i], home[i]);
        Directory.Delete(folder, true);
    }
}
