/*
 * Runs one hero in battle. A gauge that fills each frame decides when the hero attacks. Coroutines
 * move the hero between its idle spot, a monster's attack or skill spot, and the room exits. The
 * debuff calls record timed effects on its HeroData. Init must run first, because every other
 * member reads data, myTransform or idlePosition. The state field controls the flow: the gauge
 * fills only in Idle, AtkStart switches to Atk, SkilFire marks a skill in progress, and
 * ReturnToIdlePosition sets Idle again. Most entry points call StopAllCoroutines first, so a new
 * move cancels whatever motion was running.
 */
using UnityEngine;
using System;
using System.Collections;

public class HeroCtrl : MonoBehaviour
{
	/// <summary>
	/// Gauge threshold. AddAtkGauge reports ready once atkGauge reaches it, and a landed attack
	/// subtracts it.
	/// </summary>
	private const float ATTACK_MAX = 100;
	/// <summary>
	/// Used as a speed, not a distance. Move times are distance / 512, so 256 units take 0.5 s.
	/// </summary>
	private const float ADVACE_MAX_DISTANCE = 512f;
	private const float ADVANCE_SEC = 1;
	private const float ATK_MOVE_SPEED = 512f;
	private const float NEXT_ROOM_MOVE_SPPED = 512f;
	private const float RUNWAY_SPEED = 768f;

	public HeroAniCtrl ani;
	public HeroBuffFX powerUpObj;
	public HeroBuffFX criticalUpObj;
	public DebuffIconInGame debuffIcon;

	private Vector3 idlePosition;
	private Transform myTransform;
	private MonsterCtrl target;
	private float atkGauge;
	private HeroData data;
	private State state;

	public enum State
	{
		Idle,
		Atk,
		Walk,
		SkilFire,
	}

	public float CriticalChance {
		get {
			return data.criticalChance + Manager<HeroMgr>.Instance.CriticalChance;
		}
	}

	public static float CriticalDmgRatio {
		get {
			return 1.5f + UserData.relic.criticalDamage;
		}
	}

	public LargeFloat Atk {
		get {
			return data.GetAtk();
		}
    }

	public bool IsSilenced {
		get {
			return data.IsSilenced();
		}
	}

	public bool IsSleep {
		get {
			return data.IsSleep();
		}
	}

	/// <summary>
	/// Takes the current local position as idlePosition, so the hero must already stand at its home
	/// spot. Every later return and room entry goes back to that spot.
	/// </summary>
	public void Init(HeroData data)
	{
		myTransform = transform;

		this.data = data;

		this.idlePosition = myTransform.localPosition;

		this.ani.Init(data);
		this.state = State.Idle;

		this.myTransform.localPosition = this.idlePosition;
		this.UpdateSortingOrder();
		this.debuffIcon.Init();
	}

	public void Refresh()
	{
		this.ani.Init(data.type, data.grade);
	}

	private void UpdateSortingOrder()
	{
		// Recomputed after every position change so that draw order follows the hero's y, one step
		// above what GetSoringOrder gives.
		this.ani.SortingOrder = GameMgr.GetSoringOrder(myTransform.localPosition.y) + 1;
	}

	public void BattleStart(bool isResetAtkGauge)
	{
		// Without a reset, the gauge carries over from the previous battle.
		if (isResetAtkGauge)
			this.atkGauge = 0;
			
		this.ani.Idle();
		this.state = State.Idle;
	}

	public bool AddAtkGauge(float sec)
	{
		// Filling pauses while walking to a target or firing a skill. It resumes once
		// ReturnToIdlePosition sets Idle.
		if (state != State.Idle || data.debuffSleep.IsActive(DateTime.Now))
			return false;
		
		// For example, attackSpeed 50 and sec 0.02 add 1, so the gauge fills from 0 to 100 in 2 s.
		atkGauge += sec * data.attackSpeed;
		
		// The gauge is not reduced here. It keeps returning true on every call until an attack
		// reaches its target.
		if (atkGauge >= ATTACK_MAX)
			return true;
		else
			return false;
	}

	public void ReadyToWalk()
	{		
		base.StopAllCoroutines();
		base.StartCoroutine(ReadyToNextStage());
	}
	

	public void Walk()
	{
		this.ani.Walk();
	}

	public void AtkStart(MonsterCtrl target)
	{
		// With no target, state stays Idle with a full gauge, so the next frame's fill asks again.
		if (target == null || this.state == State.SkilFire)
			return;
		
		base.StopAllCoroutines();
		this.state = State.Atk;
		this.target = target;
		base.StartCoroutine(GoAttackPosition());		
	}

	public float SkillFilre(SkillType skill, MonsterCtrl target)
	{
		// SkilFire blocks gauge filling and AtkStart until SKillFired starts the return that sets
		// Idle.
		this.state = State.SkilFire;
		base.StopAllCoroutines();

		Vector3 startPos = myTransform.localPosition;
		
		// Only Bash moves toward the monster. Other skills walk to the idle spot, so their callers
		// may pass a null target.
		Vector3 skillPos = idlePosition;
		if (skill == SkillType.Bash)
			skillPos = target.GetHeroSkillPosition();
		
		// Returned so the caller waits exactly as long as the move. A hero already in place gets 0
		// and snaps at once.
		float playTime = (skillPos - startPos).magnitude / ADVACE_MAX_DISTANCE;
		base.StartCoroutine(MoveTransform(startPos, skillPos, playTime));
		return playTime;
	}

	public void CancelDebuffAll()
	{
		data.debuffAtkDown.End();
		data.debuffBlind.End();
		data.debuffSleep.End();
		data.debuffSlienced.End();
		debuffIcon.Off();
	}

	public void Slienced(TimeSpan duration)
	{
		ani.Damage();
		data.debuffSlienced.Start(DateTime.Now, duration);
		debuffIcon.On(data.debuffSlienced);
	}

	public void AtkDown(TimeSpan duration, float value)
	{
		ani.Damage();
		// Stores the complement: a value of 0.3 is saved as 0.7.
		data.debuffAtkDown.SetValue(1f - value);
		data.debuffAtkDown.Start(DateTime.Now, duration);
		debuffIcon.On(data.debuffAtkDown);
	}

	public void Sleep(TimeSpan duration)
	{
		ani.Damage();
		data.debuffSleep.Start(DateTime.Now, duration);
		debuffIcon.On(data.debuffSleep);
	}

	public void Blind(TimeSpan duration, float missRatio)
	{
		ani.Damage();
		// Same complement rule: a missRatio of 0.25 is saved as 0.75.
		data.debuffBlind.SetValue(1f - missRatio);
		data.debuffBlind.Start(DateTime.Now, duration);
		debuffIcon.On(data.debuffBlind);
	}

	/// <summary>
	/// Leaves state and animation untouched. It returns the move time so HeroMgr can wait for the
	/// slowest hero.
	/// </summary>
	public float MoveIdlePosition()
	{
		base.StopAllCoroutines();

		Vector3 startPos = myTransform.localPosition;
		Vector3 returnPos = idlePosition;
		float moveTime = (startPos - returnPos).magnitude / ADVACE_MAX_DISTANCE;
		base.StartCoroutine(MoveTransform(startPos, returnPos, moveTime));
		return moveTime;
	}

	public void Runaway()
	{
		base.StartCoroutine(RunawayAction());
	}

	IEnumerator RunawayAction()
	{
		// Unscaled x faces the opposite way from the (-1,1,1) scale set by Intro.
		myTransform.localScale = Vector3.one;
		ani.Walk();
		yield return new WaitForSeconds(1f);

		Vector3 startPosition = myTransform.localPosition;
		// The end point is 300 units in -x from the idle spot, wherever the hero currently stands.
		// From idle, that run takes about 0.39 s.
		Vector3 endPostiion = idlePosition + new Vector3(-300f, 0, 0f);
		float playTime = (endPostiion - startPosition).magnitude / RUNWAY_SPEED;
		Manager<HeroMgr>.Instance.PlayRunawayDust(data.type, myTransform.localPosition);
		base.StartCoroutine(MoveTransform(startPosition, endPostiion, playTime));
	}

	public void SKillFired()
	{
		base.StartCoroutine(ReturnToIdlePosition());
	}

	public void OnBuffFx(SkillType skill, float delay)
	{
		switch (skill) {
		case SkillType.PowerUp:
			this.powerUpObj.On(delay, data.type, data.grade);
			break;
		case SkillType.CriticalChance:
			this.criticalUpObj.On(delay, data.type, data.grade);
			break;
		}
	}

	public void OffBuffFx(SkillType skill)
	{
		switch (skill) {
		case SkillType.PowerUp:
			this.powerUpObj.Off();
			break;
		case SkillType.CriticalChance:
			this.criticalUpObj.Off();
			break;
		}
	}

	/// <summary>
	/// Eased move. The ratio starts at rest and speeds up, and the final assignment snaps to endPos
	/// because the last frame can step slightly past a ratio of 1.
	/// </summary>
	IEnumerator MoveTransform(Vector3 startPos, Vector3 endPos, float moveTIme)
	{
		float time = 0f;
				
		while (time < moveTIme)
		{
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
			this.myTransform.localPosition = Vector3.Lerp(startPos, endPos, GetMoveRatio(moveTIme, time));
			this.UpdateSortingOrder();
		}

		myTransform.localPosition = endPos;
		this.UpdateSortingOrder();
	}

	IEnumerator GoAttackPosition()
	{
		Vector3 startPos = myTransform.localPosition;
		Vector3 endPos = target.GetHeroAttackPosition();
		
		float time = 0f;
		float maxTime = (endPos - startPos).magnitude / ADVACE_MAX_DISTANCE;
		
		ani.Walk();

		while (target != null && time < maxTime)
		{
			yield return new WaitForEndOfFrame();

			// If the target dies mid-approach, MonsterMgr's next target replaces it. The ease then
			// restarts from the current spot, with a fresh duration for the new distance.
			if (target.IsDie) 
			{
				target = Manager<MonsterMgr>.Instance.GetAttackTarget();

				// With no target left, the hero walks home without spending the gauge.
				if (target == null)
				{
					base.StartCoroutine(ReturnToIdlePosition());
					break;
				}
				else
				{
					time = 0f;
					startPos = myTransform.localPosition;
					endPos = target.GetHeroAttackPosition();
					maxTime = (endPos - startPos).magnitude / ADVACE_MAX_DISTANCE;
				}
			}

			time += Time.deltaTime;
			this.myTransform.localPosition = Vector3.Lerp(startPos, endPos, GetMoveRatio(maxTime, time));
			this.UpdateSortingOrder();
		}

		if (target != null)
		{
			myTransform.localPosition = endPos;
			this.UpdateSortingOrder();
	
			// Subtracting instead of zeroing keeps the overflow: a gauge of 103 starts the next
			// fill at 3.
			atkGauge -= ATTACK_MAX;
						
			yield return new WaitForSeconds(ani.Attack());
			// Integer Random.Range excludes its upper bound, so one of Hit_1 to Hit_4 plays.
			Manager<AudioManager>.Instance.Play(string.Format("Hit_{0}", UnityEngine.Random.Range(1, 5)));
			target.Damage(Atk, IsCritical(), IsHit());
		}

		base.StartCoroutine(ReturnToIdlePosition());
	}

	public bool IsHit()
	{
		float ratio = data.GetHitRatio();
		// Ratios at or beyond the ends skip the roll. A ratio of 0.75 hits when a 0–1 draw is at
		// most 0.75.
		if (ratio >= 1f)
			return true;
		else if (ratio <= 0f)
			return false;
		else 
			return UnityEngine.Random.Range(0f, 1f) <= ratio;
	}

	IEnumerator ReturnToIdlePosition()
	{
		// Set before the walk starts, so the gauge refills during the trip home.
		state = State.Idle;
		
		Vector3 startPos = myTransform.localPosition;
		Vector3 endPos = idlePosition;
		
		float time = 0f;
		float maxTime = (endPos - startPos).magnitude / ADVACE_MAX_DISTANCE;

		ani.Walk();

		while (time < maxTime)
		{
			yield return null;

			time += Time.deltaTime;
			this.myTransform.localPosition = Vector3.Lerp(startPos, endPos, GetMoveRatio(maxTime, time));
			this.UpdateSortingOrder();
		}

		myTransform.localPosition = endPos;
		this.UpdateSortingOrder();

		ani.Idle();
	}

	/// <summary>
	/// Same eased walk home as ReturnToIdlePosition, but state is left alone and the walk animation
	/// keeps playing at the end.
	/// </summary>
	IEnumerator ReadyToNextStage()
	{
		Vector3 startPos = myTransform.localPosition;
		Vector3 endPos = idlePosition;

		float time = 0f;
		float maxTime = (endPos - startPos).magnitude / ADVACE_MAX_DISTANCE;
		ani.Walk();
		
		while (time < maxTime)
		{
			yield return null;
			
			time += Time.deltaTime;
			this.myTransform.localPosition = Vector3.Lerp(startPos, endPos, GetMoveRatio(maxTime, time));
			this.UpdateSortingOrder();
		}
		
		myTransform.localPosition = endPos;
		this.UpdateSortingOrder();
	}

	float GetMoveRatio(float maxTime, float curTIme)
	{
		// Ease-in curve. At t = 0, cos(π) + 1 = 0; at t = maxTime, cos(1.5π) + 1 = 1; halfway
		// gives about 0.29.
		return Mathf.Cos(Mathf.PI * ((curTIme / (2f * maxTime)) + 1f)) + 1f;
	}

	public void GoNextRoom(Direction dir, float delay)
	{
		base.StopAllCoroutines();
		
		base.StartCoroutine(MoveNextRoom(dir, delay));
	}
	
	public void Intro()
	{
		base.StopAllCoroutines();
	
		myTransform.localScale = new Vector3(-1, 1, 1);
		myTransform.localPosition = this.idlePosition;
	}

	public bool IsCritical()
	{
		// A total chance of 0.25 crits on draws below 0.25. A value above 1 always crits.
		return (UnityEngine.Random.Range(0f, 1f) < CriticalChance);
	}
	
	IEnumerator MoveNextRoom(Direction dir, float delay)
	{
		// 최종 이동위치			
		Vector3 endPosition = HeroMgr.LeavePosition[(int)dir];
		Vector3 startPosition = myTransform.localPosition;
		// Indexed by (int)dir like LeavePosition, so both arrays rely on Direction's numeric
		// order.
		Vector3[] outVec = { Vector3.up, Vector3.down, Vector3.left, Vector3.right };

		yield return new WaitForSeconds(delay);
		
		ani.Walk();

		if (dir == Direction.Left) {
			myTransform.localScale = Vector3.one;
		} else {
			myTransform.localScale = new Vector3(-1, 1, 1);
		}
		
		float time = 0f;
		// Linear, unlike the eased battle moves. For example, going from (0,0) to (0,480) takes
		// 0.9375 s.
		float travelTime = (endPosition - startPosition).magnitude / NEXT_ROOM_MOVE_SPPED;
		while (time < travelTime)
		{
			myTransform.localPosition = Vector3.Lerp(startPosition, endPosition, time / travelTime);
			this.UpdateSortingOrder();
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
		}
		myTransform.localPosition = endPosition;
		this.UpdateSortingOrder();
		

		// The second leg carries the hero 200 units further in the exit direction, taking about
		// 0.39 s.
		endPosition += outVec[(int)dir] * 200f;
		startPosition = myTransform.localPosition;

		time = 0f;
		travelTime = (endPosition - startPosition).magnitude / NEXT_ROOM_MOVE_SPPED;
		while (time < travelTime)
		{
			myTransform.localPosition = Vector3.Lerp(startPosition, endPosition, time / travelTime);
			this.UpdateSortingOrder();
			yield return new WaitForEndOfFrame();
			time += Time.deltaTime;
		}
	}
}
