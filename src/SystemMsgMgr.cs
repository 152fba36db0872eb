/*
 * Stacks system messages on screen from a fixed pool of size texts: the sample itself plus clones
 * under its parent. Each Print moves every active message up by the new message's line count
 * before placing the new one. Texts return themselves when they fade or are pushed too high.
 */
using UnityEngine;
using System.Collections.Generic;

public class SystemMsgMgr : Manager<SystemMsgMgr>
{
	public GameObject sampleText;
	List<SystemMsgText> activeList;
	ObjectPool<SystemMsgText> textPool;

	public int size = 10;

	public void Init ()
	{
		activeList = new List<SystemMsgText> ();
		textPool = new ObjectPool<SystemMsgText> (size);

		textPool.Push (sampleText.GetComponent<SystemMsgText> ().Init ());
		sampleText.gameObject.SetActive (false);

		Transform parent = sampleText.transform.parent;
		for (int i = 1; i < size; i++) {
			SystemMsgText txt = Instantiate (sampleText.gameObject).GetComponent<SystemMsgText> ();
			txt.Init ().SetParent (parent);
			textPool.Push (txt);
		}
	}

	public void Print (string msg)
	{
		if (string.IsNullOrEmpty (msg)) {
			return;
		}
		int lineCount = GetLineCount (msg);

		SystemMsgText txt = textPool.Pop ();

		// All texts in use: the message is dropped and the older ones stay where they are.
		if (txt == null) {
			Debug.Log ("msg갯수 적음 늘려줘~!");
			return;
		}

		// Raising an Index past the limit ends that text, which removes it from activeList.
		// Iterating backwards keeps the unvisited entries' positions valid.
		for (int i = activeList.Count - 1; i >= 0; i--) {
			activeList[i].Index += lineCount;
		}
		// A three-line message gets index 2, while the older ones moved up by 3.
		txt.Pop (msg, lineCount - 1);//multiply 1씩 넣어줄떄는 -1
		activeList.Add (txt);
	}

	public void Print (StrKey key)
	{
		Print (StrMgr.Instance.GetStr (key));
	}

	public void Print (StrKey key, params object[] arg)
	{
		Print (StrMgr.instance.GetStr (key), arg);
	}

	public void Print (string format, params object[] arg)
	{
		Print (string.Format (format, arg));
	}

	public void RetnrunText (SystemMsgText text)
	{
		activeList.Remove (text);
		textPool.Push (text);
	}

	int GetLineCount (string msg)
	{
		return msg.Split (new char[] { '\n' }).Length;
	}
}
