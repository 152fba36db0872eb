/*
 * Builds the skill upgrade list. The prefab already in the scene is the first of four rows, and
 * three clones are stacked below it; row i is bound to hero i. While enabled, it listens for gold
 * changes and re-checks each row's upgrade button. CheckUpgradeButtons does nothing before Init.
 */
using UnityEngine;

public class SkillMgr : MonoBehaviour {
    public GameObject   skillItemPrefab;

    private Transform   skillSet;
    private bool        isInitialized;
    private SkillItem[] skills;
    public int height = 268;

    private void Awake() {
        isInitialized   = false;
    }

    private void OnEnable() {
        if (isInitialized) {
            Refresh();
        }
        CheckUpgradeButtons();

        // Registered on every enable and removed on disable, so the handler is never added twice.
        Manager<GameMgr>.Instance.display.AddMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Gold, CheckUpgradeButtons);
    }

    private void OnDisable() {
        Manager<GameMgr>.Instance.display.RemoveMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Gold, CheckUpgradeButtons);
    }

    public void Init() {
        skillSet = skillItemPrefab.transform.parent;
        // The list has a fixed four rows, so the hero list needs at least four entries.
        skills = new SkillItem[4];

        skills[0] = skillItemPrefab.GetComponent<SkillItem>();

        for (int i = 1; i < skills.Length; ++i) {
            Transform t = Object.Instantiate(skillItemPrefab).transform;
            t.SetParent(skillSet);
            t.localPosition = GetPosition(i);
            skills[i] = t.GetComponent<SkillItem>();
        }

        for (int i = 0; i < skills.Length; i++) {
            skills[i].SetData(UserData.heroses.list[i]);
        }

        isInitialized = true;

        Refresh();
    }

    /// <summary>
    /// Each row is placed height * index below the prefab, e.g. row 2 sits 536 units lower.
    /// </summary>
    private Vector3 GetPosition(int index) {
        return skillItemPrefab.transform.localPosition + Vector3.down * height * index;
    }

    private void Refresh() {
    }

    public void RefreshFace(int index) {
        skills[index].RefreshFace();
    }

    private void CheckUpgradeButtons() {
        if (!isInitialized) {
            return;
        }

        for ( int i = 0; i < skills.Length; ++i ) {
            skills[i].CheckUpgradeButton();
        }
    }
}
