// Stand-in for TextMesh Pro's TextMeshPro component: SetText keeps the text so it can be shown.
using UnityEngine;

namespace TMPro
{
    public class TextMeshPro : Component
    {
        public string text;
        public void SetText(string value) => text = value;
    }
}
