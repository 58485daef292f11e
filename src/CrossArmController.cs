using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CrossArmController : MonoBehaviour
{
    public Slider stationWidth;
    public Slider crossArmOffset;
    public TMP_Dropdown shapes;

    int maxWidth;
    Slider crossArm;

    public TextMeshProUGUI crossArmText;
    // Start is called before the first frame update
    void Start()
    {
        crossArm = GetComponent<Slider>();

        controlValues();
    }

    // Update is called once per frame
    void Update()
    {
        controlValues();
    }

    void controlValues()
    {
        // The dropdown is matched by its shown caption in either language, so renaming "Cross" or
        // "B Cross" disables these limits.
        if (shapes.captionText.text == "Cross" || shapes.captionText.text == "Kreuz A")
        {        //If Statements for Uneven and Even Numbers
            // Odd and even widths are split because a centre column exists only on odd widths; a
            // value of neither kind leaves the limits unchanged.
            if (stationWidth.value % 2 == 1f)
            {
                // Width 9 gives 9/2 + 0.5 - 1 = 4 as the largest arm.
                maxWidth = (int)(stationWidth.value / 2 + 0.5f - 1);
                crossArm.minValue = 1f;
                crossArm.maxValue = maxWidth;
                // On odd widths the label shows 2*value - 1, so value 4 displays 7.
                crossArmText.text = (((crossArm.value - 0.5f) * 2f)).ToString();
            }
            else if (stationWidth.value % 2 == 0f)
            {
                maxWidth = (int)(stationWidth.value / 2 - 1);
                crossArm.minValue = 1f;
                crossArm.maxValue = maxWidth;
                crossArmText.text = ((crossArm.value * 2f)).ToString();
            }
        }
        else if (shapes.captionText.text == "B Cross" || shapes.captionText.text == "Kreuz B")
        {
            //If Statements for Uneven and Even Numbers
            if (stationWidth.value % 2 == 1f)
            {
                // B Cross subtracts the offset, so a larger offset shrinks the arm limit; width 9
                // with offset 2 gives 4.5 - 0.5 - 2 = 2.
                maxWidth = (int)((stationWidth.value / 2) - 0.5f - (crossArmOffset.value));
                crossArm.minValue = 1f;
                crossArm.maxValue = maxWidth;
                crossArmText.text = (crossArm.value).ToString();
            }
            else if (stationWidth.value % 2 == 0f)
            {
                maxWidth = (int)(stationWidth.value / 2 - (crossArmOffset.value));
                crossArm.minValue = 1f;
                crossArm.maxValue = maxWidth;
                crossArmText.text = (crossArm.value).ToString();
            }
        }

    }
}
