/*
 * A loading indicator that blinks a text image and grows, then shrinks, its trailing dots between
 * one and three. Awake collects the dot images from the text's children, and each enable starts
 * the loop, which steps every tickTime seconds.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UILoadingObj : MonoBehaviour
{
	public Image imgTxt;
	private Image[] imgPoint;

    private bool isPlaying;
	public float tickTime = 1;

	private void Awake()
	{
		Transform pointTr = imgTxt.transform;
		imgPoint = new Image[pointTr.childCount];
		for (int i = 0; i < imgPoint.Length; i++)
		{
			imgPoint [i] = pointTr.GetChild (i).GetComponent<Image> ();
		}
	}

    private void OnEnable()
    {
        isPlaying = true;
        StartCoroutine(PlayAction());
    }

    private IEnumerator PlayAction()
    {
        int index = 0;

		int pointVec = 1;
		int pointCnt = 1;
        while (isPlaying)
        {
            // The text shows on even steps and hides on odd ones.
            imgTxt.gameObject.SetActive(index % 2 == 0);

            if (index % 2 == 1)
            {
				// The dot count rises and bounces back: a 4 flips the direction and is clamped to
				// 3, so the shown counts run 1, 2, 3, 3, 2, 1, 1, 2.
				pointCnt += pointVec;
				if (pointCnt < 1 || pointCnt > 3) 
				{
					pointVec *= -1;
				}
				pointCnt = Mathf.Clamp (pointCnt, 1, 3);
            }
            else
            {
				// Dots are updated only on even steps, when the text is visible.
				for (int i = 0; i < imgPoint.Length; i++)
				{
					imgPoint [i].gameObject.SetActive (i < pointCnt);
				}
            }

            yield return new WaitForSeconds(tickTime);
            index++;
            // The index wraps at 6, an even number, so the even and odd pattern carries on
            // unbroken.
            index %= 6;
        }
    }
}
