/*
 * Drives one hero's skill button through a repeating cycle of Ready, then Active, then CoolDown,
 * then Ready again, using wall-clock times. SetData binds the hero and picks the start and end
 * callbacks on HeroMgr by skill type. It also works out the current state from the stored
 * reloadTime, so a reloaded skill resumes partway through its effect or its cooldown. The
 * UpdateDisplayTime coroutine counts down to displayTime every frame, updating the fill and the
 * text, then passes control to StartCoolDownCount or Activation. Pointer handlers treat a short
 * press as using the skill and a hold of one second or more as a request for the description
 * popup.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;

public class SkillButton : MonoBehaviour {
    /// <summary>
    /// Returns false when the skill cannot start right now; UseSkill and the auto-use loop then
    /// leave the state unchanged.
    /// </summary>
    public delegate bool SkillCallback();
    /// <summary>
    /// Shows two time units with the second one padded to two digits, e.g. 1 and 5 give "1:05".
    /// </summary>
    private const string COOL_TIME_FORMAT = "{0}:{1:D2}";

    public Text             txtTime;
    public Image            imgSkillBg;
    public Image            imgSkillCool;
    public Image            imgFaceIcon;
    public GameObject       objActive;
    public SkillDescPop     descPop;
    private Button          btn;
    /// <summary>
    /// The moment the running countdown ends, whether that is the end of the effect (Active) or the
    /// end of the cooldown (CoolDown).
    /// </summary>
    private DateTime        displayTime;
    private TimeSpan        duration;
    private SkillCallback   skillStartFunc;
    private Action          skillEndFunc;
    private HeroData        heroData;
    private SkillData       data;
    private float           pressTime;
    private bool            isPress;

    /// <summary>
    /// The base cooldown scaled by the relic ratio for this skill type, e.g. a 60 s base with a
    /// ratio of 0.8 gives 48 s.
    /// </summary>
    public TimeSpan CoolTime {
        get {
            return TimeSpanRatio(data.coolTime, UserData.relic.skillCooldown[(int)data.type]);
        }
    }

    public TimeSpan Duration {
        set {
            duration = value;
        }
    }

    public void UpdateFaceIcon() {
        imgFaceIcon.overrideSprite = Manager<SpriteMgr>.Instance.GetHeroIcon(heroData.type, heroData.grade);
    }

    /// <summary>
    /// Stops every coroutine on this component (countdown, auto-use and press check) and rebuilds
    /// the button from the stored data, keeping the button's current enabled flag.
    /// </summary>
    public void Refresh() {
        StopAllCoroutines();
        SetData(heroData, btn.enabled);
    }

    public void SetData(HeroData heroData, bool isEnable = true) {
        this.heroData   = heroData;
        this.data       = heroData.skill;

        descPop.Init(heroData.skill);

        btn = gameObject.GetComponent<Button>();
        btn.enabled = isEnable;

        UpdateFaceIcon();
        switch (data.type) {
            case SkillType.Bash:
                skillStartFunc = Manager<HeroMgr>.Instance.SkillBash;
                skillEndFunc = null;
                break;
            case SkillType.CriticalChance:
                skillStartFunc = Manager<HeroMgr>.Instance.SkillCriticalChance;
                skillEndFunc = Manager<HeroMgr>.Instance.SkillCriticalChanceEnd;
                break;
            case SkillType.WholeAttack:
                skillStartFunc = Manager<HeroMgr>.Instance.SkillWholeAttack;
                skillEndFunc = null;
                break;
            case SkillType.PowerUp:
                skillStartFunc = Manager<HeroMgr>.Instance.SkillPowerUp;
                skillEndFunc = Manager<HeroMgr>.Instance.SkillPowerUpEnd;
                break;
        }

        Duration = data.duration;
        Sprite icon = Manager<SpriteMgr>.Instance.GetSkillIcon(heroData.type.ToString());
        imgSkillBg.overrideSprite = icon;
        imgSkillCool.overrideSprite = icon;

        // reloadTime is the end of the whole use (use time + duration + CoolTime), so any
        // remaining time longer than CoolTime means the effect is still running. For example, with
        // CoolTime 60 s and reloadTime 70 s away, the skill is Active and its effect ends in 10 s;
        // with 30 s left, it is in CoolDown and counts down to reloadTime.
        DateTime now = DateTime.Now;

        if (data.reloadTime <= now) {
            data.state = SkillState.Ready;
        } else {
            TimeSpan remainTimeSpan = data.reloadTime.Subtract(now);
            if (remainTimeSpan > CoolTime) {
                data.state = SkillState.Active;
                displayTime = data.reloadTime.Subtract(CoolTime);
                // Applies the effect again for the rest of its duration; the callback's return
                // value is ignored here.
                skillStartFunc();
            } else {
                data.state = SkillState.CoolDown;
                displayTime = data.reloadTime;
            }
        }

        switch (data.state) {
            case SkillState.Ready:
                Activation();
                break;
            case SkillState.Active:
            case SkillState.CoolDown:
                StartCoroutine(UpdateDisplayTime());
                break;
        }
    }

    /// <summary>
    /// Shows the ready highlight and clears the overlay and the text; if the auto-skill buff is
    /// running, the skill is handed straight to the auto-use loop.
    /// </summary>
    private void Activation() {
        data.state = SkillState.Ready;
        objActive.SetActive(true);
        imgSkillCool.fillAmount = 0;
        txtTime.text = null;

        if (UserData.record.buffAutoSkill.IsRun()) {
            StartAutoUse();
        }
    }

    /// <summary>
    /// The effect ends at this point, so the end callback runs before the cooldown countdown
    /// starts.
    /// </summary>
    private void StartCoolDownCount() {
        data.state = SkillState.CoolDown;

        if (skillEndFunc != null) {
            skillEndFunc();
        }

        displayTime = DateTime.Now.Add(CoolTime);
        StartCoroutine(UpdateDisplayTime());
    }

    private void UseSkill() {
        if ( ! skillStartFunc() ) {
            return;
        }

        UseSkillAfterDisplay();
    }

    /// <summary>
    /// Assumes the start callback has already succeeded. A skill whose duration is zero or less
    /// skips Active and goes straight to CoolDown.
    /// </summary>
    private void UseSkillAfterDisplay() {
        data.state = SkillState.Active;
        objActive.SetActive(false);

        DateTime now = DateTime.Now;

        if (duration > TimeSpan.Zero) {
            displayTime = now.Add(duration);
        } else {
            data.state = SkillState.CoolDown;
            displayTime = now.Add(CoolTime);
        }
        imgSkillCool.fillAmount = 1;

        // Stores the end of both phases so SetData can later restore the state, e.g. a 10 s
        // duration with a 60 s CoolTime gives a reloadTime 70 s from now.
        data.reloadTime = now.Add(duration).Add(CoolTime);
        StartCoroutine(UpdateDisplayTime());
    }

    public void StartAutoUse() {
        StartCoroutine(AutoSkilAction());
    }

    /// <summary>
    /// Checks once a second. Because of the short-circuit ||, skillStartFunc is only tried while
    /// the skill is Ready, and the loop ends as soon as that call returns true.
    /// </summary>
    private IEnumerator AutoSkilAction() {
        while (data.state != SkillState.Ready || !skillStartFunc()) {
            yield return new WaitForSeconds(1.0f);
        }

        UseSkillAfterDisplay();
    }

    /// <summary>
    /// maxTime is fixed by the state at the start of the coroutine, so the fill runs from 1 down to
    /// 0 over the whole phase.
    /// </summary>
    private IEnumerator UpdateDisplayTime() {

        DateTime now = DateTime.Now;
        float maxTime = 1f;

        switch (data.state) {
            case SkillState.CoolDown:
                txtTime.color = Color.white;
                maxTime = (float)CoolTime.TotalSeconds;
                break;
            case SkillState.Active:
                txtTime.color = Color.green;
                maxTime = (float)duration.TotalSeconds;
                break;
        }

        while (now < displayTime) {
            TimeSpan remainTime = displayTime.Subtract(now);
            imgSkillCool.fillAmount = (float)remainTime.TotalSeconds / maxTime;

            // For example, 1 h 5 m shows "1:05" and 2 m 7 s shows "2:07". Under one minute the
            // seconds are rounded up, so 4.2 s shows "5".
            if (remainTime.Hours > 0) {
                txtTime.text = string.Format(COOL_TIME_FORMAT, remainTime.Hours, remainTime.Minutes);
            } else if (remainTime.Minutes > 0) {
                txtTime.text = string.Format(COOL_TIME_FORMAT, remainTime.Minutes, remainTime.Seconds);
            } else {
                txtTime.text = (remainTime.Seconds + (remainTime.Milliseconds > 0 ? 1 : 0)).ToString();
            }

            yield return new WaitForEndOfFrame();
            now = DateTime.Now;
        }

        // When a cooldown ends the skill becomes Ready; when an effect ends the cooldown begins.
        if (data.state == SkillState.CoolDown) {
            Activation();
        } else {
            StartCoolDownCount();
        }
    }

    /// <summary>
    /// While the UseSkill tutorial is running, step 3 only passes the tap on to the tutorial, step
    /// 4 goes on to the normal use, and any other step ignores the tap.
    /// </summary>
    public void OnClick() {
        if (Manager<TutorialMgr>.Instance.CurrentKey == TutorialKey.UseSkill) {
            if (Manager<TutorialMgr>.Instance.Step == 3) {
                Manager<TutorialMgr>.Instance.OnClickTouchObj();
                return;
            } else if (Manager<TutorialMgr>.Instance.Step != 4) {
                return;
            }
        }

        if (data.state == SkillState.Ready) {
            UseSkill();
        }
    }

    public void OnPointerDown() {
        pressTime = 0.0f;
        isPress = true;
        StartCoroutine(PressCheck());
    }

    /// <summary>
    /// A release before 1 s counts as a click. A longer hold only shows the description popup.
    /// </summary>
    public void OnPointerUp() {
        isPress = false;
        if (pressTime < 1.0f) {
            OnClick();
        }
        pressTime = 0.0f;
    }

    /// <summary>
    /// Adds up the held time each frame. Once the total passes 1 s, each frame's time is handed to
    /// descPop.Pop, which keeps the popup open.
    /// </summary>
    private IEnumerator PressCheck() {
        while(isPress) {
            yield return new WaitForEndOfFrame();
            if ( ! isPress ) {
                continue;
            }
            pressTime += Time.deltaTime;
            if (pressTime >= 1.0f) {
                descPop.Pop(Time.deltaTime);
            }
        }
    }

    /// <summary>
    /// Multiplies the tick count by ratio and truncates the result to whole ticks.
    /// </summary>
    private TimeSpan TimeSpanRatio(TimeSpan timeSpan, float ratio) {
        return new TimeSpan((long)(timeSpan.Ticks * ratio));
    }

    /// <summary>
    /// btn is only assigned in SetData, so SetData must run first.
    /// </summary>
    public void SetBtnEnable(bool isEnable) {
        btn.enabled = isEnable;
    }
}
