// Stand-in for the Unity engine: the UI components the scripts read and write (no drawing).
using System;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.black;
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = new Color(1, 1, 1, 1);
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class Dropdown : MonoBehaviour
    {
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent
        {
            readonly List<Action<int>> listeners = new List<Action<int>>();
            public void AddListener(Action<int> listener) => listeners.Add(listener);
            internal void Invoke(int value) => listeners.ForEach(l => l(value));
        }

        [SerializeField] int selected;

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        // Clamped to the options; a change raises onValueChanged, as Unity does.
        public int value
        {
            get => selected;
            set
            {
                int v = Math.Clamp(value, 0, Math.Max(0, options.Count - 1));
                if (v == selected) return;
                selected = v;
                onValueChanged.Invoke(v);
            }
        }

        public void AddOptions(List<string> texts) => texts.ForEach(t => options.Add(new OptionData(t)));
    }
}
