// Stand-in for TextMesh Pro (TMPro): a text and a dropdown, without rendering.
using System.Collections.Generic;
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class TMP_Dropdown : MonoBehaviour
    {
        public List<OptionData> options = new List<OptionData>();
        public int value;

        public class OptionData
        {
            public string text;

            public OptionData(string text) => this.text = text;
        }
    }
}
