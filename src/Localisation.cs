/*
 * Switches the UI's labels, font sizes and dropdown option lists between English and German, and
 * keeps the choice in a one-line JSON config file in the persistent data folder. Start reads that
 * file, or creates it with the defaults, sets the language toggle from it and then calls
 * changeLanguage. changeLanguage reads the toggle, saves it through saveConfig, rewrites every
 * label and rebuilds every dropdown, and calls loadPresets to add the user preset files' names to
 * the preset dropdown. The toggle's isOn is the state everything turns on: Start writes it,
 * changeLanguage reads it, and the config object copies it to disk.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.IO;

/// <summary>
/// Every public field below must be assigned in the Inspector, because changeLanguage writes to
/// each one in turn with no null checks, and one empty slot stops the rest of the relabelling
/// partway through.
/// </summary>
public class Localisation : MonoBehaviour
{
    #region Labels

    /// <summary>
    /// The language switch: isOn true selects English and false selects German. Start sets it from
    /// the saved config, and changeLanguage reads only this toggle, never the config, to decide
    /// which branch to run.
    /// </summary>
    public Toggle isEnglish;

    #region Control Ribbon
    [Header("Control Ribbon")]
    public TMP_Dropdown controls;

    public TMP_Text density;
    public TMP_Text height;
    public TMP_Text width;
    public TMP_Text innerDiameter;
    public TMP_Text crossArmSize;
    public TMP_Text crossArmOffset;

    public TMP_Text generateStation;
    /// <summary>
    /// Like the other dropdowns, these have their options cleared and re-added on every language
    /// change and end at index 0, so any earlier selection in them is reset.
    /// </summary>
    public TMP_Dropdown stationTypes;
    public TMP_Dropdown resolutions;
    public TMP_Dropdown tileTypes;
    public TMP_Text savePNG;
    #endregion

    #region Preset Ribbon
    [Header("Presets Ribbon")]
    public TMP_Text hideUI;
    public TMP_Text roomlabels;
    public TMP_Text rngSeed;

    public TMP_Text deletePreset;
    /// <summary>
    /// Filled with the twelve built-in preset names and then, through loadPresets, one extra entry
    /// for each user .pset file, so user presets always come after index 11.
    /// </summary>
    public TMP_Dropdown presets;
    public TMP_Text savePreset;
    public TMP_Text presetName;
    #endregion

    #region Navigation Ribbon
    [Header("Navigation Ribbon")]
    public TMP_Dropdown grid;
    public TMP_Dropdown coords;
    public TMP_Dropdown coordsPosition;
    public TMP_Dropdown fow;
    public TMP_Text los;
    #endregion

    #region Setting Menu
    [Header("Setting Menu")]
    public TMP_Text volume;

    public TMP_Text editStation;


    public TMP_Text quit;
    public TMP_Text giveFeedback;
    #endregion

    #region Quit
    [Header("Quit Screen")]
    public TMP_Text query;
    public TMP_Text no;
    public TMP_Text desktop;
    public TMP_Text title;
    #endregion

    #region Room Names
    [Header("Room Names")]
    public TMP_Text landingPad;
    public TMP_Text briefing;
    public TMP_Text cargoBay;
    public TMP_Text ops;
    public TMP_Text armory;
    public TMP_Text barracks;
    public TMP_Text brig;
    public TMP_Text medBay;
    public TMP_Text engineering;
    public TMP_Text hydroponics;
    public TMP_Text powerGen;
    public TMP_Text research;
    public TMP_Text lectureHall;
    public TMP_Text lifeSupport;
    public TMP_Text quarters;
    public TMP_Text servers;
    public TMP_Text bar;
    public TMP_Text messHall;
    public TMP_Text recreation;
    public TMP_Text shops;
    public TMP_Text corridors;
    public TMP_Text unocupied;

    public TMP_Text navyType;
    public TMP_Text militaryType;
    public TMP_Text engineeringType;
    public TMP_Text supportType;
    public TMP_Text civilianType;

    /// <summary>
    /// Looped in parallel by index in changeLanguage, with the count taken from numbered, so
    /// weighted and group must each hold at least as many entries as numbered.
    /// </summary>
    [Header("N W G Arrays")]
    public TMP_Text[] numbered;
    public TMP_Text[] weighted;
    public TMP_Text[] group;
    #endregion

    #endregion

    /// <summary>
    /// Serializable so JsonUtility can fill it from a .pset file's JSON. In this class only its
    /// name is read, by loadPresets, to label the dropdown entry; the counts and flags are carried
    /// but not used here.
    /// </summary>
    [System.Serializable]
    private class Preset
    {
        // Preset File Config - Call the Following to COMPLETLY set up a Preset 
        // string namePreset - Simple Name
        // bool weightCorridor - BOOL for Corridor Weighted
        // bool groupCorridor - BOOL for Corridor Grouped
        #region Config Setup
        // Presets Name
        public string name;

        // Initial Room Configs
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

        // RoomSetGroup Config
        public bool corridorGroup;
        /// <summary>
        /// One group flag per room, declared in the same room order as the counts above. In the
        /// constructor's parameters the weight flag comes before the group flag for each room, the
        /// reverse of the order these fields are declared in.
        /// </summary>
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

        //RoomSetWeight Config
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

        /// <summary>
        /// Each room takes three parameters in the order weight flag, group flag, count, following
        /// the room order of the fields. For example Preset("X", true, false, 3, ...) gives name
        /// "X", corridorWeight true, corridorGroup false and corridors 3, and the next three
        /// arguments go to the empty room.
        /// </summary>
        public Preset(string namePreset, bool weightCorridor, bool groupCorridor, int corridorsNum, bool weightEmpty, bool groupEmpty, int emptyNum, bool weightLP, bool groupLP, int landingPadNum, bool weightBrief, bool groupBrief, int briefNum, bool weightCargo, bool groupCargo, int cargoNum, bool weightOps, bool groupOps, int opsNum, bool weightArmory, bool groupArmory, int armoryNum, bool weightBarracks, bool groupBarracks, int barracksNum, bool weightBrig, bool groupBrig, int brigNum, bool weightMedBay, bool groupMedBay, int medBayNum, bool weightEngineering, bool groupEngineering, int engineeringNum, bool weightHydropponics, bool groupHydroponics, int hydroponicsNum, bool weightPowerGen, bool groupPowerGen, int powerGenNum, bool weightResearch, bool groupResearch, int researchNum, bool weightLectureHall, bool groupLectureHall, int lectureHallNum, bool weightLifeSupport, bool groupLifeSupport, int lifeSupportNum, bool WeightLivingQuarters, bool groupLivingQuarter, int livingQuartersNum, bool weightServers, bool groupServers, int serversNum, bool weightBar, bool groupBar, int barNum, bool weightMessHall, bool groupMessHall, int messHallNum, bool weightRecRoom, bool groupRecRoom, int recRoomNum, bool weightShops, bool groupShops, int shopsNum)
        {
            name = namePreset;

            corridorGroup = groupCorridor;

            corridors = corridorsNum;
            empty = emptyNum;
            landingPad = landingPadNum;
            briefing = briefNum;
            cargoBay = cargoNum;
            ops = opsNum;
            armory = armoryNum;
            barracks = barracksNum;
            brig = brigNum;
            medBay = medBayNum;
            engineering = engineeringNum;
            hydroponics = hydroponicsNum;
            powerGen = powerGenNum;
            research = researchNum;
            lectureHall = lectureHallNum;
            lifeSupport = lifeSupportNum;
            livingQuarters = livingQuartersNum;
            servers = serversNum;
            bar = barNum;
            messHall = messHallNum;
            recRoom = recRoomNum;
            shops = shopsNum;

            emptyGroup = groupEmpty;
            landingPadGroup = groupLP;
            briefingGroup = groupBrief;
            cargoBayGroup = groupCargo;
            opsGroup = groupOps;
            armoryGroup = groupArmory;
            barracksGroup = groupBarracks;
            brigGroup = groupBrig;
            medBayGroup = groupMedBay;
            engineeringGroup = groupEngineering;
            hydroponicsGroup = groupHydroponics;
            powerGenGroup = groupPowerGen;
            researchGroup = groupResearch;
            lectureHallGroup = groupLectureHall;
            lifeSupportGroup = groupLifeSupport;
            livingQuartersGroup = groupLivingQuarter;
            serversGroup = groupServers;
            barGroup = groupBar;
            messHallGroup = groupMessHall;
            recRoomGroup = groupRecRoom;
            shopsGroup = groupShops;

            corridorWeight = weightCorridor;
            emptyWeight = weightEmpty;
            landingPadWeight = weightLP;
            briefingWeight = weightBrief;
            cargoBayWeight = weightCargo;
            opsWeight = weightOps;
            armoryWeight = weightArmory;
            barracksWeight = weightBarracks;
            brigWeight = weightBrig;
            medBayWeight = weightMedBay;
            engineeringWeight = weightEngineering;
            hydroponicsWeight = weightHydropponics;
            powerGenWeight = weightPowerGen;
            researchWeight = weightResearch;
            lectureHallWeight = weightLectureHall;
            lifeSupportWeight = weightLifeSupport;
            livingQuartersWeight = WeightLivingQuarters;
            serversWeight = weightServers;
            barWeight = weightBar;
            messHallWeight = weightMessHall;
            recRoomWeight = weightRecRoom;
            shopsWeight = weightShops;
        }

        /// <summary>
        /// The fallback layout: name "Default", three corridors, a count of 1 for every other room,
        /// every group flag false and every weight flag true.
        /// </summary>
        public Preset()
        {
            name = "Default";

            corridors = 3;
            empty = 1;
            landingPad = 1;
            briefing = 1;
            cargoBay = 1;
            ops = 1;
            armory = 1;
            barracks = 1;
            brig = 1;
            medBay = 1;
            engineering = 1;
            hydroponics = 1;
            powerGen = 1;
            research = 1;
            lectureHall = 1;
            lifeSupport = 1;
            livingQuarters = 1;
            servers = 1;
            bar = 1;
            messHall = 1;
            recRoom = 1;
            shops = 1;

            corridorGroup = false;
            emptyGroup = false;
            landingPadGroup = false;
            briefingGroup = false;
            cargoBayGroup = false;
            opsGroup = false;
            armoryGroup = false;
            barracksGroup = false;
            brigGroup = false;
            medBayGroup = false;
            engineeringGroup = false;
            hydroponicsGroup = false;
            powerGenGroup = false;
            researchGroup = false;
            lectureHallGroup = false;
            lifeSupportGroup = false;
            livingQuartersGroup = false;
            serversGroup = false;
            barGroup = false;
            messHallGroup = false;
            recRoomGroup = false;
            shopsGroup = false;

            corridorWeight = true;
            emptyWeight = true;
            landingPadWeight = true;
            briefingWeight = true;
            cargoBayWeight = true;
            opsWeight = true;
            armoryWeight = true;
            barracksWeight = true;
            brigWeight = true;
            medBayWeight = true;
            engineeringWeight = true;
            hydroponicsWeight = true;
            powerGenWeight = true;
            researchWeight = true;
            lectureHallWeight = true;
            lifeSupportWeight = true;
            livingQuartersWeight = true;
            serversWeight = true;
            barWeight = true;
            messHallWeight = true;
            recRoomWeight = true;
            shopsWeight = true;
        }
    }

    /// <summary>
    /// Holds the settings written to config.ini. JsonUtility writes and reads its public fields, so
    /// a new setting needs a public serializable field here to reach the file.
    /// </summary>
    [System.Serializable]
    public class config
    {
        // Config for the Localisation
        public bool isEnglish;

        /// <summary>
        /// Sets English as the default. This is the value Start writes when no config file exists
        /// yet, so a first run starts in English.
        /// </summary>
        public config()
        {
            isEnglish = true;
        }
    }

    // Save/Load Config
    string filePathName;
    /// <summary>
    /// Raw text of the config file's first line, passed to JsonUtility in Start; it is reset to
    /// empty before each read.
    /// </summary>
    string constructor;
    /// <summary>
    /// Folder that holds the user .pset files, set again on each loadPresets call from
    /// Application.dataPath.
    /// </summary>
    string path = string.Empty;
    /// <summary>
    /// The live settings object. It starts with English on, may be replaced by the loaded file in
    /// Start, is updated by changeLanguage and is written out in full by saveConfig.
    /// </summary>
    config configs = new config();

    /// <summary>
    /// Must run before changeLanguage or saveConfig is called, because it sets filePathName, and
    /// File.CreateText throws on a null path.
    /// </summary>
    public void Start()
    {
        //Set Up and Create Config
        filePathName = Application.persistentDataPath + "/config.ini";

        // Cleared so that no text left from an earlier read is ever parsed when the file now holds
        // nothing.
        constructor = string.Empty;

        // If the file exists only its first line is read. This is enough because
        // JsonUtility.ToJson without pretty printing writes the whole object on one line, which is
        // how saveConfig and the branch below store it.
        if (File.Exists(filePathName))
        {
            using (StreamReader stream = File.OpenText(filePathName))
            {
                constructor = stream.ReadLine();
                stream.Close();
            }
            // FromJson replaces configs entirely, so any field missing from the file takes its
            // type default, which for isEnglish is false, not the true the constructor sets. An
            // empty or cut-short file keeps the default, which changeLanguage below writes back.
            try
            {
                configs = JsonUtility.FromJson<config>(constructor) ?? configs;
            }
            catch (System.ArgumentException)
            {
            }
        }
        else
        {
            // With no file yet, the defaults are written at once (isEnglish true). changeLanguage
            // then writes the file again, so on this path the same content is written twice.
            StreamWriter steam = File.CreateText(filePathName);
            steam.WriteLine(JsonUtility.ToJson(configs));
            steam.Close();
        }

        // Tick Corresponding Language
        if (configs.isEnglish == true)
        {
            // The toggle must be set before changeLanguage runs, since that method looks only at
            // isOn. A stored false therefore gives the German labels straight away.
            isEnglish.isOn = true;
        }
        else
        {
            isEnglish.isOn = false;
        }

        // Applies the loaded language and saves it back. An unreadable file is thereby replaced
        // with the current settings.
        changeLanguage();
    }

    public void changeLanguage()
    {
        if (isEnglish.isOn == true)
        {
            // The choice is copied to the config and written to disk before any label changes, so
            // the file stays in step with the toggle even if a later step throws. saveConfig needs
            // filePathName, so this method works only after Start has run.
            configs.isEnglish = true;
            saveConfig();
            #region Public Labels
            //English
            landingPad.text = "Landing Pad"; landingPad.fontSize = 20;
            // Every room label gets size 20 here and size 16 in the German branch. Both branches
            // size the same set of labels, including hideUI, rngSeed, presetName and savePNG, so
            // switching back always restores the sizes. Any label resized in one branch must also
            // be resized in the other, or it keeps the last language's size.
            briefing.text = "Briefing"; briefing.fontSize = 20;
            cargoBay.text = "Cargo Bay"; cargoBay.fontSize = 20;
            ops.text = "Ops"; ops.fontSize = 20;
            armory.text = "Armory"; armory.fontSize = 20;
            barracks.text = "Barracks"; barracks.fontSize = 20;
            brig.text = "Brig"; brig.fontSize = 20;
            medBay.text = "Med Bay"; medBay.fontSize = 20;
            engineering.text = "Engineering"; engineering.fontSize = 20;
            hydroponics.text = "Hydroponics"; hydroponics.fontSize = 20;
            powerGen.text = "Power Gen"; powerGen.fontSize = 20;
            research.text = "Research"; research.fontSize = 20;
            lectureHall.text = "Lecture Hall"; lectureHall.fontSize = 20;
            lifeSupport.text = "Life Support"; lifeSupport.fontSize = 20;
            quarters.text = "Quarters"; quarters.fontSize = 20;
            servers.text = "Servers"; servers.fontSize = 20;
            bar.text = "Bar"; bar.fontSize = 20;
            messHall.text = "Mess Hall"; messHall.fontSize = 20;
            recreation.text = "Recreation"; recreation.fontSize = 20;
            shops.text = "Shops"; shops.fontSize = 20;
            corridors.text = "Corridors"; corridors.fontSize = 20;
            unocupied.text = "Unoccupied"; unocupied.fontSize = 20;

            navyType.text = "NAVY";
            militaryType.text = "MILITARY";
            engineeringType.text = "ENGINEERING";
            supportType.text = "SUPPORT";
            civilianType.text = "CIVILIAN";

            // All three arrays are written with the same index i. For example, numbered of length
            // 5 needs weighted and group of length 5 or more, or the loop throws
            // IndexOutOfRangeException.
            for (int i=0; i < numbered.Length; i++)
            {
                numbered[i].text = "N"; weighted[i].text="W"; group[i].text="G";
            }

            volume.text = "Volume";
            editStation.text = "Edit Station";
            quit.text = "Quit";
            giveFeedback.text = "Give Feedback";

            query.text = "Do you want to quit?\n\nYou will lose any unsaved progress";
            no.text = "Cancel";
            desktop.text = "Exit to Desktop";
            title.text = "Exit to Title";

            // Clear comes before Add, so repeated language changes replace the five options and
            // never stack them; without the Clear a second call would leave ten.
            grid.options.Clear();
            grid.options.Add(new TMP_Dropdown.OptionData() { text = "No Grid" });
            grid.options.Add(new TMP_Dropdown.OptionData() { text = "3x3 Grid" });
            grid.options.Add(new TMP_Dropdown.OptionData() { text = "4x4 Grid" });
            grid.options.Add(new TMP_Dropdown.OptionData() { text = "V Hex Grid" });
            grid.options.Add(new TMP_Dropdown.OptionData() { text = "H Hex Grid" });
            // Fixes Potential Error of Index being 0 >:T
            grid.value = 1;
            // TMP_Dropdown ignores an assignment equal to its current value. Setting 1 and then 0
            // makes the second assignment take effect, which refreshes the shown caption to the
            // newly added option text and raises onValueChanged for each step. Setting 0 alone,
            // when the value was already 0, would leave the caption showing the old language.
            grid.value = 0;

            coords.options.Clear();
            coords.options.Add(new TMP_Dropdown.OptionData() { text = "No Coords" });
            coords.options.Add(new TMP_Dropdown.OptionData() { text = "Bottom Left" });
            coords.options.Add(new TMP_Dropdown.OptionData() { text = "Bottom Right" });
            coords.options.Add(new TMP_Dropdown.OptionData() { text = "Top Left" });
            coords.options.Add(new TMP_Dropdown.OptionData() { text = "Top Right" });
            // Fixes Potential Error of Index being 0 >:T
            coords.value = 1;
            // Same step through index 1 as the grid dropdown, so the caption shows "No Coords"
            // from the rebuilt list.
            coords.value = 0;

            coordsPosition.options.Clear();
            coordsPosition.options.Add(new TMP_Dropdown.OptionData() { text = "Above FoW" });
            coordsPosition.options.Add(new TMP_Dropdown.OptionData() { text = "Below FoW" });
            // Fixes Potential Error of Index being 0 >:T
            coordsPosition.value = 1;
            // With only two options, index 1 is the highest valid step, so this list must keep at
            // least two entries for the same trick to work.
            coordsPosition.value = 0;

            fow.options.Clear();
            fow.options.Add(new TMP_Dropdown.OptionData() { text = "No Fog of War" });
            fow.options.Add(new TMP_Dropdown.OptionData() { text = "Fow Light" });
            fow.options.Add(new TMP_Dropdown.OptionData() { text = "FoW Dark" });
            // Fixes Potential Error of Index being 0 >:T
            fow.value = 1;
            // The fow list ends on its first option, "No Fog of War", the same as the other
            // dropdowns.
            fow.value = 0;

            los.text = "Line of Sight";

            hideUI.text = "Hide UI"; hideUI.fontSize = 20;
            roomlabels.text = "Room Labels";
            rngSeed.text = "Input RNG Seed"; rngSeed.fontSize = 16;

            deletePreset.text = "Delete Preset";
            savePreset.text = "Save as Preset";
            presetName.text = "Preset Name"; presetName.fontSize = 16;
            presets.options.Clear();
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Ark" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Civilian" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Default" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Engineering" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Farm" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Hospital" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Military" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Navy" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Recreation" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "ShipYard" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "SpaceHotel" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Support" });
            // Fixes Potential Error of Index being 0 >:T
            presets.value = 0;
            // Here the step goes through index 0 so that index 2, the "Default" entry, becomes the
            // selected preset, and the caption refreshes even when the value was 0 before. Entries
            // are set by position, so "Default" must stay third in this list.
            presets.value = 2;
            // Called after the twelve built-ins are added and selected, so user presets are
            // appended after them and the selection stays on "Default".
            loadPresets();

            controls.options.Clear();
            controls.options.Add(new TMP_Dropdown.OptionData() { text = "Basic" });
            controls.options.Add(new TMP_Dropdown.OptionData() { text = "Standard" });
            controls.options.Add(new TMP_Dropdown.OptionData() { text = "Advanced" });
            // Fixes Potential Error of Index being 0 >:T
            controls.value = 1;
            // The controls dropdown ends on "Basic" at index 0.
            controls.value = 0;

            stationTypes.options.Clear();
            stationTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Random Path" });
            stationTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Circle" });
            stationTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Cross" });
            stationTypes.options.Add(new TMP_Dropdown.OptionData() { text = "B Cross" });
            stationTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Diamond" });
            stationTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Pyramid" });
            stationTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Spindle" });
            // Fixes Potential Error of Index being 0 >:T
            stationTypes.value = 1;
            // The station shape dropdown ends on "Random Path" at index 0.
            stationTypes.value = 0;

            resolutions.options.Clear();
            resolutions.options.Add(new TMP_Dropdown.OptionData() { text = "Small" });
            resolutions.options.Add(new TMP_Dropdown.OptionData() { text = "Medium" });
            resolutions.options.Add(new TMP_Dropdown.OptionData() { text = "Large" });
            resolutions.options.Add(new TMP_Dropdown.OptionData() { text = "Extra Large" });
            // Fixes Potential Error of Index being 0 >:T
            resolutions.value = 1;
            // The resolution dropdown ends on "Small" at index 0.
            resolutions.value = 0;

            tileTypes.options.Clear();
            tileTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Standard Tiles" });
            tileTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Greyscale Tiles" });
            tileTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Lettered Tiles" });
            tileTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Alien Dark Tiles" });
            tileTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Alien Light Tiles" });
            // Fixes Potential Error of Index being 0 >:T
            tileTypes.value = 1;
            // The tile style dropdown ends on "Standard Tiles" at index 0.
            tileTypes.value = 0;

            density.text = "Density";
            height.text = "Max Height";
            width.text = "Max Width";
            innerDiameter.text = "Inner Diameter";
            crossArmSize.text = "Cross Arm Size";
            crossArmOffset.text = "Cross Arm Offset";

            generateStation.text = "Generate Station";
            // savePNG uses size 18 here and 15 in German. Both branches set it, so its size
            // follows the language like the others.
            savePNG.text = "Save as .PNG"; savePNG.fontSize = 18;

            #endregion
        }
        else if (!isEnglish.isOn)
        {
            // Runs whenever the toggle is off. It mirrors the English branch step for step, saving
            // first and then relabelling, so both branches must change together when a label or
            // dropdown is added.
            configs.isEnglish = false;
            saveConfig();
            #region Public Labels
            //German
            landingPad.text = "Landeplatz"; landingPad.fontSize = 16;
            // Long German words are split with "\n" into two lines, at the smaller size of 16 that
            // every German room label uses.
            briefing.text = "Einsatz-\nbesprechung"; briefing.fontSize = 16;
            cargoBay.text = "Laderaum"; cargoBay.fontSize = 16;
            ops.text = "Operations-\nzentrale"; ops.fontSize = 16;
            armory.text = "Waffenkammer"; armory.fontSize = 16;
            barracks.text = "Kaserne"; barracks.fontSize = 16;
            brig.text = "Knast"; brig.fontSize = 16;
            medBay.text = "Krankenstation"; medBay.fontSize = 16;
            engineering.text = "Maschinenraum"; engineering.fontSize = 16;
            hydroponics.text = "Hydrokultur"; hydroponics.fontSize = 16;
            powerGen.text = "Kraftwerk"; powerGen.fontSize = 16;
            research.text = "Forschung"; research.fontSize = 16;
            lectureHall.text = "Hörsaal"; lectureHall.fontSize = 16;
            lifeSupport.text = "Lebenserhal-\ntungssysteme"; lifeSupport.fontSize = 16;
            quarters.text = "Wohnbereiche"; quarters.fontSize = 16;
            servers.text = "Zentralserver"; servers.fontSize = 16;
            bar.text = "Bar"; bar.fontSize = 16;
            messHall.text = "Kantine"; messHall.fontSize = 16;
            recreation.text = "Freizeitzentrum"; recreation.fontSize = 16;
            shops.text = "Geschäfte"; shops.fontSize = 16;
            corridors.text = "Korridore"; corridors.fontSize = 16;
            unocupied.text = "Unbesetzt"; unocupied.fontSize = 16;

            navyType.text = "MARINE";
            militaryType.text = "MILITÄR";
            engineeringType.text = "TECHNIK";
            supportType.text = "SUPPORT";
            civilianType.text = "ZIVILISTEN";

            for (int i = 0; i < numbered.Length; i++)
            {
                // The letters are "A", "M" and "G" in place of the English "N", "W" and "G",
                // written to the same three arrays with the same length rule.
                numbered[i].text = "A"; weighted[i].text = "M"; group[i].text = "G";
            }

            volume.text = "Lautstärke";
            editStation.text = "Station Bearbeiten";
            quit.text = "Beenden";
            giveFeedback.text = "Feedback geben";

            query.text = "Programm beenden?\n\nDu wirst alle ungespeicherten Fortschritte verlieren";
            no.text = "Abbruch";
            desktop.text = "Beenden zum Desktop";
            title.text = "Beenden zum Hauptmenü";

            grid.options.Clear();
            grid.options.Add(new TMP_Dropdown.OptionData() { text = "Raster Aus" });
            grid.options.Add(new TMP_Dropdown.OptionData() { text = "Raster 3x3" });
            grid.options.Add(new TMP_Dropdown.OptionData() { text = "Raster 4x4" });
            grid.options.Add(new TMP_Dropdown.OptionData() { text = "Senkrecht Hex" });
            grid.options.Add(new TMP_Dropdown.OptionData() { text = "Horizontal Hex" });
            // Fixes Potential Error of Index being 0 >:T
            grid.value = 1;
            // Same step through index 1 as in the English branch, so the German option text
            // replaces the English caption.
            grid.value = 0;

            coords.options.Clear();
            coords.options.Add(new TMP_Dropdown.OptionData() { text = "Keine Koordinaten" });
            coords.options.Add(new TMP_Dropdown.OptionData() { text = "Unten Links" });
            coords.options.Add(new TMP_Dropdown.OptionData() { text = "Unten Rechts" });
            coords.options.Add(new TMP_Dropdown.OptionData() { text = "Oben Links" });
            coords.options.Add(new TMP_Dropdown.OptionData() { text = "Oben Rechts" });
            // Fixes Potential Error of Index being 0 >:T
            coords.value = 1;
            coords.value = 0;

            coordsPosition.options.Clear();
            coordsPosition.options.Add(new TMP_Dropdown.OptionData() { text = "Über FoW" });
            coordsPosition.options.Add(new TMP_Dropdown.OptionData() { text = "Unter FoW" });
            // Fixes Potential Error of Index being 0 >:T
            coordsPosition.value = 1;
            coordsPosition.value = 0;

            fow.options.Clear();
            fow.options.Add(new TMP_Dropdown.OptionData() { text = "Kein Fog of War" });
            fow.options.Add(new TMP_Dropdown.OptionData() { text = "FoW Hell" });
            fow.options.Add(new TMP_Dropdown.OptionData() { text = "Fow Dunkel" });
            // Fixes Potential Error of Index being 0 >:T
            fow.value = 1;
            fow.value = 0;

            los.text = "Sichtlinie";

            hideUI.text = "Oberfläche Aus"; hideUI.fontSize = 16;
            roomlabels.text = "Raumnamen";
            rngSeed.text = "Seed eingeben"; rngSeed.fontSize = 14;

            deletePreset.text = "Löschen";
            savePreset.text = "Speichern";
            // presetName drops to 12 here from 16 in English, and rngSeed drops from 16 to 14, to
            // fit these labels.
            presetName.text = "Voreinstellungname";presetName.fontSize = 12;
            presets.options.Clear();
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Arche" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Zivilisten" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Standard" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Maschinenraum" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Bauernhof" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Krankenhaus" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Militär" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Marine" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Freizeit" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Schiffswerft" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Support" });
            presets.options.Add(new TMP_Dropdown.OptionData() { text = "Weltraumhotel" });
            // Fixes Potential Error of Index being 0 >:T
            presets.value = 0;
            // As in the English branch, this ends on index 2, "Standard", which is the default
            // preset.
            presets.value = 2;
            // User preset names are added unchanged in both languages, because loadPresets takes
            // them from each file's JSON.
            loadPresets();

            controls.options.Clear();
            controls.options.Add(new TMP_Dropdown.OptionData() { text = "Einfach" });
            controls.options.Add(new TMP_Dropdown.OptionData() { text = "Normal" });
            controls.options.Add(new TMP_Dropdown.OptionData() { text = "Fortgeschritten" });
            // Fixes Potential Error of Index being 0 >:T
            controls.value = 1;
            controls.value = 0;

            stationTypes.options.Clear();
            stationTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Zufällig" });
            stationTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Kreis" });
            stationTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Kreuz A" });
            stationTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Kreuz B" });
            stationTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Diamant" });
            stationTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Pyramide" });
            stationTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Spindel" });
            // Fixes Potential Error of Index being 0 >:T
            stationTypes.value = 1;
            stationTypes.value = 0;

            resolutions.options.Clear();
            resolutions.options.Add(new TMP_Dropdown.OptionData() { text = "Klein" });
            resolutions.options.Add(new TMP_Dropdown.OptionData() { text = "Mittelgross" });
            resolutions.options.Add(new TMP_Dropdown.OptionData() { text = "Groß" });
            resolutions.options.Add(new TMP_Dropdown.OptionData() { text = "Extragroß" });
            // Fixes Potential Error of Index being 0 >:T
            resolutions.value = 1;
            resolutions.value = 0;

            tileTypes.options.Clear();
            tileTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Normale" });
            tileTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Graustufen" });
            tileTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Nur Raumnamen" });
            tileTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Alien (dunkel)" });
            tileTypes.options.Add(new TMP_Dropdown.OptionData() { text = "Alien (hell)" });
            // Fixes Potential Error of Index being 0 >:T
            tileTypes.value = 1;
            // The German tile list has five entries, like the English one, so both branches end on
            // the first tile style.
            tileTypes.value = 0;

            density.text = "Dichte";
            height.text = "Maximale Höhe";
            width.text = "Maximale Breite"; 
            innerDiameter.text = "Innendurchmesser";
            crossArmSize.text = "Traversenbreite";
            crossArmOffset.text = "Traversenversatz";

            generateStation.text = "Generieren";
            // Last step of the German relabelling. No dropdown index set earlier in this method
            // depends on the label texts.
            savePNG.text = "Als .PNG Speichern"; savePNG.fontSize = 15;
            #endregion
        }
    }

    /// <summary>
    /// Adds only to the current option list and never clears it, so calling it twice in a row lists
    /// each user preset twice. changeLanguage always clears and rebuilds the built-ins first.
    /// </summary>
    public void loadPresets()
    {
        // "/.." climbs from the data folder to its parent, so presets are looked for in a Presets
        // folder beside it. DirectoryInfo.GetFiles throws DirectoryNotFoundException if that
        // folder is missing.
        path = Application.dataPath + "/../Presets/";

        var info = new DirectoryInfo(path); // DirectoryInfo for the Extensions
        var fileInfo = info.GetFiles("*.pset"); // Filters out anything not .pset 


        for (int i = 0; i < fileInfo.Length; i++)
        {
            // A file is added only when its name, without ".pset", is none of the built-in presets,
            // which the list above already holds; the comparison is case-sensitive.
            string name = Path.GetFileNameWithoutExtension(fileInfo[i].Name);
            // The names are compared in English even while the German labels are shown. A file
            // named "Default.pset" is therefore skipped in both languages, but "default.pset" is
            // loaded.
            if (!(name == "Ark" || name == "Civilian" || name == "Default" ||
                name == "Engineering" || name == "Farm" || name == "Hospital" ||
                name == "Military" || name == "Navy" || name == "Recreation" ||
                name == "ShipYard" || name == "SpaceHotel" || name == "Support"))
            {
                // Each file is read up to its first line only.
                StreamReader stream = File.OpenText(path + fileInfo[i].Name); // Path is created this way so we can stay crossplatform
                string presetJson = stream.ReadLine();
                stream.Close();

                // The .pset must hold its whole JSON object on one line, since only the first line
                // is parsed. The dropdown text comes from the JSON's name field, not the file
                // name, so "a.pset" holding {"name":"Base"} is listed as "Base".
                Preset preset = JsonUtility.FromJson<Preset>(presetJson);

                // Appended in the order GetFiles returns the files, after all built-in entries, so
                // its index is 12 or higher.
                presets.options.Add(new TMP_Dropdown.OptionData() { text = preset.name }); // Adding to the Dropdown

            }
        }
    }

    /// <summary>
    /// File.CreateText overwrites any existing file, and ToJson without pretty printing writes a
    /// single line, which is the format Start reads back with ReadLine. filePathName must already
    /// have been set by Start.
    /// </summary>
    public void saveConfig()
    {
        StreamWriter steam = File.CreateText(filePathName);
        steam.WriteLine(JsonUtility.ToJson(configs));
        steam.Close();
    }
}
