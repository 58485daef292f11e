// Stand-in for Facepunch.Steamworks (the Steam platform is not rebuilt): a client that knows the
// game's achievements by name; Trigger sets an achievement's State. Nothing reaches Steam.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Facepunch.Steamworks
{
    public static class Config
    {
        public static void ForUnity(string platform) { }
    }

    public class Achievement
    {
        public string Id { get; }
        public bool State { get; private set; }
        internal Achievement(string id) { Id = id; }
        public bool Trigger()
        {
            State = true;
            return true;
        }
    }

    public class Achievements
    {
        internal readonly List<Achievement> all;
        internal Achievements(IEnumerable<string> names) { all = names.Select(n => new Achievement(n)).ToList(); }
        public Achievement Find(string identifier) => all.FirstOrDefault(a => a.Id == identifier);
    }

    public class Client : IDisposable
    {
        // The achievements set up for the game on the platform.
        static readonly string[] gameAchievements =
        {
            "Station Types", "Generation S", "Enhance", "Saved", "labels", "Random Norgstrom Generator", "Preseters",
            "Navigation", "Nav limits", "Room edit", "Weight Change", "group change", "group archetype", "Stealthy",
            "Everything we have",
        };

        public static Client Instance { get; private set; }
        public Achievements Achievements { get; } = new Achievements(gameAchievements);

        public Client(uint appId)
        {
            Instance = this;
        }

        public void Update() { }

        public void Dispose()
        {
            if (Instance == this)
                Instance = null;
        }
    }
}
