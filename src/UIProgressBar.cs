/*
 * Wraps a tk2d progress bar. FillAmount is the width of the foreground's clip rectangle, clamped
 * to 0..1, and SortingOrder stacks the background, the foreground, then the extra sprites on
 * consecutive orders.
 */
using UnityEngine;

public class UIProgressBar : MonoBehaviour {
	public tk2dSprite background;
	public tk2dClippedSprite foreground;
	public tk2dSprite[] sprites;

    public int SortingOrder {
        set { 
            int sortOrder = value;
            // With value 5, the background gets 5, the foreground 6, and sprites[0] and sprites[1]
            // get 7 and 8.
            background.SortingOrder = sortOrder++;
            foreground.SortingOrder = sortOrder++;
            if (sprites != null) {
                for (int i=0; i<sprites.Length; i++) {
                    sprites[i].SortingOrder = sortOrder++;
                }
            }
        }
    }

    public float FillAmount {
        get {
            return foreground.ClipRect.width;
        }
        set {
            Rect rc = foreground.ClipRect;
            rc.width = Mathf.Clamp(value, 0f, 1f);
            foreground.ClipRect = rc;
        }
	}
}
