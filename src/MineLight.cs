/*
 * Pulses an Image's color between startColor and endColor, taking cycle seconds for each direction
 * and then reversing. For example, with the defaults, alpha climbs from 0.3 to 1 over one second
 * and falls back over the next. A cycle of zero or less leaves the image alone.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MineLight : MonoBehaviour
{
    public Image img;    
    public Color startColor = new Color(1, 1, 1, 0.3f);
    public Color endColor = Color.white;
    public float cycle = 1;

	void Start()
	{
		if (cycle > 0)
			StartCoroutine(ColorPingPoing());
	}    

	void OnEnable()
    {
        if(cycle > 0)
            StartCoroutine(ColorPingPoing());
    }

    IEnumerator ColorPingPoing()
    {
        Color start = startColor;
        Color end = endColor;
        float multiplier = 1f / cycle;
        // Ends when the component is disabled or when cycle is set to zero or below.
        while (this.isActiveAndEnabled && cycle > 0)
        {            
            float time = 0;
            while(time < cycle)
            {
                img.color = Color.Lerp(start, end, time * multiplier);
                yield return new WaitForEndOfFrame();
                time += Time.deltaTime;
            }
            // Sets the exact end color before swapping, since the last frame stops short of it.
            img.color = end;
            SwapColor(ref start, ref end);
        }        
    }

    void SwapColor(ref Color a, ref Color b)
    {
        Color temp = a;
        a = b;
        b = temp;
    }
}
