/*
 * Scrolls a row of clipped background tiles leftward at a constant speed, reusing tiles in a loop.
 * Start lays the tiles out one xSize apart to the right of the first, then a coroutine moves every
 * tile each frame, trims each sprite by its position and wraps tiles that pass the left limit. The
 * bgs and sprites arrays must line up by index.
 */
using UnityEngine;
using System.Collections;
public class ScrollBg : MonoBehaviour
{
    #region user values
    public Transform[] bgs;
    public tk2dClippedSprite[] sprites;
    public float speed = 10f;
    public float xSize = 720;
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

    GameObject myObj;
    #endregion

    #region unity handlers
    void Start()
    {
        // Speed is read only here, so changing it after Start has no effect.
        moveVec = Vector3.left * speed;
        startPosition = bgs[0].localPosition;
        leftLimitPosition = startPosition + Vector3.left * xSize;

        // move bg
        for (int a = 1; a < bgs.Length; ++a)
        {
            // With xSize 720, tile 2 sits 1440 to the right of the first tile.
            bgs[a].localPosition = startPosition + Vector3.right * xSize * a;
        }

        // The rightmost tile; wrapped tiles are placed one width after it.
        lastBg = bgs[bgs.Length - 1];
        myObj = gameObject;
        StartCoroutine(Scroll());
    }
    #endregion

    #region public methods
    #endregion

    #region private methods
    IEnumerator Scroll()
    {
        // Deactivating the object stops the coroutine anyway; this check ends the loop after a
        // frame in which the object was deactivated.
        while (myObj.activeSelf)
        {

            yield return new WaitForEndOfFrame();

            Vector3 realMoveVec = moveVec * Time.deltaTime;

            for (int i = bgs.Length - 1; i >= 0; --i)
            {
                bgs[i].localPosition += realMoveVec;

                // The clip trims the fraction of xSize that the tile's x lies past zero: x -180
                // with xSize 720 hides the left 0.25, while x 180 keeps only the left 0.75.
                if (bgs[i].localPosition.x < 0)
                {
                    sprites[i].ClipRect = new Rect(-bgs[i].localPosition.x / xSize, 0, 1, 1);
                }
                else
                {
                    sprites[i].ClipRect = new Rect(0, 0, 1 - bgs[i].localPosition.x / xSize, 1);
                }

                // A tile past one width left of the start moves behind the current last tile and
                // becomes the new last; a last tile of lower index has not moved yet this frame, so
                // this one takes the move too.
                if (bgs[i].localPosition.x < leftLimitPosition.x)
                {
                    bgs[i].localPosition = lastBg.localPosition + Vector3.right * xSize + (System.Array.IndexOf(bgs, lastBg) < i ? realMoveVec : Vector3.zero);
                    lastBg = bgs[i];
                }
            }
        }
    }
    #endregion
}
