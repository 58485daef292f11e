/*
 * Slides a menu panel in and out along x and toggles a group of interface objects. Pointer enter
 * and exit run smoothed slide coroutines. Escape snaps the menu open or shut and sets escaped,
 * which makes the hover handlers return early until Escape is pressed again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

// Disables the user interface for showcasing purposes
public class HideUI : MonoBehaviour
{
    public TextMeshProUGUI changeUI;
    public GameObject hideThese;
    public GameObject menu;
    /// <summary>
    /// Shared by both slide coroutines; each stops the other before resetting it, so only one
    /// advances it at a time.
    /// </summary>
    private float timer;
    private float xPos;
    private bool escaped = false;
    public Toggle isEnglish;

    
    private bool visibleUI = true;

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // A slide still running from hover would go on moving the menu, so it stops here.
            StopCoroutine("menuExtract");
            StopCoroutine("menuRetract");
            if (escaped == false)
            {
                // Snaps to 740, the open position the hover slide ends at; the other branch uses
                // the hidden position of 1435.
                menu.GetComponent<RectTransform>().anchoredPosition = new Vector3(740f, 513, 0f);
                escaped = true;
            }
            else
            {
                menu.GetComponent<RectTransform>().anchoredPosition = new Vector3(1435f, 513, 0f);
                escaped = false;
            }

        }

    }

    public void disableUI()
    {
        if (visibleUI == true)
        {
            // The label names what the next click will do, in English or German depending on the
            // toggle; hidden mode dims it to half alpha and moves it from y -460 to -513.
            if (isEnglish.isOn == true)
            {
                changeUI.text = "Show UI";
            }
            else
            {
                changeUI.text = "Oberfläche An";
            }
            hideThese.SetActive(false);
            changeUI.color = new Color(1f, 1f, 1f, 0.5f);
            changeUI.GetComponent<RectTransform>().anchoredPosition = new Vector3(-850f, -513, 0f);
            visibleUI = false;
        }
        else if (visibleUI == false)
        {
            if (isEnglish.isOn == true)
            {
                changeUI.text = "Hide UI";
            }
            else
            {
                changeUI.text = "Oberfläche Aus";
            }
            hideThese.SetActive(true);
            changeUI.color = new Color(1f, 1f, 1f, 1f);
            changeUI.GetComponent<RectTransform>().anchoredPosition = new Vector3(-850f, -460f, 0f);
            visibleUI = true;
        }

    }

    public void pointerEnterMenu()
    {
        if (escaped == true)
            return;
        // Started by name because name-based StopCoroutine calls can only stop coroutines that
        // were started that way.
        StartCoroutine("menuExtract");
    }
    IEnumerator menuExtract()
    {
        StopCoroutine("menuRetract");
        timer = 0;
        while (timer < 5f)
        {
            // SmoothStep clamps timer to 0..1, so the menu reaches 740 once timer is 1. At 60 fps
            // timer grows by about 0.33 per frame, so the menu arrives in three frames and the
            // loop exits after fifteen.
            xPos = Mathf.SmoothStep(1435, 740, timer);

            menu.GetComponent<RectTransform>().anchoredPosition = new Vector3(xPos, 513, 0f);

            timer += Time.deltaTime * 20;

            yield return null;
        }
    }

    public void pointerExitMenu()
    {
        if (escaped == true)
            return;
        StartCoroutine("menuRetract");
    }
    IEnumerator menuRetract()
    {
        StopCoroutine("menuExtract");
        timer = 0;
        while (timer < 5f)
        {
            xPos = Mathf.SmoothStep(740, 1435, timer);

            menu.GetComponent<RectTransform>().anchoredPosition = new Vector3(xPos, 513, 0f);

            timer += Time.deltaTime * 20;

            yield return null;
        }
    }
}
