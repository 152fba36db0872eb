using UnityEngine;

/// <summary>
/// 리뷰쓰기 팝업과 연결 된 컨트롤 클래스
/// </summary>
public class ReviewPopup : PopupWindow
{
    const string url = "market://details?id=com.example.game";
    /// <summary>
    /// 확인시 리뷰쓰기 뷰로 이동
    /// </summary>
    public void OnClickOk()
    {
        // The flag is saved before opening the store, so it is set even if the store does not
        // open.
        PlayerPrefs.SetInt("REVIEW_COMPLETE", 1);
        Close();
        Application.OpenURL(url);
    }
}
