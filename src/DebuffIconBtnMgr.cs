/*
 * Keeps up to four debuff buttons for one hero. They are laid out in a row 30 units apart,
 * compacted when one ends, and reused from a pool. Init must run first; it creates the buttons
 * from the prefab and wires their click and off callbacks back to this manager.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class DebuffIconBtnMgr : MonoBehaviour {
    public GameObject prefab;

    private ObjectPool<DebuffIconBtn> pool;
    private List<DebuffIconBtn> activeList;

    private int heroIndex;

    private Action<Vector3, string> onClickListener;

	private const int pool_size = 4;
    private readonly Vector3 START_POSITION = new Vector3(-240, -82, 0);
    private readonly Vector3 HERO_TERM_VEC = Vector3.right * 160;
    private readonly Vector3 ICON_TERM_VEC = Vector3.right * 30;

    public void Init(int heroIndex, Action<Vector3, string> onClickListener) {
        this.heroIndex = heroIndex;
        this.onClickListener = onClickListener;
        activeList = new List<DebuffIconBtn>();

        pool = new ObjectPool<DebuffIconBtn>(pool_size);
        Transform parent = transform;
        for (int i = 0; i < pool_size; i++) {
            Transform trans = Instantiate(prefab).transform;
            trans.SetParent(parent);
            DebuffIconBtn script = trans.GetComponent<DebuffIconBtn>();
            script.Init();
            script.SetOffListener(OffBtnListener);
            script.SetOnClickListener(OnClickBtn);
            pool.Push(script);
        }
    }

    public void OnClickBtn(Vector3 pos, string msg) {
        if (onClickListener != null) {
            // Converts a button's local position into the shared space by adding the row start and
            // 160 units per hero index. For hero 2, a button at x 30 gives (110, -82, 0).
            pos += START_POSITION + HERO_TERM_VEC * heroIndex;
            onClickListener(pos, msg);
        }
    }

    public void On(DebuffSkill debuff) {
        // A debuff type already shown reuses its button, which restarts its timer. When all four
        // buttons are busy, a new type is ignored.
        DebuffIconBtn tmp = activeList.Find(b => b.Type == debuff.type);
        if (tmp != null) {
            tmp.On(debuff);
            return;
        }

        DebuffIconBtn btn = pool.Pop();
        if (btn == null) {
            return;
        }

        btn.SetPosition(GetPosition(activeList.Count));
        activeList.Add(btn);
        btn.On(debuff);
    }

    public void Off() {
        for (int i = 0; i < activeList.Count; i++) {
            // Reset is used so the off listener does not alter activeList during this loop.
            activeList[i].Reset();
            pool.Push(activeList[i]);
        }

        activeList.Clear();
    }

    private Vector3 GetPosition(int index) {
        return ICON_TERM_VEC * index;
    }

    public void OffBtnListener(DebuffIconBtn btn) {
        int index = activeList.FindIndex(b => b == btn);
        // Buttons after the removed one each move left one slot. With icons at 0, 30 and 60,
        // removing the middle moves the last to 30.
        for (int i = index + 1; i < activeList.Count; i++) {
            activeList[i].SetPosition(GetPosition(i - 1));
        }

        activeList.Remove(btn);
        pool.Push(btn);
    }
}
