// Stand-in for the engine's UI: UnityEngine.Events and UnityEngine.UI (Text, Image, Button, Toggle, Slider, ...).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);
    [Serializable]
    public abstract class UnityEventBase
    {
        internal List<Delegate> calls = new List<Delegate>();
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => calls.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> c in calls.ToArray()) c(arg0); }
    }
}

namespace UnityEngine.UI
{
    using UnityEngine.Events;

    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : MonoBehaviour
    {
        public virtual Color color { get; set; } = Color.white;
        Material mat;
        public static Material defaultGraphicMaterial { get; } = new Material((Shader)null) { name = "Default UI Material" };
        public virtual Material defaultMaterial => defaultGraphicMaterial;
        public virtual Material material { get => mat ?? defaultMaterial; set => mat = value; }
    }

    public class Text : Graphic
    {
        public virtual string text { get; set; } = "";
    }

    public class Image : Graphic
    {
        float fill = 1;
        public Sprite sprite { get; set; }
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;
    }

    public class Button : Selectable
    {
    }

    public class ToggleGroup : MonoBehaviour
    {
        internal readonly List<Toggle> toggles = new List<Toggle>();
    }

    public class Toggle : Selectable
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        bool on = true;
        ToggleGroup grp;
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public Graphic graphic { get; set; }
        public bool isOn { get => on; set => Set(value, true); }
        void Set(bool value, bool notify)
        {
            if (on == value) return;
            on = value;
            if (value && grp != null) foreach (var t in grp.toggles.ToArray()) if (t != this) t.isOn = false;
            if (graphic != null) graphic.enabled = value;
            if (notify) onValueChanged.Invoke(value);
        }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        float val;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;
        public bool wholeNumbers { get; set; }
        public float value { get => val; set => Set(value, true); }
        void Set(float v, bool notify)
        {
            v = Mathf.Clamp(v, minValue, maxValue);
            if (wholeNumbers) v = Mathf.Round(v);
            if (val == v) return;
            val = v;
            if (notify) onValueChanged.Invoke(v);
        }
    }
}
