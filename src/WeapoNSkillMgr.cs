/*
 * Initializes the weapon and skill panels and passes hero face refreshes on to both.
 */
using UnityEngine;

public class WeapoNSkillMgr : MonoBehaviour {
    public WeaponMgr    wMgr;
    public SkillMgr     sMgr;
    public RectTransform    content;

    public void Init() {
        wMgr.Init();
        sMgr.Init();
    }

    /// <summary>
    /// The ratio is clamped to 0..1 and maps linearly to a content y of 0..1226, e.g. 0.5 gives
    /// 613.
    /// </summary>
    public void Scroll(float heightRatio) {
        heightRatio = Mathf.Clamp(heightRatio, 0f, 1f);

        var position = content.localPosition;
        position.y = 1226f*heightRatio;
        content.localPosition = position;
    }

    public void RefreshHeroFace(int index) {
        wMgr.RefreshFace(index);
        sMgr.RefreshFace(index);
    }
}
