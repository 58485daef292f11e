/*
 * Shows hover hints for the corridor-editing buttons in the text object named Path Text, in
 * English when the Language Selector toggle is on and in German otherwise, and clears the text
 * when the pointer leaves.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PathMouseOver : MonoBehaviour
{
    Toggle isEnglish;
    public void Start()
    {
        // Found once by name in Start, so each hint method reads the toggle's state at hover time
        // and needs Start to have run first.
        isEnglish = GameObject.Find("Language Selector").GetComponent<Toggle>();
    }
    public void drawCorEnter()
    {
        // Looked up by name on every call rather than cached, so the text object must keep exactly
        // that name.
        TMP_Text pathText = GameObject.Find("Path Text").GetComponent<TMP_Text>();
        if (isEnglish.isOn)
        {
            pathText.text = "Draw corridors onto the map by clicking and dragging";
        }
        else
        {
            pathText.text = "Erstelle Gänge auf der Karte, indem du klickst und ziehst";
        }
        
    }

    public void dynamicExitsEnter()
    {
        TMP_Text pathText = GameObject.Find("Path Text").GetComponent<TMP_Text>();
        if (isEnglish.isOn)
        {
            pathText.text = "Corridors will be created as you drag and drop rooms";
        }
        else
        {
            pathText.text = "Gänge werden hinzugefügt, wenn du Räume platzierst";
        }
    }

    public void overwriteRoomsEnter()
    {
        TMP_Text pathText = GameObject.Find("Path Text").GetComponent<TMP_Text>();
        if (isEnglish.isOn)
        {
            pathText.text = "Dragging corridors will overwrite any room";
        }
        else
        {
            pathText.text = "Gänge zu ziehen überschreibt Räume";
        }
    }

    public void genRoomExitsEnter()
    {
        TMP_Text pathText = GameObject.Find("Path Text").GetComponent<TMP_Text>();
        if (isEnglish.isOn)
        {
            pathText.text = "Generate exits and walls for any rooms that don't have them";
        }
        else
        {
            pathText.text = "Generiere Ausgänge und Wände für alle Räume, die diese noch nicht haben";
        }
    }

    public void clearCorsEnter()
    {
        TMP_Text pathText = GameObject.Find("Path Text").GetComponent<TMP_Text>();
        if (isEnglish.isOn)
        {
            pathText.text = "Clear exits and walls all from rooms on the map";
        }
        else
        {
            pathText.text = "Läsche Ausgänge und Wände von allen Räumen auf der Karte";
        }
    }

    public void clearPathExit()
    {
        // Clears the text at once, unlike the three-second delay CreatorRenderPNG uses for its
        // path display.
        TMP_Text pathText = GameObject.Find("Path Text").GetComponent<TMP_Text>();
        pathText.text = string.Empty;
    }
}
