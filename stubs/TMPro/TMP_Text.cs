// Stand-in for TMPro.TMP_Text (TextMesh Pro): keeps a label's text, colour and font size; sizes and character info are computed simply from the text, nothing is drawn.
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_Text : MaskableGraphic
    {
        [SerializeField]
        protected string m_text = "";

        [SerializeField]
        protected float m_fontSize = 36f;

        [SerializeField]
        protected float m_fontSizeMax = 72f;

        [System.NonSerialized]
        TMP_TextInfo m_textInfo;

        [System.NonSerialized]
        string m_textInfoSource;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? ""; }
        }

        public float alpha
        {
            get { return color.a; }
            set
            {
                Color c = color;
                c.a = value;
                color = c;
            }
        }

        public float fontSize
        {
            get { return m_fontSize; }
            set { m_fontSize = value; }
        }

        public float fontSizeMax
        {
            get { return m_fontSizeMax; }
            set { m_fontSizeMax = value; }
        }

        // Width of the longest line: half a font size per visible character.
        public float preferredWidth
        {
            get
            {
                float widest = 0f;
                foreach (string line in VisibleText(m_text).Split('\n'))
                {
                    widest = Mathf.Max(widest, line.Length * m_fontSize * 0.5f);
                }
                return widest;
            }
        }

        // Height of the lines at 1.2 font sizes each (an empty text has no height).
        public float preferredHeight
        {
            get
            {
                if (m_text.Length == 0)
                {
                    return 0f;
                }
                return VisibleText(m_text).Split('\n').Length * m_fontSize * 1.2f;
            }
        }

        // Character info of the current text, rebuilt when the text has changed.
        public TMP_TextInfo textInfo
        {
            get
            {
                if (m_textInfo == null || m_textInfoSource != m_text)
                {
                    ForceMeshUpdate();
                }
                return m_textInfo;
            }
        }

        public void ForceMeshUpdate()
        {
            m_textInfo = BuildTextInfo(m_text);
            m_textInfoSource = m_text;
        }

        // Character info for the given text, without changing the label.
        public TMP_TextInfo GetTextInfo(string text)
        {
            return BuildTextInfo(text ?? "");
        }

        // The vertex colours live only in textInfo; there is no mesh to upload them to.
        public void UpdateVertexData()
        {
        }

        static TMP_TextInfo BuildTextInfo(string source)
        {
            string visible = VisibleText(source);
            TMP_TextInfo info = new TMP_TextInfo();
            info.characterCount = visible.Length;
            info.characterInfo = new TMP_CharacterInfo[visible.Length];
            for (int i = 0; i < visible.Length; i++)
            {
                info.characterInfo[i].character = visible[i];
                info.characterInfo[i].index = i;
                info.characterInfo[i].materialReferenceIndex = 0;
                info.characterInfo[i].vertexIndex = i * 4;
                info.characterInfo[i].isVisible = !char.IsWhiteSpace(visible[i]);
            }
            info.meshInfo = new TMP_MeshInfo[1];
            info.meshInfo[0].colors32 = new Color32[visible.Length * 4];
            return info;
        }

        // The text as shown: rich-text tags removed, an inline <sprite...> counted as one character.
        static string VisibleText(string source)
        {
            StringBuilder sb = new StringBuilder(source.Length);
            int i = 0;
            while (i < source.Length)
            {
                char c = source[i];
                if (c == '<')
                {
                    int close = source.IndexOf('>', i + 1);
                    if (close > i)
                    {
                        string tag = source.Substring(i + 1, close - i - 1);
                        if (tag.StartsWith("sprite"))
                        {
                            sb.Append('\u25A1');
                        }
                        i = close + 1;
                        continue;
                    }
                }
                sb.Append(c);
                i++;
            }
            return sb.ToString();
        }
    }
}
