// Stand-in for UnityEngine.UI.Selectable and Button. Nothing is clicked by a pointer here: whoever plays a
// press calls onClick.Invoke(), which calls the listeners.
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        [SerializeField] Graphic m_TargetGraphic;

        // The editor sets the target to the Graphic on the same object when the component is added; a
        // scene built in code gets the same default here.
        public Graphic targetGraphic
        {
            get { return m_TargetGraphic != null ? m_TargetGraphic : GetComponent<Graphic>(); }
            set { m_TargetGraphic = value; }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } set { m_OnClick = value; } }
    }
}
