/*
 * Spins its object by rotateVec degrees per second while enabled. By default that is one full turn
 * per second about z.
 */
using UnityEngine;
using System.Collections;

public class RotationObj : MonoBehaviour
{
    Transform myTrans;
    public Vector3 rotateVec = Vector3.forward * 360f;

    void Awake()
    {
        myTrans = transform;
    }

    void OnEnable()
    {
        // Each enable starts a fresh loop, since the previous one ended when the component was
        // disabled.
        StartCoroutine(Rotate());
    }

    IEnumerator Rotate()
    {
        while (isActiveAndEnabled)
        {
            yield return new WaitForEndOfFrame();
            myTrans.Rotate(rotateVec * Time.deltaTime);
        }
    }
}
