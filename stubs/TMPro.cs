// Stand-in for TextMeshPro's UI label, which can't be had here: it holds the text and font size
// and draws nothing.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; }
        public float fontSize { get; set; } = 36;
    }
}
