/*
 * Base for rows of the dynamic lists: Index is the data row shown, and Scale is the row size used
 * for layout.
 */
using UnityEngine;

public abstract class UIDynamicListItem : MonoBehaviour
{
	public int Index;
	public Vector2 Scale;
    public abstract void SetData<T>(T data);

    public virtual void Refresh() { }
}
