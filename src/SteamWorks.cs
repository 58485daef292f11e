/*
 * Connects usage flags from elsewhere in the program to Steam achievements through
 * Facepunch.Steamworks. Start loads the record of unlocked achievements from a one-line JSON file
 * in the persistent data path, or creates that file with every flag false. It then keeps the
 * object alive across scene loads and creates the Steam client. Each frame, Update reads an
 * AchievementTracker stored as JSON under the PlayerPrefs key "Achieves" and calls checkAchieves,
 * which triggers any achievement whose needed tracker flags are all set and whose SteamAchieves
 * flag is still false. OnDestroy writes the record back to the file and disposes the client.
 */
using UnityEngine;
using System.IO;
using Facepunch.Steamworks;

public class SteamWorks : MonoBehaviour
{
    /// <summary>
    /// Holds the raw first line read from the file in Start; it is only parsed there.
    /// </summary>
    string constructor;
    /// <summary>
    /// Full path of the record file, set in Start and reused by every write in OnDestroy and
    /// checkAchieves, so those writes depend on Start having run first.
    /// </summary>
    string filePathName;
    /// <summary>
    /// Steam client created in Start; checkAchieves looks achievements up through its Achievements
    /// property.
    /// </summary>
    private Client client;
    /// <summary>
    /// Replaced as a whole on each frame where PlayerPrefs holds a non-empty "Achieves" string;
    /// until then this all-false instance stays in place.
    /// </summary>
    private AchievementTracker tracker = new AchievementTracker();
    /// <summary>
    /// Record of unlocked achievements, loaded in Start and written to the file. A flag becomes
    /// true in checkAchieves only once Steam reports the achievement's State as true, and from then
    /// on that achievement's block no longer runs.
    /// </summary>
    private SteamAchieves steam = new SteamAchieves();
    /// <summary>
    /// Serializable so JsonUtility can read it from the PlayerPrefs JSON; the field names are the
    /// JSON keys, so renaming a field stops data written under the old name from being read into
    /// it.
    /// </summary>
    [System.Serializable]
    public class AchievementTracker
    {
        /// <summary>
        /// All seven flags on this line must be true before checkAchieves triggers the Station
        /// Types achievement.
        /// </summary>
        public bool randomUsed, crossUsed, bCrossUsed, circleUsed, pyramidUsed, diamondUsed, spindleUsed;
        public bool firstMapSaved, setRNG, savedPreset, presetUsed, deletedPreset, gridUsed, coordsUsed;
        public bool fowUsed, losUsed, sliderUsed, weightchange, groupByType, groupByArchetype, hideUI, label;
        /// <summary>
        /// The five output flags from standard to alienLight together unlock the tiles achievement,
        /// while reschange and generate each unlock one achievement on their own.
        /// </summary>
        public bool standard, greyscale, lettered, alienDark, alienLight, reschange, generate;
        /// <summary>
        /// Sets every flag to false, the same value a bool field gets by default, so a fresh
        /// tracker reports nothing done.
        /// </summary>
        public AchievementTracker()
        {
            //randomise button used
            randomUsed = false;
            //cross gen button used
            crossUsed = false;
            //b cross gen button used
            bCrossUsed = false;
            //circle gen button used
            circleUsed = false;
            //pyramid button used
            pyramidUsed = false;
            //diamond gen used
            diamondUsed = false;
            //spindle gen used
            spindleUsed = false;
            //save map PNG
            firstMapSaved = false;
            //set smapling number
            setRNG = false;
            //saved preset
            savedPreset = false;
            //loaded preset
            presetUsed = false;
            //deleted preset
            deletedPreset = false;
            //Grid toggled
            gridUsed = false;
            //HexCoords Toggled
            coordsUsed = false;
            //FoW toggled
            fowUsed = false;
            //LoS toggled
            losUsed = false;
            //Slider value changed
            sliderUsed = false;
            //weight values changed
            weightchange = false;
            //draggable items grouped by archetype
            groupByType = false;
            //draggable items grouped by small/normal
            groupByArchetype = false;
            //hide the UI
            hideUI = false;
            //show labels
            label = false;
            //standard out
            standard = false;
            //greyscale out
            greyscale = false;
            //lettered out
            lettered = false;
            //Alien tiles out
            alienDark = false;
            //Alien Light tiles out
            alienLight = false;
            //reschanged
            reschange = false;
            //generated
            generate= false;
        }
    }
    /// <summary>
    /// Serialized with JsonUtility into the one-line record file, so the field names are the keys
    /// stored in that file.
    /// </summary>
    [System.Serializable]
    public class SteamAchieves
    {
        /// <summary>
        /// Of the flags that checkAchieves sets, stationTypes, tiles, preseters, navigation and
        /// navLimits each need several tracker flags, and the rest each follow a single tracker
        /// flag.
        /// </summary>
        public bool open, generate, stationTypes, reschange, tiles, savePNG, label, setRNG, preseters, navigation;
        public bool navLimits, numberChange, weightChange, groupChange, archGroupChange, hideUI;
        /// <summary>
        /// All false, so a newly created record file marks no achievement as unlocked.
        /// </summary>
        public SteamAchieves()
        {
            //Open the program
            open = false;
            //generate a station
            generate = false;
            //Use all types
            stationTypes = false;
            //Change resolution
            reschange = false;
            //Use all tiles
            tiles = false;
            //Save a map
            savePNG = false;
            //Toggle the lables on a map
            label = false;
            //Toggle set rng
            setRNG = false;
            //All preset functionality
            preseters = false;
            //all nav buttons used once
            navigation = false;
            //use FoW and LoS once
            navLimits = false;
            //use the slider to make all the rooms
            numberChange = false;
            //change all the weight values
            weightChange = false;
            //Group draggables by type
            groupChange = false;
            //Group draggables by archetype
            archGroupChange = false;
            //hide the ui
            hideUI = false;
        }
    }


    // Use this for initialization
    void Start()
    {
        // The persistent data path survives between runs, which lets unlocked flags carry over to
        // the next session.
        filePathName = Application.persistentDataPath + "/steam1.ach";
        constructor = string.Empty;
        // An existing file is read back; otherwise a default record is written so that later reads
        // find a file.
        if (File.Exists(filePathName))
        {
            StreamReader SR = File.OpenText(filePathName);
            // Only the first line is read, which matches the single line that every write in this
            // class produces. An empty file keeps the all-false flags.
            constructor = SR.ReadLine();
            SR.Close();
            // Only a non-empty line is parsed; otherwise the default all-false record set at the
            // field stays.
            if (!string.IsNullOrEmpty(constructor))
                steam = JsonUtility.FromJson<SteamAchieves>(constructor);
        }
        else
        {
            // CreateText creates the file, or truncates it if it exists, and the single WriteLine
            // gives the one-line layout that the read above expects.
            StreamWriter SW = File.CreateText(filePathName);
            SW.WriteLine(JsonUtility.ToJson(steam));
            SW.Close();
        }
        // Keeps this component and its fields alive across scene changes, so Update keeps polling
        // for tracker changes.
        DontDestroyOnLoad(gameObject);
        // Configures Facepunch.Steamworks with the current platform name before the Client is
        // created below.
        Config.ForUnity(Application.platform.ToString());

        client = new Client(617360);
        // Startup failure is detected through the static Client.Instance rather than the local
        // client reference; the method only logs an error and stops.
        if (Client.Instance == null)
        {
            Debug.LogError("Error starting Steam!");
            return;
        }
    }

    /// <summary>
    /// Saves the unlocked record, overwriting the file, and then disposes the client only if a
    /// Steam instance exists.
    /// </summary>
    void OnDestroy()
    {
        StreamWriter SW = File.CreateText(filePathName);
        SW.WriteLine(JsonUtility.ToJson(steam));
        SW.Close();
        if (Client.Instance != null)
            Client.Instance.Dispose();
    }

    // Update is called once per frame
    void Update()
    {
        // GetString returns an empty string for a missing key, so nothing is parsed or checked
        // until some code stores tracker JSON under "Achieves".
        if (PlayerPrefs.GetString("Achieves") != string.Empty)
        {
            // The tracker is re-parsed and checked every frame; the steam flags guarding each
            // block keep an achievement that is already unlocked from triggering again.
            tracker = JsonUtility.FromJson<AchievementTracker>(PlayerPrefs.GetString("Achieves"));
            checkAchieves();
        }
    }

    /// <summary>
    /// Runs fifteen independent blocks, and several may fire in one call. Each block that fires
    /// overwrites the record file, logs a message, finds the achievement by its identifier,
    /// triggers it if found, runs the client's callbacks, and marks it unlocked only when State is
    /// true. If Find returns null or State stays false, the steam flag stays false and the block
    /// runs again on the next call.
    /// </summary>
    public void checkAchieves()
    {
        //StationTypes
        if (tracker.randomUsed && tracker.circleUsed && tracker.crossUsed && tracker.bCrossUsed && tracker.diamondUsed && 
            tracker.pyramidUsed && tracker.spindleUsed && !steam.stationTypes)
        {
            // The file receives the record as it was before this block's flag changes; a flag set
            // at the end of the block reaches disk with the next write, in a later block or in
            // OnDestroy.
            StreamWriter SW = File.CreateText(filePathName);
            SW.WriteLine(JsonUtility.ToJson(steam));
            SW.Close();
            Debug.Log("All Types Used");
            // Find looks the achievement up by its identifier string; a null result skips both
            // Trigger and the flag update.
            var achievement = client.Achievements.Find("Station Types");
            if (achievement != null)
            {
                achievement.Trigger();
            }
            // Running the client's callbacks here lets the achievement's State be refreshed before
            // it is read below.
            if (Client.Instance != null)
                Client.Instance.Update();
            // For example, if Trigger succeeds and State reads true, stationTypes becomes true and
            // this block's condition fails on every later call.
            if (achievement != null && achievement.State)
                steam.stationTypes = true;
        }
        //Generate
        if (tracker.generate && !steam.generate)
        {
            StreamWriter SW = File.CreateText(filePathName);
            SW.WriteLine(JsonUtility.ToJson(steam));
            SW.Close();
            Debug.Log("First station blueprints");
            var achievement = client.Achievements.Find("Generation S");
            if (achievement != null)
            {
                achievement.Trigger();
            }
            if (Client.Instance != null)
                Client.Instance.Update();
            if (achievement != null && achievement.State)
                steam.generate = true;
        }
        //Resolution
        if (tracker.reschange && !steam.reschange)
        {
            StreamWriter SW = File.CreateText(filePathName);
            SW.WriteLine(JsonUtility.ToJson(steam));
            SW.Close();
            Debug.Log("Bigger, better, more boobs than ever before");
            var achievement = client.Achievements.Find("Enhance");
            if (achievement != null)
            {
                achievement.Trigger();
            }
            if (Client.Instance != null)
                Client.Instance.Update();
            if (achievement != null && achievement.State)
                steam.reschange = true;
        }
        //Save a PNG
        if (tracker.firstMapSaved && !steam.savePNG)
        {
            StreamWriter SW = File.CreateText(filePathName);
            SW.WriteLine(JsonUtility.ToJson(steam));
            SW.Close();
            Debug.Log("No going back");
            var achievement = client.Achievements.Find("Saved");
            if (achievement != null)
            {
                achievement.Trigger();
            }
            if (Client.Instance != null)
                Client.Instance.Update();
            if (achievement != null && achievement.State)
                steam.savePNG = true;
        }
        //Toggle Labels
        if (tracker.label && !steam.label)
        {
            StreamWriter SW = File.CreateText(filePathName);
            SW.WriteLine(JsonUtility.ToJson(steam));
            SW.Close();
            Debug.Log("tickity tack");
            var achievement = client.Achievements.Find("labels");
            if (achievement != null)
            {
                achievement.Trigger();
            }
            if (Client.Instance != null)
                Client.Instance.Update();
            if (achievement != null && achievement.State)
                steam.label = true;
        }
        //Set the Random Number generator
        if (tracker.setRNG && !steam.setRNG)
        {
            StreamWriter SW = File.CreateText(filePathName);
            SW.WriteLine(JsonUtility.ToJson(steam));
            SW.Close();
            Debug.Log("No more random... ish");
            var achievement = client.Achievements.Find("Random Norgstrom Generator");
            if (achievement != null)
            {
                achievement.Trigger();
            }
            if (Client.Instance != null)
                Client.Instance.Update();
            if (achievement != null && achievement.State)
                steam.setRNG = true;
        }
        //Preset Stuff
        if ((tracker.deletedPreset && tracker.presetUsed && tracker.savedPreset && !steam.preseters))
        {
            StreamWriter SW = File.CreateText(filePathName);
            SW.WriteLine(JsonUtility.ToJson(steam));
            SW.Close();
            Debug.Log("My very own");
            var achievement = client.Achievements.Find("Preseters");
            if (achievement != null)
            {
                achievement.Trigger();
            }
            if (Client.Instance != null)
                Client.Instance.Update();
            if (achievement != null && achievement.State)
                steam.preseters = true;
        }
        //Navigation
        if (tracker.gridUsed && tracker.coordsUsed  && !steam.navigation)
        {
            StreamWriter SW = File.CreateText(filePathName);
            SW.WriteLine(JsonUtility.ToJson(steam));
            SW.Close();
            Debug.Log("Show me the way");
            var achievement = client.Achievements.Find("Navigation");
            if (achievement != null)
            {
                achievement.Trigger();
            }
            if (Client.Instance != null)
                Client.Instance.Update();
            if (achievement != null && achievement.State)
                steam.navigation = true;
        }
        //Nav Limits
        if (tracker.fowUsed && tracker.losUsed && !steam.navLimits)
        {
            StreamWriter SW = File.CreateText(filePathName);
            SW.WriteLine(JsonUtility.ToJson(steam));
            SW.Close();
            Debug.Log("Hide the way");
            var achievement = client.Achievements.Find("Nav limits");
            if (achievement != null)
            {
                achievement.Trigger();
            }
            if (Client.Instance != null)
                Client.Instance.Update();
            if (achievement != null && achievement.State)
                steam.navLimits = true;
        }
        //Room count edit
        if (tracker.sliderUsed && !steam.numberChange)
        {
            StreamWriter SW = File.CreateText(filePathName);
            SW.WriteLine(JsonUtility.ToJson(steam));
            SW.Close();
            Debug.Log("Moar ROOOOMS");
            var achievement = client.Achievements.Find("Room edit");
            if (achievement != null)
            {
                achievement.Trigger();
            }
            if (Client.Instance != null)
                Client.Instance.Update();
            if (achievement != null && achievement.State)
                steam.numberChange = true;
        }
        //WeightChange
        if (tracker.weightchange && !steam.weightChange)
        {
            StreamWriter SW = File.CreateText(filePathName);
            SW.WriteLine(JsonUtility.ToJson(steam));
            SW.Close();
            Debug.Log("Heavy, man");
            var achievement = client.Achievements.Find("Weight Change");
            if (achievement != null)
            {
                achievement.Trigger();
            }
            if (Client.Instance != null)
                Client.Instance.Update();
            if (achievement != null && achievement.State)
                steam.weightChange = true;
        }
        //Group change
        if (tracker.groupByType && !steam.groupChange)
        {
            StreamWriter SW = File.CreateText(filePathName);
            SW.WriteLine(JsonUtility.ToJson(steam));
            SW.Close();
            Debug.Log("Hudling for warmth");
            var achievement = client.Achievements.Find("group change");
            if (achievement != null)
            {
                achievement.Trigger();
            }
            if (Client.Instance != null)
                Client.Instance.Update();
            if (achievement != null && achievement.State)
                steam.groupChange = true;
        }
        //Group Archetype Change
        if (tracker.groupByArchetype && !steam.archGroupChange)
        {
            StreamWriter SW = File.CreateText(filePathName);
            SW.WriteLine(JsonUtility.ToJson(steam));
            SW.Close();
            Debug.Log("Unionised");
            var achievement = client.Achievements.Find("group archetype");
            if (achievement != null)
            {
                achievement.Trigger();
            }
            if (Client.Instance != null)
                Client.Instance.Update();
            if (achievement != null && achievement.State)
                steam.archGroupChange = true;
        }
        //UI
        if (tracker.hideUI && !steam.hideUI)
        {
            StreamWriter SW = File.CreateText(filePathName);
            SW.WriteLine(JsonUtility.ToJson(steam));
            SW.Close();
            Debug.Log("True stealth is the measure of, well, how much you can hide");
            var achievement = client.Achievements.Find("Stealthy");
            if (achievement != null)
            {
                achievement.Trigger();
            }
            if (Client.Instance != null)
                Client.Instance.Update();
            if (achievement != null && achievement.State)
                steam.hideUI = true;
        }
        //Tiles
        if (tracker.standard && tracker.greyscale && tracker.lettered && tracker.alienDark && tracker.alienLight && !steam.tiles)
        {
            StreamWriter SW = File.CreateText(filePathName);
            SW.WriteLine(JsonUtility.ToJson(steam));
            SW.Close();
            Debug.Log("All the skins");
            var achievement = client.Achievements.Find("Everything we have");
            if (achievement != null)
            {
                achievement.Trigger();
            }
            if (Client.Instance != null)
                Client.Instance.Update();
            if (achievement != null && achievement.State)
                steam.tiles = true;
        }
    }
}
