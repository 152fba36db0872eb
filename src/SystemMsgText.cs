/*
 * One pooled system message. Pop sets its text and stack index, shows it fully for 3 s, fades it
 * over 1 s and then returns it to the manager.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class SystemMsgText : MonoBehaviour {
	const int MAX_INDEX = 10;
	const float delay = 3f;
	const float playTime = 1f;

	Text txt;

	Transform myTrans;

	GameObject myObj;

	int index;

	Color showColor = Color.white;
	Color hideColor = new Color(1f,1f,1f,0f);

	readonly Vector3 startPosition = new Vector3(0f,274f);
	readonly Vector3 termVec = Vector3.up * 40f;

	public string text{
		set{
			txt.text = value;
		}
	}

	public int Index{
		get{
			return index;
		}set{
			index = value;
			// Height is 274 plus 40 per index, so index 2 sits at y 354. Above 10, the text ends
			// instead of moving.
			if (index > MAX_INDEX) {
				EndText ();
				return;
			}
			myTrans.localPosition = startPosition + (termVec * index);
		}
	}

	public SystemMsgText Init(){
		myTrans = transform;
		myObj = gameObject;
		txt = transform.GetComponent<Text> ();

		myObj.SetActive (false);
		return this;
	}

	public void Pop(string msg, int index){
		text = msg;
		Index = index;
		Pop ();
	}

	public void Pop(){
		// Stopping earlier coroutines cancels a previous fade, so a reused text shows for the full
		// time.
		StopAllCoroutines ();
		myObj.SetActive (true);
		StartCoroutine (PopAction ());
	}

	IEnumerator PopAction(){

		txt.color = showColor;
		yield return new WaitForSeconds (delay);

		float time = 0f;

		while (time < playTime) {
			txt.color = Color.Lerp(showColor,hideColor, time / playTime);
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
		}

		if(myObj.activeSelf)
			EndText();
	}

	public void EndText(){
		StopAllCoroutines ();
		myObj.SetActive (false);
		// The manager removes it from the active list and pushes it back into the pool.
		Manager<SystemMsgMgr>.Instance.RetnrunText (this);
	}

	public void SetParent(Transform parent){
		myTrans.SetParent (parent);
	}
}
