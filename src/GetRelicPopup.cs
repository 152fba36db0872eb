/*
 * Shows a relic in a popup and lets the player swap it for another relic at a fixed cash cost.
 * Init writes the cost text, runs the base Init (which hides the window), then loads the data
 * RelicInfo returns for 1 through SetData. Pop runs the base slide-in and then a title pulse. A
 * swap click checks that another relic exists and that cash suffices, charges the cash, and hands
 * off to ChangeRelic. ChangeRelic updates the user's relic data, redraws the popup, replays the
 * pulse and refreshes relicMenu.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GetRelicPopup : PopupWindow
{
    const string STR_MAX_LV_BEFORE = "(Max Lv. ";
    const string STR_MAX_LV_AFTER = ")";
    const string STR_INFINITY_LEVEL = "(제한없음)";

    public Image imgIcon;
    public Text txtName;
    public Text txtLevel;
    public Text txtMaxLevel;
    public Text txtDescription;
    public Text txtChangeCost;
    public Transform titleObj;

    public int MaxLevel
    {
        set
        {
            // -1 means the level has no cap. Any other value is wrapped in the prefix and suffix,
            // so 10 shows as "(Max Lv. 10)".
            if (value == -1)
                txtMaxLevel.text = STR_INFINITY_LEVEL;
            else
            {
                var sb = new System.Text.StringBuilder();

                sb.Append(STR_MAX_LV_BEFORE);
                sb.Append(value.ToString());
                sb.Append(STR_MAX_LV_AFTER);

                txtMaxLevel.text = sb.ToString();
            }
        }
    }

    /// <summary>
    /// 유물 데이터
    /// </summary>
    RelicData.Relic data;

    public RelicMenu relicMenu;

    /// <summary>
    /// One constant drives both the displayed cost and the amount charged, so the two cannot drift
    /// apart.
    /// </summary>
    const int CHANGE_COST = 300;

    public override void Init()
    {
        txtChangeCost.text = CHANGE_COST.ToString();
        base.Init();
        data = new RelicData.Relic(RelicInfo.GetRelicData(1));
        SetData(data);
    }

    public override void Pop()
    {
        base.Pop();
        StartCoroutine(TitleAction());
    }

    /// <summary>
    /// 유물 데이터를 설정하는 메소드
    /// </summary>
    /// <param name="data"></param>
    public void SetData(RelicData.Relic data)
    {
        this.data = data;
        imgIcon.overrideSprite = Manager<SpriteMgr>.Instance.GetRelicIcon(data.iconName);
        txtName.text = data.name;
        txtLevel.text = data.level.ToString();
        txtDescription.text = data.Description;
        MaxLevel = data.maxLevel;
    }

    /// <summary>
    /// 유물 변경하기(현재 변경비용 300) 
    /// 현재 획득 유물도 바로 최대 레벨로 올리기
    /// </summary>
    public void OnClickChangeRelic()
    {
        // With every relic owned there is none to change to. Cash is checked before it is
        // deducted, so a failed swap costs nothing.
        if (UserData.relic.NextRelicID == -1)
            return;
        if (UserData.money.Cash < CHANGE_COST)
        {
            Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_ENOUGH_CASH);
            return;
        }

        UserData.money.AddCash(-CHANGE_COST);
        Manager<GameMgr>.Instance.display.Cash = UserData.money.Cash;
        ChangeRelic();
    }

    void ChangeRelic()
    {
        // The recent-acquisition mark is cleared before UserData.relic.ChangeRelic and set again
        // after it. The second call reads data.relicID once that call has run.
        UserData.collection.relic.UnComplete(data.relicID);                //최근 획득에서 지우고(도감에서 새로 획득이라는 이펙트 없애기!)
        UserData.relic.ChangeRelic(data);
        SetData(data);
        UserData.collection.relic.Complete(data.relicID);                  //최근 획득에 다시 등록
        StartCoroutine(TitleAction());
        relicMenu.Refresh(true);
    }

    IEnumerator TitleAction()
    {
        var time = 0f;
        var playTime = 1f;
        var startScale = Vector3.one;
        var endScale = new Vector3(1.2f, 1.2f, 1f);
        const float freq = Mathf.PI * 2f;
        titleObj.localScale = startScale;
        // Waiting popSec lets the base slide-in finish before the title starts pulsing.
        yield return new WaitForSeconds(popSec);

        while (time < playTime)
        {
            // Sine over one full period: at t=0.25 the scale peaks at 1.2, and at t=0.5 it returns
            // to 1. In the second half the sine is negative, Vector3.Lerp clamps that to 0, so the
            // title rests at normal scale.
            titleObj.localScale = Vector3.Lerp(startScale, endScale, Mathf.Sin((time / playTime) * freq));
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        // The last frame rarely lands exactly on playTime, so the scale is reset explicitly.
        titleObj.localScale = startScale;
    }
}
