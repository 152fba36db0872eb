using System.Collections;
using SelreTix;
using UnityEngine;
using Tapjoy;

public class TitleMgr : Manager<TitleMgr> {
    private const string INAPP_KEY = "YOUR_GOOGLE_PLAY_LICENSE_KEY";
    public Prologue prologue;
    public GameObject title;
    public GameObject loadingObj;
    public GameObject touchObj;
    public GameObject eventObj;

    public enum CheckList {
        GoogleLogin,
        LoadData
    }

    private readonly string[] PIDS = new string[] {
            "hh_cash_300",
            "hh_cash_1650",
            "hh_cash_3350"
    };

    private Camera cam;
    private bool[] checkConfirm;

    private void Start() {
        prologue.gameObject.SetActive(false);
        title.SetActive(false);
        loadingObj.SetActive(false);
        touchObj.SetActive(false);        
        
        checkConfirm = new bool[2];
        Manager<AudioManager>.Instance.Init();

		var config = new GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
			.EnableSavedGames()
			.Build();
		GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);
		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = false;
        Manager<AchieveMgr>.Instance.Activate();
		DRARIRAInapp.Instance.Init (INAPP_KEY, PIDS, InitComplete);
        #if UNITY_ANDROID
         DRARIRANativeUtil.SetHideSystemUI(true);
        #endif
		ShowTitle();
    }

	private void InitComplete(string msg) {
		Debug.Log (msg);
	}

    private void ShowTitle() {
        Manager<AudioManager>.Instance.PlayBGM("bgm_title");

        title.SetActive(true);
        StartCoroutine(LoadAction());
    }
    
    private void LoginCallback(bool isSuccess) {
        checkConfirm[(int)CheckList.GoogleLogin] = true;
    }
    
    private void GoogleLoginCheck () {
        if (!Manager<AchieveMgr>.Instance.Authenticated) {
            loadingObj.gameObject.SetActive(true);
            Manager<AchieveMgr>.Instance.Authenticate(LoginCallback);
        }
        else {
            LoginCallback(true);
        }
    }

    private void LoadData () {
        Manager<SaveNLoader>.Instance.LoadLocalData(true);
        checkConfirm[(int)CheckList.LoadData] = true;
    }
    
    private IEnumerator LoadAction () {
        loadingObj.SetActive(true);

        yield return null;
        // 구글 로그인 체크
        GoogleLoginCheck();
        // 로컬 데이터 체크
        LoadData();

        while (true) {
            int checkCount = 0;
            for (int i = 0; i < checkConfirm.Length; ++i) {
                if (checkConfirm[i]) {
                    ++checkCount;
                }
            }
            if (checkCount == checkConfirm.Length) {
                break;
            }
            yield return new WaitForFixedUpdate();
        }

        loadingObj.SetActive(false);
        touchObj.SetActive(true);
    }

    private void OnFinishPrologue() {
        PlayerPrefs.SetInt(SaveOptionKey.SHOW_PROLOGUE, 0);
        LoadMain();
    }

    public void TouchStart () {
        for (int i = 0; i < checkConfirm.Length; ++i) {
            if (checkConfirm[i] == false) {
                return;
            }
        }
        touchObj.SetActive(false);
        bool isShowPrologue = (PlayerPrefs.GetInt(SaveOptionKey.SHOW_PROLOGUE, 1) == 1);
        if (isShowPrologue) {
            prologue.Play(OnFinishPrologue);
        }
        else {
            LoadMain();
        }
    }

    private void LoadMain() {
		loadingObj.SetActive(true);
		Manager<ADPlayMgr>.Instance.CreateBanner ();
		StartCoroutine(LoadScene("Main"));
    }
    
    private IEnumerator LoadScene (string sceneName) {
        cam = Camera.main;
        DestroyImmediate(eventObj);
        
        AsyncOperation async = Application.LoadLevelAdditiveAsync(sceneName);
        yield return async;
        
        DestroyImmediate(gameObject);
        DestroyImmediate(cam.gameObject);
    }
}
