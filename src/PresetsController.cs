/*
 * Keeps station room presets as one-line JSON files in a Presets folder beside the application's
 * data folder, and links them to a dropdown, a name field and the room sliders and toggles. Start
 * fills the dropdown from the files, shows built-in presets by German labels when the language
 * toggle is off, and selects the default. savePresets copies the UI into a Preset and writes it
 * under a name made unique. deletePreset removes the selected file unless it is built-in, then
 * rebuilds the list. setPresets finds the file for the selected caption, copies it into the UI and
 * redraws the map. Start must run first, because it sets the folder path the other methods use.
 */
using System.Runtime.CompilerServices;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PresetsController : MonoBehaviour
{
    /// <summary>
    /// Plain data holder serialized with JsonUtility, which reads and writes public fields as JSON
    /// keys by field name, so renaming a field means existing .pset files no longer fill it. For
    /// each of the 22 room types it holds a count, a grouping flag and a weight flag, plus the
    /// preset's name, which is also the file stem and, for user presets, the dropdown label.
    /// </summary>
    [System.Serializable]
    private class Preset
    {
        /// <summary>
        /// Compared with captions by exact, case-sensitive string equality in the lookups below;
        /// the built-in English names also decide which German label is shown.
        /// </summary>
        public string name;

        #region Room Numbers
        /// <summary>
        /// Room counts, copied to and from the sliders as whole numbers; the default preset has 3
        /// corridors and 1 of every other room.
        /// </summary>
        public int corridors;
        public int empty;
        public int landingPad;
        public int briefing;
        public int cargoBay;
        public int ops;
        public int armory;
        public int barracks;
        public int brig;
        public int medBay;
        public int engineering;
        public int hydroponics;
        public int powerGen;
        public int research;
        public int lectureHall;
        public int lifeSupport;
        public int livingQuarters;
        public int servers;
        public int bar;
        public int messHall;
        public int recRoom;
        public int shops;
        #endregion

        #region Room Grouping
        /// <summary>
        /// Grouping flags, one per room type, mirrored by the Toggle Grouping toggles; every one is
        /// false in the default preset.
        /// </summary>
        public bool corridorGroup;
        public bool emptyGroup;
        public bool landingPadGroup;
        public bool briefingGroup;
        public bool cargoBayGroup;
        public bool opsGroup;
        public bool armoryGroup;
        public bool barracksGroup;
        public bool brigGroup;
        public bool medBayGroup;
        public bool engineeringGroup;
        public bool hydroponicsGroup;
        public bool powerGenGroup;
        public bool researchGroup;
        public bool lectureHallGroup;
        public bool lifeSupportGroup;
        public bool livingQuartersGroup;
        public bool serversGroup;
        public bool barGroup;
        public bool messHallGroup;
        public bool recRoomGroup;
        public bool shopsGroup;
        #endregion

        #region Room Spawning Weight
        /// <summary>
        /// Weight flags, one per room type, mirrored by the Toggle Weights toggles; every one is
        /// true in the default preset. This file only stores and displays them.
        /// </summary>
        public bool corridorWeight;
        public bool emptyWeight;
        public bool landingPadWeight;
        public bool briefingWeight;
        public bool cargoBayWeight;
        public bool opsWeight;
        public bool armoryWeight;
        public bool barracksWeight;
        public bool brigWeight;
        public bool medBayWeight;
        public bool engineeringWeight;
        public bool hydroponicsWeight;
        public bool powerGenWeight;
        public bool researchWeight;
        public bool lectureHallWeight;
        public bool lifeSupportWeight;
        public bool livingQuartersWeight;
        public bool serversWeight;
        public bool barWeight;
        public bool messHallWeight;
        public bool recRoomWeight;
        public bool shopsWeight;
        #endregion

        #region Constructors

        /// <summary>
        /// Takes the name and then, for each room in list order, a weight flag, a grouping flag and
        /// a count, 67 parameters in all. The parameter trio is weight, group, count while the
        /// fields are declared count, group, weight, so positional calls must follow the parameter
        /// list; corridorGroup is also assigned among the counts, so check all three blocks when
        /// adding a room.
        /// </summary>
        public Preset(string namePreset, bool weightCorridor, bool groupCorridor, int corridorsNum, bool weightEmpty, bool groupEmpty, int emptyNum, bool weightLP, bool groupLP, int landingPadNum, bool weightBrief, bool groupBrief,
            int briefNum, bool weightCargo, bool groupCargo, int cargoNum, bool weightOps, bool groupOps, int opsNum, bool weightArmory, bool groupArmory, int armoryNum, bool weightBarracks, bool groupBarracks, int barracksNum, bool weightBrig, bool groupBrig, int brigNum,
            bool weightMedBay, bool groupMedBay, int medBayNum, bool weightEngineering, bool groupEngineering, int engineeringNum, bool weightHydropponics, bool groupHydroponics, int hydroponicsNum, bool weightPowerGen, bool groupPowerGen, int powerGenNum,
            bool weightResearch, bool groupResearch, int researchNum, bool weightLectureHall, bool groupLectureHall, int lectureHallNum, bool weightLifeSupport, bool groupLifeSupport, int lifeSupportNum, bool WeightLivingQuarters, bool groupLivingQuarter, int livingQuartersNum,
            bool weightServers, bool groupServers, int serversNum, bool weightBar, bool groupBar, int barNum, bool weightMessHall, bool groupMessHall, int messHallNum, bool weightRecRoom, bool groupRecRoom, int recRoomNum, bool weightShops, bool groupShops, int shopsNum)
        {
            #region Constructor variable set
            this.name = namePreset;

            #region Rooms
            this.corridorGroup = groupCorridor;
            this.corridors = corridorsNum;
            this.empty = emptyNum;
            this.landingPad = landingPadNum;
            this.briefing = briefNum;
            this.cargoBay = cargoNum;
            this.ops = opsNum;
            this.armory = armoryNum;
            this.barracks = barracksNum;
            this.brig = brigNum;
            this.medBay = medBayNum;
            this.engineering = engineeringNum;
            this.hydroponics = hydroponicsNum;
            this.powerGen = powerGenNum;
            this.research = researchNum;
            this.lectureHall = lectureHallNum;
            this.lifeSupport = lifeSupportNum;
            this.livingQuarters = livingQuartersNum;
            this.servers = serversNum;
            this.bar = barNum;
            this.messHall = messHallNum;
            this.recRoom = recRoomNum;
            this.shops = shopsNum;
            #endregion

            #region Groups
            this.emptyGroup = groupEmpty;
            this.landingPadGroup = groupLP;
            this.briefingGroup = groupBrief;
            this.cargoBayGroup = groupCargo;
            this.opsGroup = groupOps;
            this.armoryGroup = groupArmory;
            this.barracksGroup = groupBarracks;
            this.brigGroup = groupBrig;
            this.medBayGroup = groupMedBay;
            this.engineeringGroup = groupEngineering;
            this.hydroponicsGroup = groupHydroponics;
            this.powerGenGroup = groupPowerGen;
            this.researchGroup = groupResearch;
            this.lectureHallGroup = groupLectureHall;
            this.lifeSupportGroup = groupLifeSupport;
            this.livingQuartersGroup = groupLivingQuarter;
            this.serversGroup = groupServers;
            this.barGroup = groupBar;
            this.messHallGroup = groupMessHall;
            this.recRoomGroup = groupRecRoom;
            this.shopsGroup = groupShops;

            #endregion

            #region Weights
            this.corridorWeight = weightCorridor;
            this.emptyWeight = weightEmpty;
            this.landingPadWeight = weightLP;
            this.briefingWeight = weightBrief;
            this.cargoBayWeight = weightCargo;
            this.opsWeight = weightOps;
            this.armoryWeight = weightArmory;
            this.barracksWeight = weightBarracks;
            this.brigWeight = weightBrig;
            this.medBayWeight = weightMedBay;
            this.engineeringWeight = weightEngineering;
            this.hydroponicsWeight = weightHydropponics;
            this.powerGenWeight = weightPowerGen;
            this.researchWeight = weightResearch;
            this.lectureHallWeight = weightLectureHall;
            this.lifeSupportWeight = weightLifeSupport;
            this.livingQuartersWeight = WeightLivingQuarters;
            this.serversWeight = weightServers;
            this.barWeight = weightBar;
            this.messHallWeight = weightMessHall;
            this.recRoomWeight = weightRecRoom;
            this.shopsWeight = weightShops;
            #endregion

            #endregion
        }
        /// <summary>
        /// Gives the fallback preset named Default; setPresets starts from it, so when no file
        /// matches the caption these are the values pushed to the UI.
        /// </summary>
        public Preset()
        {
            this.name = "Default";
            #region Rooms
            this.corridors = 3;
            this.empty = 1;
            this.landingPad = 1;
            this.briefing = 1;
            this.cargoBay = 1;
            this.ops = 1;
            this.armory = 1;
            this.barracks = 1;
            this.brig = 1;
            this.medBay = 1;
            this.engineering = 1;
            this.hydroponics = 1;
            this.powerGen = 1;
            this.research = 1;
            this.lectureHall = 1;
            this.lifeSupport = 1;
            this.livingQuarters = 1;
            this.servers = 1;
            this.bar = 1;
            this.messHall = 1;
            this.recRoom = 1;
            this.shops = 1;
            #endregion

            #region Groups
            this.corridorGroup = false;
            this.emptyGroup = false;
            this.landingPadGroup = false;
            this.briefingGroup = false;
            this.cargoBayGroup = false;
            this.opsGroup = false;
            this.armoryGroup = false;
            this.barracksGroup = false;
            this.brigGroup = false;
            this.medBayGroup = false;
            this.engineeringGroup = false;
            this.hydroponicsGroup = false;
            this.powerGenGroup = false;
            this.researchGroup = false;
            this.lectureHallGroup = false;
            this.lifeSupportGroup = false;
            this.livingQuartersGroup = false;
            this.serversGroup = false;
            this.barGroup = false;
            this.messHallGroup = false;
            this.recRoomGroup = false;
            this.shopsGroup = false;
            #endregion

            #region Weights
            this.corridorWeight = true;
            this.emptyWeight = true;
            this.landingPadWeight = true;
            this.briefingWeight = true;
            this.cargoBayWeight = true;
            this.opsWeight = true;
            this.armoryWeight = true;
            this.barracksWeight = true;
            this.brigWeight = true;
            this.medBayWeight = true;
            this.engineeringWeight = true;
            this.hydroponicsWeight = true;
            this.powerGenWeight = true;
            this.researchWeight = true;
            this.lectureHallWeight = true;
            this.lifeSupportWeight = true;
            this.livingQuartersWeight = true;
            this.serversWeight = true;
            this.barWeight = true;
            this.messHallWeight = true;
            this.recRoomWeight = true;
            this.shopsWeight = true;
            #endregion
        }
        #endregion
    }
    #region Private property list
    /// <summary>
    /// Folder of the .pset files, ending in a slash so file names can be appended directly. It
    /// stays empty until Start sets it, so the other methods rely on Start having run.
    /// </summary>
    private string path = string.Empty;
    #endregion

    #region Public property list
    /// <summary>
    /// Shows one option per preset file; its caption text is the key that deletePreset and
    /// setPresets use to find the file.
    /// </summary>
    public TMP_Dropdown presetter;
    /// <summary>
    /// Name used by savePresets; it is filled with a default when empty, extended with "+" on
    /// clashes, and cleared after a delete.
    /// </summary>
    public TMP_InputField presetName;

    /// <summary>
    /// When off, built-in preset names are shown by German labels and savePresets uses the German
    /// default name.
    /// </summary>
    public  Toggle isEnglish;

    /// <summary>
    /// One slider per room count; values are cast to int when saved, so a fractional value such as
    /// 2.7 is stored as 2.
    /// </summary>
    [Header("Rooms")]
    public Slider corridors;
    public Slider empty;
    public Slider landingPad;
    public Slider briefing;
    public Slider cargoBay;
    public Slider ops;
    public Slider armory;
    public Slider barracks;
    public Slider brig;
    public Slider medBay;
    public Slider engineering;
    public Slider hydroponics;
    public Slider powerGen;
    public Slider research;
    public Slider lectureHall;
    public Slider lifeSupport;
    public Slider livingQuarters;
    public Slider servers;
    public Slider bar;
    public Slider messHall;
    public Slider recRoom;
    public Slider shops;

    /// <summary>
    /// Weight toggles, read into and written from the preset's weight flags in the same room order
    /// as the sliders.
    /// </summary>
    [Header("Toggle Weights")]
    public Toggle corridorWeight;
    public Toggle emptyWeight;
    public Toggle landingPadWeight;
    public Toggle briefingWeight;
    public Toggle cargoBayWeight;
    public Toggle opsWeight;
    public Toggle armoryWeight;
    public Toggle barracksWeight;
    public Toggle brigWeight;
    public Toggle medBayWeight;
    public Toggle engineeringWeight;
    public Toggle hydroponicsWeight;
    public Toggle powerGenWeight;
    public Toggle researchWeight;
    public Toggle lectureHallWeight;
    public Toggle lifeSupportWeight;
    public Toggle livingQuartersWeight;
    public Toggle serversWeight;
    public Toggle barWeight;
    public Toggle messHallWeight;
    public Toggle recRoomWeight;
    public Toggle shopsWeight;

    /// <summary>
    /// Grouping toggles, handled the same way as the weight toggles.
    /// </summary>
    [Header("Toggle Grouping")]
    public Toggle corridorGroup;
    public Toggle emptyGroup;
    public Toggle landingPadGroup;
    public Toggle briefingGroup;
    public Toggle cargoBayGroup;
    public Toggle opsGroup;
    public Toggle armoryGroup;
    public Toggle barracksGroup;
    public Toggle brigGroup;
    public Toggle medBayGroup;
    public Toggle engineeringGroup;
    public Toggle hydroponicsGroup;
    public Toggle powerGenGroup;
    public Toggle researchGroup;
    public Toggle lectureHallGroup;
    public Toggle lifeSupportGroup;
    public Toggle livingQuartersGroup;
    public Toggle serversGroup;
    public Toggle barGroup;
    public Toggle messHallGroup;
    public Toggle recRoomGroup;
    public Toggle shopsGroup;
    #endregion
    /// <summary>
    /// Runs once when the component starts: sets the folder path, makes sure the folder exists and
    /// fills the dropdown with one option per .pset file.
    /// </summary>
    private void Start()
    {
        // Appending "/../" to Application.dataPath points at the folder that contains the data
        // folder, so presets sit beside it rather than inside it.
        path = Application.dataPath + "/../Presets/";

        // Removes the options the dropdown was set up with, so only presets found on disk are
        // listed.
        presetter.options.Clear();
        // Creating the folder first means GetFiles below finds an empty folder on first run
        // instead of failing on a missing one.
        if (!System.IO.Directory.Exists(path))
        {
            System.IO.Directory.CreateDirectory(path);
        }
        System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(path);
        // Only files ending in .pset are read, and the loop index i follows the order of this
        // array.
        System.IO.FileInfo[] fileInfo = info.GetFiles("*.pset");

        System.IO.StreamReader reader;
        for (int i = 0; i < fileInfo.Length; ++i)
        {
            reader = System.IO.File.OpenText(path + fileInfo[i].Name);
            // Only the first line is read, so each file must hold its JSON on one line, as
            // savePresets writes it.
            string file = reader.ReadLine();
            reader.Close();

            Preset prst;
            prst = JsonUtility.FromJson<Preset>(file);

            // English shows each stored name as it is. German shows the names listed below by
            // their German label and any other preset, such as one the user saved, by its stored
            // name, so every file gets one option and the indices follow the file order.
            if (isEnglish.isOn)
            {
                presetter.options.Add(new TMP_Dropdown.OptionData(prst.name));
            }
            else
            {
                // Built-in English names are matched one by one. The chosen label is what later
                // appears in the caption, so setPresets and deletePreset must recognise the same
                // labels.
                if (prst.name == "Ark")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Arche"));
                }
                else if (prst.name == "Civilian")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Zivilisten"));
                }
                else if (prst.name == "Default")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Standard"));
                }
                else if (prst.name == "Engineering")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Maschinenraum"));
                }
                else if (prst.name == "Farm")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Bauernhof"));
                }
                else if (prst.name == "Hospital")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Krankenhaus"));
                }
                else if (prst.name == "Military")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Militär"));
                }
                else if (prst.name == "Navy")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Marine"));
                }
                else if (prst.name == "Recreation")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Freizeit"));
                }
                else if (prst.name == "ShipYard")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Schiffswerft"));
                }
                else if (prst.name == "SpaceHotel")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Support"));
                }
                else if (prst.name == "Support")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Weltraumhotel"));
                }
                else
                {
                    // Names without a German label, such as saved user presets, are listed
                    // unchanged.
                    presetter.options.Add(new TMP_Dropdown.OptionData(prst.name));
                }
            }
            // Selects the default preset. The index is the file's position, which equals the option
            // index because every file adds one option.
            if (prst.name == "Default" || prst.name == "Standard")
            {
                presetter.value = i;
            }
        }
    }
    /// <summary>
    /// Saves the current slider and toggle state under the name in the input field, made unique
    /// against the options and the files on disk, and then selects the last dropdown entry.
    /// </summary>
    public void savePresets()
    {
        // Every room field of this new preset is overwritten from the UI below, so the saved file
        // reflects only what is on screen.
        Preset prst = new Preset();

        // An empty name becomes the language's default name, which then goes through the clash
        // scan below; if "Unnamed" is already listed, an empty field in English saves as
        // "Unnamed+".
        if(presetName.text == string.Empty)
        {
            if (isEnglish.isOn)
            {
                presetName.text = "Unnamed";
            }
            else
            {
                presetName.text = "Ungenannt";
            }
            
        }
        // Each match with an option or with a preset file on disk adds a "+", and the scan goes on
        // with the longer name. The file check also catches an English built-in name typed while
        // German labels are shown, and an "A+" listed before "A": typing "A" then gives "A++".
        for (int i = 0; i < presetter.options.Count; i++)
        {
            if(presetName.text == presetter.options[i].text || System.IO.File.Exists(path + presetName.text + ".pset"))
            {
                presetName.text = presetName.text + "+";
            }
        }
        // The final name serves as both the JSON name and the file stem, which is what lets
        // deletePreset find the file again from the caption.
        prst.name = presetName.text;

        #region Variable Setting
        // Casting the float slider values truncates toward zero, so the file always holds whole
        // counts.
        prst.corridors = (int)corridors.value;
        prst.empty = (int)empty.value;
        prst.landingPad = (int)landingPad.value;
        prst.briefing = (int)briefing.value;
        prst.cargoBay = (int)cargoBay.value;
        prst.ops = (int)ops.value;
        prst.armory = (int)armory.value;
        prst.barracks = (int)barracks.value;
        prst.brig = (int)brig.value;
        prst.medBay = (int)medBay.value;
        prst.engineering = (int)engineering.value;
        prst.hydroponics = (int)hydroponics.value;
        prst.powerGen = (int)powerGen.value;
        prst.research = (int)research.value;
        prst.lectureHall = (int)lectureHall.value;
        prst.lifeSupport = (int)lifeSupport.value;
        prst.livingQuarters = (int)livingQuarters.value;
        prst.servers = (int)servers.value;
        prst.bar = (int)bar.value;
        prst.messHall = (int)messHall.value;
        prst.recRoom = (int)recRoom.value;
        prst.shops = (int)shops.value;

        // Grouping and weight flags are copied straight from the toggles for all 22 rooms.
        prst.corridorGroup = corridorGroup.isOn;
        prst.emptyGroup = emptyGroup.isOn;
        prst.landingPadGroup = landingPadGroup.isOn;
        prst.briefingGroup = briefingGroup.isOn;
        prst.cargoBayGroup = cargoBayGroup.isOn;
        prst.opsGroup = opsGroup.isOn;
        prst.armoryGroup = armoryGroup.isOn;
        prst.barracksGroup = barracksGroup.isOn;
        prst.brigGroup = brigGroup.isOn;
        prst.medBayGroup = medBayGroup.isOn;
        prst.engineeringGroup =engineeringGroup.isOn;
        prst.hydroponicsGroup = hydroponicsGroup.isOn;
        prst.powerGenGroup = powerGenGroup.isOn;
        prst.researchGroup = researchGroup.isOn;
        prst.lectureHallGroup = lectureHallGroup.isOn;
        prst.lifeSupportGroup = lifeSupportGroup.isOn;
        prst.livingQuartersGroup = livingQuartersGroup.isOn;
        prst.serversGroup = serversGroup.isOn;
        prst.barGroup = barGroup.isOn;
        prst.messHallGroup = messHallGroup.isOn;
        prst.recRoomGroup = recRoomGroup.isOn;
        prst.shopsGroup = shopsGroup.isOn;

        prst.corridorWeight = corridorWeight.isOn;
        prst.emptyWeight = emptyWeight.isOn;
        prst.landingPadWeight = landingPadWeight.isOn;
        prst.briefingWeight = briefingWeight.isOn;
        prst.cargoBayWeight = cargoBayWeight.isOn;
        prst.opsWeight = opsWeight.isOn;
        prst.armoryWeight = armoryWeight.isOn;
        prst.barracksWeight = barracksWeight.isOn;
        prst.brigWeight = brigWeight.isOn;
        prst.medBayWeight = medBayWeight.isOn;
        prst.engineeringWeight = engineeringWeight.isOn;
        prst.hydroponicsWeight = hydroponicsWeight.isOn;
        prst.powerGenWeight = powerGenWeight.isOn;
        prst.researchWeight = researchWeight.isOn;
        prst.lectureHallWeight = lectureHallWeight.isOn;
        prst.lifeSupportWeight = lifeSupportWeight.isOn;
        prst.livingQuartersWeight = livingQuartersWeight.isOn;
        prst.serversWeight = serversWeight.isOn;
        prst.barWeight = barWeight.isOn;
        prst.messHallWeight = messHallWeight.isOn;
        prst.recRoomWeight = recRoomWeight.isOn;
        prst.shopsWeight = shopsWeight.isOn;
        #endregion

        // The renaming above steps past names that an option or a preset file already holds, so
        // File.CreateText does not overwrite those it checked.
        System.IO.StreamWriter writer = System.IO.File.CreateText(path + prst.name + ".pset");
        // ToJson without pretty printing returns compact JSON, and WriteLine puts it on the first
        // line of the file, matching the ReadLine used when loading.
        writer.WriteLine(JsonUtility.ToJson(prst));
        // Closing the writer flushes the text to disk before the dropdown is updated.
        writer.Close();

        // Adds the name as an option only when no entry has exactly that text, so repeated saves
        // don't duplicate a label.
        bool notListed = true;
        for (int i = 0; i < presetter.options.Count; i++)
        {
            if(presetter.options[i].text == prst.name)
            {
                notListed = false;
            }
        }
        if(notListed)
        {
            presetter.options.Add(new TMP_Dropdown.OptionData(prst.name));
        }
        // Selects the last entry, which is the one just added when notListed was true.
        presetter.value = presetter.options.Count - 1;
    }

    /// <summary>
    /// Deletes the file named by the selected caption unless that caption is a built-in preset name
    /// or one of its German labels. It then rebuilds the dropdown from the remaining files and
    /// selects the default preset again.
    /// </summary>
    public void deletePreset()
    {
        // English names and German labels are both checked because the caption shows whichever the
        // current language produced. The comparison is exact and case-sensitive, so a user preset
        // called "farm" is not in this list.
        if (presetter.captionText.text == "Default" || presetter.captionText.text == "Navy" || presetter.captionText.text == "Military" || presetter.captionText.text == "Engineering"
            || presetter.captionText.text == "Support" || presetter.captionText.text == "Civilian" || presetter.captionText.text == "SpaceHotel" || presetter.captionText.text == "Hospital"
            || presetter.captionText.text == "ShipYard" || presetter.captionText.text == "Farm" || presetter.captionText.text == "Ark" || presetter.captionText.text == "Recreation" || presetter.captionText.text == "Arche" || 
            presetter.captionText.text == "Zivilisten" || presetter.captionText.text == "Standard" || presetter.captionText.text == "Maschinenraum" || presetter.captionText.text == "Bauernhof" || 
            presetter.captionText.text == "Krankenhaus" || presetter.captionText.text == "Militär" || presetter.captionText.text == "Marine" || presetter.captionText.text == "Freizeit" || 
            presetter.captionText.text == "Schiffswerft" || presetter.captionText.text == "Weltraumhotel" || presetter.captionText.text == "Support")
        {
            // For a protected preset only the name field is cleared; nothing on disk or in the
            // list changes.
            presetName.text = string.Empty;
            return;
        }
        // The path is built from the caption, so this removes the intended file only when the
        // caption equals the file stem, as it does for presets saved by savePresets.
        System.IO.File.Delete(path + presetter.captionText.text + ".pset");

        // The list is rebuilt from disk rather than dropping one entry, so option indices again
        // match the file order used by the default selection below.
        presetter.options.Clear();

        System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(path);
        System.IO.FileInfo[] fileInfo = info.GetFiles("*.pset");

        System.IO.StreamReader reader;
        for (int i = 0; i < fileInfo.Length; ++i)
        {
            reader = System.IO.File.OpenText(path + fileInfo[i].Name);
            string file = reader.ReadLine();
            reader.Close();

            Preset prst;
            prst = JsonUtility.FromJson<Preset>(file);

            // Labels follow the same name-to-label rules as Start, so the two blocks must be
            // changed together to keep captions consistent.
            if (isEnglish.isOn)
            {
                presetter.options.Add(new TMP_Dropdown.OptionData(prst.name));
            }
            else
            {
                if (prst.name == "Ark")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Arche"));
                }
                else if (prst.name == "Civilian")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Zivilisten"));
                }
                else if (prst.name == "Default")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Standard"));
                }
                else if (prst.name == "Engineering")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Maschinenraum"));
                }
                else if (prst.name == "Farm")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Bauernhof"));
                }
                else if (prst.name == "Hospital")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Krankenhaus"));
                }
                else if (prst.name == "Military")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Militär"));
                }
                else if (prst.name == "Navy")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Marine"));
                }
                else if (prst.name == "Recreation")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Freizeit"));
                }
                else if (prst.name == "ShipYard")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Schiffswerft"));
                }
                else if (prst.name == "SpaceHotel")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Support"));
                }
                else if (prst.name == "Support")
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData("Weltraumhotel"));
                }
                else
                {
                    presetter.options.Add(new TMP_Dropdown.OptionData(prst.name));
                }
            }
            // Selects the default preset again after the rebuild; without a Default file this loop
            // sets no value.
            if (prst.name == "Default" || prst.name == "Standard")
            {
                presetter.value = i;
            }
        }
        // Clears the name field after a delete, as the protected branch does.
        presetName.text = string.Empty;
    }

    /// <summary>
    /// Applies the preset selected in the dropdown to all sliders and toggles, then redraws the
    /// station. It scans every .pset file and matches the caption either as the German label of a
    /// built-in name or as the stored name itself.
    /// </summary>
    public void setPresets()
    {
        System.IO.DirectoryInfo info = new System.IO.DirectoryInfo(path);
        // These are the fallback values: if no file matches the caption, the UI gets 3 corridors,
        // 1 of every other room, no grouping and all weights on.
        Preset prst = new Preset();
        System.IO.FileInfo[] fileInfo = info.GetFiles("*.pset");
        System.IO.StreamReader reader;
        // The scan does not stop at a match, so if several files carry the same name, the last one
        // in GetFiles order wins.
        for (int i = 0; i < fileInfo.Length; ++i)
        {
            reader = System.IO.File.OpenText(path + fileInfo[i].Name);
            string file = reader.ReadLine();
            reader.Close();

            Preset temp;
            temp = JsonUtility.FromJson<Preset>(file);
            // Each German caption is paired with the English name it stands for; a hit takes that
            // file and uses continue to skip the direct comparison below.
            if(presetter.captionText.text == "Arche" && temp.name == "Ark")
            {
                prst = temp;
                continue;
            }
            else if(presetter.captionText.text == "Zivilisten" && temp.name == "Civilian")
            {
                prst = temp;
                continue;
            }
            else if(presetter.captionText.text == "Standard" && temp.name == "Default")
            {
                prst = temp;
                continue;
            }
            else if(presetter.captionText.text == "Maschinenraum" && temp.name == "Engineering")
            {
                prst = temp;
                continue;
            }
            else if (presetter.captionText.text == "Bauernhof" && temp.name == "Farm")
            {
                prst = temp;
                continue;
            }
            else if (presetter.captionText.text == "Krankenhaus" && temp.name == "Hospital")
            {
                prst = temp;
                continue;
            }
            else if (presetter.captionText.text == "Militär" && temp.name == "Military")
            {
                prst = temp;
                continue;
            }
            else if (presetter.captionText.text == "Marine" && temp.name == "Navy")
            {
                prst = temp;
                continue;
            }
            else if (presetter.captionText.text == "Freizeit" && temp.name == "Recreation")
            {
                prst = temp;
                continue;
            }
            else if (presetter.captionText.text == "Schiffswerft" && temp.name == "ShipYard")
            {
                prst = temp;
                continue;
            }
            else if (presetter.captionText.text == "Weltraumhotel" && temp.name == "SpaceHotel")
            {
                prst = temp;
                continue;
            }
            else if (presetter.captionText.text == "Unterstützung" && temp.name == "Support")
            {
                prst = temp;
                continue;
            }
            // Direct match for English captions and for user presets, whose captions are their
            // stored names; for example, caption "Base2" picks the file whose name field is
            // "Base2".
            if(presetter.captionText.text == temp.name)
            {
                prst = temp;
            }
        }

        // Weights are written first, then counts, then grouping. Each assignment goes through the
        // Unity setter, which raises onValueChanged when the value changes, so any listeners on
        // these controls run during this copy.
        corridorWeight.isOn = prst.corridorWeight;
        emptyWeight.isOn = prst.emptyWeight;
        landingPadWeight.isOn = prst.landingPadWeight;
        briefingWeight.isOn = prst.briefingWeight;
        cargoBayWeight.isOn = prst.cargoBayWeight;
        opsWeight.isOn = prst.opsWeight;
        armoryWeight.isOn = prst.armoryWeight;
        barracksWeight.isOn = prst.barracksWeight;
        brigWeight.isOn = prst.brigWeight;
        medBayWeight.isOn = prst.medBayWeight;
        engineeringWeight.isOn = prst.engineeringWeight;
        hydroponicsWeight.isOn = prst.hydroponicsWeight;
        powerGenWeight.isOn = prst.powerGenWeight;
        researchWeight.isOn = prst.researchWeight;
        lectureHallWeight.isOn = prst.lectureHallWeight;
        lifeSupportWeight.isOn = prst.lifeSupportWeight;
        livingQuartersWeight.isOn = prst.livingQuartersWeight;
        serversWeight.isOn = prst.serversWeight;
        barWeight.isOn = prst.barWeight;
        messHallWeight.isOn = prst.messHallWeight;
        recRoomWeight.isOn = prst.recRoomWeight;
        shopsWeight.isOn = prst.shopsWeight;

        // Integer counts go into float slider values; a slider clamps to its own min and max, so a
        // stored count outside that range is not shown exactly.
        corridors.value = prst.corridors;
        empty.value = prst.empty;
        landingPad.value = prst.landingPad;
        briefing.value = prst.briefing;
        cargoBay.value = prst.cargoBay;
        ops.value = prst.ops;
        armory.value = prst.armory;
        barracks.value = prst.barracks;
        brig.value = prst.brig;
        medBay.value = prst.medBay;
        engineering.value = prst.engineering;
        hydroponics.value = prst.hydroponics;
        powerGen.value = prst.powerGen;
        research.value = prst.research;
        lectureHall.value = prst.lectureHall;
        lifeSupport.value = prst.lifeSupport;
        livingQuarters.value = prst.livingQuarters;
        servers.value = prst.servers;
        bar.value = prst.bar;
        messHall.value = prst.messHall;
        recRoom.value = prst.recRoom;
        shops.value = prst.shops;

        corridorGroup.isOn = prst.corridorGroup;
        emptyGroup.isOn = prst.emptyGroup;
        landingPadGroup.isOn = prst.landingPadGroup;
        briefingGroup.isOn = prst.briefingGroup;
        cargoBayGroup.isOn = prst.cargoBayGroup;
        opsGroup.isOn = prst.opsGroup;
        armoryGroup.isOn = prst.armoryGroup;
        barracksGroup.isOn = prst.barracksGroup;
        brigGroup.isOn = prst.brigGroup;
        medBayGroup.isOn = prst.medBayGroup;
        engineeringGroup.isOn = prst.engineeringGroup;
        hydroponicsGroup.isOn = prst.hydroponicsGroup;
        powerGenGroup.isOn = prst.powerGenGroup;
        researchGroup.isOn = prst.researchGroup;
        lectureHallGroup.isOn = prst.lectureHallGroup;
        lifeSupportGroup.isOn = prst.lifeSupportGroup;
        livingQuartersGroup.isOn = prst.livingQuartersGroup;
        serversGroup.isOn = prst.serversGroup;
        barGroup.isOn = prst.barGroup;
        messHallGroup.isOn = prst.messHallGroup;
        recRoomGroup.isOn = prst.recRoomGroup;
        shopsGroup.isOn = prst.shopsGroup;

        // The redraw comes only after every control is set, so it sees the whole preset. The
        // renderer is looked up by object name on each call; if no object named "_Map Gen" exists,
        // Find returns null and this line throws.
        GameObject.Find("_Map Gen").GetComponent<MapRender>().renderStation();
    }
}
