using UnityEngine;

/// <summary>
/// UIScrollRect와 상호작용하는 스크롤 리스트 클래스.
/// <br/> 스크롤 리스트 Object와 같은 Object에 붙어있어야 합니다.
/// </summary>
public class RelicMenu : DynamicCanvasCtrl<RelicData.Relic>
{
    /// <summary>
    /// 유물 뽑기버튼 연동 컨트롤 클래스
    /// </summary>
    public RelicGacha relicGacha;

    /// <summary>
    /// 획득한 유물팝업 컨트롤 클래스
    /// </summary>
    public GetRelicPopup getPopup;

    /// <summary>
    /// 다 뽑았을 때 갖고 있는 유물 리스트판에 보여줄 블럭이미지 오브젝트
    /// </summary>
    public GameObject lockItem;

    /// <summary>
    /// 우리의 오브젝트 (Disable하려고 필요함)
    /// </summary>
    GameObject myObl;

    /// <summary>
    /// 유물 리스트 시작점에서 아이템 크기만큼만 떨어지고 나머지는 다 여백이 되는데 유물 뽑기 버튼 크기만큼도 같은 간격이 있어야함
    /// </summary>
    readonly Vector3 gachaBtnMargin = new Vector3(0, 230, 0);

    /// <summary>
    /// Relic list view under a gacha button, offset by gachaBtnMargin.
    /// </summary>
    public void Init()
    {
        relicGacha.Cost = UserData.relic.GetNewRelicCost();

        // A -1 cost means all owned, so the buy description is kept off.
        if (relicGacha.Cost > 0)
            relicGacha.Description = StrMgr.Instance.GetStr(StrKey.GUI_BUY_RELIC_DESC);
        
        Init(UserData.relic.list);

        // The lock block shows only while no relic is owned.
        lockItem.SetActive(dataList.Count == 0);
        myObl = gameObject;
    }

    public void Reload()
    {
        relicGacha.Cost = UserData.relic.GetNewRelicCost();

        if (relicGacha.Cost > 0)
            relicGacha.Description = StrMgr.Instance.GetStr(StrKey.GUI_BUY_RELIC_DESC);

        lockItem.SetActive(dataList.Count == 0);

        // Keys are copied first because DeleteItem changes visiableItemList while it is iterated.
        var keys = new int[visiableItemList.Count];
        visiableItemList.Keys.CopyTo(keys, 0);

        for (int i = 0; i < keys.Length; ++i)
        {
            DeleteItem(visiableItemList[keys[i]]);
        }

        // 리스트 초기화
        OnScroll(Vector2.zero);
    }

    public void SetActive(bool isActive)
    {
        myObl.SetActive(isActive);
    }

    void OnEnable()
    {
        CheckUpgradeAble();
        // Subscribed on enable and removed on disable so hidden menus don't get star updates.
        Manager<GameMgr>.Instance.display.AddMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Star, CheckUpgradeAble);
    }

    void OnDisable()
    {
        Manager<GameMgr>.Instance.display.RemoveMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Star, CheckUpgradeAble);
    }

    public override void Init(System.Collections.Generic.List<RelicData.Relic> dataList)
    {
        base.Init(dataList);
        // Content height is the items plus the button margin, e.g. 5 items of 100 plus 230 gives
        // 730.
        content.sizeDelta = new Vector2(itemScale.x, itemScale.y * dataList.Count + gachaBtnMargin.y);
    }

    /// <summary>
    /// 아이템 위치 계산시 버튼 사이즈만큼 여백 줌
    /// </summary>
    /// <param name="index"></param>
    /// <returns></returns>
    public override Vector3 GetItemPosition(int index)
    {
        // Items shift down by the button height; GetIndex adds the same amount back so the two
        // stay inverse.
        return base.GetItemPosition(index) - gachaBtnMargin;
    }

    /// <summary>
    /// 아이템 인덱스 계산시 버튼 사이즈만큼 여백 줌
    /// </summary>
    /// <param name="position"></param>
    /// <returns></returns>
    public override int GetIndex(Vector2 position)
    {
        position.y += gachaBtnMargin.y;
        return base.GetIndex(position);
    }

    /// <summary>
    /// 유물 뽑기 버튼 누르면
    /// </summary>
    public void OnClickBuyRelic()
    {
        // Cost is fetched fresh so a stale display cannot undercharge.
        relicGacha.Cost = UserData.relic.GetNewRelicCost();

        if (relicGacha.Cost == -1)
        {
            Debug.Log("유물 다 뽑았음");
            return;
        }

        if (UserData.money.Star < relicGacha.Cost)  //돈 없으면 안됨
        {
            // If the star tutorial plays it replaces the not-enough-stars message.
            if (Manager<TutorialMgr>.Instance.Play(TutorialKey.StarPoint))
                return;

            Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_ENOUGH_SOUL);
            return;
        }

        lockItem.SetActive(false); //잠금 블럭 없애기
        // Stars are deducted before BuyRelic, using the cost fetched above.
        UserData.money.AddStar(-relicGacha.Cost);       //돈 차감
        Manager<GameMgr>.Instance.display.Star = UserData.money.Star;
        var relicData = UserData.relic.BuyRelic();      //유물 뽑기

        // Recorded as recently acquired so the collection shows it as new.
        UserData.collection.relic.Complete(relicData.relicID);       //최근 획득에 기록

        getPopup.SetData(relicData);        //획득한 유물 팝업 데이터 채우기
        Manager<PopupMgr>.Instance.Pop(PopupType.Relic);     //획득한 유물 팝업 띄우기
        // Refresh resizes the list for the new relic before the price is updated for the next
        // draw.
        Refresh();          //개수 재정비 & 구매 후 뽑기비용 갱신
        relicGacha.Cost = UserData.relic.GetNewRelicCost();
    }

    public void Refresh(bool dataUpdate = false)
    {
        // Same height rule as Init; it has to be recomputed as the list grows.
        content.sizeDelta = new Vector2(itemScale.x, itemScale.y * dataList.Count + gachaBtnMargin.y);
        lockItem.SetActive(dataList.Count == 0);
        OnScroll(Vector2.zero);

        if (dataUpdate)
        {
            foreach (var item in visiableItemList.Values)
            {
                item.Refresh();
            }
        }
    }

    /// <summary>
    /// 강화, 뽑기버튼들 다 갱신하기 
    /// </summary>
    public void CheckUpgradeAble()
    {
        relicGacha.CheckBuyCost();

        if (visiableItemList == null || visiableItemList.Count == 0)
            return;
        var keys = new int[visiableItemList.Count];
        visiableItemList.Keys.CopyTo(keys, 0);

        for (int i = 0; i < keys.Length; ++i)
        {
            visiableItemList[keys[i]].GetComponent<RelicItem>().CheckUpgrade();
        }
    }
}
