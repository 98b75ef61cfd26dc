// Stand-in for TMPro.TMP_TextInfo, TMP_CharacterInfo and TMP_MeshInfo (TextMesh Pro): per-character info of a label's visible text, four vertex colours per character.
using UnityEngine;

namespace TMPro
{
    public class TMP_TextInfo
    {
        public int characterCount;
        public TMP_CharacterInfo[] characterInfo = new TMP_CharacterInfo[0];
        public TMP_MeshInfo[] meshInfo = new TMP_MeshInfo[0];
    }

    public struct TMP_CharacterInfo
    {
        public char character;
        public int index;
        public int materialReferenceIndex;
        public int vertexIndex;
        public bool isVisible;
    }

    public struct TMP_MeshInfo
    {
        public Color32[] colors32;
    }
}
