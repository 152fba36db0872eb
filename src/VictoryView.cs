/*
 * Victory popup for a cleared boss floor. Pop resets the counters, loads that floor's bonus gold
 * and cash, slides the top panel down and darkens the background, then plays the hero victory
 * animations, counts up the bonus, and offers an ad button after the boss attacks. The bonus is
 * paid through GetBonus from a touch, VictoryEnd, the ad result, or a 10 s auto-collect; GetBonus
 * zeroes the bonus after paying, so a later call adds nothing. Close hides the view and opens the
 * stage-clear result popup when no tutorial is current. Init must run first to hide the view and
 * register the video callback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class VictoryView : MonoBehaviour {
    public UICounter goldCounter;
    public UICounter cashCounter;
    public Image imgBg;
    private GameObject myObj;
    public HeroAniCtrl[] heroAni;
    public MonsterAniCtrl monAni;
    public float popupTime = .5f;
    private bool isActive;
    private Vector3 hidePosition = new Vector3(0f, 510f, 0f);
    private Vector3 showPosition = new Vector3(0f, 0f, 0f);
    private Color startColor = new Color(0f, 0f, 0f, 0f);
    private Color endColor = new Color(0f, 0f, 0f, 0.8f);
    public Transform topTrans;


    public UISpriteAni adBtnAni;
    public GameObject okBtnObj;
    public GameObject objAD;
    public StageClearResultPop resultPop;
    public GameObject[] objText;

    private bool isBuyJob;
    private bool isChangeJob;
    private int floorNumber;

    private LargeFloat bonusGold = 0;
    private LargeFloat bonusCash = 0;

    public void Init () {
        myObj = gameObject;
        myObj.SetActive(false);
        adBtnAni.Init(0);
        Manager<ADPlayMgr>.Instance.SetOnVideFinished(OnVideoFinished);
        isActive = false;
    }

    public void Pop (int floorNumber, bool isBuyJob, bool isChangeJob) {
        this.isBuyJob = isBuyJob;
        this.isChangeJob = isChangeJob;
        this.floorNumber = floorNumber;
        for (int i = 0; i < heroAni.Length; i++) {
            // Hero animation i takes hero list entry i, so the list needs at least heroAni.Length
            // entries.
            heroAni[i].Init(UserData.heroses.list[i]);
        }
        goldCounter.InitValue(0);
        cashCounter.InitValue(0);
        bonusGold = MonsterInfo.GetBossGoldBonus(floorNumber);
        bonusCash = MonsterInfo.GetBossCashBonus(floorNumber);
        myObj.SetActive(true);
        monAni.Init(MonsterInfo.GetBossMonsterName(floorNumber));
        // objText[0] is shown for a job purchase and objText[1] otherwise, so the array needs at
        // least two entries.
        objText[0].SetActive(isBuyJob);
        objText[1].SetActive(!isBuyJob);
        isActive = true;
        okBtnObj.SetActive(false);
        adBtnAni.gameObject.SetActive(true);
        objAD.SetActive(false);
        StartCoroutine(Popup(hidePosition, showPosition, topTrans, popupTime, bonusGold));
        StartCoroutine(ChanageColor(imgBg, startColor, endColor, popupTime));
        Manager<PopupMgr>.Instance.Close(PopupType.HeroInfo);
    }

	public void OnTouch () {
        // Touches do nothing until the MineDesc tutorial condition is set.
        if (!Manager<TutorialMgr>.Instance.Condition[(int)TutorialKey.MineDesc])
            return;
        if (isActive) {
            GetBonus();
            Close();
        }
	}

    public void OnClicAdBtn () {
        if (isActive) {
            // Cleared first so touches and the auto-collect during the ad cannot also pay out; if the
            // ad cannot show, ADPlayMgr has already answered OnVideoFinished(false), which paid once.
            isActive = false;
            // When the video cannot be shown, two system messages are printed and the view closes;
            // isActive is already false at this point.
            if (!Manager<ADPlayMgr>.Instance.ShowVideoAD(true)) {
                Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_AD_ORING_01);
                Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_AD_ORING_02);
                Close();
            }
        }
    }

    private void OnVideoFinished (bool isShown) {
        if (isShown) {
            // A shown video pays three times the bonus and records the boss ad count; otherwise
            // the bonus is paid once.
            GetBonus(3);
            UserData.record.adCountBoss++;
            Manager<SaveNLoader>.Instance.SendLogBossADCount(UserData.record.adCountBoss);
        } else {
            GetBonus(1);
        }
        Close();
    }

    public void MonsterAttack () {
        monAni.Attack();
        // When the MineDesc tutorial starts at this point, the ad button is not scheduled.
        if (Manager<TutorialMgr>.Instance.Play(TutorialKey.MineDesc))
            return;
        Invoke("ActiveADBtn", 0.5f);
    }

    private void ActiveADBtn () {
        if (Manager<TutorialMgr>.Instance.Condition[(int)TutorialKey.MineDesc]) {
            objAD.SetActive(true);
            adBtnAni.gameObject.SetActive(true);
            adBtnAni.Play(0, true);
            // The OK button appears 2 s after the ad button.
            Invoke("ActiveOkBtn", 2f);
        }
    }

    private void ActiveOkBtn () {
        okBtnObj.SetActive(true);
    }

    private IEnumerator ChanageColor (MaskableGraphic obj, Color start, Color end, float changeTime) {
        obj.color = start;
        float time = 0f;
        while (time < changeTime) {
            obj.color = Color.Lerp(start, end, time / changeTime);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        obj.color = end;
    }

    private IEnumerator Popup (Vector3 startPos, Vector3 endPos, Transform trans, float moveSec, LargeFloat goldVale) {
        float time = 0f;
        // t = x / m ; sin t = 0 -> PI / 2(0 - > m)
        float multiply = Mathf.PI / (2 * moveSec);
        while (time < moveSec) {
            // The sine eases out: with moveSec 0.5 the multiplier is π, so at 0.25 s the panel is
            // sin(π/4), about 71%, of the way there.
            trans.localPosition = Vector3.Lerp(startPos, endPos, Mathf.Sin(time * multiply));
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }
        trans.localPosition = endPos;
        Manager<AudioManager>.Instance.Play("Victory");
        for (int i = 0; i < heroAni.Length; i++) {
            heroAni[i].Victory();
        }
        yield return new WaitForSeconds(0.4f);
        goldCounter.Val = goldVale;
        cashCounter.Val = bonusCash;
        // Waits for the counters to finish counting up before the boss attack.
        yield return new WaitForSeconds(goldCounter.playTime);
        MonsterAttack();
        if (Manager<TutorialMgr>.Instance.Condition[(int)TutorialKey.MineDesc]) {
            yield return new WaitForSeconds(10f);
            // Auto-collects after 10 s only if the view is still open and no video was started.
            if (isActive) {
                GetBonus();
                Close();
            }
        }
    }

    public void VictoryEnd () {
        GetBonus();
        Close();
    }

    private void GetBonus (int multiplier = 1) {
        resultPop.SetData(bonusGold, bonusCash, multiplier, isBuyJob, isChangeJob, floorNumber);
        // The multiplier applies to both currencies, so with 3 and a bonusGold of 100, 300 gold is
        // added; resultPop receives the base values and the multiplier separately.
        UserData.money.AddGold(multiplier * bonusGold);
        UserData.money.AddCash(multiplier * bonusCash);

        Manager<GameMgr>.Instance.display.Gold = UserData.money.Gold;
        Manager<GameMgr>.Instance.display.Cash = UserData.money.Cash;
        // Zeroing here makes any later GetBonus call for this popup add nothing.
        bonusCash = 0;
        bonusGold = 0;
    }

    private void Close () {
        isActive = false;
        myObj.SetActive(false);
        // The result popup opens only when no tutorial key is current.
        if (Manager<TutorialMgr>.Instance.CurrentKey == TutorialKey.None) {
            Manager<PopupMgr>.Instance.Pop(PopupType.StageClearResult);
        }
    }
}
