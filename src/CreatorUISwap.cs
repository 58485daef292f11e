/*
 * Retextures two sets of UI images to match the tileset chosen in a dropdown. swapAtlas compares
 * the dropdown's caption with one English and one German label per tileset. It gives the room
 * images in uiTex that tileset's texture and the corridor images in corUITex its cor-prefixed
 * counterpart.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class CreatorUISwap : MonoBehaviour
{
    public RawImage [] uiTex;
    public RawImage [] corUITex;
    public TMP_Dropdown tileset;
    public Texture2D standard;
    public Texture2D greyscale;
    public Texture2D lettered;
    public Texture2D aliendark;
    public Texture2D alienlight;

    public Texture2D corStandard;
    public Texture2D corGreyscale;
    public Texture2D corLettered;
    public Texture2D corAliendark;
    public Texture2D corAlienlight;




    public void swapAtlas()
    {
        for (int i = 0; i < uiTex.Length; i++)
        {
            // Matching is by exact caption text, so renaming or translating a dropdown option
            // means editing these strings too; a caption that matches none leaves the image's
            // texture as it was.
            if (tileset.captionText.text == "Standard Tiles" || tileset.captionText.text == "Normale")
            {
                uiTex[i].texture = standard;
            }

            if (tileset.captionText.text == "Greyscale Tiles" || tileset.captionText.text == "Graustufen")
            {
                uiTex[i].texture = greyscale;
            }

            if (tileset.captionText.text == "Lettered Tiles" || tileset.captionText.text == "Nur Raumnamen")
            {
                uiTex[i].texture = lettered;
            }

            if (tileset.captionText.text == "Alien Dark Tiles" || tileset.captionText.text == "Alien (dunkel)")
            {
                uiTex[i].texture = aliendark;
            }

            if (tileset.captionText.text == "Alien Light Tiles" || tileset.captionText.text == "Alien (hell)")
            {
                uiTex[i].texture = alienlight;
            }
        }

        // Same label checks as above, applied to each corridor image; the two arrays may differ in
        // length, and each is walked on its own.
        for (int i = 0; i < corUITex.Length; i++)
        {
            if (tileset.captionText.text == "Standard Tiles" || tileset.captionText.text == "Normale")
            {
                corUITex[i].texture = corStandard;
            }

            if (tileset.captionText.text == "Greyscale Tiles" || tileset.captionText.text == "Graustufen")
            {
                corUITex[i].texture = corGreyscale;
            }

            if (tileset.captionText.text == "Lettered Tiles" || tileset.captionText.text == "Nur Raumnamen")
            {
                corUITex[i].texture = corLettered;
            }

            if (tileset.captionText.text == "Alien Dark Tiles" || tileset.captionText.text == "Alien (dunkel)")
            {
                corUITex[i].texture = corAliendark;
            }

            if (tileset.captionText.text == "Alien Light Tiles" || tileset.captionText.text == "Alien (hell)")
            {
                corUITex[i].texture = corAlienlight;
            }
        }

    }
}
