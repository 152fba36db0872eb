/*
 * In Start, builds a pool from the SkillFx children, each set to push itself back when its clip
 * completes. Play takes one effect per position and plays the clip named after the skill type, so
 * clip names must match the SkillType names.
 */
using UnityEngine;

public class SkillFxMgr : MonoBehaviour {
    private ObjectPool<SkillFx> objectPool;

    private void Start() {
        Transform t = transform;
        SkillFx[] fxs = new SkillFx[t.childCount];
        for (int i = 0; i < fxs.Length; ++i) {
            fxs[i] = t.GetChild(i).GetComponent<SkillFx>().Init(RecycleFx);
        }

        objectPool = new ObjectPool<SkillFx>(fxs);
    }

    public void Play(Vector3[] position, SkillType skillType, int sortingOrder) {
        for (int i = 0; i < position.Length; ++i) {
            Play(position[i], skillType, sortingOrder);
        }
    }

    public void Play(Vector3 position, SkillType skillType, int sortingOrder) {
        SkillFx fx = objectPool.Pop();
        fx.SortingOrder = sortingOrder;
        fx.Play(position, skillType.ToString());
    }

    private void RecycleFx(SkillFx fx) {
        objectPool.Push(fx);
    }
}
