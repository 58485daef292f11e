/*
 * Rebuilds the station from the create button: it plays a click, disables the create and PNG
 * buttons, destroys any existing station objects and, after a short wait, instantiates the station
 * prefab at the origin. One frame later it reads the station size from PlayerPrefs and rebuilds
 * the export size dropdown in the chosen language, dropping sizes whose image would reach 8192
 * pixels on a side.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class createStation : MonoBehaviour
{

    public GameObject Station;
    public AudioClip click;
    public Button createButton;
    public Button savePNG;
    public TMP_Dropdown sizes;
    public Toggle isEnglish;

    private int stationWidth;
    private int stationHeight;

    public void create()
    {

        StartCoroutine(stationGen());
    }

    IEnumerator stationGen()
    {
        AudioSource audio1 = GetComponent<AudioSource>();
        audio1.clip = click;
        audio1.volume = 0.25f;
        audio1.PlayOneShot(click, 1f);

        createButton.interactable = false;
        savePNG.interactable = false;
        Destroy(GameObject.Find("SpaceStation"));
        Destroy(GameObject.Find("Refactored Station(Clone)"));

        // Destroy takes effect at the end of the frame, so the wait lets the old objects go before
        // the new one appears.
        yield return new WaitForSeconds(0.05f);

        Instantiate(Station, Vector3.zero, Quaternion.identity);
        yield return null;
        stationWidth = PlayerPrefs.GetInt("Station Width");
        stationHeight = PlayerPrefs.GetInt("Station Height");

        sizes.options.Clear();
        if (isEnglish.isOn)
        {
            sizes.options.Add(new TMP_Dropdown.OptionData() { text = "Small" });
            sizes.options.Add(new TMP_Dropdown.OptionData() { text = "Medium" });
            sizes.options.Add(new TMP_Dropdown.OptionData() { text = "Large" });
            sizes.options.Add(new TMP_Dropdown.OptionData() { text = "Extra Large" });
        }
        else
        {
            sizes.options.Add(new TMP_Dropdown.OptionData() { text = "Klein" });
            sizes.options.Add(new TMP_Dropdown.OptionData() { text = "Mittel" });
            sizes.options.Add(new TMP_Dropdown.OptionData() { text = "Groß" });
            sizes.options.Add(new TMP_Dropdown.OptionData() { text = "Extragroß" });
        }
        // Setting 1 and then 0 forces a value change, so the caption shows the first new option
        // even when 0 was already selected.
        sizes.value = 1;
        sizes.value = 0;
        int maxTextureSize = 8192;    //change in case more texture sizes are needed, with the current settings: Unity will only export up to 8192x8192 pixels, supposedly since 4096x4096 is the maximum the graphic card will display
        // Options are removed from the highest index down; a size that fails at 3x also fails at
        // 4x, so each RemoveAt still finds its entry. Example: width 16 gives 16 * 128 * 4 = 8192,
        // dropping Extra Large, while 16 * 128 * 3 = 6144 keeps Large.
        if ((stationWidth * 128 * 4) >= maxTextureSize || (stationHeight * 128 * 4) >= maxTextureSize)
        {
            sizes.options.RemoveAt(3);
        }
        if ((stationWidth * 128 * 3) >= maxTextureSize || (stationHeight * 128 * 3) >= maxTextureSize)
        {
            sizes.options.RemoveAt(2);
        }
        if ((stationWidth * 128 * 2) >= maxTextureSize || (stationHeight * 128 * 2) >= maxTextureSize)
        {
            sizes.options.RemoveAt(1);
        }
    }
}
