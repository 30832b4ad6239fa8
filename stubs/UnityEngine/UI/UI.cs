// Stand-in for the Unity engine's UnityEngine.UI: Text, Image (sprite, color, fillAmount), Button
// (onClick, interactable, image), and UnityEngine.Canvas, as plain state holders. A tap is button.onClick.Invoke().
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = new Color(1, 1, 1);
    }

    public class Text : Graphic
    {
        public string text = string.Empty;
    }

    public class Image : Graphic
    {
        float fill = 1;
        public Sprite sprite;
        /// <summary>Clamped to 0..1, as in Unity.</summary>
        public float fillAmount { get => fill; set => fill = Mathf.Clamp01(value); }
    }

    public class Selectable : Behaviour
    {
        Image targetImage;
        public bool interactable = true;
        /// <summary>The Image on the same object unless another is set.</summary>
        public Image image { get => targetImage ? targetImage : targetImage = GetComponent<Image>(); set => targetImage = value; }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

}

namespace UnityEngine
{
    public class Canvas : Behaviour { }
}
