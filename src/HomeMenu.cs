/*
 * Owns the home mine list: it sets up rows for the jobs in UserData.job, keeps an auto-shop panel
 * above them, and pushes updates into the visible HomeListItem rows. Row positions and hit tests
 * are shifted by autoShopMargin so the list starts below the shop. While the menu is enabled, gold
 * changes reach every visible row through CheckUpgradeButtons. While the Home menu is active, a
 * talk loop makes a random working row speak every 30 seconds. Refresh rebuilds size and rows
 * after the job list changes, and Refresh(Job) updates only the row that shows a given job.
 */
using System.Collections;
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// HomeListItem을 보유하고 각 Item 갱신, 버튼 이벤트를 받는다. 정보 갱신을 위해 UserData.job 현황을 가지고 있다.
/// ClickListener : Button - HomeListItem
/// this -> on Scroll -> HomeListItem : 정보 갱신
/// this -> on click -> HomeListItem -> this : 채굴, 강화 버튼
/// </summary>
public class HomeMenu : DynamicCanvasCtrl<Job>
{
    const float talkCycle = 30.0f;
    /// <summary>
    /// Assigned in Start. HomeListItem.Catch reaches the menu through it.
    /// </summary>
    public static HomeMenu Instance;
    public AutoJobShop autoShop;
    /// <summary>
    /// Vertical space reserved above the first row for the auto shop.
    /// </summary>
    Vector3 autoShopMargin = new Vector3(0, 254, 0);

    bool isInitialzed;
    protected void Start()
    {
        Instance = this;
        isInitialzed = false;
		Init(UserData.job.allList);
        CheckUpgradeButtons();
    }

    void OnEnable()
    {
        // Unity calls OnEnable before Start, so on first enable Reload is skipped and it runs only
        // on later re-entries.
        if (isInitialzed)
        {
            Reload();
        }
        CheckUpgradeButtons();
        // Paired with the removal in OnDisable, so rows only get gold callbacks while the menu is
        // enabled.
        Manager<GameMgr>.Instance.display.AddMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Gold, CheckUpgradeButtons);
    }

    void OnDisable()
    {
        Manager<GameMgr>.Instance.display.RemoveMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Gold, CheckUpgradeButtons);
    }

    public override void Init(List<Job> dataList)
    {
        base.Init(dataList);
		// Raises the animation cache to the job count plus 5, then requests each job's attacker
		// animation so it is already in the cache when rows use it.
		MonsterAniCtrl.aniLibrary.ChanageMaximumSize(UserData.job.Count + 5);
        for (int i = 0; i < UserData.job.Count; i++)
        {
            MonsterAniCtrl.aniLibrary.GetItem(dataList[i].attacker);            
        }

        Job data = UserData.job.GetAutoShopData();
        autoShop.SetData(data);
        // Content height covers every row plus the shop margin. For example, 10 jobs at item
        // height 100 give 1254.
        content.sizeDelta = new Vector2(itemScale.x, itemScale.y * dataList.Count + autoShopMargin.y);
        isInitialzed = true;

        talkTime = 0;
        StartCoroutine(TalkCtrl());
    }

    public override Vector3 GetItemPosition(int index)
    {
        // Shifts every row down by the margin. GetIndex adds the same amount back, so the two stay
        // inverse.
        return base.GetItemPosition(index) - autoShopMargin;
    }

    public override int GetIndex(Vector2 position)
    {
        position.y += autoShopMargin.y;
        return base.GetIndex(position);
    }

    // HomeListItem을 모두 재성성한다.
	public void Reload()
    {		
        int[] keys = new int[visiableItemList.Count];
        visiableItemList.Keys.CopyTo(keys, 0);
        for (int i = 0; i < keys.Length; i++)
		{
            visiableItemList[keys[i]].Refresh();
        }
		// The talk loop restarts only while Home is showing, because TalkCtrl exits as soon as it
		// isn't.
		if (Manager<MenuMgr>.Instance.IsActive(MenuMgr.MenuType.Home))
        {
            // A talk loop still running is stopped, so one runs at a time.
            StopAllCoroutines();
            StartCoroutine(TalkCtrl());
        }
    }

    public void CheckUpgradeButtons()
    {
        if (!isInitialzed)
            return;
        // Only rows currently visible are checked, and off-screen rows pick up their state when
        // they are bound.
        int[] keys = new int[visiableItemList.Count];
        visiableItemList.Keys.CopyTo(keys, 0);
        for (int i = 0; i < keys.Length; i++)
        {
            HomeListItem item = visiableItemList[keys[i]].GetComponent<HomeListItem>();
            item.CheckUpgradeBtn();
        }
    }

    /// <summary>
    /// 일정 시간 뒤 갱신한다.
    /// </summary>
    public void Refresh(float delay)
    {
        // Calls the parameterless Refresh after delay seconds.
        Invoke("Refresh", delay);
    }

    /// <summary>
    /// 데이타가 일치하는 ListItem을 갱신한다.
    /// </summary>
	public void Refresh(Job job)
	{
        // Nothing is refreshed while Home is hidden. OnEnable's Reload covers the rows later.
        if (!Manager<MenuMgr>.Instance.IsActive(MenuMgr.MenuType.Home))
            return;

        int[] keys = new int[visiableItemList.Count];
        visiableItemList.Keys.CopyTo(keys, 0);
        for (int i = 0; i < keys.Length; i++)
        {
            HomeListItem item = visiableItemList[keys[i]].GetComponent<HomeListItem>();
            // Matches by reference and stops at the first hit. If no visible row shows the job,
            // nothing happens.
            if (item.Data == job)
            {
                item.Refresh();
                return;
            }
        }
    }

    public void AutoShopRefresh()
    {
        autoShop.SetData(UserData.job.GetAutoShopData());
    }

    public void Refresh()
    {
        autoShop.SetData(UserData.job.GetAutoShopData());
        // Height is recomputed because the job list may have grown since Init.
        content.sizeDelta = new Vector2(itemScale.x, itemScale.y * dataList.Count + autoShopMargin.y);
        // Re-lays out the visible rows for the current scroll position before they are reloaded.
        OnScroll(Vector2.zero);
        Reload();
    }

    // === Talk === //
    float talkTime = 0;
    public void Talk()
    {
        if (visiableItemList.Count == 0)
            return;
        List<HomeListItem> targetList = new List<HomeListItem>();
        foreach (int key in visiableItemList.Keys)
        {
            HomeListItem item = visiableItemList[key].GetComponent<HomeListItem>();
            if (item.IsActive)
                targetList.Add(item);
        }
        if (targetList.Count == 0)
            return;
        // Each working visible row has an equal chance to speak.
        HomeListItem target = targetList[UnityEngine.Random.Range(0, targetList.Count)];
		target.Talk( StrMgr.instance.GetMineMonTalk());
	}

    IEnumerator TalkCtrl()
    {
        // Speaks once right away, then counts fixed-step time so a line is spoken each time 30
        // seconds accumulate.
        Talk();
        while (Manager<MenuMgr>.Instance.IsActive(MenuMgr.MenuType.Home))
        {
            yield return new WaitForFixedUpdate();            
            talkTime += Time.fixedDeltaTime;
            if (talkTime >= talkCycle)
            {
                talkTime = 0;
                Talk();
            }
        }
    }

	// 아래로 스크롤
	public void OnClickDown()
    {
        Scroll(UserData.job.Count - 1);
    }

    // 위로 스크롤
    public void OnClickUp()
    {
        Scroll(0);
    }

	public void Scroll(int itemIndex)
	{		
		// Index 0 puts the content at the top. Any other index moves the content by the position
		// of the row before it.
		itemIndex = Mathf.Clamp(itemIndex, 0, dataList.Count);

        Vector3 position = content.localPosition;
        if (itemIndex == 0)
            position.y = 0;
        else
            position.y = -GetItemPosition(itemIndex - 1).y;
        content.localPosition = position;
		OnScroll(Vector2.zero);
	}
}
