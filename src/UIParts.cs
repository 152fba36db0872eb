using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 조합창의 조합에 필요한 재료를 보여주는 클래스
/// </summary>
public class UIParts : MonoBehaviour
{   
    /// <summary>
    /// Shown as owned/required, e.g. "3/5".
    /// </summary>
    const string COUNT_FORMAT = "{0}/{1}";

    /// <summary>
    /// 재료이미지와 재료갯수 텍스트
    /// </summary>
    public Image imgIcon;
    public Text txtCount;
    /// <summary>
    /// 0 = 재료 채우기 , 1 = 재료 리스트 원상태로 돌리기
    /// 이 기능을 하기 위해 UIParts[] 에 들어가기 전  UIParts를 부모로 둔 2개의 오브젝트가 있음
    /// </summary>
    public GameObject[] objs;
    /// <summary>
    /// 재료가 모자르면 회색으로 칠할 이미지들
    /// </summary>
    public Image[] activeImgs;

    /// <summary>
    /// true false에 따라 블럭을 채구구 채우기를 중단함 ( 비어있는 재료일 때 )
    /// </summary>
    public bool IsBlank
    {
        set
        {
            // objs[0] shows when blank and objs[1] when filled; exactly one is active.
            objs[0].SetActive(value);
            objs[1].SetActive(!value);
        }
    }

    /// <summary>
    /// 재료 이미지 스프라이트
    /// </summary>
    public Sprite Icon
    {
        set { imgIcon.overrideSprite = value; }
    }

    /// <summary>
    /// 재료 갯수와 재료 요구갯수 텍스트 표시 + 재료가 모자른지 판단
    /// </summary>
    /// <param name="count">현재 갖고 있는 갯수</param>
    /// <param name="requireCount">조합에 필요한 갯수</param>
    /// <returns>충분하면 true</returns>
    public bool SetCount(LargeFloat count, int requireCount)
    {
        txtCount.text = string.Format(COUNT_FORMAT, count.ToIntString(), requireCount);

        // Also greys the material images when short; the caller ANDs the results for the mix
        // button.
        var isEnough = count >= requireCount;
        var useableMaterial = isEnough ? null : Manager<SpriteMgr>.Instance.grayScaleMagerial;

        for (int i = 0; i < activeImgs.Length; ++i)
            activeImgs[i].material = useableMaterial;

        return isEnough;
    }
}
