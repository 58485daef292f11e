/*
 * Drives a station generator settings panel. Every frame, Update copies slider values into their
 * text labels, shows or hides the slider rows the chosen shape uses, and picks English or German
 * captions from the isEnglish toggle. Start applies the control-level dropdown, and
 * changeControlLevel can apply it again later. The control level shows or hides the advanced
 * toggles and slides the standard panel in or out with two coroutines that share the timer and
 * yPos fields. changePrimarySecondary swaps between the primary counts panel and the secondary
 * weighting panel, keeping isPrimary and the button caption in step.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public class SliderUI : MonoBehaviour
{
    public TextMeshProUGUI primSecond;

    public Slider testSlider;
    public TMP_Dropdown shapes;

    /// <summary>
    /// Shared by hideStandard and showStandard. Each one stops the other before resetting timer, so
    /// only one coroutine drives these fields at a time.
    /// </summary>
    private float yPos, timer;

    public TMP_Dropdown controlLevel;

    public Toggle isEnglish;

    /// <summary>
    /// Moved only along y by the coroutines: anchored y 0 is fully shown and -345 is fully hidden.
    /// </summary>
    public GameObject standard;

    /// <summary>
    /// Shown only at the advanced control level, where changeToggles turns both arrays on or off
    /// together.
    /// </summary>
    public Toggle[] advancedGrouping;
    public TMP_Text[] advancedNumbers;

    //used to adjust available shape definitions
    public Slider crossArm;
    public Slider crossArmOffset;
    public Slider innerDiameter;
    /// <summary>
    /// Shows a diameter derived from innerDiameter in the ring branch of Update, not the raw slider
    /// value.
    /// </summary>
    public TextMeshProUGUI innerDiameterText;

    //station shape definition sliders
    public Slider stationHeight;
    public TextMeshProUGUI stationHeightText;
    public TextMeshProUGUI stationHeightName;
    public Slider stationWidth;
    public TextMeshProUGUI stationWidthText;
    public TextMeshProUGUI stationWidthName;
    public Slider stationDensity;
    public TextMeshProUGUI stationDensityText;
    public Slider corridorDensity;
    public TextMeshProUGUI corridorDensityText;
    public Slider secondaryPercent;
    public TextMeshProUGUI secondaryPercentText;

    //station content definition sliders
    public Slider numberLanding;
    public TextMeshProUGUI numberLandingText;
    public Slider numberOps;
    public TextMeshProUGUI numberOpsText;
    public Slider numberPower;
    public TextMeshProUGUI numberPowerText;
    public Slider numberCargo;
    public TextMeshProUGUI numberCargoText;
    public Slider numberMedBay;
    public TextMeshProUGUI numberMedBayText;
    public Slider numberQuarters;
    public TextMeshProUGUI numberQuartersText;
    public Slider numberMessHall;
    public TextMeshProUGUI numberMessHallText;
    public Slider numberLifeSupport;
    public TextMeshProUGUI numberLifeSupportText;
    public Slider numberEmpty;
    public TextMeshProUGUI numberEmptyText;
    public GameObject numberPrimaries;

    //station content definition weighting sliders
    public GameObject secondaryWeighting;
    public Slider armoryWeight;
    public TextMeshProUGUI armoryWeightText;
    public Slider barWeight;
    public TextMeshProUGUI barWeightText;
    public Slider barracksWeight;
    public TextMeshProUGUI barracksWeightText;
    public Slider brigWeight;
    public TextMeshProUGUI brigWeightText;
    public Slider engineeringWeight;
    public TextMeshProUGUI engineeringWeightText;
    public Slider hydroponicsWeight;
    public TextMeshProUGUI hydroponicsWeightText;
    public Slider lectureWeight;
    public TextMeshProUGUI lectureWeightText;
    public Slider recRoomWeight;
    public TextMeshProUGUI recRoomWeightText;
    public Slider researchWeight;
    public TextMeshProUGUI researchWeightText;
    public Slider serverWeight;
    public TextMeshProUGUI serverWeightText;
    public Slider shopsWeight;
    public TextMeshProUGUI shopsWeightText;

    /// <summary>
    /// Records which panel changePrimarySecondary last showed: true for numberPrimaries, false for
    /// secondaryWeighting. It starts true, so the first call switches to the weighting panel.
    /// </summary>
    private bool isPrimary = true;

    /// <summary>
    /// Sets the advanced toggles and the standard panel position from the dropdown's starting
    /// value.
    /// </summary>
    void Start ()
    {
        changeControlLevel();
    }

    public void changePrimarySecondary()
    {
        if(isPrimary)
        {
            numberPrimaries.SetActive(false);
            isPrimary = false;
            secondaryWeighting.SetActive(true);
            primSecond.text = "Primary > Secondary";
        }
        else
        {
            secondaryWeighting.SetActive(false);
            numberPrimaries.SetActive(true);
            isPrimary = true;
            primSecond.text = "Primary < Secondary";
        }
    }

    /// <summary>
    /// Runs every frame, so labels and row visibility follow slider and dropdown changes without
    /// change callbacks. It also rewrites innerDiameter's range and, for most shapes,
    /// stationHeight's value every frame.
    /// </summary>
    void Update ()
    {
        stationHeightText.text = stationHeight.value.ToString();
        stationWidthText.text = stationWidth.value.ToString();
        // These sliders hold fractions shown as whole percentages: 0.456 becomes 45.6, rounds to
        // 46 and shows as 46%.
        stationDensityText.text = Mathf.RoundToInt(stationDensity.value * 100).ToString() + "%";
        corridorDensityText.text = Mathf.RoundToInt(corridorDensity.value * 100).ToString() + "%";
        secondaryPercentText.text = Mathf.RoundToInt(secondaryPercent.value * 100).ToString() + "%";

        // A landing count of zero shows the placeholder # instead of 0.
        if (numberLanding.value == 0)
            numberLandingText.text = "#";
        else
            numberLandingText.text = numberLanding.value.ToString();

        numberOpsText.text = numberOps.value.ToString();
        numberPowerText.text = numberPower.value.ToString();
        numberCargoText.text = numberCargo.value.ToString();
        numberMedBayText.text = numberMedBay.value.ToString();
        numberQuartersText.text = numberQuarters.value.ToString();
        numberMessHallText.text = numberMessHall.value.ToString();
        numberLifeSupportText.text = numberLifeSupport.value.ToString();
        numberEmptyText.text = numberEmpty.value.ToString();

        armoryWeightText.text = armoryWeight.value.ToString();
        barWeightText.text = barWeight.value.ToString();
        barracksWeightText.text = barracksWeight.value.ToString();
        brigWeightText.text = brigWeight.value.ToString();
        engineeringWeightText.text = engineeringWeight.value.ToString();
        hydroponicsWeightText.text = hydroponicsWeight.value.ToString();
        lectureWeightText.text = lectureWeight.value.ToString();
        recRoomWeightText.text = recRoomWeight.value.ToString();
        researchWeightText.text = researchWeight.value.ToString();
        serverWeightText.text = serverWeight.value.ToString();
        shopsWeightText.text = shopsWeight.value.ToString();


        // Rows are hidden by toggling each slider's parent object rather than the slider itself.
        // Only shapes 0 and 6 keep the height row and let height differ from width, and only shape
        // 0 shows the density row.
        if(shapes.value == 0) //rect
        {
            stationHeight.transform.parent.gameObject.SetActive(true);
            crossArm.transform.parent.gameObject.SetActive(false);
            stationDensity.transform.parent.gameObject.SetActive(true);
            crossArmOffset.transform.parent.gameObject.SetActive(false);
            innerDiameter.transform.parent.gameObject.SetActive(false);
            if (isEnglish.isOn)
            {
                stationWidthName.text = "Max Width";
                stationHeightName.text = "Max Height";
            }
            else
            {
                stationWidthName.text = "Maximale Breite";
                stationHeightName.text = "Maximale Höhe";
            }
        }
        else if (shapes.value == 2) //x
        {
            stationHeight.transform.parent.gameObject.SetActive(false);
            crossArm.transform.parent.gameObject.SetActive(true);
            // The height row is hidden and height is overwritten with width every frame, so height
            // always equals width. Shapes 1, 3, 4 and 5 use the same lock.
            stationHeight.value = stationWidth.value;
            stationDensity.transform.parent.gameObject.SetActive(false);
            crossArmOffset.transform.parent.gameObject.SetActive(false);
            innerDiameter.transform.parent.gameObject.SetActive(false);
            if (isEnglish.isOn)
            {
                stationWidthName.text = "Width";
                stationHeightName.text = "Height";
            }
            else
            {
                stationWidthName.text = "Breite";
                stationHeightName.text = "Höhe";
            }
        }
        else if (shapes.value == 4) //circ
        {
            stationHeight.transform.parent.gameObject.SetActive(false);
            crossArm.transform.parent.gameObject.SetActive(false);
            stationHeight.value = stationWidth.value;
            stationDensity.transform.parent.gameObject.SetActive(false);
            crossArmOffset.transform.parent.gameObject.SetActive(false);
            innerDiameter.transform.parent.gameObject.SetActive(false);
            if (isEnglish.isOn)
            {
                stationWidthName.text = "Width";
                stationHeightName.text = "Height";
            }
            else
            {
                stationWidthName.text = "Breite";
                stationHeightName.text = "Höhe";
            }
        }
        else if (shapes.value == 3) //+
        {
            stationHeight.transform.parent.gameObject.SetActive(false);
            crossArm.transform.parent.gameObject.SetActive(true);
            stationHeight.value = stationWidth.value;
            stationDensity.transform.parent.gameObject.SetActive(false);
            crossArmOffset.transform.parent.gameObject.SetActive(true);
            innerDiameter.transform.parent.gameObject.SetActive(false);
            if (isEnglish.isOn)
            {
                stationWidthName.text = "Width";
                stationHeightName.text = "Height";
            }
            else
            {
                stationWidthName.text = "Breite";
                stationHeightName.text = "Höhe";
            }
        }
        else if (shapes.value == 1) //o
        {
            stationHeight.transform.parent.gameObject.SetActive(false);
            crossArm.transform.parent.gameObject.SetActive(false);
            stationHeight.value = stationWidth.value;
            stationDensity.transform.parent.gameObject.SetActive(false);
            crossArmOffset.transform.parent.gameObject.SetActive(false);
            innerDiameter.transform.parent.gameObject.SetActive(true);
            if (isEnglish.isOn)
            {
                stationWidthName.text = "Outer Diameter";
                stationHeightName.text = "Height";
            }
            else
            {
                stationWidthName.text = "Aussendurchmesser";
                stationHeightName.text = "Höhe";
            }

            // The label shows about twice the slider value, and both the range and the label
            // depend on whether the outer width is odd or even. If width is not a whole number,
            // neither branch runs and both stay as last set.
            int maxDiameter;
            
            if (stationWidth.value % 2 == 1)
            {
                // Example: width 11 gives (11 - 4) / 2 + 0.5 = 4, so the slider runs from 0 to 4.
                maxDiameter = (int)((stationWidth.value - 4) / 2 + 0.5f);
                innerDiameter.minValue = 0;
                innerDiameter.maxValue = maxDiameter;
                // For odd widths the label is 2 × value − 1, clamped at 0: value 0 shows 0 and
                // value 3 shows 5, so the inner diameter stays odd like the outer width.
                if (((innerDiameter.value - 0.5f) * 2) < 0)
                    innerDiameterText.text = "0";
                else
                    innerDiameterText.text = ((innerDiameter.value - 0.5f) * 2) + "";
            }
            else if (stationWidth.value % 2 == 0)
            {
                // Example: width 10 gives (10 - 4) / 2 = 3, so the slider runs from 0 to 3, and
                // value 3 shows 6, an even inner diameter for an even width.
                maxDiameter = (int)((stationWidth.value - 4) / 2);
                innerDiameter.minValue = 0;
                innerDiameter.maxValue = maxDiameter;
                innerDiameterText.text = (innerDiameter.value * 2) + "";
            }
        }
        else if (shapes.value == 6) //I
        {
            // As with shape 0, height stays independent of width here, but the density row is
            // hidden.
            stationHeight.transform.parent.gameObject.SetActive(true);
            crossArm.transform.parent.gameObject.SetActive(false);
            stationDensity.transform.parent.gameObject.SetActive(false);
            crossArmOffset.transform.parent.gameObject.SetActive(false);
            innerDiameter.transform.parent.gameObject.SetActive(false);
            if (isEnglish.isOn)
            {
                stationWidthName.text = "Max Width";
                stationHeightName.text = "Height";
            }
            else
            {
                stationWidthName.text = "Maximale Breite";
                stationHeightName.text = "Höhe";
            }
        }
        else if (shapes.value == 5) //Y
        {
            stationHeight.transform.parent.gameObject.SetActive(false);
            crossArm.transform.parent.gameObject.SetActive(false);
            stationHeight.value = stationWidth.value;
            stationDensity.transform.parent.gameObject.SetActive(false);
            crossArmOffset.transform.parent.gameObject.SetActive(false);
            innerDiameter.transform.parent.gameObject.SetActive(false);
            if (isEnglish.isOn)
            {
                stationWidthName.text = "Width";
                stationHeightName.text = "Height";
            }
            else
            {
                stationWidthName.text = "Breite";
                stationHeightName.text = "Höhe";
            }
        }
    }

    /// <summary>
    /// Works from the dropdown index: 0 hides the advanced toggles and slides the standard panel
    /// out, 1 and 2 slide it back in when it sits below y 0, and only 2 shows the advanced toggles.
    /// Any other index changes nothing.
    /// </summary>
    public void changeControlLevel()
    {
        if (controlLevel.value == 0)//basic
        {
            changeToggles(false);
            // Started by name so that the string form of StopCoroutine in the opposite coroutine
            // can cancel it.
            StartCoroutine("hideStandard");
            controlLevel.captionText.fontSize = 18;
        }
        else if (controlLevel.value == 1)//standard
        {
            changeToggles(false);
            // showStandard starts only when the panel is below its shown position, so choosing a
            // level while the panel is shown does not restart the slide.
            if (standard.GetComponent<RectTransform>().anchoredPosition.y < 0.0f)
                StartCoroutine("showStandard");
            controlLevel.captionText.fontSize = 18;
        }
        else if (controlLevel.value == 2)//advanced
        {
            changeToggles(true);
            if (standard.GetComponent<RectTransform>().anchoredPosition.y < 0.0f)
                StartCoroutine("showStandard");
            // The advanced level with German captions uses font size 13; every other case uses 18.
            if (isEnglish.isOn)
                controlLevel.captionText.fontSize = 18;
            else
                controlLevel.captionText.fontSize = 13;
        }
    }

    /// <summary>
    /// Slides the standard panel from y 0 down to -345, always starting from 0 whatever the panel's
    /// current position.
    /// </summary>
    IEnumerator hideStandard()
    {
        StopCoroutine("showStandard");

        timer = 0f;
        while (timer < 5f)
        {
            // SmoothStep clamps its third argument to 0..1, and timer grows by 20 × deltaTime, so
            // the slide ends after about 0.05 s. The loop then holds the end position until timer
            // reaches 5, about 0.25 s in total.
            yPos = Mathf.SmoothStep(0f, 345f, timer);
            // The Vector3 converts to the Vector2 anchoredPosition, dropping z, and x is reset to
            // 0 on every frame.
            standard.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, -yPos, 0f);
            timer += (Time.deltaTime * 20f);
            yield return null;
        }
    }

    /// <summary>
    /// Mirror of hideStandard: slides from y -345 up to 0 with the same timing, always starting
    /// from -345.
    /// </summary>
    IEnumerator showStandard()
    {
        StopCoroutine("hideStandard");

        timer = 0f;
        while(timer < 5f)
        {
            yPos = Mathf.SmoothStep(345f, 0f, timer);
            standard.GetComponent<RectTransform>().anchoredPosition = new Vector3(0f, -yPos, 0f);
            timer += (Time.deltaTime * 20f);
            yield return null;
        }
        yield return null;
    }

    /// <summary>
    /// Sets every entry of both advanced arrays active or inactive to match on; the two branches
    /// differ only in that value.
    /// </summary>
    public void changeToggles(bool on)
    {
        if(on)
        {
            for(int i = 0; i < advancedGrouping.Length; i++)
                advancedGrouping[i].gameObject.SetActive(true);

            for (int i = 0; i < advancedNumbers.Length; i++)
                advancedNumbers[i].gameObject.SetActive(true);
        }
        else
        {
            for (int i = 0; i < advancedGrouping.Length; i++)
                advancedGrouping[i].gameObject.SetActive(false);

            for (int i = 0; i < advancedNumbers.Length; i++)
                advancedNumbers[i].gameObject.SetActive(false);
        }
    }
}
