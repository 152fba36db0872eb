using UnityEngine;
using UnityEngine.UI;

public class RelicNMixtureMenu : MonoBehaviour
{
    /// <summary>
    /// 유물창 - 조합창 클릭하는 토글 버튼들 (고로 2개임)
    /// </summary>
    public GameObject[] tabBtns;
    /// <summary>
    /// 유물탭 - 조합탭 2개의 컨텐츠
    /// </summary>
    public GameObject[] content;

    /// <summary>
    /// 유물창
    /// </summary>
    public RelicMenu relicMenu;
    /// <summary>
    /// 조합창
    /// </summary>
    public MixtureMenu mixtureMenu;
    /// <summary>
    /// 보유 별 뱃지 숫자
    /// </summary>
    public Text txtStar;

    static RelicNMixtureMenu instance = null;
    public static RelicNMixtureMenu Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// 활성화된 탭 (0=유물, 1=조합) 현재 탭과 다른 탭 토글 버튼들을 클릭하는 것으로 바뀜
    /// </summary>
    int activeIndex;

    /// <summary>
    /// 초기화
    /// </summary>
    public void Init()
    {
        // Instance stays null until Init runs.
        instance = this;
        relicMenu.Init();
        mixtureMenu.Init();
        activeIndex = 0;    // 시작은 유물탭으로..
        SetActiveContent(activeIndex, true);
        // Assumes exactly two tabs; index 1 starts hidden.
        SetActiveContent(1, false);
    }

    void OnEnable()
    {
        UpdateStar();
        Manager<GameMgr>.Instance.display.AddMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Star, UpdateStar);
    }

    void OnDisable()
    {
        Manager<GameMgr>.Instance.display.RemoveMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Star, UpdateStar);
    }

    void UpdateStar()
    {
        txtStar.text = UserData.money.Star.ToIntString();
    }

    /// <summary>
    /// 보유하고 있는 유물 데이터가 바꼈을 때 모든 데이터 갱신(현재 버튼에 연결된 메니저에서 사용)
    /// </summary>
    public void ReloadRelic()
    {
        relicMenu.Reload();
    }


    /// <summary>
    /// index 탭이랑 연결된 버튼과 내용 활성화 여부 조절
    /// </summary>
    /// <param name="index"></param>
    /// <param name="isActvie"></param>
    void SetActiveContent(int index, bool isActvie)
    {
        tabBtns[index].SetActive(isActvie);
        content[index].SetActive(isActvie);
    }

    /// <summary>
    /// 탭 토글
    /// </summary>
    void Toggle()
    {
        //현재 탭 끄고
        SetActiveContent(activeIndex++, false);
        //다음 탭으로
        activeIndex %= tabBtns.Length;
        //다음 탭 켬
        SetActiveContent(activeIndex, true);
    }

    /// <summary>
    /// 버튼 연결하는 토글 메소드(위의 내용과 같음)
    /// </summary>
    public void OnClickToggle()
    {
        Toggle();
    }
}
