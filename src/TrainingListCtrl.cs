/*
 * Builds the training list of heroes. Start hands Init to TrainingMgr's WaitCeckStart. Loading
 * then spawns four copies of a sample item, waiting a fixed step before each, stacks them 274
 * units apart downward, binds each to the matching hero in UserData.heroses and places the reborn
 * item one step below the last. Until loading ends, Refresh and the upgrade-button checks are
 * skipped. While enabled it listens for gold changes to recheck upgrade buttons.
 */
using UnityEngine;
using System.Collections;
/// <summary>
/// Hero를 보여준다. hero 진화는 따로 다루되 level 업은 이 컨트롤러에서 조절하도록 한다.
/// </summary>
public class TrainingListCtrl : MonoBehaviour
{
    #region user values
    public GameObject sampleItem;
    public Transform rebornItem;
    public RectTransform contentRect;
    Transform listSet;
    #endregion

    #region properties
    #endregion

    #region fields
    #endregion

    #region private variables
    bool isInitialized;
    TrainingListItem[] items;
    Vector3 startPosition;
    readonly Vector3 termVec = Vector3.down * 274;
    #endregion

    #region unity methods
    void Start()
    {
        isInitialized = false;
        Manager<TrainingMgr>.Instance.WaitCeckStart(Init);
    }

    void OnEnable()
    {
        if (isInitialized)
        {
            Refresh();
        }

        // Returns at once until loading ends, so on the first enable this does nothing.
        CheckUpgradeButtons();
        // Added here and removed in OnDisable, so the gold callback is registered only while the
        // list is enabled.
        Manager<GameMgr>.Instance.display.AddMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Gold, CheckUpgradeButtons);
    }

    void OnDisable()
    {
        Manager<GameMgr>.Instance.display.RemoveMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Gold, CheckUpgradeButtons);
    }
    #endregion

    #region private methods   
    void CheckUpgradeButtons()
    {
        if (!isInitialized)
        {
            return;
        }

        for (int a = 0; a < items.Length; ++a)
        {
            items[a].CheckUpgradeCostBtn();
        }
    }

    void Init()
    {
        // Started on GameMgr, so the loading is tied to that object and not cut off by
        // deactivating this one.
        Manager<GameMgr>.Instance.StartCoroutine(LoadObjs());
    }

    IEnumerator LoadObjs()
    {
        // 리스트
        listSet = contentRect.transform;
        // Fixed at four items; UserData.heroses.list must hold at least four heroes.
        items = new TrainingListItem[4];

        // 시작 위치
        startPosition = sampleItem.transform.localPosition;

        yield return null;

        Transform lastObj = null;

        for (int a = 0; a < items.Length; ++a)
        {
            yield return new WaitForFixedUpdate();

            // 오브젝트 스폰
            var obj = GameObject.Instantiate(sampleItem).transform;

            // my property
            obj.SetParent(listSet);
            obj.localScale = Vector3.one;
            // Item 2, for example, sits at the start position plus (0, -548, 0).
            obj.localPosition = GetLocalPosition(a);

            // 영웅 관련 컴포넌트 세팅
            items[a] = obj.GetComponent<TrainingListItem>();
            items[a].Init(a, UserData.heroses.list[a]);
            lastObj = obj;
        }

        // The fourth item sits 822 below the start, so the reborn item lands 1096 below the sample
        // item's position.
        rebornItem.localPosition = lastObj.localPosition + termVec;
        // Set only after every item is initialized, which gates Refresh and CheckUpgradeButtons.
        isInitialized = true;
    }

    /// <summary>
    /// 해당 인덱스의 로컬 위치를 구한다. 
    /// </summary>
    Vector3 GetLocalPosition(int index)
    {
        return startPosition + index * termVec;
    }

    void Refresh()
    {
        for (int a = 0; a < items.Length; ++a)
        {
            items[a].Refresh();
        }
    }
    #endregion

    #region public methods
    public void OnClickReborn()
    {
        if (UserData.relic.IsRebronAble)
        {
            Manager<PopupMgr>.Instance.Pop(PopupType.Reborn);
        }
        else
        {
            Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_ENOUGH_REBORN_CONDITION);
        }
    }

    /// <summary>
    /// 기점 위치를 기준으로 보여줄 높이 비율
    /// </summary>
    public void Scroll(float heightRatio)
    {
        // The ratio is clamped to 0..1 and mapped to y 0..900; e.g. 0.5 puts the content at y 450,
        // with x and z unchanged.
        heightRatio = Mathf.Clamp(heightRatio, 0, 1);
        var pos = contentRect.localPosition;
        pos.y = 900f * heightRatio;
        contentRect.localPosition = pos;
    }
    #endregion
}
