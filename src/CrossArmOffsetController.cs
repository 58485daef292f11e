/*
 * Limits this object's slider to a range derived from the station width slider and mirrors its
 * value into a label. Both steps run at Start and again every frame, so the range follows width
 * changes.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class CrossArmOffsetController : MonoBehaviour
{

    Slider crossArmOffset;
    public TextMeshProUGUI crossArmOffsetText;
    public Slider stationWidth;
    int maxWidth;
    // Start is called before the first frame update
    void Start()
    {
        // The slider on this same object; the range limits below are applied to it.
        crossArmOffset = GetComponent<Slider>();
        controlOffset();
    }

    // Update is called once per frame
    void Update()
    {
        controlOffset();
    }

    void controlOffset()
    {
        // A width of 9 gives 9/2 - 0.5 - 1 = 3, and a width of 8 below gives 8/2 - 1 = 3, so both
        // allow offsets 0 to 3. A non-integer width matches neither branch and leaves the slider
        // unchanged.
        if (stationWidth.value % 2 == 1f)
        {
            maxWidth = (int)((stationWidth.value / 2 - 0.5f) - 1);
            crossArmOffset.minValue = 0f;
            crossArmOffset.maxValue = maxWidth;
            crossArmOffsetText.text = crossArmOffset.value.ToString();
        }
        else if (stationWidth.value % 2 == 0f)
        {
            maxWidth = (int)(stationWidth.value / 2 - 1);
            crossArmOffset.minValue = 0f;
            crossArmOffset.maxValue = maxWidth;
            crossArmOffsetText.text = crossArmOffset.value.ToString();
        }
    }
}
