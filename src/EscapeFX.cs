/*
 * Warning effect whose text slides again and again from its resting position to x 840 while the
 * effect is active. Init must run before SetActive.
 */
using UnityEngine;
using System.Collections;

public class EscapeFX : MonoBehaviour
{
    public UIActionImoticon imoticon;
    public Transform objWarning;
    public float warningPlaySec = 1f;

    Vector3 txtSartPosition;
    Vector3 txtEndPosition;
    
    GameObject myObj;
    

    public void Init()
    {
        imoticon.Init();
        
        myObj = gameObject;
        
        // Both positions start from the resting spot and only the end's x changes, so the slide is
        // purely horizontal.
        txtEndPosition = txtSartPosition = objWarning.localPosition;
        txtEndPosition.x = 840f;
        
        myObj.SetActive(false);
    }

    public void SetActive(bool isActive)
    {
        myObj.SetActive(isActive);
        imoticon.Active(isActive);

        if (isActive)
        {
            StartCoroutine(MoveTxt(warningPlaySec));
        }
    }

    IEnumerator MoveTxt(float cycle)
    {
        Vector3 start = txtSartPosition;
        Vector3 end = txtEndPosition;

        // Each pass restarts at the start position. Deactivating the object stops this coroutine,
        // which ends the loop.
        while (myObj.activeSelf)
        {
            float time = 0f;
            while (time < cycle)
            {
                objWarning.localPosition = Vector3.Lerp(start, end, time / cycle);
                yield return new WaitForEndOfFrame();
                time += Time.deltaTime;
            }
        }
    }
}
