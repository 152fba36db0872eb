/*
 * Holds one SkillButton per child of this object and binds child i to hero i in
 * UserData.heroses.list, so the child order must follow the hero list. Init must run before any
 * other method, because they all use btns.
 */
using UnityEngine;

public class SkillButtonMgr : Manager<SkillButtonMgr> {
    private Transform       myTrans;
    private GameObject      myObj;
    private SkillButton[]   btns;

    public void Init(bool isEnable = true) {
        myTrans = transform;
        myObj = gameObject;

        btns = new SkillButton[myTrans.childCount];
        for (int i = 0; i < btns.Length; i++) {
            btns[i] = myTrans.GetChild(i).GetComponent<SkillButton>();
            btns[i].SetData(UserData.heroses.list[i], isEnable);
        }
    }

    public void SetActive(bool isActive) {
        myObj.SetActive(isActive);
    }

    public void RefreshFace(int index) {
        btns[index].UpdateFaceIcon();
    }

    public void RefreshBtn(int index) {
        btns[index].Refresh();
    }

    public SkillButton GetButton(int index) {
        return btns[index];
    }

    public void SetEnable(bool isEnable) {
        for (int i = 0; i < btns.Length; i++) {
            btns[i].SetBtnEnable(isEnable);
        }
    }

    public void UseAutoSkill() {
        for (int i = 0; i < btns.Length; i++) {
            btns[i].StartAutoUse();
        }
    }

    /// <summary>
    /// Only skills in CoolDown are reset to Ready. Their buttons are then rebuilt, which stops the
    /// running countdown and shows them as Ready.
    /// </summary>
    public void RefreshCooldown() {
        for (int i = 0; i < btns.Length; i++) {
            if (UserData.heroses.list[i].skill.RefreshCoolDown()) {
                btns[i].Refresh();
            }
        }
    }

    /// <summary>
    /// Scans the whole hero list, not just the buttons, and returns true as soon as any skill is in
    /// CoolDown.
    /// </summary>
    public bool IsUseableRefreshCooldown() {
        for (int i = 0; i < UserData.heroses.list.Length; i++) {
            if (UserData.heroses.list[i].skill.state == SkillState.CoolDown) {
                return true;
            }
        }

        return false;
    }
}
