/*
 * Sets the main menu's labels to English or German and keeps that choice in a one-line JSON file
 * under the app's persistent data folder. On Awake the saved setting is read, or a default is
 * written if no file exists, and copied onto the language toggle. changeLanguage then reads the
 * toggle, rewrites every label and saves the file again. The toggle is the source of truth
 * whenever labels are set; the config object only mirrors it for saving.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Audio;
using System.IO;
using TMPro;

public class MenuLocaliser : MonoBehaviour 
{
    [System.Serializable]
    public class config
    {
        /// <summary>
        /// True selects the English labels and false the German ones.
        /// </summary>
        public bool isEnglish;

        /// <summary>
        /// A freshly made config is English, so a first run with no saved file shows English.
        /// </summary>
        public config()
        {
            isEnglish = true;
        }
    }

    /// <summary>
    /// Current setting; replaced by the parsed copy in Awake when the file holds valid JSON.
    /// </summary>
    private config configs = new config();

    public Toggle isEnglish;
    public TMP_Text generate, demoMode, create, build, quit, credits, progArt, music, pixelFont, helpFrom, lang, loc;

    private string filePathName;
    /// <summary>
    /// Raw text of the file's first line, reset to empty before each read.
    /// </summary>
    private string constructor;

    public void Awake()
    {
        // A per-user writable location; the same path is reused by saveConfig.
        filePathName = Application.persistentDataPath + "/config.ini";
        constructor = string.Empty;
        if (File.Exists(filePathName))
        {
            using (StreamReader sR = File.OpenText(filePathName))
            {
                // Only the first line is read, so the JSON must stay on a single line, as the
                // WriteLine calls here produce.
                constructor = sR.ReadLine();
                sR.Close();
            }
            // An empty or cut-short file keeps the default, which changeLanguage below writes back.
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
            StreamWriter sW = File.CreateText(filePathName);
            sW.WriteLine(JsonUtility.ToJson(configs));
            sW.Close();
        }

        // changeLanguage reads the toggle, not configs, so the saved choice must be copied onto
        // the toggle first.
        if(configs.isEnglish)
        {
            isEnglish.isOn = true;
        }
        else
        {
            isEnglish.isOn = false;
        }

        changeLanguage();
    }

    /// <summary>
    /// Every call saves the config, so Awake and each language switch rewrite the file.
    /// </summary>
    public void changeLanguage()
    {
        if (isEnglish.isOn)
        {
            generate.text = "GENERATE";
            demoMode.text = "Attract mode";
            create.text = "CREATE";
            build.text = "Build - 1.5";
            quit.text = "Quit";
            credits.text = "C r e d i t s";
            progArt.text = "Programming/Art" + "\n" + "\n" + "\n" +
                "Special Thanks To" + "\n" + "Alex Example" + "\n" + "Sam Sample" + "\n" +
                "Chris Placeholder";

            music.text = "Music By" + "\n" + "Pat Composer" + "\n" + "\n" + "And" + "\n" + "\n" +
                "\n";
            pixelFont.text = "Pixel Font by @fontmaker";
            helpFrom.text = "With Help From";
            lang.text = "Language: English";
            loc.text = "Localisation by Robin Translator";
            configs.isEnglish = true;
            saveConfig();
        }
        else
        {
            generate.text = "GENERIEREN";
            demoMode.text = "Demo-Modus";
            create.text = "NEUBAU";
            build.text = "Version - 1.5";
            quit.text = "Beenden";
            credits.text = "C r e d i t s";
            progArt.text = "Programmierung/Art" + "\n" + "\n" + "\n" +
                "Besonderer Dank an" + "\n" + "Alex Example" + "\n" + "Sam Sample" + "\n" + "Chris Placeholder";
            music.text = "Musik von" + "\n" + "Pat Composer" + "\n" + "\n" + "Und" + "\n" + "\n" +
                 "\n";
            pixelFont.text = "Pixelschrift von @fontmaker";
            helpFrom.text = "Mit Hilfe von";
            lang.text = "Sprache: Deutsch";
            loc.text = "Lokalisierung von Robin Translator";
            configs.isEnglish = false;
            saveConfig();
        }
    }

    /// <summary>
    /// File.CreateText truncates, so the file always holds exactly the latest setting.
    /// </summary>
    public void saveConfig()
    {
        StreamWriter sW = File.CreateText(filePathName);
        sW.WriteLine(JsonUtility.ToJson(configs));
        sW.Close();
    }

}
