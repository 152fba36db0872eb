// Stand-in for UnityEngine.UI.InputField: holds the typed text and shows it on its text component.
namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [SerializeField] Text m_TextComponent;
        [SerializeField] string m_Text = "";

        public Text textComponent { get { return m_TextComponent; } set { m_TextComponent = value; } }

        public string text
        {
            get { return m_Text; }
            set
            {
                m_Text = value ?? "";
                if (m_TextComponent != null)
                    m_TextComponent.text = m_Text;
            }
        }
    }
}
