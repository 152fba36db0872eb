/*
 * Manages a fixed array of popup windows indexed by PopupType, tracks which are open in a list,
 * and counts open popups that use a shared background and touch blocker. Init must run first: it
 * initialises and hides every window, then a coroutine swaps one range of the array for
 * instantiated copies a frame later. Public Pop and Close take a type or window and route to
 * private overloads that skip duplicates and unopened windows.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using LitJson;

public class PopupMgr : Manager<PopupMgr>
{
	public PopupWindow[] popupWindows;
	public GameObject backgroundObj;
	public GameObject objInGameTouchBlinder;

	List<PopupWindow> activeList;
	/// <summary>
	/// Number of open popups using the background; the overlays show while it is above zero.
	/// </summary>
	int bgPopCnt;

	bool isActiveHeroInfo;

	Transform myTransform;

	public void Init()
	{
		myTransform = transform;
		activeList = new List<PopupWindow>();
		backgroundObj.SetActive(false);
		objInGameTouchBlinder.SetActive(false);
		bgPopCnt = 0;


		for(int i=0; i<popupWindows.Length; i++)
		{
			popupWindows[i].Init();
			popupWindows[i].SetActive(false);
		}


		StartCoroutine(MakeObjs());


		// Self-rescheduling check, first after 1 second then every 2, that resets the count and
		// hides both overlays whenever no window GameObject is active.
		Invoke("CheckPopupForMaskOff",1);
	}

	void CheckPopupForMaskOff()
	{
		var activeAny=false;
		for(int i=0; i<popupWindows.Length; i++)
		{
			if(popupWindows[i].gameObject.activeSelf)
			{
				activeAny = true;
				break;
			}
		}

		if(!activeAny)
		{
			bgPopCnt=0;
			backgroundObj.SetActive(false);
			objInGameTouchBlinder.SetActive(false);
		}


		Invoke("CheckPopupForMaskOff",2);
	}
	 
	IEnumerator MakeObjs () 
	{
		
		yield return null;

		int sIdx=(int)PopupType.TutorialStart;
		int eIdx=(int)PopupType.HalfDaySale;

		// Each slot from TutorialStart through HalfDaySale inclusive becomes a copy parented here,
		// so later lookups by type return the copy.
		for(int i=sIdx; i<=eIdx; i++)
		{
			var obj=Instantiate (popupWindows[i].gameObject).transform;
			obj.SetParent(myTransform);
			popupWindows[i] = obj.GetComponent<PopupWindow>();
			popupWindows[i].Init();
		}

		popupWindows[(int)PopupType.StageClearResult].GetComponent<StageClearResultPop>().changePop = popupWindows[(int)PopupType.ChangeCage].GetComponent<CageChangePop>();
	}

	public PopupWindow GetPopupWIndow(PopupType type)
	{
		return popupWindows[(int)type];
	}

	public void Pop(PopupType type)
	{
		// HeroInfo is the only type shown without the background.
		Pop(popupWindows[(int)type], type!=PopupType.HeroInfo);
	}
	public void Pop(PopupWindow win)
	{
		Pop( win.myType  );
	}
	void Pop(PopupWindow win, bool useBackground)
	{
		if(activeList.Contains(win) )
		{
			return;
		}


		if(useBackground)
		{
			bgPopCnt++;

			// Opening two background popups raises the count to 2; only closing both returns it to
			// 0 and hides the overlays.
			if(bgPopCnt==1)
			{
				backgroundObj.SetActive(true);
				objInGameTouchBlinder.SetActive(true);
			}
		}

		if(win.myType==PopupType.HeroInfo)
		{
			isActiveHeroInfo=true;
		}
		else if(isActiveHeroInfo)
		{
			// Opening any other popup first closes an open HeroInfo.
			Close(PopupType.HeroInfo);
		}

		activeList.Add( win );
		win.Pop();
	}

	public void Close(PopupType type)
	{
		// While the HeroInfo tutorial step is current, every close request is ignored.
		if( Manager<TutorialMgr>.Instance.CurrentKey==TutorialKey.HeroInfo)
		{
			return;
		}
		if(type==PopupType.Weapon && Manager<TutorialMgr>.Instance.CurrentKey==TutorialKey.Weapon)
		{
			if( Manager<TutorialMgr>.Instance.Step==8)
			{
				Manager<TutorialMgr>.Instance.OnClickTouchObj();
			}
			return;
		}

		if(type==PopupType.RebornResult )
		{
			Application.LoadLevel("Loading");
			return;
		}

		Close(popupWindows[(int)type], type!=PopupType.HeroInfo);
	}

	public void Close(PopupWindow win)
	{
		Close( win.myType );
	}
	void Close(PopupWindow win, bool useBackground)
	{
		// A zero removal count means the window wasn't open, so the count isn't decremented for
		// it.
		var cnt=activeList.RemoveAll(p=>p==win);
		if(cnt==0)
		{
			return;
		}

		if(useBackground)
		{
			bgPopCnt--;
		}

		if(useBackground && bgPopCnt==0)
		{
			backgroundObj.SetActive(false);
			objInGameTouchBlinder.SetActive(false);
		}

		if(win.myType==PopupType.HeroInfo)
		{
			isActiveHeroInfo=false;
		}

		win.Close();
	}

	public void CloseAll()
	{
		// Closes windows directly, bypassing the tutorial and RebornResult checks.
		for(int i=0; i<activeList.Count; i++)
		{
			activeList[i].Close();
		}

		activeList.Clear();
		bgPopCnt = 0;
		backgroundObj.SetActive(false);
		objInGameTouchBlinder.SetActive(false);
	}

	public void Close()
	{
		if(activeList.Count==0)
		{
			Manager<PopupMgr>.Instance.Pop(PopupType.Exit);
		}
		else
		{
			// Closes the most recently opened popup.
			Close( activeList[ activeList.Count-1 ].myType );
		}
	}
}
