using UnityEngine;

/// <summary>
/// 회생할 때 로컬 데이터 불러오고 메인으로 넘어가기 관리하는 클래스
/// </summary>
public class RebornSceneMgr : MonoBehaviour {
	private float startTime;

	void Start () {
		// The load-complete flag is cleared before reading local data, so Main sees a fresh load.
		UserData.SetLoadComple(false);
		Manager<SaveNLoader>.Instance.LoadLocalData(false);
		LoadMain();
	}

	void LoadMain()
	{
		// Main loads straight after the local load call, with no wait.
		Application.LoadLevel("Main");
	}

}
