/*
 * A clickable debuff icon that remembers its debuff. It reports clicks with its position and the
 * debuff's description, and when its timer hides it, it notifies an off listener so the owning
 * manager can repack and reuse it.
 */
using UnityEngine;
using System;

public class DebuffIconBtn : DebuffIconBase {
    public DebuffSkill.Type Type {
        get {return data.type; }
    }

    private System.Action<Vector3, string> onClickListener;
    private System.Action<DebuffIconBtn> offListener;

    private DebuffSkill data;

    private Transform myTrans;

    public override void Init() {
        myTrans = transform;
        base.Init();
    }

    public override void On(DebuffSkill debuff) {
        data = debuff;
        base.On(debuff);
    }

    public override void Off() {
        // Hiding by timer goes through this override and notifies the listener.
        base.Off();
        if (offListener != null) {
            offListener(this);
        }
    }

    /// <summary>
    /// Hides the icon without notifying the off listener. The manager uses this while emptying its
    /// own list.
    /// </summary>
    public void Reset() {
        base.Off();
    }

    public void SetPosition(Vector3 pos) {
        myTrans.localPosition = pos;
    }

    public void SetOnClickListener(Action<Vector3, string> onclickListener) {
        this.onClickListener = onclickListener;
    }

    public void SetOffListener(Action<DebuffIconBtn> offListener) {
        this.offListener = offListener;
    }

    public void OnClick() {
        if (onClickListener != null) {
            string msg = data.GetDescription();
            onClickListener(myTrans.localPosition, msg);
        }
    }
}
