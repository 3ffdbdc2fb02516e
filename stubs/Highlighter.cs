// Stand-in for the HighlightingSystem asset's Highlighter: keeps its settings; nothing is drawn.
namespace HighlightingSystem
{
    using UnityEngine;

    public class Highlighter : MonoBehaviour
    {
        public bool overlay;
        public bool constant;
        public Color constantColor;
    }
}
