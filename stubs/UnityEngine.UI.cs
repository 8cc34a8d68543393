// Stand-in for the engine's UI: UnityEngine.Events and UnityEngine.UI (Text, Image, Button, Toggle, Slider, ...).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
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
        static readonly Material defaultGraphicMaterial = new Material((Shader)null) { name = "Default UI Material" };
        public virtual Material material { get => mat ?? defaultGraphicMaterial; set => mat = value; }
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

    public class Toggle : Selectable
    {
        public bool isOn { get; set; } = true;
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        float val;
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float value
        {
            get => val;
            // The stub clamps to a fixed 0 to 1 and has no minValue, maxValue or wholeNumbers.
            // Unity's Slider clamps, and may round, to its own range. As in Unity, setting the
            // same value again raises no event.
            set { value = Mathf.Clamp01(value); if (val == value) return; val = value; onValueChanged.Invoke(value); }
        }
    }
}
