/*
 * Switches the editor's interface text between English and German and keeps that choice in a
 * one-line JSON file in the app's persistent data folder. Start loads the file, or creates it
 * holding the default, and copies the stored flag onto the toggle. It then calls changeLanguage.
 * changeLanguage reads only the toggle, writes the flag back into the shared config object, saves
 * it through saveConfig and rewrites every bound label and dropdown option list. Both language
 * branches fill the same widgets, so switching either way leaves no text from the other language.
 */
using System;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A component whose text fields must all be assigned in the Inspector, because changeLanguage
/// writes to every one of them without null checks.
/// </summary>
public class CreatorLocalisation : MonoBehaviour
{
    /// <summary>
    /// The toggle's isOn value is the only input changeLanguage reads, so Start sets it from the
    /// saved config before the first call.
    /// </summary>
    public Toggle isEnglish;
    /// <summary>
    /// The shape that JsonUtility serialises to and from the file; the public field is what gets
    /// written, for example {"isEnglish":true}.
    /// </summary>
    [Serializable] public class config {
    public bool isEnglish;
    public config() {
      isEnglish = true;
    }
  }
  /// <summary>
  /// Set only in Start, so saveConfig, and changeLanguage through it, need Start to have run first
  /// or File.CreateText gets a null path.
  /// </summary>
  private string filePathName;
  /// <summary>
  /// Holds only the first line of the config file, which is all the JSON that saveConfig writes.
  /// </summary>
  private string constructor;
  private string path = string.Empty;
  /// <summary>
  /// Starts as the default object so there is a valid config even when no file exists yet.
  /// </summary>
  private config configs = new config();

    [Header("Control Ribbon")]
    public TMP_Dropdown controls;
    public TMP_Text moreOptions;
    public TMP_Text clearStation;
    public TMP_Text height;
    public TMP_Text width;
    public TMP_Text undo;
    public TMP_Text redo;
    public TMP_Text openFolder;
    public TMP_Dropdown resolutions;
    public TMP_Dropdown tileTypes;
    public TMP_Text savePNG;

    [Header("Presets Ribbon")]
    public TMP_Text hideUI;
    public TMP_Text roomlabels;

    [Header("Navigation Ribbon")]
    public TMP_Text saveStation;
    public TMP_Text loadStation;
    public TMP_Dropdown grid;
    public TMP_Dropdown coords;
    public TMP_Dropdown coordsPosition;
    public TMP_Dropdown fow;
    public TMP_Text los;

    [Header("Setting Menu")]
    public TMP_Text volume;
    public TMP_Text generate;
    public TMP_Text quit;
    public TMP_Text giveFeedback;

    [Header("Quit Screen")]
    public TMP_Text query;
    public TMP_Text no;
    public TMP_Text desktop;
    public TMP_Text title;

    [Header("Room Names")]
    public TMP_Text navyType;
    public TMP_Text militaryType;
    public TMP_Text engineeringType;
    public TMP_Text supportType;
    public TMP_Text civilianType;

    [Header("Special Controls")]
    public TMP_Text special;
    public TMP_Text specialcorridors;
    public TMP_Text drawCorridors;
    public TMP_Text dynamicExits;
    public TMP_Text overwriteRooms;
    public TMP_Text genRoomExits;
    public TMP_Text clearRoomExits;
    public TMP_Text rotations;

    public void Start()
    {
        // The file sits in Unity's per-user persistent folder, so the setting survives restarts
        // and reinstalls of the build.
        filePathName = Application.persistentDataPath + "/config.ini";
        constructor = string.Empty;
      if (File.Exists(filePathName)) {
        // Reading one line is enough because ToJson without pretty printing produces the whole
        // object on a single line.
        using (StreamReader file = File.OpenText(filePathName)) {
          constructor = file.ReadLine();
          file.Close();
        }
      // Replaces the default config with whatever the file holds. A file written by this class
      // always contains the isEnglish field; an empty or cut-short one keeps the default, which
      // changeLanguage below writes back.
      try {
        configs = JsonUtility.FromJson<config>(constructor) ?? configs;
      } catch (ArgumentException) {
      }
      } else {
      // On first run the file is created with the default, so later reads find {"isEnglish":true}.
      StreamWriter file = File.CreateText(filePathName);
        file.WriteLine(JsonUtility.ToJson(configs));
        file.Close();
      }
      // Copies the loaded flag onto the toggle, because changeLanguage ignores configs and reads
      // the toggle instead.
      if (configs.isEnglish) {
        isEnglish.isOn = true;
      } else {
        isEnglish.isOn = false;
      }
      // Applies the texts once at startup. The save inside changeLanguage also rewrites the file
      // with whatever was loaded or defaulted, which replaces an unreadable file with valid JSON.
      changeLanguage();
    }

    /// <summary>
    /// Public so that the UI can call it. The toggle state is stored and saved before any text
    /// changes, so the file reflects the choice even if a later widget assignment throws.
    /// </summary>
    public void changeLanguage()
    {
        if (isEnglish.isOn)
        {
            configs.isEnglish = true;
            // Saves on every call, including the one made from Start, so the file is rewritten
            // even when nothing changed.
            saveConfig();
            navyType.text = "NAVY";
            militaryType.text = "MILITARY";
            engineeringType.text = "ENGINEERING";
            supportType.text = "SUPPORT";
            civilianType.text = "CIVILIAN";
            volume.text = "Volume";
            generate.text = "Generate";
            quit.text = "Quit";
            giveFeedback.text = "Give Feedback";

            query.text = "Do you want to quit?\n\nYou will lose any unsaved progress";
            no.text = "Cancel";
            desktop.text = "Exit to Desktop";
            title.text = "Exit to Title";

            saveStation.text = "Save Station";
            loadStation.text = "Load Station";
            // The option list is cleared and rebuilt rather than relabelled. The German branch
            // adds the same count in the same order, so index n means the same setting in either
            // language, for example index 3 is the vertical hex grid in both.
            grid.options.Clear();
            grid.options.Add(new TMP_Dropdown.OptionData { text = "No Grid" });
            grid.options.Add(new TMP_Dropdown.OptionData { text = "3x3 Grid" });
            grid.options.Add(new TMP_Dropdown.OptionData { text = "4x4 Grid" });
            grid.options.Add(new TMP_Dropdown.OptionData { text = "V Hex Grid" });
            grid.options.Add(new TMP_Dropdown.OptionData { text = "H Hex Grid" });
            // Stepping the value to 1 and back to 0 makes the value setter refresh the caption
            // from the new list. Assigning 0 when the value is already 0 would leave the
            // old-language caption showing. Each language switch therefore also returns the
            // dropdown to its first option.
            grid.value = 1;
            grid.value = 0;
            coords.options.Clear();
            coords.options.Add(new TMP_Dropdown.OptionData { text = "No Coords" });
            coords.options.Add(new TMP_Dropdown.OptionData { text = "Bottom Left" });
            coords.options.Add(new TMP_Dropdown.OptionData { text = "Bottom Right" });
            coords.options.Add(new TMP_Dropdown.OptionData { text = "Top Left" });
            coords.options.Add(new TMP_Dropdown.OptionData { text = "Top Right" });
            coords.value = 1;
            coords.value = 0;
            coordsPosition.options.Clear();
            coordsPosition.options.Add(new TMP_Dropdown.OptionData { text = "Above FoW" });
            coordsPosition.options.Add(new TMP_Dropdown.OptionData { text = "Below FoW" });
            coordsPosition.value = 1;
            coordsPosition.value = 0;
            fow.options.Clear();
            fow.options.Add(new TMP_Dropdown.OptionData { text = "No Fog of War" });
            fow.options.Add(new TMP_Dropdown.OptionData { text = "Fow Light" });
            fow.options.Add(new TMP_Dropdown.OptionData { text = "FoW Dark" });
            fow.value = 1;
            fow.value = 0;
            // Plain text labels only need their text swapped, unlike the dropdowns above, which
            // need their lists rebuilt and reselected.
            los.text = "Line of Sight";

            hideUI.text = "Hide UI";
            // The font size is set per language, 20 here and 16 in the German branch, so both
            // branches must set it or the size from the last language stays.
            hideUI.fontSize = 20;
            roomlabels.text = "Room Labels";
            controls.options.Clear();
            controls.options.Add(new TMP_Dropdown.OptionData { text = "Basic" });
            controls.options.Add(new TMP_Dropdown.OptionData { text = "Standard" });
            // The controls dropdown has two entries, so the 1-then-0 step is the only value change
            // that forces its caption to refresh.
            controls.value = 1;
            controls.value = 0;
            moreOptions.text = "More Options";
            clearStation.text = "Clear Station";
            height.text = "Height";
            width.text = "Width";
            undo.text = "Undo";
            redo.text = "Redo";
            openFolder.text = "Open Folder";
            resolutions.options.Clear();
            resolutions.options.Add(new TMP_Dropdown.OptionData { text = "Small" });
            resolutions.options.Add(new TMP_Dropdown.OptionData { text = "Medium" });
            resolutions.options.Add(new TMP_Dropdown.OptionData { text = "Large" });
            resolutions.options.Add(new TMP_Dropdown.OptionData { text = "Extra Large" });
            resolutions.value = 1;
            resolutions.value = 0;
            tileTypes.options.Clear();
            tileTypes.options.Add(new TMP_Dropdown.OptionData { text = "Standard Tiles" });
            tileTypes.options.Add(new TMP_Dropdown.OptionData { text = "Greyscale Tiles" });
            tileTypes.options.Add(new TMP_Dropdown.OptionData { text = "Lettered Tiles" });
            tileTypes.options.Add(new TMP_Dropdown.OptionData { text = "Alien Dark Tiles" });
            tileTypes.options.Add(new TMP_Dropdown.OptionData { text = "Alien Light Tiles" });
            tileTypes.value = 1;
            tileTypes.value = 0;
            savePNG.text = "Save as .PNG";
            // Paired with 15 in the German branch, for the same reason as the font size of hideUI.
            savePNG.fontSize = 18;

            special.text = "SPECIAL";
            specialcorridors.text = "CORRIDORS";
            drawCorridors.text = "Draw Corridors";
            dynamicExits.text = "Dynamic Exits";
            overwriteRooms.text = "Overwrite Rooms";
            genRoomExits.text = "Generate Room Exits";
            clearRoomExits.text = "Clear All Room Exits";
            rotations.text = "ROTATIONS";
        }
        else if (!isEnglish.isOn)
        {
            // Stored before saving, for the same reason as in the English branch, so the German
            // choice is on disk as {"isEnglish":false} before the labels change.
            configs.isEnglish = false;
            saveConfig();
            navyType.text = "MARINE";
            militaryType.text = "MILITÄR";
            engineeringType.text = "TECHNIK";
            supportType.text = "SUPPORT";
            civilianType.text = "ZIVILISTEN";
            volume.text = "Lautstärke";
            generate.text = "Generieren";
            quit.text = "Beenden";
            giveFeedback.text = "Feedback geben";

            query.text = "Programm beenden?\n\nDu wirst alle ungespeicherten Fortschritte verlieren";
            no.text = "Abbruch";
            desktop.text = "Beenden zum Desktop";
            title.text = "Beenden zum Hauptmenü";

            saveStation.text = "Station Speichern";
            loadStation.text = "Station Laden";
            grid.options.Clear();
            grid.options.Add(new TMP_Dropdown.OptionData { text = "Raster Aus" });
            grid.options.Add(new TMP_Dropdown.OptionData { text = "Raster 3x3" });
            grid.options.Add(new TMP_Dropdown.OptionData { text = "Raster 4x4" });
            grid.options.Add(new TMP_Dropdown.OptionData { text = "Senkrecht Hex" });
            grid.options.Add(new TMP_Dropdown.OptionData { text = "Horizontal Hex" });
            grid.value = 1;
            grid.value = 0;
            coords.options.Clear();
            coords.options.Add(new TMP_Dropdown.OptionData { text = "Keine Koordinaten" });
            coords.options.Add(new TMP_Dropdown.OptionData { text = "Unten Links" });
            coords.options.Add(new TMP_Dropdown.OptionData { text = "Unten Rechts" });
            coords.options.Add(new TMP_Dropdown.OptionData { text = "Oben Links" });
            coords.options.Add(new TMP_Dropdown.OptionData { text = "Oben Rechts" });
            coords.value = 1;
            coords.value = 0;
            coordsPosition.options.Clear();
            coordsPosition.options.Add(new TMP_Dropdown.OptionData { text = "Über FoW" });
            coordsPosition.options.Add(new TMP_Dropdown.OptionData { text = "Unter FoW" });
            coordsPosition.value = 1;
            coordsPosition.value = 0;
            fow.options.Clear();
            fow.options.Add(new TMP_Dropdown.OptionData { text = "Kein Fog of War" });
            fow.options.Add(new TMP_Dropdown.OptionData { text = "FoW Hell" });
            fow.options.Add(new TMP_Dropdown.OptionData { text = "Fow Dunkel" });
            fow.value = 1;
            fow.value = 0;
            los.text = "Sichtlinie";

            hideUI.text = "Oberfläche Aus";
            hideUI.fontSize = 16;
            roomlabels.text = "Raumnamen";
            controls.options.Clear();
            controls.options.Add(new TMP_Dropdown.OptionData { text = "Einfach" });
            controls.options.Add(new TMP_Dropdown.OptionData { text = "Normal" });
            controls.value = 1;
            controls.value = 0;
            moreOptions.text = "Mehr Optionen";
            clearStation.text = "Station Löschen";
            height.text = "Höhe";
            width.text = "Breite";
            // Undo and Redo keep the same wording in both languages but are still assigned here,
            // which keeps the two branches covering the same set of widgets.
            undo.text = "Undo";
            redo.text = "Redo";
            openFolder.text = "Ordner Öffnen";
            resolutions.options.Clear();
            resolutions.options.Add(new TMP_Dropdown.OptionData { text = "Klein" });
            resolutions.options.Add(new TMP_Dropdown.OptionData { text = "Mittelgross" });
            resolutions.options.Add(new TMP_Dropdown.OptionData { text = "Groß" });
            resolutions.options.Add(new TMP_Dropdown.OptionData { text = "Extragroß" });
            resolutions.value = 1;
            resolutions.value = 0;
            tileTypes.options.Clear();
            tileTypes.options.Add(new TMP_Dropdown.OptionData { text = "Normale" });
            tileTypes.options.Add(new TMP_Dropdown.OptionData { text = "Graustufen" });
            tileTypes.options.Add(new TMP_Dropdown.OptionData { text = "Nur Raumnamen" });
            tileTypes.options.Add(new TMP_Dropdown.OptionData { text = "Alien (dunkel)" });
            tileTypes.options.Add(new TMP_Dropdown.OptionData { text = "Alien (hell)" });
            tileTypes.value = 1;
            tileTypes.value = 0;
            savePNG.text = "Als .PNG Speichern";
            // Leaves the German caption on the PNG button three points smaller than the English
            // one.
            savePNG.fontSize = 15;

            special.text = "SPEZIAL";
            specialcorridors.text = "KORRIDORE";
            drawCorridors.text = "Gänge Zeichnen";
            dynamicExits.text = "Dynamische Ausgänge";
            overwriteRooms.text = "Räume überschreiben";
            genRoomExits.text = "Raumausgänge Gen";
            clearRoomExits.text = "Raumausgänge Löschen";
            rotations.text = "DREHUNGEN";
        }
    }

    /// <summary>
    /// File.CreateText truncates an existing file or creates a new one, so after each call the file
    /// holds exactly one line of the current config.
    /// </summary>
    public void saveConfig() {
    StreamWriter file = File.CreateText(filePathName);
    file.WriteLine(JsonUtility.ToJson(configs));
    file.Close();
  }
}
