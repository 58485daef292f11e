/*
 * Animates a creator layout in two independent ways: four stacked panels spread apart or close up
 * vertically, and rows of column panels spread or close horizontally along with their backgrounds.
 * Each public method checks a bool and starts one of a pair of named coroutines. Each coroutine
 * stops its opposite, resets the shared timer and eases an offset with SmoothStep every frame.
 * Only at the end does it flip its bool and button label, so pressing again mid-animation starts
 * the same direction again.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CreatorExpandUI : MonoBehaviour
{
    public GameObject navy;
    public GameObject military;
    public GameObject support;
    public GameObject civilian;
    /// <summary>
    /// Distance the inner vertical panels move; navy and civilian move twice this.
    /// </summary>
    public float expansionV = 123f;
    public TMP_Text expandV;
    private bool expandedV = false;
    /// <summary>
    /// The second, third, fourth and background arrays are indexed together up to second.Length, so
    /// the other arrays need at least that many entries.
    /// </summary>
    public GameObject[] second;
    public GameObject[] third;
    public GameObject[] fourth;
    public RawImage[] background;
    /// <summary>
    /// Per-column horizontal step: second shifts by it, third by twice it and fourth by three times
    /// it.
    /// </summary>
    public float expansionH = 83f;
    public TMP_Text expandH;
    public Button expandVButton;
    public Button expandHButton;

    private float timer;
    private float expansionVertSlerp = 0;
    private float expansionHorSlerp = 0;
    private bool expandedH = false;

    public void Start()
    {
    
    }

    public void expandVertically()
    {
        if (expandedV == false)
        {
            StartCoroutine("expandUp");
        }
        else
        {
            StartCoroutine("expandDown");
        }
    }

    IEnumerator expandUp()
    {
        StopCoroutine("expandDown");
        timer = 0;
        expansionVertSlerp = 0;
        // At 16 × deltaTime, timer passes 1 after about 1/16 s, where SmoothStep stops changing,
        // and the loop ends at 2, about 1/8 s.
        while (timer < 2f)
        {
            expansionVertSlerp = Mathf.SmoothStep(0, expansionV, timer);
            // Outer panels move twice as far as inner ones to keep equal gaps, for example navy
            // reaches -110 - 123*2 = -356.
            navy.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -110 - expansionVertSlerp * 2, 0);
            // With 123, military goes from -55 to -178 and support from 55 to 178.
            military.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -55 - expansionVertSlerp, 0);
            support.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 55 + expansionVertSlerp, 0);
            civilian.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 110 + expansionVertSlerp * 2, 0);

            timer += Time.deltaTime * 16f;
            yield return null;
        }
        // The flag and label change only after the loop has finished.
        expandV.text = "Contract Down";
        expandedV = true;
    }

    IEnumerator expandDown()
    {
        StopCoroutine("expandUp");
        timer = 0;
        expansionVertSlerp = 0;
         
        while (timer < 2f)
        {
            expansionVertSlerp = Mathf.SmoothStep(0, expansionV, timer);

            // These start values are where expandUp ends with expansionV 123 (-110 - 123*2 = -356).
            navy.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -356 + expansionVertSlerp * 2, 0);
            // Reverses expandUp: military returns from -178 to -55 and support from 178 to 55.
            military.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, -178 + expansionVertSlerp, 0);
            support.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 178 - expansionVertSlerp, 0);
            civilian.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 356 - expansionVertSlerp * 2, 0);

            timer += Time.deltaTime * 16f;
            yield return null;
        }
        expandV.text = "Expand Up";
        expandedV = false;
    }

    public void expandHorizontally()
    {
        if (expandedH == false)
        {
            StartCoroutine("expandOut");
        }
        else
        {
            StartCoroutine("expandIn");
        }
    }

    IEnumerator expandOut()
    {
        StopCoroutine("expandIn");
        timer = 0;
        expansionHorSlerp = 0;
        while (timer < 2f)
        {
            expansionHorSlerp = Mathf.SmoothStep(0, expansionH, timer);
            for (int a = 0; a < second.Length; a++)
            {
                // With 83, second goes from -716 to -633, third from -671 to -505 and fourth from
                // -626 to -377.
                second[a].GetComponent<RectTransform>().anchoredPosition = new Vector3(-716 + expansionHorSlerp, 175, 0);
                third[a].GetComponent<RectTransform>().anchoredPosition = new Vector3(-671 + expansionHorSlerp * 2, 175, 0);
                fourth[a].GetComponent<RectTransform>().anchoredPosition = new Vector3(-626 + expansionHorSlerp * 3, 175, 0);
                // The background widens by three column steps; with expansionH 83 it goes from
                // 263 to 512 wide.
                background[a].rectTransform.sizeDelta = new Vector2(263 + expansionHorSlerp * 3, 178);
                // The centre x moves by half the width gain, from -693.5 to -569 with 83 (249 / 2
                // = 124.5).
                background[a].GetComponent<RectTransform>().anchoredPosition = new Vector3((-569f - 124.5f) + expansionHorSlerp * 3 / 2, 200f, 0);
            }

            timer += Time.deltaTime * 16f;
            yield return null;
        }
        expandH.text = "Contract Across";
        expandedH = true;
    }

    IEnumerator expandIn()
    {
        StopCoroutine("expandOut");
        timer = 0;
        expansionHorSlerp = 0;
        while (timer < 2f)
        {
            expansionHorSlerp = Mathf.SmoothStep(0, expansionH, timer);
            for (int a = 0; a < second.Length; a++)
            {
                // The start values equal expandOut's end points for 83, so each column returns by
                // the same steps.
                second[a].GetComponent<RectTransform>().anchoredPosition = new Vector3(-633 - expansionHorSlerp, 175, 0);
                third[a].GetComponent<RectTransform>().anchoredPosition = new Vector3(-505 - expansionHorSlerp * 2, 175, 0);
                fourth[a].GetComponent<RectTransform>().anchoredPosition = new Vector3(-377 - expansionHorSlerp * 3, 175, 0);
                // These start values are where expandOut ends with the default expansionH of 83
                // (64 * 8 = 512 wide), so the background narrows back to 263 wide.
                background[a].rectTransform.sizeDelta = new Vector2(64 * 8 - expansionHorSlerp * 3, 178);
                // Centre x goes back from -569 to -693.5, again by half the width change.
                background[a].GetComponent<RectTransform>().anchoredPosition = new Vector3(-569f - expansionHorSlerp * 3 / 2, 200f, 0);
            }

            timer += Time.deltaTime * 16f;
            yield return null;
        }
        expandH.text = "Expand Across";
        expandedH = false;
    }

}
