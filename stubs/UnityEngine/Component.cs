// Stand-in for UnityEngine.Component and Behaviour: a part of a GameObject, with the life-cycle state that
// Player uses to send Awake, OnEnable, Start, Update, LateUpdate, OnDisable and OnDestroy.
namespace UnityEngine
{
    public class Component : Object
    {
        internal bool awoken, enabledSent, started, held;
        internal System.Reflection.MethodInfo update, lateUpdate;   // set when Start is sent; null when absent

        public GameObject gameObject { get; internal set; }
        public Transform transform { get { return gameObject.transform; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public bool CompareTag(string tag) { return gameObject.tag == tag; }

        internal virtual bool IsEnabled { get { return true; } }

        public Component GetComponent(System.Type type) { return gameObject.GetComponent(type); }
        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
        public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return gameObject.GetComponentInParent<T>(); }
    }

    public class Behaviour : Component
    {
        internal bool enabledFlag = true;

        internal override bool IsEnabled { get { return enabledFlag; } }

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                // Setting enabled on a destroyed component only stores the flag and sends nothing
                // here, where Unity throws a MissingReferenceException.
                if (destroyed || (object)gameObject == null) return;
                if (!value) Player.Deactivate(this);
                else if (awoken) Player.Activate(this);
            }
        }

        public bool isActiveAndEnabled { get { return enabledFlag && !destroyed && gameObject.activeInHierarchy; } }
    }
}
