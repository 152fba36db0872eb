/*
 * Cycles the sprites of an Image over playTime, then calls onFinish. Play starts the coroutine;
 * SetSprites swaps the array.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ImageTwinkle : MonoBehaviour
{
    public Image target;
    public Sprite[] sprites;
    public int count;
    public float playTime;
    public Action onFinish;

    public void Play()
    {
        StartCoroutine(TwinkleAni());
    }

    public void SetSprites(Sprite[] sprite)
    {
        if (sprite == this.sprites)
            return;

        this.sprites = sprite;

        this.target.overrideSprite = sprite[0];
    }

    IEnumerator TwinkleAni()
    {
        // Each of count steps waits playTime/count seconds. With playTime 1, count 4 and three
        // sprites, the Image shows indices 0,1,2,0,1 at 0.25 s intervals.
        float tickTime = playTime / count;
        int spIndex = 0;
        target.overrideSprite = sprites[spIndex];
        target.SetNativeSize();

        for (int i = 0; i < count; i++)
        {
            yield return new WaitForSeconds(tickTime);
            spIndex++;
            // The modulo wraps the index, so count may exceed the number of sprites.
            spIndex %= sprites.Length;
            target.overrideSprite = sprites[spIndex];
            target.SetNativeSize();
        }

        if (onFinish != null)
            onFinish();
    }
}
