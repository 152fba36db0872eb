// Stand-in for the 2D Toolkit UI scrollable area: holds its lengths and content container; nothing drags
// it here, so OnScroll is only held for the subscribers.
using System;
using UnityEngine;

public class tk2dUIScrollableArea : MonoBehaviour
{
    public GameObject contentContainer;
    [SerializeField] float contentLength;
    [SerializeField] float visibleAreaLength;

    public event Action<tk2dUIScrollableArea> OnScroll;

    public float ContentLength { get { return contentLength; } set { contentLength = value; } }
    public float VisibleAreaLength { get { return visibleAreaLength; } set { visibleAreaLength = value; } }
}
