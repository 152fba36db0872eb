/*
 * Drives one row of the home mine list: it binds a Job, shows its level, output, cost and
 * background, plays the mining animation and timer while the job works, and handles taps that
 * start work, catch escapes and buy upgrades. SetData is the entry point, and it stops every
 * coroutine before rebinding so that nothing from the previous job keeps running on the row.
 * TimerUpdate and DisplayAction run side by side while the job is active, and WorkEnd restarts
 * them for auto jobs. Each upgrade path takes gold from UserData.money, syncs the gold display,
 * then refreshes labels, buttons and achievements. The ×10 and ×100 buttons appear after a hold or
 * a run of quick taps, and they hide again once btnLifeTime runs out.
 */
using System.Collections;
using UnityEngine;
using System;
using UnityEngine.UI;
using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Home 화면에 있는 리스트에 각 알바 Obj가 위치한다.
/// Controll : HomeMenu
/// </summary>
public class HomeListItem : UIDynamicListItem
{
	private const float tickTime = 1f; // 채굴 시간 갱신 주기 1초
	private const float btn_time = 1f;

    public Text outputLabel;
    public Text costLabel;
    public Text addoOutputLabel;    
    public Text levelLabel;
    public MonsterAniCtrl attackerAni;
    public TimeGage timeGage;
    public Button btn;
    public GameObject autoObj;
    public MineHitFX hitFx;
    public Image background;

    public UIActionImoticon actionImoticon;
    public UISpeechBubble bubble;
	public EscapeFX escapeFx;
	public UpArrowFX upArrowObj;
	public GameObject threeObj; // 배경 내부의 3배 표시

    public GameObject blindObj;
    public GameObject activeObj;
    public GameObject lockObj;
    public GameObject maxLabelObj;
    GameObject costLabelObj;    
    public Text txtLock;
    public UIMineUpgradeBtn[] upgradeBtns;

    public UIPriateCtrl priate;

    Job data;
    /// <summary>
    /// Holds the job that was tapped for capture. It stays non-null during the 5-second catch
    /// delay, which blocks a second catch request.
    /// </summary>
    Job catchJob;
    /// <summary>
    /// Set only when the pirate intro finishes. Until then, DisplayAction skips pirate attacks
    /// during rest phases.
    /// </summary>
    bool isPriateActive = false;
    bool isUpgardeAcc = false;
    /// <summary>
    /// Time of the last press on the upgrade button. It is used to tell taps from holds and to
    /// decide when a tap streak resets.
    /// </summary>
    DateTime pushDownTime = DateTime.Now;

    /// <summary>
    /// Seconds left before the ×10/×100 buttons hide. UpdateHideTime sets it back to 10.
    /// </summary>
    float btnLifeTime = 0;

    /// <summary>
    /// True only while the bound job is working in Normal state. HomeMenu.Talk picks its speakers
    /// from these rows.
    /// </summary>
    public bool IsActive
    {
        get
        {
            if (data == null)
                return false;
            return data.IsActive && data.state == MineState.Normal;
        }
    }
    public Job Data
	{
        get { return data; }
	}

	void Awake()
	{
		actionImoticon.Init ();
		escapeFx.Init ();
		upArrowObj.Init ();
		bubble.Init (UISpeechBubble.Mode.Txt);
        priate.Init();
        attackerAni.InitObj();
        // Cached here so UpdateLabels can swap the cost label and the max label.
        costLabelObj = costLabel.gameObject;

        for (int i = 0; i < upgradeBtns.Length; i++)
            upgradeBtns[i].Init();
    }

    static ResourceLibrary<Sprite> bgLibrary = new ResourceLibrary<Sprite>(4, "Img/Mine");

    public override void SetData<T>(T tmpData)
    {
        // Resets the quick-tap streak so taps counted for a previous job don't carry over.
        levelUpCnt = 0;
        hitFx.Init();
        this.gameObject.SetActive(true);
        // Stops the previous binding's animation, timer, hold and auto-hide coroutines before the
        // new job is shown.
        StopAllCoroutines();
        data = tmpData as Job;

        UpdateLabels();
        upArrowObj.Off();
        bubble.Off();

        attackerAni.Init(data.attacker);

        timeGage.MaxTime = data.Duration;
        // A locked job shows only the lock overlay, and its row button takes no taps.
        if (data.state == MineState.Lock)
        {
            // 잠긴 코인타짜
            txtLock.text = string.Format(StrMgr.Instance.GetStr(StrKey.GUI_MINE_LOCK_TAK), data.id);
            autoObj.SetActive(false);
            activeObj.SetActive(false);
            blindObj.SetActive(false);
            lockObj.SetActive(true);            
            btn.enabled = false;            
        }
        else
        {
            lockObj.SetActive(false);
            autoObj.SetActive(data.IsAuto);
            isPriateActive = false;
            // Auto jobs replay the pirate intro unless the mine is empty. Pirate attacks stay off
            // until the intro calls PriteIntroEnd.
            if (data.IsAuto)
            {
                if (data.state != MineState.Empty)
                {
                    priate.PlayIntro(PriteIntroEnd);
                }
                else
                {
                    priate.Off();
                }                
            }

            bool isBlind = data.state == MineState.Empty;
            activeObj.SetActive(!isBlind);
            blindObj.SetActive(isBlind);
            // Animation and timer start only while the Home menu is showing and the job is
            // working. Otherwise a later OnClick or rebind starts them.
            if (Manager<MenuMgr>.Instance.IsActive(MenuMgr.MenuType.Home) && data.IsActive)
            {
                StartCoroutine("DisplayAction");
                StartCoroutine("TimerUpdate");
            }

            // The ×10 and ×100 buttons start hidden on every bind. Only ShowMultipleLevelUpBtn
            // shows them again.
            upgradeBtns[1].SetActive(false);
			upgradeBtns[2].SetActive(false);
			UpdateBtnAcitive();

			// 3배 여부 표시
			threeObj.SetActive( UserData.money.GetGoldOutputMultiplier( DateTime.Now ) == 3 );
            // Runs after the multi buttons are hidden, so only the single upgrade button is
            // re-evaluated here.
            CheckUpgradeBtn();
        }

    }

    public override void Refresh()
    {
        // Rebinding the same job resets the whole row, including coroutines and the tap streak.
        SetData<Job>(data);
    }

    public void Talk(string msg)
    {
        bubble.Talk(msg);
    }

    void PriteIntroEnd()
    {
        isPriateActive = true;
    }

    void UpdateLabels()
    {
        outputLabel.text = data.GoldOutput.ToString();
        levelLabel.text = data.level.ToString();
        if (data.IsMaxLevel)
        {
            maxLabelObj.SetActive(true);
            costLabelObj.SetActive(false);
            addoOutputLabel.text = null;

            upgradeBtns[1].SetActive(false);
            upgradeBtns[2].SetActive(false);
        }
        else
        {
            // Counts how many levels can still be bought. The ×10/×100 buttons are forced off when
            // fewer than 10 or 100 remain, but they are never turned on here.
            int levelUpCnt = data.GetMaxLevelUpCnt();            
            costLabel.text = data.UpgradeCost.ToIntString();
            addoOutputLabel.text = string.Format("+{0}", data.GetLevelUpAdvantage());
            maxLabelObj.SetActive(false);
            costLabelObj.SetActive(true);

            if (levelUpCnt < 10)
                upgradeBtns[1].SetActive(false);
            if (levelUpCnt < 100)
                upgradeBtns[2].SetActive(false);            
        }

        // The background tier rises every 100 levels and is capped at 4. Level 250 gives 2, which
        // stays inside the clamp range 0–3, plus 1 makes Mine_BG_3; level 450 gives Mine_BG_4. The
        // same index picks the hit particle sprites.
        int idx = Mathf.Clamp(Mathf.FloorToInt(data.level / 100), 0, 3) + 1;            
        background.overrideSprite = bgLibrary.GetItem(string.Format("Mine_BG_{0}", idx));
        hitFx.MineralIndex = idx;
    }

    IEnumerator TimerUpdate()
    {
        do
        {
            // The wait comes first, so the gauge updates once per frame end and IsActive is tested
            // after each update.
            yield return new WaitForEndOfFrame();
            timeGage.CurrentTime = data.GetRemainTime(DateTime.Now);            
        }
        while (data.IsActive);
        // Once the job stops, the gauge shows full and WorkEnd decides whether work restarts.
        timeGage.CurrentTime = data.Duration;
        WorkEnd();
    }

    IEnumerator DisplayAction() // 채굴 화면 연출
    {
        // The attack phase lasts 3–5 swings, because the int overload of Random.Range excludes its
        // upper bound. The first rest lasts 2–3 steps.
        int attackCount = UnityEngine.Random.Range(3, 6);
        int breakCount = UnityEngine.Random.Range(2, 4);
        bool isAttack = true;
        Job runData = data;
        // The loop also ends as soon as the row is bound to another job, becomes idle, or the mine
        // empties.
        while (runData == data && (data.IsActive && data.state != MineState.Empty))
        {            
            // Every step, attack or rest, begins with a one-second pause.
            yield return new WaitForSeconds(1);
            if (isAttack)
            {
                attackCount--;
                // The hit effect lands at 70% of the time value that Attack returns.
                yield return new WaitForSeconds(attackerAni.Attack()*0.7f);
                hitFx.Play();
                if (attackCount <= 0)
                {
                    isAttack = false;
                    attackCount = UnityEngine.Random.Range(3, 6);
                }
            }
            else
            {
                // The pirate only strikes during rest steps after its intro. When Attack returns
                // true, the attacker reacts 0.8 seconds later.
                if (isPriateActive)
                {
                    if (priate.Attack())
                    {
                        yield return new WaitForSeconds(0.8f);
                        attackerAni.PriateDamage();
                    }                    
                }
                breakCount--;
                if (breakCount <= 0)
                {
                    isAttack = true;
                    // Later rests last 1–3 steps, one fewer at minimum than the first rest.
                    breakCount = UnityEngine.Random.Range(1, 4);
                }
            }            
        }        
    }

    void UpdateBtnAcitive()
    {
        // The row button takes taps only when the job is idle (to start it) or escaping (to catch
        // it). The emoticon prompts a tap only for an idle job in Normal state.
        btn.enabled = !data.IsActive || data.state == MineState.Escape;
        if (!data.IsActive && data.state == MineState.Normal)
            actionImoticon.Active(true);
        else
            actionImoticon.Active(false);        

        if(data.state == MineState.Escape)
        {
            escapeFx.SetActive(true);
        }
        else
        {
            escapeFx.SetActive(false);
        }
    }

    public void OnClick()
    {
		// During the MineDesc tutorial every tap is swallowed. Only step 4 passes it on to the
		// tutorial.
		if ( Manager<TutorialMgr>.Instance.CurrentKey == TutorialKey.MineDesc)
		{
			if (Manager<TutorialMgr>.Instance.Step == 4)
			{
				Manager<TutorialMgr>.Instance.OnClickTouchObj();
			}
			return;
		}

		// An escaping job is caught, and an idle manual job starts working along with its
		// animation and timer. Auto or already working jobs only get their button state refreshed.
		if ( data.state == MineState.Escape )
		{
			Manager<EventMgr>.Instance.PlayEscape();
			data.Catch();
		}
		else if (!data.IsAuto && !data.IsActive)
		{
            data.Start();
            StartCoroutine("DisplayAction");
            StartCoroutine("TimerUpdate");
        }

		UpdateBtnAcitive();		
    }

    void OnClickUpgrade()
    {
		// The cost is read before LevelUp, and gold is taken only after LevelUp succeeds. A job at
		// max level therefore costs nothing, and the amount deducted is the amount that was
		// checked.
		LargeFloat upgardeCost = data.UpgradeCost;
        if (UserData.money.Gold < upgardeCost )
        {
			Manager<SystemMsgMgr>.Instance.Print( StrKey.SYS_NOT_ENOUGH_GOLD );
            return;
        }

        if (!data.LevelUp())
        {
			Manager<SystemMsgMgr>.Instance.Print( StrKey.SYS_MAX_LEVEL );
			return;
        }

        AudioManager.Instance.Play("Btn/fx_mine_upgrade");
        UserData.money.AddGold(-upgardeCost);
        Manager<GameMgr>.Instance.display.Gold = UserData.money.Gold;
        upArrowObj.Play();

        // 디스플레이 뛰우기
        UpdateLabels();
        UpdateBtnAcitive();

        // 레벨에 따른 업적 확인
        CeckLevelUpAchievement();
		// Keeps any visible ×10/×100 buttons up for another 10 seconds.
		UpdateHideTime();
    }

	/// <summary>
	/// 10레벨씩
	/// </summary>
	public void OnClickUpgrade10()
    {
		// Returns without a message when fewer than 10 levels remain, for example when
		// GetMaxLevelUpCnt reports 7.
		int levelUpCnt = data.GetMaxLevelUpCnt();
        if (levelUpCnt < 10)
            return;

        // The combined cost of all 10 levels is checked against gold before any level is added.
        LargeFloat upgardeCost = data.GetUpgradeCost(10);        
        if (UserData.money.Gold < upgardeCost)
        {
            Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_ENOUGH_GOLD);
            return;
        }
        data.LevelUp(10);
        AudioManager.Instance.Play("Btn/fx_mine_upgrade");
        UserData.money.AddGold(-upgardeCost);
        Manager<GameMgr>.Instance.display.Gold = UserData.money.Gold;
        upArrowObj.Play();

        // 디스플레이 뛰우기
        UpdateLabels();
        UpdateBtnAcitive();

        // 레벨에 따른 업적 확인
        CeckLevelUpAchievement();
		UpdateHideTime();
    }

	/// <summary>
	/// 100레벨씩 업그레이드
	/// </summary>
	public void OnClickUpgrade100()
    {
        int levelUpCnt = data.GetMaxLevelUpCnt();
        if (levelUpCnt < 100)
            return;

        // The combined cost of all 100 levels is checked the same way as in the ×10 path.
        LargeFloat upgardeCost = data.GetUpgradeCost(100);
        if (UserData.money.Gold < upgardeCost)
        {
            Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_ENOUGH_GOLD);
            return;
        }

        data.LevelUp(100);
        AudioManager.Instance.Play("Btn/fx_mine_upgrade");
        UserData.money.AddGold(-upgardeCost);
        Manager<GameMgr>.Instance.display.Gold = UserData.money.Gold;
        upArrowObj.Play();

        // 디스플레이 뛰우기
        UpdateLabels();
        UpdateBtnAcitive();

        // 레벨에 따른 업적 확인
        CeckLevelUpAchievement();

		UpdateHideTime();
	}

	/// <summary>
	/// 현재 광석 레벨에 따른 레벨업 업적 확인
	/// </summary>
	void CeckLevelUpAchievement()
    {
		// Each threshold the level has reached unlocks its achievement, and lower ones are
		// requested again on every call. For example, level 230 unlocks the 100 and 200
		// achievements.
		int[] checkLevel = new int[] { 100, 200, 300 };
		AchievementKey[] achievements = new AchievementKey[]
		{
			AchievementKey.MINE_UPGRADE_100,
			AchievementKey.MINE_UPGRADE_200,
			AchievementKey.MINE_UPGRADE_300,
		};
		for (int i = 0; i < checkLevel.Length; ++i)
		{
			if (data.level >= checkLevel[i] )
			{
				Manager<AchieveMgr>.Instance.UnlockAchievement(achievements[i]);
			}
		}
	}

    public void OnClicCatch() 
    {
        // A catch is accepted only for an empty mine and only when no catch is already pending.
        if (data.state == MineState.Empty && catchJob == null)
        {
            Manager<EventMgr>.Instance.PlayCatch(data.attacker);
            // The catch is applied after 5 seconds so the catch animation can finish first, to the
            // mine tapped, though the row may show another by then.
            catchJob = data;
            Invoke("Catch", 5f);
        }
    }

	void Catch() // 포획 연출 이후
	{
        catchJob.Catch();
        // HomeMenu.Refresh looks the row up by job, so it updates whichever visible row shows it,
        // or none. Clearing catchJob afterwards allows the next catch.
        HomeMenu.Instance.Refresh(catchJob);
        catchJob = null;
    }

    void WorkEnd()
    {
        // The display loop is restarted for auto mines, so work loops on its own without a tap.
        StopCoroutine("DisplayAction");
        if ( data.IsAuto )
        {            
            StartCoroutine("DisplayAction");
            StartCoroutine("TimerUpdate");
        }
        // Re-enables the row button now that the job is idle.
        UpdateBtnAcitive();
    }

    /// <summary>
    /// Buys up to cnt single levels one at a time, each at its current UpgradeCost. If gold runs
    /// short it refreshes the button and returns false; if LevelUp fails it also ends hold mode.
    /// For example, with cnt 3 and gold for two levels, two are bought and false is returned. Sound
    /// and arrow play once, only after a full run.
    /// </summary>
    bool UpgradeJob(int cnt)
    {
        for (int i = 0; i < cnt; i++)
        {
            // 자금 여유가 있는지 확인
            LargeFloat upgardeCost = data.UpgradeCost;
            if (UserData.money.Gold < upgardeCost)
            {
                UpdateBtnAcitive();
                return false;
            }

            // 업그레이드
            if (!data.LevelUp())
            {
                UpgradeAccEnd();
				return false;
            }

            UserData.money.AddGold(-upgardeCost);
            Manager<GameMgr>.Instance.display.Gold = UserData.money.Gold;
            UpdateLabels();
        }
        AudioManager.Instance.Play("Btn/fx_mine_upgrade");
        upArrowObj.Play();
        UpdateBtnAcitive();
		return true;
    }

    /// <summary>
    /// The number of quick taps in the current streak. More than 10 reveals the multi-level
    /// buttons.
    /// </summary>
    int levelUpCnt = 0;
    public void UpgardeAccStart()
    {
        isUpgardeAcc = true;
        DateTime now = DateTime.Now;
        // A press more than 3 seconds after the previous one starts a new streak.
        if (now.Subtract(pushDownTime).TotalSeconds > 3d)
            levelUpCnt = 0;
        pushDownTime = now;
        // If the button is still held one second later, UpgradeAcc reveals the multi-level
        // buttons.
        StartCoroutine("UpgradeAcc");
    }
    public void UpgradeAccEnd()
    {
        isUpgardeAcc = false;
        StopCoroutine("UpgradeAcc");
        // A release within one second of the press counts as a tap and buys one level; longer
        // holds buy nothing on release. For example, the 11th tap, with each press within 3
        // seconds of the last, makes levelUpCnt 11 and shows the buttons.
        if (DateTime.Now.Subtract(pushDownTime).TotalSeconds < 1d)
        {
            levelUpCnt++;
            OnClickUpgrade();
            if (levelUpCnt > 10)
                ShowMultipleLevelUpBtn();
        }        
    }

    void UpdateHideTime()
    {
        btnLifeTime = 10f;
    }
    IEnumerator UpgradeAcc()
    {
        yield return new WaitForSeconds(1f);        
        if (isUpgardeAcc)
            ShowMultipleLevelUpBtn();                    
    }

    void ShowMultipleLevelUpBtn()
    {
        // An auto-hide coroutine that is still running is stopped before the new one starts.
        StopCoroutine("AutoHideMultipleLevelUpBtn");
        // Shows ×10 only when at least 10 levels remain and ×100 only when at least 100 remain.
        // CheckUpgradeBtn then fills in their cost and gain, since they are now active.
        int levelUpCnt = data.GetMaxLevelUpCnt();
        upgradeBtns[1].SetActive(levelUpCnt >= 10);
        upgradeBtns[2].SetActive(levelUpCnt >= 100);
        CheckUpgradeBtn();
        UpdateHideTime();        
        StartCoroutine("AutoHideMultipleLevelUpBtn");
    }

    IEnumerator AutoHideMultipleLevelUpBtn()
    {
        // Counts down in fixed-step time. A call to UpdateHideTime meanwhile extends the wait
        // without restarting the coroutine.
        while(btnLifeTime > 0)
        {
            yield return new WaitForFixedUpdate();
            btnLifeTime -= Time.fixedDeltaTime;
        }
        
        if(btnLifeTime <= 0)
        {
            upgradeBtns[1].SetActive(false);
            upgradeBtns[2].SetActive(false);
        }
    }

    /// <summary>
    /// Auto 상점의 업그레이드 값 변경에 따른 버튼 갱신
    /// </summary>
    public void CheckUpgradeBtn()
    {
        // Locked and empty jobs keep their buttons as they are.
        if (data.state == MineState.Lock || data.state == MineState.Empty) return;
        // The single button is enabled only below max level and when gold covers the next level.
        upgradeBtns[0].Enable = data.state != MineState.Lock
            && !data.IsMaxLevel
            && UserData.money.Gold >= data.UpgradeCost;

        // -10단계 업그레이드
        int levelUpCnt = data.GetMaxLevelUpCnt();
        // Only visible multi buttons get their texts refreshed. Hidden ones wait until
        // ShowMultipleLevelUpBtn calls this again.
        if (upgradeBtns[1].activeSelf)
        {
            LargeFloat upgardeCost = data.GetUpgradeCost(10);
            upgradeBtns[1].StrCost = upgardeCost.ToIntString();
            upgradeBtns[1].StrAddValue = data.GetLevelUpAdvantage(10).ToIntString();
            upgradeBtns[1].Enable = data.state != MineState.Lock
                    && levelUpCnt >= 10
                    && UserData.money.Gold >= upgardeCost;
        }

        // -100단계 업그레이드
        if (upgradeBtns[2].activeSelf)
        {
            LargeFloat upgardeCost = data.GetUpgradeCost(100);
            upgradeBtns[2].StrCost = upgardeCost.ToIntString();
            upgradeBtns[2].StrAddValue = data.GetLevelUpAdvantage(100).ToIntString();
            upgradeBtns[2].Enable = data.state != MineState.Lock
                    && levelUpCnt >= 100
                    && UserData.money.Gold >= upgardeCost;
        }
    }
}
