using CodeStage.AntiCheat.ObscuredTypes;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One recipe row in the mix list: materials, remaining count for item recipes, and a button greyed
/// out when it cannot be mixed.
/// </summary>
public class MixItem : UIDynamicListItem
{
    /// <summary>
    /// 조합이름 과 설명
    /// </summary>
    public Text txtName, txtDesc;
    /// <summary>
    /// 조합 횟수 (유물은 다른곳에 표시)
    /// </summary>
    public Text txtCount;

    /// <summary>
    /// 조합이미지 과 버튼이미지
    /// </summary>
    public Image imgIcon, imgBtn;
    /// <summary>
    /// 버튼 ( 재료가 모자르면 비활성화 )
    /// </summary>
    public Button btn;
    /// <summary>
    /// 조합에 필요한 재료
    /// </summary>
    public UIParts[] parts;

    /// <summary>
    /// 조합 데이터
    /// </summary>
    MixData.Mixture data;

    /// <summary>
    /// 조합 횟수 텍스트 오브젝트 ( 숨기기 위해서 씀 )
    /// </summary>
    GameObject objCount;

    /// <summary>
    /// 스킬이라는 텍스트 오브젝트 ( 보이기위해서 씀 )
    /// </summary>
    public GameObject objSkillType;

    readonly Color btnInactiveColor = new Color(0.66f, 0.66f, 0.66f);

    public string Name
    {
        set { txtName.text = value; }
    }

    public string Desc
    {
        set { txtDesc.text = value; }
    }

    public LargeFloat Count
    {
        set { txtCount.text = string.Format(StrMgr.Instance.GetStr(StrKey.GUI_REMAIN_CNT), value); }
    }

    public string IconName
    {
        set { imgIcon.overrideSprite = Manager<SpriteMgr>.Instance.GetMixtureIcon(value); }
    }

    /// <summary>
    /// 미리 초기화 되어있는 값들 갱신
    /// </summary>
    void OnEnable()
    {
        // OnEnable can run before SetData; data null means nothing to refresh.
        if (data == null)
            return;

        if (objCount == null)
            objCount = txtCount.gameObject;

        UpdateCount();
        UpdateParts();
    }

    public override void SetData<T>(T tmpData)
    {
        data = tmpData as MixData.Mixture;
        Name = data.name;
        Desc = data.desc;
        IconName = data.iconName;
        UpdateCount();
        UpdateParts();
    }

    public void UpdateCount()
    {
        if (objCount == null)
            objCount = txtCount.gameObject;

        // Item recipes show a remaining count; the others show the skill label.
        objCount.SetActive(data.isItem);

        if (data.isItem)
            Count = data.cnt;

        objSkillType.SetActive(!data.isItem);
    }

    /// <summary>
    /// 재료에 대한 정보 텍스트 갱신
    /// </summary>
    public void UpdateParts()
    {
        // Keys are copied in dictionary order, so slot i shows the i-th key.
        var keys = new ObscuredInt[data.parts.Count];
        data.parts.Keys.CopyTo(keys, 0);
        var useable = true;

        for (int i = 0; i < parts.Length; ++i)
        {
            // Slots beyond the recipe's material count are shown blank.
            var isActiveBlock = data.parts.Count > i;
            parts[i].IsBlank = !isActiveBlock;

            if (isActiveBlock)
            {
                //재료와 요구량
                var key = (int)keys[i];
                var require = data.parts[key];
                //재료의 아이콘
                parts[i].Icon = Manager<SpriteMgr>.Instance.GetEtcIcon(EtcInfo.GetIconName(key));
                //재료 갯수와 요구량 텍스트와 상태 표시
                if (!parts[i].SetCount(UserData.collection.etc.GetItemCount(key), require))
                    useable = false;
            }
        }

        //조합 버튼에 현재 재료로 조합이 가능한지 표시
        UpdateMixBtn(useable && data.IsUseable());
    }

    /// <summary>
    /// 조합하기 버튼 가능여부 표시
    /// </summary>
    /// <param name="isActive">가능? 불가능?</param>
    void UpdateMixBtn(bool isActive)
    {
        btn.enabled = isActive; //버튼 활성화 여부
        if (isActive)
        {
            imgBtn.material = null;
            imgBtn.color = Color.white;
        }
        else
        {
            imgBtn.material = Manager<SpriteMgr>.Instance.grayScaleMagerial;
            imgBtn.color = btnInactiveColor;
        }
    }

    /// <summary>
    /// 조합하기 버튼 클릭시 조합 시도
    /// </summary>
    public void OnClickMix()
    {
        // Both checks run again on click because stock may have changed since the button was
        // drawn.
        if (!UserData.collection.etc.CheckItems(data.parts))
            return;

        if (!data.IsUseable())
            return;

        switch ((int)data.id)
        {
            case (int)MixInfo.MixtureID.RuneStone_1: //무작위 워프
                Manager<GameMgr>.Instance.Warp(UserData.record.GetRandomWarpPoint());
                break;

            case (int)MixInfo.MixtureID.RuneStone_2: //보스 워프
                Manager<GameMgr>.Instance.Warp(UserData.record.bossPosition);
                break;

            case (int)MixInfo.MixtureID.RuneStone_3: //이벤트 워프
                Manager<GameMgr>.Instance.Warp(UserData.record.GetEventPointNearPlayer());
                break;

            case (int)MixInfo.MixtureID.BubbleGun: //도입부 지우기
            case (int)MixInfo.MixtureID.PowerBoard: //중반부 지우기
            case (int)MixInfo.MixtureID.GoldenArmor: //후반부 지우기
            case (int)MixInfo.MixtureID.Nitro: //초반부 지우기
                // Only the item recipes can fail here; returning skips UseItems so materials are
                // kept at the hold limit.
                if (!data.AddItem(1))
                {
                    Debug.LogFormat("{0}의 소지한도를 초과할 수 없습니다.", data.name);
                    return;
                }
                UpdateCount();
                break;

            case (int)MixInfo.MixtureID.DoubleSpeed: //10분 동안 모든 히어로 2배속
                Manager<GameMgr>.Instance.BuyDoubleSpeed(0, new System.TimeSpan(0, 10, 0));
                break;

            case (int)MixInfo.MixtureID.HolyWater: //1시간 동안 자동 진행
                UserData.heroses.BuyAutoTime(new System.TimeSpan(1, 0, 0));
                break;

            case (int)MixInfo.MixtureID.MoneyMultiplier: //1시간 동안 골드 2배
                UserData.money.BuyGoldMultiplier(new System.TimeSpan(1, 0, 0));
                Manager<GameMgr>.Instance.display.buffTimerMgr.On(BuffSkillType.GoldOutput, 0, UserData.money.GoldMultipleEndTime);
                break;

            case (int)MixInfo.MixtureID.SmartPath: //10분 동안 스마트 패스
                UserData.record.buffSmartPath.Buy(0, new System.TimeSpan(0, 10, 0));
                Manager<GameMgr>.Instance.display.buffTimerMgr.On(BuffSkillType.SmartPath, 0, UserData.record.buffSmartPath.endTime);
                break;

            case (int)MixInfo.MixtureID.SkillCooldown: //스킬 버튼 쿨다운 원상복귀
                Manager<SkillButtonMgr>.Instance.RefreshCooldown();
                break;

            // An unknown id still falls through to UseItems below and consumes materials.
            default:
                Debug.LogErrorFormat("존재하지 않는 조합아이디 입니다. {0}", data.id);
                break;
        }

        // Reached only after the effect is applied; every early return above keeps the materials.
        UserData.collection.etc.UseItems(data.parts);       //조합에 실패하면 재료를 차감하지 않음
        UpdateParts();
    }
}
