using UnityEngine;
using UnityEngine.UI;

public class RelicGacha : MonoBehaviour
{
    /// <summary>
    /// 가격 텍스트( 숫자만 )
    /// </summary>
    public Text costText;

    /// <summary>
    /// 확률 설명( 채움 이런 것도 있음 )
    /// </summary>
    public Text descriptionText;

    /// <summary>
    /// 빛 스프라이트 애니메이션
    /// </summary>
    public UISpriteAni lightAni;
    
    /// <summary>
    /// 가격
    /// </summary>
    LargeFloat cost;

    /// <summary>
    /// 이미지 컴포넌트( 버튼 구색맞추기용 )
    /// </summary>
    Image[] imgs;

    /// <summary>
    /// 현재 (뽑기에 필요한)가격, -1 이면 모두채운 것임
    /// </summary>
    public LargeFloat Cost
    {
        get { return cost; }
        set
        {
            cost = value;

            // -1 means every relic is owned: the price text is cleared and the complete text
            // shown.
            if (cost == -1)
            {
                costText.text = null;
                Description = StrMgr.instance.GetStr(StrKey.GUI_COMPLETE);
            }
            else
            {
                costText.text = cost.ToIntString();
            }
        }
    }

    public string Description
    {
        get { return descriptionText.text; }
        set { descriptionText.text = value; }
    }

    void Awake()
    {
        lightAni.Init(0);
        imgs = gameObject.GetComponentsInChildren<Image>();
    }

    void OnEnable()
    {
        lightAni.Play(0, true);
        CheckBuyCost();
    }

    /// <summary>
    /// 버튼 활성화 여부
    /// </summary>
    public void CheckBuyCost()
    {
        // CheckBuyCost can be called before Awake has gathered the images.
        if (imgs == null) return;

        // Greyed out when all are owned or stars fall short.
        if (cost == -1 || cost > UserData.money.Star)
        {
            SetImgsMaterial(Manager<SpriteMgr>.Instance.grayScaleMagerial);
        }
        else
        {
            SetImgsMaterial(null);
        }
    }

    void SetImgsMaterial(Material mat)
    {
        for (int i = 0; i < imgs.Length; ++i)
        {
            imgs[i].material = mat;
        }
    }
}
