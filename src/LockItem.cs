/*
 * Sets the animator's IsTouch flag on touch; nothing here clears it.
 */
using UnityEngine;
using UnityEngine.UI;

public class LockItem : MonoBehaviour
{
    public Animator ani;

    public void OnTouch()
    {
        ani.SetBool("IsTouch", true);
    }
}
