/*
 * Shows all current debuffs on one icon, switching to the next debuff every cycle seconds. Expired
 * entries are dropped as they come up, and the icon hides once none remain. On adds a debuff and
 * starts the Displayer coroutine only if it is not already running.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DebuffIconInGame : DebuffIconBase {
    private List<DebuffSkill> dataList;
    private bool isOn;
    private float cycle = 1;

    private int displayIndex = -1;

    public override void Init() {
        dataList = new List<DebuffSkill>();
        isOn = false;
        base.Init();
    }

    public override void On(DebuffSkill debuff) {
        // A debuff already in the list is not added twice.
        if (dataList.Contains(debuff)) {
            return;
        }

        dataList.Add(debuff);
        // The newest debuff is shown on the next display step.
        displayIndex = dataList.Count - 1;

        if (isOn == false) {
            isOn = true;
            myObj.SetActive(true);
            StartCoroutine(Displayer());
        }
    }

    private void ShowIcon(System.DateTime now) {
        DebuffSkill curDebuff = dataList[displayIndex];
        // Expired entries at the current index are removed one after another. When the index falls
        // past the end, it steps back to the last entry.
        while (curDebuff.IsActive(now) == false) {
            dataList.RemoveAt(displayIndex);
            if (dataList.Count == 0) {
                displayIndex = 0;
                isOn = false;
                Off();
                return;
            }

            if (displayIndex >= dataList.Count) {
                displayIndex--;
            }

            curDebuff = dataList[displayIndex];
        }

        if (curDebuff.IsActive(now)) {
            sprite.SetSprite(sprite_names[(int)curDebuff.type]);
        }
    }

    private IEnumerator Displayer() {
        System.DateTime now = System.DateTime.Now;

        while (isOn && dataList.Count > 0) {
            ShowIcon(now);
            if (dataList.Count == 0) {
                displayIndex = 0;
                break;
            }

            displayIndex++;
            // Advances to the next debuff, wrapping to the first. With three entries, index 2 goes
            // to 0.
            displayIndex %= dataList.Count;

            yield return new WaitForSeconds(cycle);
            now = System.DateTime.Now;
        }
    }
}
