using UnityEngine;
using System.Collections;

public class HeroCriticalBuffFX : HeroBuffFX
{
    public tk2dSprite imgAurora; // 오로라
    public tk2dSprite imgLight; // 은하수 빛

    public HeroCriticalBuffFX()
    {
    }

    void Awake()
    {
        // Awake caches the images in a fixed order, and OnFX addresses them by index: 0 circle, 1
        // aurora, 2 hero animation, 3 light, 4 icon. Reordering these lines changes which object
        // each step toggles.
        myObj = gameObject;
        
        objImg = new GameObject [5];

        int objImgIndex = 0;
        objImg [objImgIndex++] = imgCircle.gameObject;
        objImg [objImgIndex++] = imgAurora.gameObject;
        objImg [objImgIndex++] = heroAni.gameObject;
        objImg [objImgIndex++] = imgLight.gameObject;
        objImg [objImgIndex++] = imgIcon.gameObject;

        // Index 0 is the magic-circle sprite shown at the start, and index 1 is the sprite swapped
        // in after the wait.
        spriteId = new int[] { imgCircle.GetSpriteIdByName(magicCircleName), imgCircle.GetSpriteIdByName(ingCircleName), }; 

        myObj.SetActive (false);
        parent = myObj.GetComponentInParent<HeroAniCtrl>();
    }

    override public int SortingOrder 
    { 
        set 
        {
            sortingOrder = value; 
            // The layers are stacked around the given value. For example, 10 gives circle 8,
            // aurora 9, hero 11, light 12 and icon 13, so the value 10 itself is left free.
            int sortingOrderRate = value - 2;

            imgCircle.SortingOrder = sortingOrderRate++;
            imgAurora.SortingOrder = sortingOrderRate++;

            ++sortingOrderRate;
            heroAni.Sprite.SortingOrder = sortingOrderRate++;

            imgLight.SortingOrder = sortingOrderRate++; 
            imgIcon.SortingOrder = sortingOrderRate;
        }
    }


    override protected IEnumerator OnFX(float magicCirleTime)
    {
        // Runs the intro in timed steps, each followed by a re-sort as objects appear, and then
        // holds the icon and circle until disabled.
        imgCircle.color = endColor;
        imgCircle.SetSprite(spriteId[0]);
        objImg[0].SetActive (true);
        objImg[1].SetActive (true);
        UpdateSortingOrder ();

        yield return new WaitForSeconds(0.2f);

        objImg[3].SetActive (true); // 은하수 빛 등장
        UpdateSortingOrder ();

        yield return new WaitForSeconds(magicCirleTime);

        imgCircle.SetSprite(spriteId[1]);
        yield return new WaitForSeconds(0.2f);

        objImg[2].SetActive (true);
        UpdateSortingOrder ();
        yield return new WaitForSeconds(0.2f);

        objImg[3].SetActive (false); // 은하수 빛 사라짐
        UpdateSortingOrder ();
        yield return new WaitForSeconds(0.2f);

        objImg[1].SetActive (false);
        objImg[2].SetActive (false);
        objImg[4].SetActive (true);

        float time = 0;
        int dir = 1;

        imgCircle.color = startColor;
        while (isActiveAndEnabled)
        {
            UpdateSortingOrder ();
            yield return new WaitForEndOfFrame();

            time += Time.deltaTime;
            // This loop consumes whole cycles, so a long frame still flips the direction
            // correctly. For example, with cycle 1 and time 2.3, it flips twice, leaving dir 1 and
            // time 0.3.
            while (time >= cycle)
            {
                dir *= -1;
                time -= cycle;
            }

            // The circle's colour fades toward endColor and back again, one direction per cycle.
            if (dir == 1)
            {
                imgCircle.color = Color.Lerp(startColor, endColor, time / cycle);
            }
            else
            {
                imgCircle.color = Color.Lerp(endColor, startColor, time / cycle);
            }
        }
        UpdateSortingOrder ();
    }
}
