using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class RelicItem : UIDynamicListItem
{
    private const string STR_PLUS = "+ ";
    /// <summary>
    /// 유물 이미지
    /// </summary>
    public Image icon;
    /// <summary>
    /// 강화 가격 텍스트
    /// </summary>
    public Text cost;
    /// <summary>
    /// 강화 시 증가할 수치 텍스트
    /// </summary>
    public Text addValue;
    /// <summary>
    /// 유물 이름 텍스트
    /// </summary>
    public Text titleText;
    /// <summary>
    /// 유물 레벨 텍스트 
    /// </summary>
    public Text levelText;
    /// <summary>
    /// 유물 설명 텍스트
    /// </summary>
    public Text descriptionText;
    /// <summary>
    /// 버튼 이미지
    /// </summary>
    public Image[] imgsBtn;
    /// <summary>
    /// 텍스트 컨테이너( 보였다가 사라짐 )
    /// </summary>
    public GameObject costObj;
    /// <summary>
    /// 업그레이드 후 남은 업그레이드 횟수 다 했을 때 보일 레이블
    /// </summary>
    public GameObject maxLabelObj;

    RelicData.Relic data;       //유물 데이터

    LargeFloat costVal;     //업그레이드 가격

    public LargeFloat Cost
    {
        get { return costVal; }
        set
        {
            costVal = value;
            // -1 means max level: price hidden, max label shown.
            if (value == -1)
            {
                costObj.SetActive(false);
                maxLabelObj.SetActive(true);
            }
            else
            {
                costObj.SetActive(true);
                maxLabelObj.SetActive(false);
                cost.text = value.ToIntString();
            }
        }
    }

    /// <summary>
    /// 강화시 증감할 양 표시
    /// </summary>
    public LargeFloat AddValue
    {
        set
        {
            // -1 clears the increase text.
            if (value == -1)
                addValue.text = null;
            else
            {
                var sb = new StringBuilder();
                sb.Append(STR_PLUS);
                sb.Append(value.ToString());
                addValue.text = sb.ToString();
            }

        }
    }
    
    /// <summary>
    /// 유물 데이터를 연동시키면서 텍스트들 갱신
    /// </summary>
    /// <typeparam name="T"></typeparam>
    /// <param name="tData"></param>
    public override void SetData<T>(T tData)
    {
        data = tData as RelicData.Relic;
        icon.overrideSprite = Manager<SpriteMgr>.Instance.GetRelicIcon(data.iconName);
        titleText.text = data.name;

        UpdateTexts();
        CheckUpgrade();
    }

    public override void Refresh()
    {
        base.Refresh();

        icon.overrideSprite = Manager<SpriteMgr>.Instance.GetRelicIcon(data.iconName);
        titleText.text = data.name;
        UpdateTexts();
    }

    /// <summary>
    /// 유물 정보 텍스트 갱신
    /// </summary>
    void UpdateTexts()
    {
        descriptionText.text = data.Description;

        Cost = data.LevelUPCost;
        levelText.text = data.level.ToString();
        AddValue = data.AddValue;
    }

    /// <summary>
    /// 강화버튼 가능여부 
    /// </summary>
    public void CheckUpgrade()
    {
        if (Cost == -1 || Cost > UserData.money.Star)
        {
            SetBtnMaterial(Manager<SpriteMgr>.Instance.grayScaleMagerial);
        }
        else
        {
            SetBtnMaterial(null);
        }
    }

    /// <summary>
    /// 버튼 스프라이트들 머테리얼 변경
    /// </summary>
    /// <param name="mat"></param>
    void SetBtnMaterial(Material mat)
    {
        for (int i = 0; i < imgsBtn.Length; ++i)
        {
            imgsBtn[i].material = mat;
        }
    }

    /// <summary>
    /// 강화버튼 누르면
    /// </summary>
    public void OnClickUpgrade()
    {
        // The cost is re-read on click rather than trusted from the last display.
        Cost = data.LevelUPCost;
        if (Cost > UserData.money.Star) //돈 없으면 강화 안됨
        {
            Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_ENOUGH_SOUL);
            return;
        }

        // Stars are deducted only when LevelUp succeeds; a false result is treated as max level.
        if (UserData.relic.LevelUp(data))       // 강화(UserData클래스에서 강화처리함) 완료시
        {
            UserData.money.AddStar(-Cost);      //돈 차감
            Manager<GameMgr>.Instance.display.Star = UserData.money.Star;
            UpdateTexts();      //UI텍스트 수정
            Manager<AudioManager>.Instance.Play("btn/fx_relic_upgrade");
        }
        else
        {
            Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_MAX_LEVEL);
        }
    }
}
