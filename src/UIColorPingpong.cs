/*
 * Moves the colour of this object's MaskableGraphic between startColor and endColor each time the
 * object is enabled, optionally after a delay. With isLoop the ends swap after every cycle, so the
 * colour goes back and forth; without it the colour stops at endColor after one cycle.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIColorPingpong : MonoBehaviour
{
    public float cycle = 1.0f;
    public Color startColor;
    public Color endColor;
    public bool isLoop = true;
    public float delay;

    private MaskableGraphic obj;

    private void Awake()
    {
		obj = transform.GetComponent<MaskableGraphic> ();
    }

    private void OnEnable()
    {
        StartCoroutine(PingPong(startColor, endColor));
    }

    IEnumerator PingPong(Color start, Color end)
    {
        float time = 0;
        // cycle must be non-zero, since the lerp ratio is time multiplied by its inverse.
        float multilplier = 1.0f / cycle;
        obj.color = start;
        if(delay > 0)
        {
            yield return new WaitForSeconds(delay);
        }
        
		while (isActiveAndEnabled)
        {
            obj.color = Color.Lerp(start, end, time * multilplier);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
            if (time > cycle)
            {
                if (!isLoop)
                {
                    obj.color = end;
                    break;
                }
                else
                {
                    // Only whole cycles are subtracted, so the leftover time is kept: with a cycle
                    // of 1, a time of 2.3 swaps twice and carries on at 0.3 in the first
                    // direction.
                    while (time > cycle)
                    {
                        time -= cycle;
                        SwapColor(ref start, ref end);
                    }
                }


            }
        }
    }

    private void SwapColor(ref Color a, ref Color b)
    {
        Color swap = a;
        a = b;
        b = swap;
    }
}
