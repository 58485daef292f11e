// Stand-in for TextMeshPro: texts, the dropdown and the input field, as state. Nothing is drawn.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_FontAsset : Object { }

    public class TMP_Text : MaskableGraphic
    {
        public string text { get; set; } = "";
        public TMP_FontAsset font { get; set; }
        public float fontSize { get; set; } = 36;
        public Color outlineColor { get; set; }
        public float outlineWidth { get; set; }
    }

    public class TextMeshPro : TMP_Text { }

    public class TextMeshProUGUI : TMP_Text { }

    // The caption shows the chosen option's text whenever the value is set.
    public class TMP_Dropdown : Selectable
    {
        public class OptionData
        {
            public string text { get; set; }
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        int current;
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public TMP_Text captionText { get; set; }
        public DropdownEvent onValueChanged { get; } = new DropdownEvent();

        public int value
        {
            get => current;
            set
            {
                int v = System.Math.Clamp(value, 0, System.Math.Max(options.Count - 1, 0));
                if (v == current)
                    return;
                current = v;
                RefreshShownValue();
                onValueChanged.Invoke(v);
            }
        }

        /// <summary>
        /// Only the caption text is set here; TextMeshPro also sets the caption image.
        /// </summary>
        public void RefreshShownValue()
        {
            if (captionText != null)
                captionText.text = current < options.Count ? options[current].text : "";
        }
    }

    public class TMP_InputField : Selectable
    {
        string current = "";
        public bool isFocused { get; internal set; }
        public string text { get => current; set => current = value ?? ""; }
    }
}
