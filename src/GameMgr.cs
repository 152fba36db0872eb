/*
 * Runs the in-game scene as a state machine over the state field. LoadGame sets up the other
 * managers, restores the saved stage and starts periodic saving. The stage clear, warp, give-up
 * and boss-timeout handlers each check and set state before handing work to StageMgr and HeroMgr,
 * some passing callbacks such as VictorySceneStart or GoNextStage. StageScrollEnd puts the state
 * back to Play and replays one warp that was deferred into warpList. The nested DisplayText keeps
 * the currency labels and a pool of floating gold texts matched to UserData.money, and Update
 * tracks idle time, the back key and taps.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Other code reaches this object through the Instance accessor of Manager&lt;GameMgr&gt;, as
/// Reborn itself does.
/// </summary>
public class GameMgr : Manager<GameMgr> {
	public const string TAG_HERO = "HERO";
	public const string TAG_MONSTER = "MONSTER";
	/// <summary>
	/// 20 * 60 = 1200 seconds of unscaled idle time before Update raises an escape event.
	/// </summary>
	private const float runtimeEscapeTime = 20 * 60f;

	/// <summary>
	/// Static, so it outlives this component; in this class it is set only by Reborn and never
	/// cleared.
	/// </summary>
	public static bool isReborn = false;
	public enum FormationPos { Front, Middle, Back, Boss }  // MonsterMgr.transPos 슬롯: 일반 몬스터 0..2, 보스 3

	public Camera inGameCam;
	public VictoryView victoryView;
	public GameObject menuObj;
	public DisplayText display;
	public StageSelectView stageSelectView;
	public UIToggleBtn optionAutoBtn;
	public UIToggleBtn optionEventBtn;
	public GameObject loadingFxObj;

	/// <summary>
	/// Warps requested while state is not Play wait here in FIFO order; each StageScrollEnd replays
	/// at most one.
	/// </summary>
	private List<MapPoint> warpList = new List<MapPoint>();

	public GameState state;

	/// <summary>
	/// isBuyJob and isChangeJob are worked out in SelectNextStage and read later by
	/// VictorySceneStart.
	/// </summary>
	private bool isBuyJob;
	private bool isChangeJob;
	private float sleepTimeSec;
	private bool enableAutoSave;
	/// <summary>
	/// Stays -1 until the first clear; it is read before ClearStage, so the job checks and the
	/// victory view use the floor the stage ended on.
	/// </summary>
	private int victorySceneFloor = -1;
	private Color coinTxtColor = new Color(0xF0 / 255f, 0xD1 / 255f, 0x00 / 255f);

	/// <summary>
	/// Without loaded user data the scene goes back to Title; Start checks the same flag because
	/// Unity still calls it after this early return.
	/// </summary>
	private void Awake() {
		if (!UserData.LoadComplete) {
			Application.LoadLevel("Title");
			return;
		}

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		SaveNLoader.Instance.loadingFxObj = loadingFxObj;
	}

	private void Start() {
		if (!UserData.LoadComplete)
			return;
		// Frees assets left over from the previous scene before the stage is built.
		Resources.UnloadUnusedAssets();
		LoadGame();
		AchieveMgr.Instance.UpdateUnSendAchievement();
	}

	public void Stop() {
		StageMgr.Instance.StageClose();
		HeroMgr.Instance.BattleEnd();
	}

	public void LoadGame() {
		// FirstLoading keeps the Play-gated handlers (SelectNextStage, Warp, GiveUpStage,
		// TimerOver) inactive until a stage finishes scrolling in.
		state = GameState.FirstLoading;
		menuObj.SetActive(false);
		display.Init();
		SkillButtonMgr.Instance.Init(true);
		TutorialMgr.Instance.Init();
		MenuMgr.Instance.Init();
		PopupMgr.Instance.Init();
		// MonsterMgr gets the parameterless overload, which keeps the state guard.
		MonsterMgr.Instance.Init(SelectNextStage);
		HeroMgr.Instance.Init();
		stageSelectView.Init(GoNextStage);
		SystemMsgMgr.Instance.Init();
		StageMgr.Instance.Init();
		TrainingMgr.Instance.Init();
		WorkingMgr.Instance.Init();
		CoinMgr.Instance.Init(GetCoin);

		AudioManager.Instance.PreLoadBGM("bgm_ingame_boss");

		// The achievement popup is picked from popupWindows by the integer value of
		// PopupType.Achieve.
		AchieveMgr.Instance.SetPopup(PopupMgr.Instance.popupWindows[(int)PopupType.Achieve].
			GetComponent<AchievePop>());

		// Each toggle shows the saved value first and then writes later changes back to the record
		// through the handlers at the end of the class.
		optionAutoBtn.IsOn = UserData.record.isAutoRoute;
		optionAutoBtn.SetOnChange(OnChanageAutoRoute);
		
		optionEventBtn.IsOn = UserData.record.isEventOn;
		optionEventBtn.SetOnChange(OnChangeEventOn);

		victoryView.Init();

		display.UpdateAll();

		LoadStage();

		// Runs on every load, so players who have been reborn at least once get this achievement
		// again.
		if (UserData.record.rebornCount >= 1) {
			AchieveMgr.Instance.UnlockAchievement(AchievementKey.REBORN);
		}

		// After 3 seconds of scaled time, the buff timers and speed that were still running in
		// saved data are restored.
		Invoke("CheckBuffItems", 3f);

		AutoSaveStart();
		TutorialMgr.Instance.MenuOpenTutorialCheck();
	}

	/// <summary>
	/// StopAutoSave only clears the flag; the running AutoSave coroutine notices it at its next
	/// check, up to 300 seconds later.
	/// </summary>
	public void AutoSaveStart() {
		enableAutoSave = true;
		StartCoroutine(AutoSave());
	}

	public void StopAutoSave() {
		enableAutoSave = false;
	}

	public void LoadStage() {
		state = GameState.StageLoading;
		// Rebuilds the saved stage using the stored monster data; GoNextStage and WarpEnd instead
		// load a fresh stage and save right away.
		StageMgr.Instance.LoadStage(UserData.record.currentFloor, UserData.record.currentStage, UserData.record.monData);
	}

	public void GoNextStage() {
		state = GameState.StageLoading;
		StageMgr.Instance.LoadNewStage(UserData.record.currentFloor, UserData.record.currentStage);
		SaveNLoader.Instance.SaveToLocalDrive();
		optionAutoBtn.IsOn = UserData.record.isAutoRoute;
	}

	private void SelectNextStage() {
		SelectNextStage(false);
	}

	/// <summary>
	/// Passing true skips the Play check so a caller can force a clear; the state becomes
	/// StageClear before any branch, so repeat calls are refused until a stage reaches Play again.
	/// </summary>
	public void SelectNextStage(bool isIgnoreState) {
		if (!isIgnoreState && state != GameState.Play){
			return;
		}

		state = GameState.StageClear;

		// 스킬사용 시 스테이지 클리어 불가 (인게임모드)
		if (TutorialMgr.Instance.CurrentKey == TutorialKey.UseSkill){
			return;
		}

		// 튜토리얼 모드 미해제시 + 맵설명 튜토리얼이 아닐때
		if (!TutorialMgr.Instance.Condition[(int)TutorialKey.MapDesc] && TutorialMgr.Instance.CurrentKey != TutorialKey.MapDesc) {
			HeroMgr.Instance.WalkToNextRoom(Direction.Right);
			MapMgr.Instance.MovePlayer(Direction.Right);
			GoNextStage();
			return;
		}
		
		HeroMgr.Instance.CancelDebuffAll();
		victorySceneFloor = UserData.record.currentFloor;
		bool isNewClear;
		// ClearStage decides between the victory path and the stage select view; isNewClear only
		// controls whether a clear log is sent.
		if (UserData.record.ClearStage(out isNewClear)) {
			isBuyJob = false;
			isChangeJob = false;

			if (UserData.job.BuyJob(victorySceneFloor)) {
				// A bought job raises the monster animation library cap to the job count plus 5,
				// e.g. 3 jobs gives 8.
				MonsterAniCtrl.aniLibrary.ChanageMaximumSize(UserData.job.Count + 5);
				isBuyJob = true;
			}
			else if (UserData.job.IsChangeable(victorySceneFloor - 31, victorySceneFloor)) {
				isChangeJob = true;
			}

			HeroMgr.Instance.BattleEnd();
			// VictorySceneStart runs once StageMgr has finished closing the stage.
			StageMgr.Instance.StageClose(VictorySceneStart);
			StageMgr.Instance.timer.FadeOut();
			if (isNewClear) {
				SaveNLoader.Instance.SendLogStageClear(UserData.record.rebornCount, UserData.record.currentFloor);
			}
			ADPlayMgr.Instance.AdmobRequestInterstital();
		}
		else {
			HeroMgr.Instance.BattleEnd();
			stageSelectView.Show();
			if (TutorialMgr.Instance.CurrentKey == TutorialKey.MapDesc) {
				TutorialMgr.Instance.OnClickTouchObj();
			}
		}
	}

	private void VictorySceneStart() {
		// The curtain is closed at once so the victory view opens over a covered stage, using the
		// floor and flags saved in SelectNextStage.
		StageMgr.Instance.curtain.CloseImmediately();
		victoryView.Pop(victorySceneFloor, isBuyJob, isChangeJob);
	}

	/// <summary>
	/// Outside Play the point is queued rather than dropped, and StageScrollEnd replays it.
	/// </summary>
	public void Warp(MapPoint point) {
		if (state != GameState.Play) {
			warpList.Add(point);
			return;
		}

		state = GameState.Warp;
		StageMgr.Instance.Warp(point);
	}

	public void WarpEnd() {
		state = GameState.StageLoading;
		Debug.Log(UserData.record.currentStage);
		// Unlike GoNextStage, this passes false as the third argument to LoadNewStage.
		StageMgr.Instance.LoadNewStage(UserData.record.currentFloor, UserData.record.currentStage, false);
		SaveNLoader.Instance.SaveToLocalDrive();
		optionAutoBtn.IsOn = UserData.record.isAutoRoute;
	}

	/// <summary>
	/// Returns false and does nothing unless the current stage is a boss stage being played.
	/// </summary>
	public bool GiveUpStage() {
		if (!UserData.record.IsBossStage || state != GameState.Play) {
			return false;
		}

		state = GameState.Runaway;
		// The map player moves from the current position back toward the last one before the hero
		// walks back and StageMgr runs its give-up step.
		Direction dir = MapPoint.GetDirction(UserData.record.playerPosition, UserData.record.lastPlayerPosition);
		MapMgr.Instance.MovePlayer(dir);
		AudioManager.Instance.StopBGM();

		HeroMgr.Instance.MoveBack(StageMgr.Instance.GiveUpStage);
		return true;
	}

	public void TimerOver() {
		// Only a boss stage with monsters still alive fails on timeout; the map data is reset
		// before the hero retreats.
		if (UserData.record.IsBossStage && !MonsterMgr.Instance.IsAllMonsterIsDie() && state == GameState.Play) {
			state = GameState.StageFail;
			UserData.record.RestMapData();
			HeroMgr.Instance.MoveBack(StageMgr.Instance.BossStageFail);
		}
	}

	public void StageScrollEnd() {
		// Play is set before the tutorial checks, so a tutorial that starts leaves the state at
		// Play but skips spawning, battle and queued warps.
		state = GameState.Play;

		if (TutorialMgr.Instance.Play(TutorialKey.HeroInfo)) return;
		if (TutorialMgr.Instance.Play(TutorialKey.UseSkill)) return;
		if (TutorialMgr.Instance.Play(TutorialKey.MapDesc)) return;

		MonsterMgr.Instance.SpwanComplete();

		// Battle starts here except on boss stages above floor 30; a boss on floor 31 does not
		// start it from this method.
		if (!UserData.record.IsBossStage || UserData.record.currentFloor <= 30) {
			HeroMgr.Instance.BattleStart();
		}

		// State is now Play, so the replayed warp runs at once instead of being queued again.
		if (warpList.Count > 0) {
			Debug.LogFormat("IDLE WARP STATE : {0}", state);
			MapPoint point = warpList[0];
			warpList.RemoveAt(0);
			Warp(point);
		}
	}

	/// <summary>
	/// Serializable so its label and counter fields can be assigned in the inspector as part of
	/// GameMgr.
	/// </summary>
	[Serializable]
	public class DisplayText {
		public Text stageText;
		public UICounter goldCounter;
		public Text starText;
		public Text cashText;
		public Transform goldTextSet;
		public UISkillRemainTimerMgr buffTimerMgr;

		private ObjectPool<GoldTxtFX> goldTxtPool;

		public enum MoneyType {
			Gold, Star, Cash
		}
		/// <summary>
		/// One listener delegate per MoneyType, indexed by its integer value; a slot stays null
		/// until a listener is added.
		/// </summary>
		private Action[] moneyUpdateMethod = new Action[3];

		public void Init() {

			// The pool is sized by the number of children; children without GoldTxtFX are skipped,
			// and each effect returns itself through EndGoldFx when done.
			goldTxtPool = new ObjectPool<GoldTxtFX>(goldTextSet.childCount);
			for (int i = 0; i < goldTextSet.childCount; i++) {
				GoldTxtFX obj = goldTextSet.GetChild(i).GetComponent<GoldTxtFX>();
				if (obj == null){
					continue;
				}

				obj.Init(EndGoldFx);
				goldTxtPool.Push(obj);
			}

			goldCounter.InitValue(UserData.money.Gold);
			buffTimerMgr.Init();
		}

		/// <summary>
		/// When Pop yields null, the effect is dropped while the money update still happens in the
		/// caller.
		/// </summary>
		public void ShowGoldFX(LargeFloat gold, Color txtColor) {
			GoldTxtFX fx = goldTxtPool.Pop();
			if (fx == null) {
				return;
			}

			fx.TxtColor = txtColor;
			fx.Gold = gold;
			fx.Play();
		}

		public void EndGoldFx(GoldTxtFX txt) {
			goldTxtPool.Push(txt);
		}

		public void UpdateAll() {
			Gold = UserData.money.Gold;
			Star = UserData.money.Star;
			Cash = UserData.money.Cash;
		}

		/// <summary>
		/// Gold, Star and Cash are write-only; each updates its label and then calls that
		/// currency's listeners.
		/// </summary>
		public LargeFloat Gold {
			set {
				goldCounter.Val = value;
				if (moneyUpdateMethod[(int)MoneyType.Gold] != null){
					moneyUpdateMethod[(int)MoneyType.Gold]();
				}
			}
		}

		public LargeFloat Star {
			set {
				starText.text = value.ToIntString();
				if (moneyUpdateMethod[(int)MoneyType.Star] != null){
					moneyUpdateMethod[(int)MoneyType.Star]();
				}
			}
		}

		public LargeFloat Cash {
			set {
				// Cash is shown as a whole number with group separators, e.g. 1234567 becomes
				// 1,234,567.
				cashText.text = value.ToInt().ToString("#,##0");
				if (moneyUpdateMethod[(int)MoneyType.Cash] != null){
					moneyUpdateMethod[(int)MoneyType.Cash]();
				}
			}
		}

		/// <summary>
		/// Delegates are combined with += and removed with -=; removing the last one leaves the
		/// slot null, which the setters check.
		/// </summary>
		public void AddMoneyUpdateMethod(MoneyType type, Action method) {
			moneyUpdateMethod[(int)type] += method;
		}

		public void RemoveMoneyUpdateMethod(MoneyType type, Action method) {
			moneyUpdateMethod[(int)type] -= method;
		}
	}

	/// <summary>
	/// The label is refreshed from the stored total after adding, not from the picked-up amount.
	/// </summary>
	public void GetCoin(LargeFloat gold) {
		AudioManager.Instance.Play("fx_get_coin");
		display.ShowGoldFX(gold, coinTxtColor);
		UserData.money.AddGold(gold);
		display.Gold = UserData.money.Gold;
	}

	public void Reborn() {
		// Does nothing unless the relic data allows a reborn.
		if (UserData.relic.IsRebronAble) {
			isReborn = true;
			PopupMgr.Instance.CloseAll();
			GameMgr.Instance.StopAutoSave();
			HeroMgr.Instance.Pause();
			WorkingMgr.Instance.Stop();
			TrainingMgr.Instance.Stop();
			// 유물 정보 초기화
			UserData.relic.Reborn();
			// 스테이지 정보 초기화
			UserData.record.Reborn();
			// 돈 초기화
			UserData.money.Reborn();
			// 용사 정보 초기화
			HeroData[] prevHeroes = new HeroData[UserData.heroses.list.Length];
			for (int i = 0; i < prevHeroes.Length; i++) {
				prevHeroes[i] = new HeroData(UserData.heroses.list[i].heroId);
			}
			UserData.heroses.Reborn();
			// 직업 정보 초기화
			UserData.job.Reborn();
			// 저장
			SaveNLoader.Instance.SaveToLocalDrive();
			PlayerPrefs.Save();
			EventMgr.Instance.PlayReborn(prevHeroes);
			// Uses the count as it stands after UserData.record.Reborn; only counts below 21 are
			// logged.
			if (UserData.record.rebornCount < 21) {
				SaveNLoader.Instance.googleAnalytics.LogEvent("InGame", "Reborn", string.Format("Reborn Count {0}", UserData.record.rebornCount), 1);
			}
		}
		
	}

	public void CheckBuffItems() {
		// 1.5 is the time scale used for the speed buff; a saved icon index of 2 is shown as 1.
		if (UserData.record.buffDoubleSpeed.IsRun()) {
			Time.timeScale = 1.5f;
			if (UserData.record.buffDoubleSpeed.iconIndex == 2) {
				UserData.record.buffDoubleSpeed.iconIndex = 1;
			}
			display.buffTimerMgr.On(BuffSkillType.Speed, UserData.record.buffDoubleSpeed.iconIndex, UserData.record.buffDoubleSpeed.endTime, EndDoubleSpeed);
		}
		if (UserData.record.buffSmartPath.IsRun()) {
			display.buffTimerMgr.On(BuffSkillType.SmartPath, UserData.record.buffSmartPath.iconIndex, UserData.record.buffSmartPath.endTime, EndSmartPath);
		}
		// The gold output timer appears only when the multiplier right now is exactly 3, and it
		// has no end callback.
		if (UserData.money.GetGoldOutputMultiplier(DateTime.Now) == 3) {
			display.buffTimerMgr.On(BuffSkillType.GoldOutput, 0, UserData.money.GoldMultipleEndTime, null);
		}
	}

	/// <summary>
	/// The speed buff sets the time scale immediately, and EndDoubleSpeed puts it back to 1 when
	/// the timer ends.
	/// </summary>
	public void BuyDoubleSpeed(int iconIndex, TimeSpan duration) {
		UserData.record.buffDoubleSpeed.Buy(iconIndex, duration);
		Time.timeScale = 1.5f;
		display.buffTimerMgr.On(BuffSkillType.Speed, iconIndex, UserData.record.buffDoubleSpeed.endTime, EndDoubleSpeed);
	}

	private void EndDoubleSpeed() {
		Time.timeScale = 1f;
		UserData.record.buffDoubleSpeed.End();
	}

	public void BuySmartPath(TimeSpan duration) {
		UserData.record.buffSmartPath.Buy(0, duration);
		display.buffTimerMgr.On(BuffSkillType.SmartPath, UserData.record.buffSmartPath.iconIndex, UserData.record.buffSmartPath.endTime, EndSmartPath);
	}

	private void EndSmartPath() {
		UserData.record.buffSmartPath.End();
	}

	private void Update() {
		if (Input.anyKeyDown) {
			sleepTimeSec = 0f;
		}
		else {
			// deltaTime is scaled by timeScale, so dividing by it counts real seconds: under the
			// 1.5 speed buff a 25 ms deltaTime counts as about 16.7 ms.
			sleepTimeSec += Time.deltaTime / Time.timeScale;
			if (sleepTimeSec > runtimeEscapeTime) {
				WorkingMgr.Instance.AddEscapeEvent();
				sleepTimeSec = 0f;
			}
		}
		
		// 뒤로가기 키 입력시 팝업 닫기
		if (Input.GetKeyDown(KeyCode.Escape)) {
			PopupMgr.Instance.Close();
		}
		// 터치 체크
		for (int i = 0; i < Input.touchCount; i++) {
			Touch touch = Input.GetTouch(i);
			if (touch.phase == TouchPhase.Began) {
				CheckTouch(touch.position);
			}
		}
	}

	private void CheckTouch(Vector3 screenPoint) {
		if (TutorialMgr.Instance.CurrentKey == TutorialKey.HeroInfo){
			return ;
		}

		Ray ray = inGameCam.ScreenPointToRay(screenPoint);
		RaycastHit hit;
		
		// Raycast reaches 10 units from the camera; a monster hit takes MonsterCtrl from the
		// collider's parent, and the hero popup needs no big menu open.
		if (Physics.Raycast(ray, out hit, 10f)) {
			if (hit.transform.CompareTag(TAG_MONSTER)) {
				MonsterCtrl monCtrl = hit.transform.parent.GetComponent<MonsterCtrl>();
				MonsterMgr.Instance.SetTarget(monCtrl);
			}
			else if (!MenuMgr.Instance.IsActiveBigMenu() && hit.transform.CompareTag(TAG_HERO)) {
				if (TutorialMgr.Instance.CurrentKey == TutorialKey.None
					|| TutorialMgr.Instance.CurrentKey == TutorialKey.HeroInfo) {
					PopupMgr.Instance.Pop(PopupType.HeroInfo);
				}
			}
		}
	}

	/// <summary>
	/// Lower screen positions get higher orders: y = 100 gives 300, y = 701 gives floor(-0.5) = -1.
	/// </summary>
	public static int GetSoringOrder(float yPosition) {
		return Mathf.FloorToInt((700 - yPosition) * 0.5f);
	}

	public void OnClickMenu() {
		PopupMgr.Instance.Pop(PopupType.Menu);
	}

	private void OnApplicationQuit() {
		// Coroutines are stopped first so AutoSave cannot run during the final save.
		StopAllCoroutines();
		SaveNLoader.Instance.SaveToLocalDrive();
		PlayerPrefs.Save();
	}

	private IEnumerator AutoSave() {
		// Waits 300 seconds, then saves locally every 300 seconds and flushes PlayerPrefs after
		// every 5 saves, so the first flush comes at 1800 seconds and later ones every 1500.
		yield return new WaitForSeconds(300f);
		while(enableAutoSave) {
			int saveCount = 0;
			while(enableAutoSave && saveCount < 5) {
				SaveNLoader.Instance.SaveToLocalDrive();
				yield return new WaitForSeconds(300f);
				saveCount++;
			}
			if (enableAutoSave) PlayerPrefs.Save();
		}
	}

	private void OnChanageAutoRoute(bool isOn) {
		UserData.record.isAutoRoute = isOn;
	}

	private void OnChangeEventOn(bool isOn) {
		UserData.record.isEventOn = isOn;
	}
}
