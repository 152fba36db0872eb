/*
 * Pools UISkillRemainTimer badges, one per buff type, and stacks them upward from startPos in
 * 36-unit steps. Init builds the pool and the icon table, then MakeObjs fills the pool across two
 * physics steps. On calls that arrive before that are queued in waitList and replayed once ready.
 * Badges come back through Recycle, which is registered as the static recycle function; it drops
 * them from activeList and repacks the rest.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class UISkillRemainTimerMgr : MonoBehaviour 
{
	public GameObject prefab;
	private Transform set;

	public Sprite iconSpeed01, iconSpeed02, iconMap, iconGold;
	/// <summary>
	/// Indexed first by the BuffSkillType value, then by icon variant. Speed has two variants and
	/// the other types have only index 0.
	/// </summary>
	private Sprite[][] icons;

	private Dictionary<BuffSkillType, UISkillRemainTimer> activeList;
	private ObjectPool<UISkillRemainTimer> objectpool;
	private bool isInitialized;

	private readonly Vector3 startPos = new Vector3(-160, 4, 0);
	private readonly Vector3 posTerm = Vector3.up * 36;

	public void Init() 
	{
		if (isInitialized) return;

		UISkillRemainTimer.SetRecycleFunc(Recycle);

		set = this.transform;

		activeList = new Dictionary<BuffSkillType, UISkillRemainTimer> ();
		objectpool = new ObjectPool<UISkillRemainTimer>(2, CreateUISkillRemainTimer, true);

		icons = new Sprite[3][];

		icons[(int)BuffSkillType.Speed] = new Sprite[]{ iconSpeed01, iconSpeed02 };
		icons[(int)BuffSkillType.SmartPath] = new Sprite[]{ iconMap };
		icons[(int)BuffSkillType.GoldOutput] = new Sprite[]{ iconGold };

		StartCoroutine (MakeObjs());
	}

	private IEnumerator MakeObjs() {
		for (int i = 0; i < 2; i++) 
		{
			objectpool.Push(CreateUISkillRemainTimer());
			yield return new WaitForFixedUpdate();
		}

		isInitialized = true;

		if (waitList.Count > 0) {
			for (int i = 0; i < waitList.Count; i++) {
				EvtData data = waitList[i];
				On(data.type, data.iconIndex, data.endTime, data.onFinish);	
			}
			
			waitList.Clear();
		}
	}

	private UISkillRemainTimer CreateUISkillRemainTimer() 
	{
		Transform clone = Instantiate(prefab).transform;
		clone.SetParent (set);
		return (clone.GetComponent<UISkillRemainTimer>().Init());
	}

	private struct EvtData {

		public BuffSkillType type;
		public int iconIndex;
		public DateTime endTime;
		public Action onFinish;

		public EvtData(BuffSkillType type, int index, DateTime end, Action finish) {
			this.type = type;
			this.iconIndex = index;
			this.endTime = end;
			this.onFinish = finish;
		}

	}

	private List<EvtData> waitList = new List<EvtData>();

	public void On(BuffSkillType sType, int iconIndex, DateTime endTime, Action onFinished = null) 
	{
		if (!isInitialized) {
			waitList.Add (new EvtData (sType, iconIndex, endTime, onFinished));
			return;
		}

		// A second On for a type already shown is ignored and keeps the first end time.
		if (activeList.ContainsKey(sType)) return;

		UISkillRemainTimer timer = objectpool.Pop();
		timer.Icon = icons[(int)sType][iconIndex];
		// A new badge takes the next free slot. With two active badges it sits at y = 4 + 36 * 2 =
		// 76.
		timer.LocalPosition = GetPos(activeList.Count);
		
		timer.On(sType, endTime, onFinished);
		activeList.Add(sType, timer);
	}

	/// <summary>
	/// Delegates to the badge's Off, which runs its callback and comes back through Recycle.
	/// </summary>
	public void Off(BuffSkillType sType) 
	{
		if (activeList.ContainsKey(sType)) 
		{
			activeList[sType].Off();
		}
	}

	private void Recycle(BuffSkillType sType, UISkillRemainTimer timer) 
	{
		activeList.Remove(sType);
		objectpool.Push(timer);

		if (activeList.Count > 0) UpdatePosition();
	}

	/// <summary>
	/// Gives slot i to the i-th key in the dictionary's enumeration, closing the gap left by a
	/// removed badge.
	/// </summary>
	private void UpdatePosition() 
	{
		BuffSkillType[] sType = new BuffSkillType[activeList.Count];
		activeList.Keys.CopyTo(sType, 0);

		for (int i = 0; i < sType.Length; i++) 
		{
			activeList[sType[i]].LocalPosition = GetPos(i);
		}
 	}

	private Vector3 GetPos(int index) 
	{
		return startPos + posTerm * index;
	}
}
