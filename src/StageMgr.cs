/*
 * Switches the game between dungeon stages. It cycles through the Stage views in the array,
 * dresses the active one with the map and door sprites for the floor, spawns monsters, then opens
 * the curtain with an intro callback. The public entry points (LoadNewStage, GiveUpStage,
 * BossStageFail, Warp) store the target floor and stage, close the curtain, and continue in a
 * follow-up step when it finishes. Boss intros start a countdown, while normal intros play the map
 * music and may show a review popup. Init must run before any load because it wires the timer and
 * fail-effect callbacks.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

public class StageMgr : Manager<StageMgr> 
{
	public const string REVIEW_CHECK_KEY = "REVIEW_COMPLETE";

	public Stage[] stage;

	public UICurtain curtain;
	public GameObject objBossWarning, objBackBtn;
	public Text txtStageNumber;
	public Image imgListBG;
	public UIBossTimer timer;
	public BossStageFail fxBossFail;

	/// <summary>
	/// curIndex selects the visible Stage. nFloor and nStage carry the target through the curtain
	/// callback into the parameterless LoadStage. lastFloor decides which curtain opening plays.
	/// </summary>
	private int curIndex, nFloor, nStage, lastFloor;

	private readonly TimeSpan BOSS_TIME = new TimeSpan(0, 0, 40);
	private TimeSpan relicBossAddTime;

	private readonly string[] MAP_NAME = new string[]{ "Volcano", "GroundWater", "Forests" };
	private readonly string[] BGM_NAME = new string[] { "bgm_ingame_volcano", "bgm_ingame_groundwater", "bgm_ingame_forests" };
	private int bgmIndex;

	/// <summary>
	/// Stays true until the first intro after Init has finished; the first boss intro uses the
	/// saved record bossTime instead of the 40 second base.
	/// </summary>
	private bool isFirstLoad = true;

	/// <summary>
	/// Stops the floor 6 review check from repeating on the same floor; Init resets it.
	/// </summary>
	private int lastReviewFloor = -1;

	public string BgmName 
	{
		get { return BGM_NAME[bgmIndex]; }
	}

	/// <summary>
	/// Only stage[0] starts active. lastFloor is reset to -1 so the first load always takes the
	/// floor-change curtain branch.
	/// </summary>
	public void Init() 
	{
		curIndex = 0;
		lastReviewFloor = -1;
		for (int i = 0; i < stage.Length; i++) 
		{
			stage[i].Init();
			stage[i].IsActive = (curIndex == i);
		}
		lastFloor = -1;
		curtain.Init();
		timer.SetOnFinished(Manager<GameMgr>.Instance.TimerOver);

		isFirstLoad = true;
		fxBossFail.Init(LoadStage);
	}

	public void StageClose(Action onFinished = null) 
	{
		curtain.RetroClose(onFinished);
	}

	public void SetStageNumber(int floor, int stage, bool isBossStage) 
	{
		txtStageNumber.text = string.Format ("{0} F", floor);
	}

#region For Default Stage

	public void LoadStage(int floor, int stageNumber, MonsterData[] mons = null) 
	{
		curtain.CloseImmediately();
		Stage curStage = stage[curIndex];
		curStage.IsActive = true;

		// Map ID 1 becomes index 0 ("Volcano"). The same index reads MAP_NAME and BGM_NAME, so an
		// ID outside 1 to 3 throws IndexOutOfRangeException.
		bgmIndex = MonsterInfo.GetMapID(floor) - 1;
        string mapName = MAP_NAME[bgmIndex];

		bool isBossStage = stageNumber == MonsterInfo.BOSS_STAGE;

		objBackBtn.SetActive(isBossStage);

		// With no monster list, MonsterMgr chooses monsters from floor and stage; otherwise the
		// given list is spawned.
		if (mons == null) Manager<MonsterMgr>.Instance.SpwanMonster(floor, stageNumber);
		else Manager<MonsterMgr>.Instance.SpwanMonster(mons, isBossStage, stageNumber);

		curStage.MainSprite = Manager<SpriteMgr>.Instance.GetMapSprite(string.Format ("{0}Main", mapName));
		curStage.SetDoorActive (UserData.record.GetDoorState());
		// Each direction below END gets a sprite named from the map and the direction, such as the
		// map name followed by "Door" and the direction name.
		for (int i = 0; i < (int)Direction.END; i++) 
		{
			curStage.SetDoorSrite ((Direction)i, Manager<SpriteMgr>.Instance.GetMapSprite (string.Format ("{0}Door{1}", mapName, (Direction)i)));
		}
		imgListBG.overrideSprite = Manager<SpriteMgr>.Instance.GetMapSprite (string.Format ("{0}BG", mapName));

		Manager<HeroMgr>.Instance.SetIdlePosition();

		SetStageNumber(floor, stageNumber, isBossStage);

		// A floor change uses the deep effect only on floors 6, 11, 16 and so on, and only when
		// movingRoute holds exactly one entry; for example floor 11 gives 11 % 5 == 1. Floor 1 and
		// other floors use RetroOpen. Staying on the same floor uses a plain Open.
		if (lastFloor != floor) 
		{
			lastFloor = floor;
			if (floor > 1 && floor % 5 == 1 && UserData.record.movingRoute.Count == 1) 
			{
				curtain.PlayDeepFX(isBossStage ? BossStageIntro : DefaultStageIntro);
			}
			else 
			{
				curtain.RetroOpen(isBossStage ? BossStageIntro : DefaultStageIntro);
			}
		}
		else 
		{
			curtain.Open(isBossStage ? BossStageIntro : DefaultStageIntro);
		}
	}

	/// <summary>
	/// Passing false for closeAction skips the closing animation and loads at once.
	/// </summary>
	public void LoadNewStage(int floor, int stageNumber, bool closeAction = true) 
	{
		nFloor = floor;
		nStage = stageNumber;

		if (closeAction) curtain.Close(LoadStage);
		else LoadStage();
	}

	/// <summary>
	/// Hides the old Stage before moving to the next one in rotation, so only one is active.
	/// </summary>
	private void LoadStage() 
	{
		stage[curIndex].IsActive = false;
		curIndex = NextIndex();

		LoadStage (nFloor, nStage);
	}

#endregion

	/// <summary>
	/// Stores the current position, then after the curtain closes clears monsters and debuffs and
	/// lets GameMgr move on.
	/// </summary>
	public void GiveUpStage() 
	{
		timer.Off();

		nFloor = UserData.record.currentFloor; 
		nStage = UserData.record.currentStage;

		curtain.Close (GiveUpStageStep2);
	}

	private void GiveUpStageStep2() 
	{
		Manager<MonsterMgr>.Instance.GiveUpMonster ();
		Manager<HeroMgr>.Instance.CancelDebuffAll ();

		Manager<GameMgr>.Instance.StageScrollEnd ();
		Manager<GameMgr>.Instance.GoNextStage ();
	}

	/// <summary>
	/// Ends the battle and moves the player in the record first. WarpStep2 runs 0.5 s later through
	/// Invoke by name, so renaming that method breaks the warp.
	/// </summary>
	public void Warp(MapPoint wPoint) 
	{
		Manager<HeroMgr>.Instance.BattleEnd();
		UserData.record.WarpPlayer (wPoint);

		Invoke ("WarpStep2", 0.5f);
	}

	private void WarpStep2() 
	{
		curtain.Close(WarpStep3);
	}

	private void WarpStep3() 
	{
		Manager<MonsterMgr>.Instance.GiveUpMonster();
		Manager<MapMgr>.Instance.Warp ();

		Manager<GameMgr>.Instance.WarpEnd ();
	}

	/// <summary>
	/// Stores the current position in nFloor and nStage for the parameterless LoadStage, then pops
	/// the fail effect once the curtain is closed.
	/// </summary>
	public void BossStageFail() 
	{
		timer.Off();

		nFloor = UserData.record.currentFloor;
		nStage = UserData.record.currentStage;

		curtain.Close(BossStageFailStep2);
	}

	private void BossStageFailStep2()
	{
		Manager<MonsterMgr>.Instance.GiveUpMonster();
		Manager<HeroMgr>.Instance.CancelDebuffAll();

		fxBossFail.Pop();
	}

	private void BossStageIntro()
	{
		Manager<GameMgr>.Instance.StageScrollEnd();

		objBossWarning.SetActive (true);

		// The boss attacks at once above floor 30 and on odd floors 21 to 29. For example, floor
		// 23 attacks, 24 does not, and 31 does. An attack adds 0.5 s to the timer delay to match
		// BossAttackAction.
		bool isAttack = UserData.record.currentFloor > 30 || (UserData.record.currentFloor > 20 && UserData.record.currentFloor % 2 == 1);
		
		float pBossWarningTime = 2.4f;

		if (isAttack) 
		{
			StartCoroutine (BossAttackAction ());
			pBossWarningTime += 0.5f;
		}

		// The first load resumes the saved boss time. Later loads use 40 s plus the relic bonus
		// cast to whole seconds, so a 5.7 bonus gives 45 s.
		if (isFirstLoad) 
		{
			timer.StartTimer(UserData.record.bossTime, pBossWarningTime);
		}
		else 
		{
			relicBossAddTime = new TimeSpan(0, 0, (int)UserData.relic.bossAddTime);
			timer.StartTimer(BOSS_TIME.Add(relicBossAddTime), pBossWarningTime);
		}

		isFirstLoad = false;
	}

	/// <summary>
	/// The first wait matches the 2.4 s warning before the monster attacks; the hero joins 0.5 s
	/// later.
	/// </summary>
	private IEnumerator BossAttackAction()
	{
		yield return new WaitForSeconds (2.4f);

		Manager<MonsterMgr>.Instance.AttackHero ();
		yield return new WaitForSeconds (0.5f);
		Manager<HeroMgr>.Instance.BattleStart ();
	}

	private void DefaultStageIntro()
	{
		timer.Off ();

		Manager<GameMgr>.Instance.StageScrollEnd();

		Manager<AudioManager>.Instance.PlayBGM(BgmName);

		ReviewCheck ();

		isFirstLoad = false;
	}

	/// <summary>
	/// Runs only on floor 6, once per floor until Init. A missing preference key reads as -1, so
	/// the popup shows unless 1 was stored.
	/// </summary>
	private void ReviewCheck() 
	{
		if (UserData.record.currentFloor != 6 
			||  lastReviewFloor == UserData.record.currentFloor) return;

		lastReviewFloor = UserData.record.currentFloor;
		
		bool isReviewComplete = (PlayerPrefs.GetInt(REVIEW_CHECK_KEY, -1) == 1);

		if (!isReviewComplete) Manager<PopupMgr>.Instance.Pop (PopupType.Review);
	}

	/// <summary>
	/// Wraps around the array; with two stages the index goes 0, 1, 0.
	/// </summary>
	private int NextIndex() 
	{
		return (curIndex + 1) % stage.Length;
	}

#region For UI

	/// <summary>
	/// The button is hidden only when GameMgr accepts the give-up.
	/// </summary>
	public void OnClickBacButton() 
	{
		if (Manager<GameMgr>.Instance.GiveUpStage()) 
		{
			objBackBtn.SetActive(false);
		}
	}
#endregion
}
