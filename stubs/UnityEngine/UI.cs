// Stand-in for Unity's UI package (not the engine's UI): the widgets' state, with nothing drawn.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    /// <summary>
    /// Widgets only hold state, and nothing is drawn. Dropdown.value is stored unclamped and fires
    /// no event, unlike Unity, which clamps it to the options and notifies listeners.
    /// </summary>
    public class Graphic : Behaviour
    {
        public Color color { get; set; }
    }

    public class Text : Graphic
    {
        string value = string.Empty;

        /// <summary>Null is kept as an empty text.</summary>
        public string text { get => value; set => this.value = value ?? string.Empty; }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
    }

    public class Shadow : Behaviour
    {
        public Color effectColor { get; set; }
    }

    public class VerticalLayoutGroup : Behaviour
    {
    }

    public class Selectable : Behaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; private set; } = new ButtonClickedEvent();

        /// <summary>A copy keeps none of the listeners added at run time.</summary>
        internal override Component CloneInto(GameObject target)
        {
            var clone = (Button)base.CloneInto(target);
            clone.onClick = new ButtonClickedEvent();
            return clone;
        }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = string.Empty;
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text { get; set; }

            public OptionData(string text) => this.text = text;
        }

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public int value { get; set; }

        public void ClearOptions() => options.Clear();
    }
}
