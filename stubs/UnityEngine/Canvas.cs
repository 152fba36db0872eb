// Stand-in for Canvas: holds its sorting order; nothing is drawn.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        [SerializeField] int m_SortingOrder;

        public int sortingOrder { get { return m_SortingOrder; } set { m_SortingOrder = value; } }
    }
}
