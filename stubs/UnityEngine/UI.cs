// Plain stand-in for the Unity engine (not Unity itself): UnityEngine.UI components as plain values.
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    /// <summary>
    /// Empty here: Unity's Button also has an onClick event.
    /// </summary>
    public class Button : Selectable { }

    public class Slider : Selectable
    {
        float _value;
        public float minValue = 0f, maxValue = 1f;
        public float value { get => _value; set => _value = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class ScrollRect : Behaviour
    {
        public bool horizontal = true;
        public float horizontalNormalizedPosition;
    }
}
