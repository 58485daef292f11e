/*
 * Slides a panel between two heights and swaps a button label between a "more" and a "less" state,
 * in English or German depending on a toggle. changeButtonLevel reads the current label to pick a
 * direction and starts one of two coroutines. Each coroutine stops the other and, sharing the
 * timer and yPos fields, eases the panel's anchored y between -55 and -1.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CreatorChangeControlLevels : MonoBehaviour
{
    public GameObject standard;
    public TMP_Dropdown controlLevel;
    public TMP_Text buttonText;
    public Toggle isEnglish;

    private float timer;
    private float yPos;

	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        
	}

    public void changeButtonLevel()
    {
        // The label text is the only state kept, so text matching none of the four strings does
        // nothing.
        if (buttonText.text == "More Options" || buttonText.text == "Mehr Optionen")
        {
            StartCoroutine("raiseLevel");
            if (isEnglish.isOn)
            {
                buttonText.text = "Less Options";
            }
            else
            {
                buttonText.text = "Weniger Optionen";
            }
        }
        else if (buttonText.text == "Less Options" || buttonText.text == "Weniger Optionen")
        {
            StartCoroutine("lowerLevel");
            if (isEnglish.isOn)
            {
                buttonText.text = "More Options";
            }
            else
            {
                buttonText.text = "Mehr Optionen";
            }
        }
    }

    IEnumerator raiseLevel()
    {
        StopCoroutine("lowerLevel");
        timer = 0;

        while (timer < 5f)
        {
            // SmoothStep clamps its third argument to 0..1, so at 16 × deltaTime the panel arrives
            // after about 1/16 s and the loop holds it there until timer reaches 5.
            yPos = Mathf.SmoothStep(-55f, -1f, timer);
            standard.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, yPos, 0);
            timer += Time.deltaTime * 16f;
            yield return null;
        }
    }

    IEnumerator lowerLevel()
    {
        StopCoroutine("raiseLevel");
        timer = 0;

        while (timer < 5f)
        {
            yPos = Mathf.SmoothStep(-1f, -55f, timer);
            standard.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, yPos, 0);
            timer += Time.deltaTime * 16f;
            yield return null;
        }
    }
}
