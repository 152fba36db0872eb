/*
 * Leads the party of HeroCtrl objects through a battle. The state field gates every action.
 * BattleAction fills each hero's gauge every frame and starts attacks. Each skill method picks the
 * hero at the skill's own index, applies numbers from UserData, and runs a coroutine that moves,
 * animates and deals damage. activeSkillCnt counts skills in flight: while it is nonzero no gauge
 * fills, and each skill coroutine lowers it when done. Party-wide buffs stay in atkSpeed, atkRatio
 * and criticalChanceSkill until the matching End method resets them.
 */
using System;
using UnityEngine;
using System.Collections;

public class HeroMgr : Manager<HeroMgr>
{
	const string ANI_PATH = "Img/Tk2dAni/Hero/";
	const string ANI_FORMAT = "{0}{1}Ani";
	const string REBORN_ANI_NAME = "HeroRebornAni";
	/// <summary>
	/// Exit points indexed by (int)Direction, read by HeroCtrl.MoveNextRoom.
	/// </summary>
	public static readonly Vector3[] LeavePosition = {
		new Vector3(0f, 480f, 0f),
		new Vector3(0f, 180f, 0f),
		new Vector3(-364f, 340f, 0f),
		new Vector3(364f, 300f, 0f)
	};

	public enum State
	{
		Init,
		Battle,
		BattleEnd,
		MoveToNext,
		MoveBack,
		Pause,
	}
	public RunawayDustMgr dustMgr;
	public InGameCamera cam;

	public HeroCtrl[] heroses;
	public HeroCtrl[] HeroCtrls { get { return this.heroses; } }

	public float AtkRatio { get { return atkRatio; } }

    private ResourceLibrary<tk2dSpriteAnimation> aniLibrary;
	public SkillFxMgr skillFxMgr;

	public State state;
	private State lastState;
	private int activeSkillCnt;

	private float atkSpeed = 1f;
	private float atkRatio = 1f;
	private float criticalChance = 0;
	private float criticalChanceSkill = 0;

	public float CriticalChance {
		get {
			// Sum of three sources. HeroCtrl adds each hero's own chance on top.
			return criticalChance + UserData.relic.criticalChance + criticalChanceSkill;
		}
    }

	public void Init()
	{
		this.state = State.Init;
		this.atkSpeed = 1f;
		this.atkRatio = 1f;
		this.criticalChance = 0;
		this.aniLibrary = new ResourceLibrary<tk2dSpriteAnimation>(5, ANI_PATH);
		
		for (int i = 0; i < heroses.Length; i++)
			heroses[i].Init(UserData.heroses.list[i]);
	}

	public tk2dSpriteAnimation GetAnimation(HeroType hType, HeroGrade hGrade)
	{
		// The clip name is the type name, then the grade name, then "Ani".
		return aniLibrary.GetItem(string.Format(ANI_FORMAT, hType, hGrade));
	}

	public tk2dSpriteAnimation GetRebornAnimation()
	{
		return aniLibrary.GetItem(REBORN_ANI_NAME);
	}

	public void BattleStart()
	{
		// Ignored when already in battle or paused. Resume leaves Pause first for this reason.
		if (state == State.Pause || state == State.Battle)
			return;

		state = State.Battle;
		for (int i = 0; i < heroses.Length; i++) 
		{
			heroses[i].Intro();
			// Gauges reset only on boss stages and otherwise carry over between battles.
			heroses[i].BattleStart(UserData.record.IsBossStage);
		}

		if (UserData.record.IsBossStage)
			Invoke("BattleActionStart", 2f);
		else
			BattleActionStart();
	}

	void BattleActionStart()
	{
		base.StartCoroutine(BattleAction());
	}

	public void BattleEnd()
	{
		// Leaving Battle ends the BattleAction loop on its next check.
		state = State.BattleEnd;

		for (int i = 0; i < heroses.Length; i++) 
			heroses[i].ReadyToWalk();
	}

	public void EndCurrentLifeTime()
	{
		// Ends BattleAction and any skill coroutine still running, so no skill is counted as active.
		base.StopAllCoroutines();
		activeSkillCnt = 0;
		for (int i = 0; i < heroses.Length; i++) 
		{
			heroses[i].MoveIdlePosition();
			heroses[i].ani.Idle();
		}
	}

	public void WalkToNextRoom(Direction dir)
	{
		// Hero i starts after 0.2 × i s, so three heroes leave at 0, 0.2 and 0.4 s.
		float delay = 0.2f;
		for (int i = 0; i < heroses.Length; i++) {
			heroses[i].GoNextRoom(dir, delay * i);
		}
	}

	public void MoveBack(Action onFinished)
	{
		this.state = State.MoveBack;
		base.StartCoroutine(MoveBackAction(onFinished));
	}

	public void SetIdlePosition()
	{
		for (int i = 0; i < heroses.Length; i++) 
			heroses[i].Intro();
	}

	public void CancelDebuffAll()
	{
		for (int i = 0; i < heroses.Length; i++) 
			heroses[i].CancelDebuffAll();
	}

	public void Slienced(int heroIndex, TimeSpan duration)
	{
		heroses[heroIndex].Slienced(duration);
	}

	public void AtkDown(int heroIndex, TimeSpan duration, float downRatio)
	{
		heroses[heroIndex].AtkDown(duration, downRatio);
	}

	public void Sleep(int heroIndex, TimeSpan duration)
	{
		heroses[heroIndex].Sleep(duration);
	}

	public void Blind(int heroIndex, TimeSpan duration, float missRatio)
	{
		heroses[heroIndex].Blind(duration, missRatio);
	}

	public void PlayRunawayDust(HeroType type, Vector3 position)
	{
		dustMgr.Play((int)type, position);
	}
	
	IEnumerator MoveBackAction(Action onFinished)
	{
		float returnDelay = 0f;
		for (int i = 0; i < heroses.Length; i++) {
			// Waits for the slowest hero: move times of 0.3 and 0.5 give a 0.5 s wait.
			float moveTime = heroses[i].MoveIdlePosition();
			if (moveTime > returnDelay)
				returnDelay = moveTime;
		}

		yield return new WaitForSeconds(returnDelay);

		for (int i = 0; i < heroses.Length; i++)
			heroses[i].Runaway();

		// RunawayAction walks in place for 1 s, so onFinished runs about when the run starts
		// moving, not when it ends.
		yield return new WaitForSeconds(1f);

		onFinished();
	}

	IEnumerator BattleAction()
	{
		while (state == State.Battle) {
			yield return null;

			if (state == State.Battle) { // 다음 프래임에 상태변화된 경우 입력을 받지 않음
				for (int i = 0; i < heroses.Length; i++) {
					// While a skill is active, the && short-circuits, so AddAtkGauge is not called
					// and gauges freeze. An atkSpeed of 1.5 fills gauges 50% faster.
					if (activeSkillCnt == 0 && heroses[i].AddAtkGauge(Time.deltaTime * atkSpeed)) {
						heroses[i].AtkStart(Manager<MonsterMgr>.Instance.GetAttackTarget());
					}
				}
			}
		}
	}

	public void AddAtkGaute(float sec)
	{
		// Adds sec directly, skipping atkSpeed, and ignores the ready result. BattleAction starts
		// any due attack on its next pass.
		for (int i = 0; i < heroses.Length; i++)
			heroses[i].AddAtkGauge(sec);
	}

	public bool SkillBash()
	{
		if (state != State.Battle)
			return false;
		
		MonsterCtrl target = Manager<MonsterMgr>.Instance.GetAttackTarget();
		if (target == null)
			return false;

		// The hero at the skill's SkillType index casts it, so SkillType values must be valid
		// indexes into heroses.
		int atkIndex = (int)SkillType.Bash;
		HeroCtrl hero = heroses[atkIndex];
		if (IsUseSkillCheck(hero) == false)
			return false;

		// Raised here and lowered at the end of the coroutine. EndCurrentLifeTime zeroes it when
		// coroutines stop early.
		++activeSkillCnt;
		SkillData skillData = UserData.heroses.list[atkIndex].skill;
		// val1 is a percentage: 250 deals 2.5 times the hero's attack.
		LargeFloat dmg = hero.Atk * (skillData.val1 / 100f);
		base.StartCoroutine(SkillAttack(hero, target, dmg, SkillType.Bash, 0f));

		return true;
	}

	public bool SkillCriticalChance()
	{
		if (state != State.Battle || Manager<MonsterMgr>.Instance.GetCurrentMonster() == null)
			return false;

		int skillIndex = (int)SkillType.CriticalChance;
		HeroCtrl hero = heroses[skillIndex];
		if (IsUseSkillCheck(hero) == false)
			return false;

        // Assigned, not added, so recasting replaces the bonus. A val1 of 20 adds 0.2 until
        // SkillCriticalChanceEnd.
        criticalChanceSkill = UserData.heroses.list[skillIndex].skill.val1 / 100f;
		++activeSkillCnt;

		base.StartCoroutine(BuffSkillFX(SkillType.CriticalChance));
		return true;
    }

    bool IsUseSkillCheck(HeroCtrl hero)
    {
        if (hero.IsSilenced)
        {
            Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_USE_SKILL_SILENCED);
            return false;
        }
        if (hero.IsSleep)
        {
            Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_USE_SKILL_SLEEP);
            return false;
        }
        return true;
    }

	public void SkillCriticalChanceEnd()
	{
		this.criticalChanceSkill = 0;
		for (int i = 0; i < heroses.Length; i++)
			heroses[i].OffBuffFx(SkillType.CriticalChance);
	}

	public bool SkillWholeAttack()
	{
		if (state != State.Battle)
			return false;

		System.Collections.Generic.List<MonsterCtrl> monsters  = Manager<MonsterMgr>.Instance.GetCurrentMonster();
		if (monsters == null)
			return false;

		int skillIndex = (int)SkillType.WholeAttack;
		HeroCtrl hero = heroses[skillIndex];
		if (IsUseSkillCheck(hero) == false)
			return false;

        SkillData skillData = UserData.heroses.list[skillIndex].skill;
		LargeFloat dmg = hero.Atk * (skillData.val1 / 100f);
		
		System.Collections.Generic.List<MonsterCtrl> fTarget = new System.Collections.Generic.List<MonsterCtrl>();
		// Slots 0 and 1 form the front row, and only living monsters there become front targets.
		for (int i = 0; i < 2 && i < monsters.Count; i++)
		{
			if (monsters[i].IsDie == false)
				fTarget.Add(monsters[i]);
		}

		MonsterCtrl[] fTargets = new MonsterCtrl[fTarget.Count];
		fTarget.CopyTo(fTargets);
		// Slot 2 is a single second target, hit after the front row if it is alive.
		MonsterCtrl sTarget = (monsters.Count < 3 || monsters[2].IsDie) ? null : monsters[2];

		// Without a living front target the skill is not cast, even if slot 2 is alive.
		if (fTarget.Count == 0)
			return false;

		++activeSkillCnt;
		base.StartCoroutine(SkillWholeAttackFx(hero, fTargets, sTarget, dmg));

		return true;
	}

	IEnumerator SkillWholeAttackFx(HeroCtrl hero, MonsterCtrl[] fTarget, MonsterCtrl sTarget, LargeFloat dmg)
	{
		// WholeAttack is not Bash, so the hero walks to its idle spot rather than toward sTarget.
		yield return new WaitForSeconds(hero.SkillFilre(SkillType.WholeAttack, sTarget));
		Manager<AudioManager>.Instance.Play("SkillWholeAttack");
		yield return new WaitForSeconds(hero.ani.SkillReady());

		hero.ani.SkillFire();
		for (int i = 0; i < fTarget.Length; i++)
			skillFxMgr.Play(fTarget[i].transform.localPosition, SkillType.WholeAttack, fTarget[i].ani.SortIngOrder + 1);

		// One crit roll covers every target of this cast, while the hit chance is rolled for each
		// target.
		bool isCritical = hero.IsCritical();

		yield return new WaitForSeconds(0.2f);
		cam.Shake(13f);
		for (int i = 0; i < fTarget.Length; i++)
			fTarget[i].Damage(dmg, isCritical, hero.IsHit());

		yield return new WaitForSeconds(0.1f);
		
		if (sTarget != null) 
		{
			skillFxMgr.Play(sTarget.transform.localPosition, SkillType.WholeAttack, sTarget.ani.SortIngOrder + 1);
			yield return new WaitForSeconds(0.2f);
			cam.Shake(15f);
			sTarget.Damage(dmg, isCritical, hero.IsHit());
		}
		
		hero.SKillFired();
		--activeSkillCnt;

		// Advances the skill tutorial at its fourth step once the cast finishes.
		if (Manager<TutorialMgr>.Instance.CurrentKey == TutorialKey.UseSkill && Manager<TutorialMgr>.Instance.Step == 4)
			Manager<TutorialMgr>.Instance.OnClickTouchObj();
	}

	IEnumerator SkillAttack(HeroCtrl hero, MonsterCtrl target, LargeFloat dmg, SkillType skill, float delay)
	{
        if (delay > 0f)
			yield return new WaitForSeconds(delay);

		yield return new WaitForSeconds(hero.SkillFilre(skill, target));
		yield return new WaitForSeconds(hero.ani.SkillReady());
		
		float fireTime = hero.ani.SkillFire();
		float sndTime = 0.3f;
		yield return new WaitForSeconds(sndTime);
		Manager<AudioManager>.Instance.Play("fx_skill_bash");

        // Damage lands at 70% of the fire animation. With a fireTime of 1.0, the sound plays at
        // 0.3 s and the hit at 0.7 s.
        yield return new WaitForSeconds(fireTime * 0.7f - sndTime);
		bool isCritical = hero.IsCritical();
		cam.Shake(15f);
		target.Damage(dmg, isCritical, hero.IsHit());

		hero.SKillFired();
		--activeSkillCnt;
    }

	public bool SkillPowerUp()
	{
		if (state != State.Battle || Manager<MonsterMgr>.Instance.GetCurrentMonster() == null)
			return false;

		int skillIndex = (int)SkillType.PowerUp;
		HeroCtrl hero = heroses[skillIndex];
		if (IsUseSkillCheck(hero) == false)
			return false;

		SkillData skillData = UserData.heroses.list[skillIndex].skill;
		
		// Added on each cast, so repeated casts stack until SkillPowerUpEnd. A val1 of 50 and val2
		// of 30 give 1.5 and 1.3 after one cast.
		atkSpeed += skillData.val1 / 100f;
		atkRatio += skillData.val2 / 100f;
		++activeSkillCnt;

		base.StartCoroutine(BuffSkillFX(SkillType.PowerUp));
		
		return true;
	}

	IEnumerator BuffSkillFX(SkillType skill)
	{
		int skillIndex = (int)skill;
		HeroCtrl hero = heroses[skillIndex];

        // A null target is fine here because only Bash reads it.
        yield return new WaitForSeconds(hero.SkillFilre(skill, null));

		yield return new WaitForSeconds(hero.ani.SkillReady());
		hero.ani.SkillFire();

		switch (skill) {
		case SkillType.CriticalChance:
			Manager<AudioManager>.Instance.Play("fx_skill_critical_chance");
			break;
		default:
			Manager<AudioManager>.Instance.Play("SkillPowerUp");
			break;
		}

		yield return new WaitForSeconds(0.1f);

		float delayTime = 0.3f;
		// Hero i is called 0.3 × i s after the first and given a delay of maximumDelay − 0.3 × i.
		// Call time plus delay is therefore the same for every hero: 0.6 s with three heroes.
		float maximumDelay = delayTime * (heroses.Length - 1);
		for (int i = 0; i < heroses.Length; i++) 
		{
			heroses[i].OnBuffFx(skill, maximumDelay - i * delayTime);
			yield return new WaitForSeconds(delayTime);
		}

		hero.SKillFired();
		--activeSkillCnt;
	}

	public void SkillPowerUpEnd()
	{
		this.atkSpeed = 1f;
		this.atkRatio = 1f;
		for (int i = 0; i < heroses.Length; i++) 
			heroses[i].OffBuffFx(SkillType.PowerUp);
	}

	public void Refresh(int heroIndex)
	{
		heroses[heroIndex].Refresh();
	}

	public void Pause()
	{
		lastState = state;
		// BattleAction stops on its next check, but running hero coroutines keep going.
		state = State.Pause;
	}

	public void Resume()
	{
		// Init is needed because BattleStart ignores Pause. Only a paused battle restarts, and its
		// heroes snap home through Intro.
		state = State.Init;
		switch (lastState)
		{
		case State.Battle:
			BattleStart();
			break;
		}
	}
}
