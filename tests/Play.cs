// Starts a scene through the player's own setup, with its data folders in a fresh temporary
// folder, and reads objects of the running scene. Tests share the engine's state, so they run one
// at a time.
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
    protected readonly string folder = Path.Combine(Path.GetTempPath(), "station-tests-" + Guid.NewGuid().ToString("N"));
    protected Host host;

    protected string Persistent => Path.Combine(folder, "persistent");
    protected string Data => Path.Combine(folder, "Data");

    protected Host Start(string scene) => host = new Host(scene, Persistent, Data);

    protected void Run(params string[] commands)
    {
        foreach (string command in commands)
            host.Command(command);
    }

    protected static T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();

    public void Dispose() => Directory.Delete(folder, true);
}
