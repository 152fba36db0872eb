/*
 * A touch marker whose position and visibility can be set, with a separate text child that can be
 * toggled; Awake caches its object and transform.
 */
using UnityEngine;

public class UITouchObj : MonoBehaviour
{
	GameObject myObj;
	Transform myTrans;
	public GameObject objText;

	public bool TextEnable {
		set {
			objText.SetActive (value);
		}
	}

	public Vector3 LocalPosition {
		get {
			return myTrans.localPosition;
		}
		set {
			myTrans.localPosition = value;
		}
	}

	void Awake ()
	{
		myObj = gameObject;
		myTrans = transform;
	}

	public void SetActive(bool isActive){
		myObj.SetActive (isActive);
	}
}
