// A stand-in for the Unity engine: events, UI elements and TextMesh Pro's dropdown and text.
using System;
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    public class UnityEvent
    {
        private readonly List<Action> calls = new List<Action>();

        public void AddListener(Action call) => calls.Add(call);

        public void Invoke() => calls.ForEach(call => call());
    }

    public class UnityEvent<T0>
    {
        private readonly List<Action<T0>> calls = new List<Action<T0>>();

        public void AddListener(Action<T0> call) => calls.Add(call);

        public void Invoke(T0 arg0) => calls.ForEach(call => call(arg0));
    }
}

namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public UnityEvent onClick { get; } = new UnityEvent();
    }

    public class Image : MonoBehaviour
    {
    }
}

namespace TMPro
{
    public class TMP_Dropdown : UnityEngine.MonoBehaviour
    {
        private int _value;

        public UnityEvent<int> onValueChanged { get; } = new UnityEvent<int>();

        // Setting a new value fires onValueChanged.
        public int value
        {
            get => _value;
            set
            {
                // The value is not clamped to an option list here, unlike TextMesh Pro's dropdown,
                // which keeps it within its options.
                if (value != _value)
                {
                    _value = value;
                    onValueChanged.Invoke(value);
                }
            }
        }
    }

    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text { get; set; } = "";
    }
}
