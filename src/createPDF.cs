/*
 * Exports the current station as a PNG in the user's Pictures folder, under a Space Stations
 * subfolder. savePNG reads the station size and seed from PlayerPrefs, loads floor, wall and room
 * layer images from the folder above the data path, stacks them per pixel and scales the result up
 * by 1 to 4 according to the size dropdown. The pointer handlers show the target path while
 * hovering and clear the text three seconds after leaving or after a save.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class createPDF : MonoBehaviour
{
    public TextMeshProUGUI pathText;
    [SerializeField] public TMP_Dropdown sizes;
    private int[] loadRooms;
    private int[] loadCorridors;
    private int[] loadFloorTiles;
    private int stationWidth;
    private int stationHeight;
    private int[,] roomType;
    private int[,] connections;
    private int[,] floorTiles;
    private Texture2D floorTex;
    private Texture2D wallTex;
    private Texture2D roomTex;
    private int stationSeed;
    /// <summary>
    /// Upscale factor chosen from the dropdown index; an index outside 0 to 3 keeps the last value.
    /// </summary>
    private int resMultiplier = 1;

    void Start()
    {

    }

    void Update()
    {

    }

    /// <summary>
    /// Builds the same file name savePNG writes, from the stored seed and the dropdown caption.
    /// </summary>
    public void showPathOnPointerEnter()
    {
        stationSeed = PlayerPrefs.GetInt("Station Seed");
        string filePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures) + "/Space Stations/";
        filePath += "Space Station " + stationSeed + " " + sizes.captionText.text + ".png";
        pathText.GetComponent<TMP_Text>().text = filePath;
    }
    public void showPathOnPointerExit()
    {
        StartCoroutine(disableText());
    }

    public void savePNG()
    {
        stationWidth = PlayerPrefs.GetInt("Station Width");
        stationHeight = PlayerPrefs.GetInt("Station Height");
        stationSeed = PlayerPrefs.GetInt("Station Seed");

        if (sizes.value == 0)
        {
            resMultiplier = 1;
        }
        else if (sizes.value == 1)
        {
            resMultiplier = 2;
        }
        else if (sizes.value == 2)
        {
            resMultiplier = 3;
        }
        else if (sizes.value == 3)
        {
            resMultiplier = 4;
        }

        string filePath = System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyPictures);
        filePath += "/Space Stations/";
        if (!System.IO.Directory.Exists(filePath))
        {
            System.IO.Directory.CreateDirectory(filePath);
        }
        filePath += "Space Station " + stationSeed + " " + sizes.captionText.text + ".png";
        // Output is width * 128 * r by height * 128 * r pixels; a 5 by 4 station at index 1 gives
        // 1280 by 1024.
        Texture2D newTex = new Texture2D(stationWidth * 128 * resMultiplier, stationHeight * 128 * resMultiplier, TextureFormat.ARGB32, false);
        Destroy(newTex);
        newTex = new Texture2D(stationWidth * 128 * resMultiplier, stationHeight * 128 * resMultiplier, TextureFormat.ARGB32, false);

        Color[] floorPixels = new Color[stationWidth * 128 * (stationHeight * 128)];
        Color[] wallPixels = new Color[stationWidth * 128 * (stationHeight * 128)];
        Color[] roomPixels = new Color[stationWidth * 128 * (stationHeight * 128)];
        Color[] newPixels = new Color[(stationWidth * 128 * resMultiplier) * (stationHeight * 128 * resMultiplier)];

        floorTex = new Texture2D(stationWidth * 128 * resMultiplier, stationHeight * 128 * resMultiplier, TextureFormat.ARGB32, false);
        wallTex = new Texture2D(stationWidth * 128 * resMultiplier, stationHeight * 128 * resMultiplier, TextureFormat.ARGB32, false);
        roomTex = new Texture2D(stationWidth * 128 * resMultiplier, stationHeight * 128 * resMultiplier, TextureFormat.ARGB32, false);

        floorTex.LoadImage(System.IO.File.ReadAllBytes(Application.dataPath + "/../floorTexture.png"));
        wallTex.LoadImage(System.IO.File.ReadAllBytes(Application.dataPath + "/../wallTexture.png"));
        roomTex.LoadImage(System.IO.File.ReadAllBytes(Application.dataPath + "/../roomTexture.png"));

        // Only the lower-left width * 128 by height * 128 block of each layer image is read, so
        // each layer file must be at least that large.
        floorPixels = floorTex.GetPixels(0, 0, (stationWidth * 128), (stationHeight * 128));
        wallPixels = wallTex.GetPixels(0, 0, (stationWidth * 128), (stationHeight * 128));
        roomPixels = roomTex.GetPixels(0, 0, (stationWidth * 128), (stationHeight * 128));

        // count is the output position of the current source pixel's block in units of r pixels;
        // after each source row it skips r - 1 output rows. With r = 2 and a 640-pixel source row,
        // the second row starts at count 1280, output index 2560, the start of output row 2.
        int count = 0;
        for (int i = 0; i < floorPixels.Length; i++)
        {
            for (int x = 0; x < resMultiplier * resMultiplier; x++)
            {
                // The first r sub-pixels fill the block's bottom row; in each, an opaque wall
                // pixel covers the floor and an opaque room pixel covers both.
                if (x < resMultiplier)
                {
                    newPixels[count * resMultiplier + x % resMultiplier] = floorPixels[i];
                    if (wallPixels[i].a != 0)
                    {
                        newPixels[count * resMultiplier + x % resMultiplier] = wallPixels[i];
                    }
                    if (roomPixels[i].a != 0)
                    {
                        newPixels[count * resMultiplier + x % resMultiplier] = roomPixels[i];
                    }
                }
                else
                {
                    // The other r * (r - 1) values of x take row offset x % (r - 1) + 1 and column
                    // x % r; r and r - 1 share no factor, so each pair is hit once. For r = 3, x =
                    // 3 to 8 gives rows 2,1,2,1,2,1 and columns 0,1,2,0,1,2. With r = 1 this
                    // branch is never reached, so the modulo never sees zero.
                    newPixels[count * resMultiplier + stationWidth * 128 * (((x % (resMultiplier - 1)) + 1) * resMultiplier) + x % resMultiplier] = floorPixels[i];
                    if (wallPixels[i].a != 0)
                    {
                        newPixels[count * resMultiplier + stationWidth * 128 * (((x % (resMultiplier - 1)) + 1) * resMultiplier) + x % resMultiplier] = wallPixels[i];
                    }
                    if (roomPixels[i].a != 0)
                    {
                        newPixels[count * resMultiplier + stationWidth * 128 * (((x % (resMultiplier - 1)) + 1) * resMultiplier) + x % resMultiplier] = roomPixels[i];
                    }
                }
            }
            count += 1;
            if (count % (stationWidth * 128) == 0)
            {
                count += (stationWidth * 128 * (resMultiplier - 1));
            }
        }

        newTex.SetPixels(newPixels);
        newTex.Apply();
        byte[] bytes = newTex.EncodeToPNG();
        System.IO.File.WriteAllBytes(filePath, bytes);
        // The four textures are created per export, so they are destroyed once the file is written.
        Destroy(floorTex);
        Destroy(wallTex);
        Destroy(roomTex);
        Destroy(newTex);
        // The label shows the full written path until disableText clears it.
        pathText.GetComponent<TMP_Text>().text = "Saved to: " + filePath;
        StartCoroutine(disableText());
    }

    /// <summary>
    /// Each hover exit and each save starts its own three-second timer.
    /// </summary>
    IEnumerator disableText()
    {
        yield return new WaitForSeconds(3f);
        pathText.text = string.Empty;
    }
}
