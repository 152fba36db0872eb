/*
 * Shows one debuff icon and hides it automatically when the debuff ends. Subclasses extend Init,
 * On and Off. Init must run first to cache the sprite and hide the icon.
 */
using UnityEngine;

public class DebuffIconBase : MonoBehaviour {
    /// <summary>
    /// Indexed by the numeric value of DebuffSkill.Type, so the order must match that enum. Slot 0
    /// holds no sprite.
    /// </summary>
    protected static readonly string[] sprite_names = { null, "st_icon_silenced", "st_icon_atk_down", "st_icon_blind", "st_icon_sleep" };

    protected tk2dSprite sprite;
    protected GameObject myObj;

    private int myID = 0;

    public virtual void Init() {
        myObj = gameObject;
        sprite = myObj.GetComponent<tk2dSprite>();
        myObj.SetActive(false);
    }

    private void On(DebuffSkill.Type type, System.DateTime endTime) {
        sprite.SetSprite(sprite_names[(int)type]);
        myObj.SetActive(true);

        StartCoroutine(AutoOff(type, endTime));
    }

    public virtual void On(DebuffSkill debuff) {
        On(debuff.type, debuff.EndTime);
    }

    public virtual void Off() {
        myObj.SetActive(false);
    }

    private System.Collections.IEnumerator AutoOff(DebuffSkill.Type type, System.DateTime endTime) {
        // Each call takes a new id, so a later On supersedes earlier timers; only the newest timer
        // may hide the icon.
        int id = ++myID;

        System.TimeSpan remainTime = endTime.Subtract(System.DateTime.Now);
        // Sleeps for about the remaining time, then polls each fixed update until endTime has
        // actually passed.
        yield return new WaitForSeconds((float)remainTime.TotalSeconds);

        System.DateTime now = System.DateTime.Now;
        while (id == myID && now < endTime) {
            yield return new WaitForFixedUpdate();
            now = System.DateTime.Now;
        }

        if (id == myID) {
            // Off is virtual, so a subclass override, such as a listener notification, runs here.
            Off();
        }
    }
}
