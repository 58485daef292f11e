using UnityEngine.UI;
using UnityEngine;
using TMPro;

/**
 * The logic of the user interface for the demo designer section of the program.
 */
public class DemoSliderUI : MonoBehaviour
{
    //Everything here is assigned in the Unity inspector.
    [SerializeField] public TextMeshProUGUI primSecond;
    //Assorted dropdowns and corresponding on-off target objects for swapping between control levels.
    [SerializeField] public TMP_Dropdown shapes;
    [SerializeField] public TMP_Dropdown controlLevel;
    //The GameObject shown for standard and advanced control and hidden for basic control.
    [SerializeField] public GameObject standard;
    //The toggles and text objects that are only shown for advanced control.
    [SerializeField] public UnityEngine.UI.Toggle[] advancedGrouping;
    [SerializeField] public TMP_Text[] advancedNumbers;
    //These are all assorted sliders, with corresponding display text, for the station designer. The interactable GameObjects
    //that change how a station is generated.
    [SerializeField] public Slider crossArm;
    [SerializeField] public Slider crossArmOffset;
    [SerializeField] public Slider innerDiameter;
    [SerializeField] public TextMeshProUGUI innerDiameterText;
    [SerializeField] public Slider stationHeight;
    [SerializeField] public TextMeshProUGUI stationHeightText;
    [SerializeField] public TextMeshProUGUI stationHeightName;
    [SerializeField] public Slider stationWidth;
    [SerializeField] public TextMeshProUGUI stationWidthText;
    [SerializeField] public TextMeshProUGUI stationWidthName;
    [SerializeField] public Slider stationDensity;
    [SerializeField] public TextMeshProUGUI stationDensityText;
    [SerializeField] public Slider corridorDensity;
    [SerializeField] public TextMeshProUGUI corridorDensityText;
    [SerializeField] public Slider secondaryPercent;
    [SerializeField] public TextMeshProUGUI secondaryPercentText;
    [SerializeField] public Slider numberLanding;
    [SerializeField] public TextMeshProUGUI numberLandingText;
    [SerializeField] public Slider numberOps;
    [SerializeField] public TextMeshProUGUI numberOpsText;
    [SerializeField] public Slider numberPower;
    [SerializeField] public TextMeshProUGUI numberPowerText;
    [SerializeField] public Slider numberCargo;
    [SerializeField] public TextMeshProUGUI numberCargoText;
    [SerializeField] public Slider numberMedBay;
    [SerializeField] public TextMeshProUGUI numberMedBayText;
    [SerializeField] public Slider numberQuarters;
    [SerializeField] public TextMeshProUGUI numberQuartersText;
    [SerializeField] public Slider numberMessHall;
    [SerializeField] public TextMeshProUGUI numberMessHallText;
    [SerializeField] public Slider numberLifeSupport;
    [SerializeField] public TextMeshProUGUI numberLifeSupportText;
    [SerializeField] public Slider numberEmpty;
    [SerializeField] public TextMeshProUGUI numberEmptyText;
    [SerializeField] public GameObject numberPrimaries;
    [SerializeField] public GameObject secondaryWeighting;
    [SerializeField] public Slider armoryWeight;
    [SerializeField] public TextMeshProUGUI armoryWeightText;
    [SerializeField] public Slider barWeight;
    [SerializeField] public TextMeshProUGUI barWeightText;
    [SerializeField] public Slider barracksWeight;
    [SerializeField] public TextMeshProUGUI barracksWeightText;
    [SerializeField] public Slider brigWeight;
    [SerializeField] public TextMeshProUGUI brigWeightText;
    [SerializeField] public Slider engineeringWeight;
    [SerializeField] public TextMeshProUGUI engineeringWeightText;
    [SerializeField] public Slider hydroponicsWeight;
    [SerializeField] public TextMeshProUGUI hydroponicsWeightText;
    [SerializeField] public Slider lectureWeight;
    [SerializeField] public TextMeshProUGUI lectureWeightText;
    [SerializeField] public Slider recRoomWeight;
    [SerializeField] public TextMeshProUGUI recRoomWeightText;
    [SerializeField] public Slider researchWeight;
    [SerializeField] public TextMeshProUGUI researchWeightText;
    [SerializeField] public Slider serverWeight;
    [SerializeField] public TextMeshProUGUI serverWeightText;
    [SerializeField] public Slider shopsWeight;
    [SerializeField] public TextMeshProUGUI shopsWeightText;
    private bool isPrimary = true;

    //Applies the current control level when the scene loads.
    void Start() 
    {
        // The dropdown's stored value decides which controls are visible from the first frame,
        // even before any change event is raised.
        changeControlLevel();
    }

    /**
     * Changes from having primary declared first, to making secondary declared first.
     */
    public void changePrimarySecondary()
    {
        // Each call flips the mode, so this has to be hooked to exactly one UI event; two
        // listeners would cancel each other out.
        if(isPrimary)
        {
            numberPrimaries.SetActive(false);
            isPrimary = false;
            secondaryWeighting.SetActive(true);
            // The label reads as the opposite of the panel that was just hidden: numberPrimaries
            // is hidden when this text says "Primary > Secondary".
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

   /**
    * Keeps the slider texts up to date and changes the visibility and labels of the shape-dependent sliders
    * based on the chosen station shape.
    */
    private void Update()
    {
        //Changes all text inputs below the sliders to reflect the user's changes.
        stationHeightText.text = stationHeight.value.ToString();
        stationWidthText.text = stationWidth.value.ToString();
        // Density values are fractions, so 0.35 is shown as "35%"; RoundToInt keeps the label free
        // of float noise such as 34.99.
        stationDensityText.text = Mathf.RoundToInt(stationDensity.value*100).ToString()+"%";
        corridorDensityText.text = Mathf.RoundToInt(corridorDensity.value*100).ToString()+"%";
        secondaryPercentText.text = Mathf.RoundToInt(secondaryPercent.value *100).ToString()+"%";
        // A landing count of 0 is shown as "#" and not as a number, so zero is treated as a
        // separate setting in the display.
        if(numberLanding.value == 0)
        {
            numberLandingText.text = "#";
        }
        else
        {
            numberLandingText.text = numberLanding.value.ToString();
        }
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

        //Swaps on-off for certain UI elements based on shape decisions.
        if(shapes.value == 0)
        {
            // Each shape branch sets every one of the five shape-dependent groups, so a change of
            // shape never leaves a group visible from the shape chosen before.
            stationHeight.transform.parent.gameObject.SetActive(true);
            crossArm.transform.parent.gameObject.SetActive(false);
            stationDensity.transform.parent.gameObject.SetActive(true);
            crossArmOffset.transform.parent.gameObject.SetActive(false);
            innerDiameter.transform.parent.gameObject.SetActive(false);
            stationWidthName.text = "Max Width";
            stationHeightName.text = "Max Height";
        }
        else if(shapes.value == 2)
        {
            stationHeight.transform.parent.gameObject.SetActive(false);
            crossArm.transform.parent.gameObject.SetActive(true);
            // This shape has no height slider of its own, so height is forced to match width every
            // frame; a later reader of stationHeight will see a square station.
            stationHeight.value = stationWidth.value;
            stationDensity.transform.parent.gameObject.SetActive(false);
            crossArmOffset.transform.parent.gameObject.SetActive(false);
            innerDiameter.transform.parent.gameObject.SetActive(false);
            stationWidthName.text = "Width";
            stationHeightName.text = "Height";
        }
        
        else if(shapes.value == 4)
        {
            stationHeight.transform.parent.gameObject.SetActive(false);
            crossArm.transform.parent.gameObject.SetActive(false);
            stationHeight.value = stationWidth.value;
            stationDensity.transform.parent.gameObject.SetActive(false);
            crossArmOffset.transform.parent.gameObject.SetActive(false);
            innerDiameter.transform.parent.gameObject.SetActive(false);
            stationWidthName.text = "Width";
            stationHeightName.text = "Height";
        }
        else if(shapes.value == 3)
        {
            stationHeight.transform.parent.gameObject.SetActive(false);
            crossArm.transform.parent.gameObject.SetActive(true);
            stationHeight.value = stationWidth.value;
            stationDensity.transform.parent.gameObject.SetActive(false);
            crossArmOffset.transform.parent.gameObject.SetActive(true);
            innerDiameter.transform.parent.gameObject.SetActive(false);
            stationWidthName.text = "Width";
            stationHeightName.text = "Height";
        }
        else if (shapes.value == 1)
        {
            // Shape 1 is the only branch that changes the inner diameter slider's range, so that
            // range stays whatever it was last set to while another shape is picked.
            stationHeight.transform.parent.gameObject.SetActive(false);
            crossArm.transform.parent.gameObject.SetActive(false);
            stationHeight.value = stationWidth.value;
            stationDensity.transform.parent.gameObject.SetActive(false);
            crossArmOffset.transform.parent.gameObject.SetActive(false);
            innerDiameter.transform.parent.gameObject.SetActive(true);
            stationWidthName.text = "Outer Diameter";
            stationHeightName.text = "Height";
            // The maximum for the inner diameter is worked out again every frame, so dragging the
            // width slider moves the inner diameter slider's upper limit along with it.
            int maxer;
            
            //This is dependent on parity of the total station width.
            if (stationWidth.value % 2 == 1)
            {
                //if(1) the value is odd then subtracting 2 (for the two edge tiles) will leave an odd number as the the total across of the circle. 
                //(e.g. 11 - 2 = 9; 9 wide means there are 4 on either side of the centermost tile). Subtracting 4 from the total width gives you the 
                //correct max number to declare for the circle's inner radius.
                maxer = (int)stationWidth.value - 4;
                innerDiameter.minValue = 0;
                // For example a width of 11 gives a maximum inner diameter of 7.
                innerDiameter.maxValue = maxer;
                innerDiameterText.text = innerDiameter.value.ToString();
            }
            else if (stationWidth.value % 2 == 0)
            {
                //if(2) the value is even then the user is attempting to create a circle around an even space. In that case both the 
                //input tile dimension and the total station dimension do not align. The number declared as the inner circle's diamter
                //must be halved to properly work with the station tile dimensions.
                maxer = (int)((stationWidth.value-4) / 2);
                innerDiameter.minValue = 0;
                innerDiameter.maxValue = maxer;
                // The slider value counts in steps of two tiles, so the text doubles it to show
                // the real diameter.
                innerDiameterText.text = (innerDiameter.value*2).ToString();
            }          
        }
        else if (shapes.value == 6)
        {
            // Shape 6 keeps its own height slider like shape 0, but it is labelled as an exact
            // "Height", not a maximum.
            stationHeight.transform.parent.gameObject.SetActive(true);
            crossArm.transform.parent.gameObject.SetActive(false);
            stationDensity.transform.parent.gameObject.SetActive(false);
            crossArmOffset.transform.parent.gameObject.SetActive(false);
            innerDiameter.transform.parent.gameObject.SetActive(false);
            stationWidthName.text = "Max Width";
            stationHeightName.text = "Height";
        }
        else if(shapes.value == 5)
        {
            
            stationHeight.transform.parent.gameObject.SetActive(false);
            crossArm.transform.parent.gameObject.SetActive(false);
            stationHeight.value = stationWidth.value;
            stationDensity.transform.parent.gameObject.SetActive(false);
            crossArmOffset.transform.parent.gameObject.SetActive(false);
            innerDiameter.transform.parent.gameObject.SetActive(false);
            stationWidthName.text = "Width";
            stationHeightName.text = "Height";
        }
    }
    /**
     * Turns on and off advanced sliders depending on the user's control level settings. Turns off all sliders if the user
     * has chosen basic control, then turns certain sliders on or off depending on whether or not they have chosen standard
     * control.
     */
   public void changeControlLevel()
   {
        // Control levels: 0 is basic, 1 is standard, 2 is advanced. Values outside 0 to 2 change
        // nothing.
        if(controlLevel.value == 0)
        {
            changeToggles(false);
            standard.SetActive(false);
            // The same caption size is set in every branch, so the caption size does not depend on
            // which level is chosen.
            controlLevel.captionText.fontSize = 18;
        }
        else if(controlLevel.value == 1)
        {
            changeToggles(false);
            standard.SetActive(true);
            controlLevel.captionText.fontSize = 18;
        }
        else if(controlLevel.value == 2)
        {
            changeToggles(true);
            standard.SetActive(true);
            controlLevel.captionText.fontSize = 18;
        }
   }
   /**
    * Enables and disables advanced sliders.
    */
   public void changeToggles(bool on)
   {
       if(on)
       {
            // Toggles and number texts are switched on and off separately, so each one's
            // visibility rests only on this flag and not on its parent.
            for(int i = 0; i < advancedGrouping.Length; i++)
            {
                advancedGrouping[i].gameObject.SetActive(true);
            }
            for(int j = 0; j < advancedNumbers.Length; j++)
            {
                advancedNumbers[j].gameObject.SetActive(true);
            }
       }
       else
       {
            for(int i = 0; i < advancedGrouping.Length; i++)
            {
                advancedGrouping[i].gameObject.SetActive(false);
            }
            for(int j = 0; j < advancedNumbers.Length; j++)
            {
                advancedNumbers[j].gameObject.SetActive(false);
            }
       }
   }
}
