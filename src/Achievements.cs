/*
 * Keeps a set of one-time achievement flags for the map generator's settings screen. Start loads
 * the flags as JSON from a file under the persistent data path, or creates that file with every
 * flag false. It then subscribes to button and slider events, but only for flags that are still
 * unset. Every frame, checkAchieves polls dropdown captions, the seed field and three toggle
 * arrays, matching English or German captions, and sets any flag that is still false. Each time a
 * flag flips, the whole tracker is re-serialized into the "Achieves" PlayerPrefs key, and
 * OnDestroy rewrites the file so the flags last between runs.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class Achievements : MonoBehaviour
{
    /// <summary>
    /// Assigned in the Inspector; Start and checkAchieves read these without null checks.
    /// </summary>
    public TMP_Dropdown shape;
    public TMP_Dropdown resolution;
    public TMP_Dropdown tileset;
    public TMP_Dropdown preset;
    public TMP_Dropdown grid;
    public TMP_Dropdown coords;
    public TMP_Dropdown fow;
    public Slider los;
    public TMP_InputField rng;
    public Button labels;
    public Button deletePreset;
    public Button savePreset;
    public Button generate;
    public Button savePNG;
    public TMP_Text hideUI;

    /// <summary>
    /// An empty array means the matching achievement can never be set, since no listener is
    /// attached and no loop iteration runs.
    /// </summary>
    public Slider[] roomNumbers;
    public Toggle[] groupRoomTypes;
    public Toggle[] groupRoomArchTypes;
    public Toggle[] weightChange;

    /// <summary>
    /// Set in Start and reused by OnDestroy to overwrite the same file.
    /// </summary>
    private string filePathName;
    /// <summary>
    /// Raw first line of the file, before deserialization.
    /// </summary>
    private string constructor;

    /// <summary>
    /// This single instance is what every handler mutates and serializes; Start replaces it when
    /// the file holds JSON.
    /// </summary>
    private AchievementTracker tracker = new AchievementTracker();

    private void Start()
    {
        filePathName = Application.persistentDataPath + "/track.ach";
        constructor = string.Empty;

        if(System.IO.File.Exists(filePathName))
        {
            using(System.IO.StreamReader sr = System.IO.File.OpenText(filePathName))
            {
                // Only the first line is read, which is enough because ToJson without
                // pretty-printing writes the whole object on one line, as the else branch and
                // OnDestroy do.
                constructor = sr.ReadLine();
                sr.Close();
            }

            // Replaces the default tracker. Fields absent from the JSON keep their default of
            // false; an empty file keeps the all-false tracker.
            if (!string.IsNullOrEmpty(constructor))
                tracker = JsonUtility.FromJson<AchievementTracker>(constructor);
        }
        else
        {
            // First run: the default tracker is written so the file exists for later sessions.
            System.IO.StreamWriter sw = System.IO.File.CreateText(filePathName);
            sw.WriteLine(JsonUtility.ToJson(tracker));
            sw.Close();
        }

        // Publishes the loaded state at once, so the PlayerPrefs key holds the current flags even
        // before anything is unlocked this session.
        PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));

        // A flag already true at load gets no listener. Once attached, a listener stays for the
        // whole session, so each handler re-checks its flag and later events do nothing.
        if (!tracker.generate)
        {
            generate.onClick.AddListener(generateAchieve);
        }

        if(!tracker.firstMapSaved)
        {
            savePNG.onClick.AddListener(savePNGAchieve);
        }

        if(!tracker.label)
        {
            labels.onClick.AddListener(labelAchieve);
        }

        if(!tracker.deletedPreset)
        {
            deletePreset.onClick.AddListener(delPreAchieve);
        }

        if(!tracker.savedPreset)
        {
            savePreset.onClick.AddListener(savPreAchieve);
        }

        if(!tracker.losUsed)
        {
            los.onValueChanged.AddListener(losNavAchieve);
        }

        if (!tracker.sliderUsed)
        {
            // Changing any one of the room-count sliders is enough to unlock this.
            for(int i = 0; i < roomNumbers.Length; i++)
            {
                roomNumbers[i].onValueChanged.AddListener(roomNumberAchieve);
            }
        }
    }

    private void Update()
    {
        // Polling runs every frame instead of listening to dropdown events. A flag that is already
        // true is never set or saved again, though the caption strings are still compared.
        checkAchieves();
    }

    /// <summary>
    /// Each check compares a dropdown's visible caption with its English and German label, so
    /// changing an option label means changing the strings here. Each block sets its flag once,
    /// mirrors the full tracker to PlayerPrefs and logs. Nothing is written to the file here; that
    /// waits for OnDestroy.
    /// </summary>
    public void checkAchieves()
    {
        if((shape.captionText.text == "Random Path" || shape.captionText.text == "Zufällig") && !tracker.randomUsed)
        {
            tracker.randomUsed = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("Achieved randomness");
        }

        if((shape.captionText.text == "Circle" || shape.captionText.text == "Kreis") && !tracker.circleUsed)
        {
            tracker.circleUsed = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("Achieved roundness");
        }

        if((shape.captionText.text == "Cross" || shape.captionText.text == "Kreuz A") && !tracker.crossUsed)
        {
            tracker.crossUsed = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("Achieved plusness");
        }

        if((shape.captionText.text == "B Cross" || shape.captionText.text == "Kreuz B") && !tracker.bCrossUsed)
        {
            tracker.bCrossUsed = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("Achieved extra plusness");
        }

        if((shape.captionText.text == "Diamond" || shape.captionText.text == "Diamant") && !tracker.diamondUsed)
        {
            tracker.diamondUsed = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("Achieved engagement");
        }

        if((shape.captionText.text == "Pyramid" || shape.captionText.text == "Pyramide") && !tracker.pyramidUsed)
        {
            tracker.pyramidUsed = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("Achieved chi chen itza");
        }

        if((shape.captionText.text == "Spindle" || shape.captionText.text == "Spindel") && !tracker.spindleUsed)
        {
            tracker.spindleUsed = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("Houston, we have a problem");
        }

        // Inverted test: any caption other than "Small" or "Klein" counts, so choosing any other
        // resolution sets reschange on the first frame it is shown.
        if(resolution.captionText.text != "Small" && resolution.captionText.text != "Klein" && !tracker.reschange)
        {
            tracker.reschange = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("Enhance!");
        }

        if((tileset.captionText.text == "Standard Tiles" || tileset.captionText.text == "Normale") && !tracker.standard)
        {
            tracker.standard = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("Ship Shape... Station Shape!");
        }

        if((tileset.captionText.text == "Greyscale Tiles" || tileset.captionText.text == "Graustufen") && !tracker.greyscale)
        {
            tracker.greyscale = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("Ye olde dayes void dock");
        }

        if((tileset.captionText.text == "Lettered Tiles" || tileset.captionText.text == "Nur Raumnamen") && !tracker.lettered)
        {
            tracker.lettered = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("This station has been to university don't you know");
        }

        if((tileset.captionText.text == "Alien Dark Tiles" || tileset.captionText.text == "Alien (dunkel)") && !tracker.alienDark)
        {
            tracker.alienDark = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("It's quiet, too quite... take out the motion trackers");
        }

        if((tileset.captionText.text == "Alien Light Tiles" || tileset.captionText.text == "Alien (hell)") && !tracker.alienLight)
        {
            tracker.alienLight = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("To improbability, and beyond!");
        }

        // Any non-empty seed text counts, including a single space.
        if(rng.text != string.Empty && !tracker.setRNG)
        {
            tracker.setRNG = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("To improbability, and beyond!");
        }

        // This and the next three checks are inverted: leaving the default or off option, in
        // either language, sets the flag.
        if(preset.captionText.text != "Default" && preset.captionText.text != "Standard" && !tracker.presetUsed)
        {
            tracker.presetUsed = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("Something different");
        }

        if(grid.captionText.text != "No Grid" && grid.captionText.text != "Raster Aus" && !tracker.gridUsed)
        {
            tracker.gridUsed = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("Off grid");
        }

        if(coords.captionText.text != "No Coords" && coords.captionText.text != "Keine Koordinaten" && !tracker.coordsUsed)
        {
            tracker.coordsUsed = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("bishop to queen 9");
        }

        if(fow.captionText.text != "No Fog of War" && fow.captionText.text != "Kein Fog of War" && !tracker.fowUsed)
        {
            tracker.fowUsed = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("it's getting dakr in here");
        }

        // Set when any weight toggle is off. With three toggles and only the second unchecked, the
        // loop sets the flag at i = 1; the flag test repeated inside the loop stops later
        // unchecked toggles from saving and logging again.
        if(!tracker.weightchange)
        {
            for(int i = 0; i < weightChange.Length; i++)
            {
                if(!weightChange[i].isOn && !tracker.weightchange)
                {
                    tracker.weightchange = true;
                    PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
                    Debug.Log("I'm feeling a bit piquant");
                }
            }
        }

        if(!tracker.groupByType)
        {
            // Unlike the weight check, this and the archetype check fire when any toggle is on.
            for(int i = 0; i < groupRoomTypes.Length; i++)
            {
                if(groupRoomTypes[i].isOn && !tracker.groupByType)
                {
                    tracker.groupByType = true;
                    PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
                    Debug.Log("Don't split the group");
                }
            }
        }

        if(!tracker.groupByArchetype)
        {
            for(int i = 0; i < groupRoomArchTypes.Length; i++)
            {
                if(groupRoomArchTypes[i].isOn && !tracker.groupByArchetype)
                {
                    tracker.groupByArchetype = true;
                    PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
                    Debug.Log("Don't split the arch group");
                }
            }
        }
       
    }

    /// <summary>
    /// The handlers below share one shape: do nothing if the flag is set, otherwise set it, mirror
    /// the tracker to PlayerPrefs and log.
    /// </summary>
    public void generateAchieve()
    {
        if(!tracker.generate)
        {
            tracker.generate = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("We need a plan");
        }
    }

    public void savePNGAchieve()
    {
        if(!tracker.firstMapSaved)
        {
            tracker.firstMapSaved = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("Duly noted");
        }
    }

    public void labelAchieve()
    {
        if(!tracker.label)
        {
            tracker.label = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("They feel kinda... sticky");
        }
    }

    public void delPreAchieve()
    {
        if(!tracker.deletedPreset)
        {
            tracker.deletedPreset = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("Only the lonely, well, only the new");
        }
    }

    public void savPreAchieve()
    {
        if(!tracker.savedPreset)
        {
            tracker.savedPreset = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("Only the lonely, well, only the new");
        }
    }

    /// <summary>
    /// The slider value is ignored; the parameter only matches the float signature of
    /// onValueChanged.
    /// </summary>
    public void losNavAchieve(float nothing)
    {
        if(!tracker.losUsed)
        {
            tracker.losUsed = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("Line of sight achieved");
        }
    }

    public void roomNumberAchieve(float nothing)
    {
        if(!tracker.sliderUsed)
        {
            tracker.sliderUsed = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
            Debug.Log("Room number changes ahoy");
        }
    }

    /// <summary>
    /// Start registers no listener for this handler, and unlike the others it does not log.
    /// </summary>
    public void hidenUI()
    {
        if(!tracker.hideUI)
        {
            tracker.hideUI = true;
            PlayerPrefs.SetString("Achieves", JsonUtility.ToJson(tracker));
        }
    }

    /// <summary>
    /// Overwrites the file with the current tracker. Flags set this session reach the disk only
    /// here, when this component is destroyed; until then PlayerPrefs holds the same JSON.
    /// </summary>
    public void OnDestroy()
    {
        System.IO.StreamWriter sw = System.IO.File.CreateText(filePathName);
        sw.WriteLine(JsonUtility.ToJson(tracker));
        sw.Close();
    }

    /// <summary>
    /// Serializable so JsonUtility can write and read its public bool fields by name, one flag per
    /// achievement. A renamed field no longer matches stored JSON and loads as false.
    /// </summary>
    [System.Serializable]
    public class AchievementTracker
    {
        //shape types
        public bool randomUsed;
        public bool crossUsed;
        public bool bCrossUsed;
        public bool circleUsed;
        public bool pyramidUsed;
        public bool diamondUsed;
        public bool spindleUsed;

        //saves and loads
        public bool firstMapSaved;
        public bool setRNG;
        public bool savedPreset;
        public bool presetUsed;
        public bool deletedPreset;

        //display stuff
        public bool gridUsed;
        public bool coordsUsed;
        public bool fowUsed;
        public bool losUsed;
        public bool sliderUsed;

        //room changing stuff
        public bool weightchange;
        public bool groupByType;
        public bool groupByArchetype;

        //other stuff
        public bool hideUI;
        public bool label;

        //tilesets
        public bool standard;
        public bool greyscale;
        public bool lettered;
        public bool alienDark;
        public bool alienLight;

        //resolution
        public bool reschange;

        /// <summary>
        /// Set only by generateAchieve, through the generate button listener.
        /// </summary>
        public bool generate;

        // constructor for values
        public AchievementTracker()
        {
            // Each assignment matches the default value of bool, so a new tracker starts with
            // every achievement locked.
            this.randomUsed = false;
            this.crossUsed = false;
            this.bCrossUsed = false;
            this.circleUsed = false;
            this.pyramidUsed = false;
            this.diamondUsed = false;
            this.spindleUsed = false;
            this.firstMapSaved = false;
            this.setRNG = false;
            this.savedPreset = false;
            this.presetUsed = false;
            this.deletedPreset = false;
            this.gridUsed = false; 
            this.coordsUsed = false;
            this.fowUsed = false;
            this.losUsed = false;
            this.sliderUsed = false;
            this.weightchange = false;
            this.groupByType = false;
            this.groupByArchetype = false;
            this.hideUI = false;
            this.label = false;
            this.standard = false;
            this.greyscale = false;
            this.lettered = false;
            this.alienDark = false;
            this.alienLight = false;
            this.reschange = false;
            this.generate = false;
        }
    }
}
