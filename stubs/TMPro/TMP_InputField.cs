// Stand-in for TMPro.TMP_InputField (TextMesh Pro): a text box whose text is set by code or a test (no keyboard); it shows the text in its text component and reports changes and the end of an edit.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TMP_InputField : Selectable
    {
        public enum ContentType
        {
            Standard
        }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [SerializeField]
        protected string m_Text = "";

        public TMP_Text textComponent;
        public int characterLimit;
        public ContentType contentType;
        public OnChangeEvent onValueChanged = new OnChangeEvent();
        public SubmitEvent onEndEdit = new SubmitEvent();

        [NonSerialized]
        bool focused;

        // Setting the text cuts it to the character limit, shows it in the text component and, when
        // it changed, tells the onValueChanged listeners.
        public string text
        {
            get { return m_Text; }
            set
            {
                string newText = value ?? "";
                if (characterLimit > 0 && newText.Length > characterLimit)
                {
                    newText = newText.Substring(0, characterLimit);
                }
                bool changed = newText != m_Text;
                m_Text = newText;
                if (textComponent != null)
                {
                    textComponent.text = newText;
                }
                if (changed && onValueChanged != null)
                {
                    onValueChanged.Invoke(newText);
                }
            }
        }

        // The text component shows the field's text from the start.
        protected override void OnEnable()
        {
            base.OnEnable();
            if (textComponent != null)
            {
                textComponent.text = m_Text;
            }
        }

        public bool isFocused
        {
            get { return focused; }
        }

        // Gives the field the focus (the on-screen keyboard would open here).
        public void ActivateInputField()
        {
            focused = true;
        }
    }
}
