/*
 * Scrolls a row of transforms leftward at a constant speed, moving each tile that passes one width
 * left of the first to just after the current last tile. The first Play lays the tiles out once.
 * Every Play enables the component and restarts the scroll coroutine, which runs while the
 * component stays enabled.
 */
using UnityEngine;
using System.Collections;
public class ScrollStar : MonoBehaviour
{
    #region user values
    public Transform[] bgs;
    public float speed = 10f;
    public float xSize = 720f;
    #endregion

    #region properties
    #endregion

    #region fields
    #endregion

    #region private variables
    Transform lastBg;
    Vector3 moveVec;
    Vector3 startPosition;
    Vector3 leftLimitPosition;
    bool isInitialized;
    #endregion

    #region initialize
    #endregion

    #region unity handlers
    #endregion

    #region public methods
    public void Play()
    {
        if (!isInitialized)
        {
            Init();
        }

        enabled = true;
        // Clearing older runs keeps repeated Play calls from running two loops, which would double
        // the speed.
        StopAllCoroutines();
        StartCoroutine(Scroll());
    }
    #endregion

    #region private methods
    void Init()
    {
        moveVec = Vector3.left * speed;
        startPosition = bgs[0].localPosition;
        // Tiles wrap once they are more than one width left of the first tile's starting position;
        // e.g. start x 0 and xSize 720 give a limit of -720.
        leftLimitPosition = startPosition + Vector3.left * xSize;

        // move bg
        for (int a = 1; a < bgs.Length; ++a)
        {
            bgs[a].localPosition = startPosition + Vector3.right * xSize * a;
        }

        // The rightmost tile after layout; it becomes the anchor for the first wrap.
        lastBg = bgs[bgs.Length - 1];
        isInitialized = true;
    }

    IEnumerator Scroll()
    {
        // Disabling a component does not stop its coroutines, so this check is what ends the loop;
        // a frame already past its wait still moves once.
        while (enabled)
        {
            yield return new WaitForEndOfFrame();

            Vector3 realMoveVec = moveVec * Time.deltaTime;

            for (int i = bgs.Length - 1; i >= 0; --i)
            {
                bgs[i].localPosition += realMoveVec;

                if (bgs[i].localPosition.x < leftLimitPosition.x)
                {
                    // A last tile of lower index has not moved yet this frame, so this one takes the move too.
                    bgs[i].localPosition = lastBg.localPosition + Vector3.right * xSize + (System.Array.IndexOf(bgs, lastBg) < i ? realMoveVec : Vector3.zero);
                    lastBg = bgs[i];
                }
            }
        }
    }
    #endregion
}
