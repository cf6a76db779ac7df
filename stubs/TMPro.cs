// Stand-in for TextMeshPro (TMPro), written for this project: a text part that keeps its text,
// alignment, size and colour. Nothing is drawn.
using UnityEngine;

namespace TMPro
{
    public enum TextAlignmentOptions { TopLeft, Top, TopRight, Left, Center, Right, BottomLeft, Bottom, BottomRight }

    public class TextMeshPro : Behaviour
    {
        public string text;
        public TextAlignmentOptions alignment;
        public float fontSize = 36;
        public Color color = Color.white;
    }
}
