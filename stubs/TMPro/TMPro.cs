// Stand-in for TextMesh Pro: text components and the input field hold their state; input fields
// raise their events when the host types into them.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        public virtual string text { get; set; } = "";
        public float fontSize { get; set; } = 36f;
        public float alpha { get => color.a; set { var c = color; c.a = value; color = c; } }
    }

    public class TextMeshProUGUI : TMP_Text { }

    public class TextMeshPro : TMP_Text { }

    public class TMP_InputField : Selectable
    {
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
        public TMP_Text textComponent { get; set; }
        string current = "";
        public string text
        {
            get => current;
            set
            {
                value ??= "";
                if (value == current) return;
                current = value;
                if (textComponent != null) textComponent.text = value;
                onValueChanged.Invoke(value);
            }
        }
    }
}
