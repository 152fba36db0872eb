/*
 * Drives one hero's row in the training menu: labels, exp bar, cycle gauge, hero and dummy
 * animations, and the start and upgrade buttons. Init registers AddExpFx with TrainingMgr under
 * the row's index, so experience paid on each manager tick comes back here to be animated. While
 * training is active, the Display coroutine refreshes the gauge every frame, plays random attacks
 * and sometimes shows a speech line. Holding the upgrade button runs UpgradeAcc, which buys levels
 * through UpgradeTraining in growing batches until release, max level or lack of gold.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class TrainingListItem : MonoBehaviour
{
    /// <summary>
    /// Seconds between speech lines after the first; the first waits talkDelay, which Init sets
    /// from the hero type.
    /// </summary>
    private const float talk_term = 25;

    public HeroAniCtrl heroAni;
    public ExpBar expBar;
    public TimeGage timeGage;
    public ScrollStar starFx;
    public Button activeBtn;
    public Princess princess;
    public UISpeechBubble heroBubble;
    public ExpDetailPop expDetailPop;
    public Dummy dummy;
    public HeroClass uiGrade;
    public UIActionImoticon actionImoticon;
    public UpArrowFX upArroFx;
    public Image imgTypeIcon;
    public Sprite[] typeIcons;
    public UICostCheckBtn upgradeBtn;

    /// <summary>
    /// Set while LevelUpAction plays, so Display skips its random attacks meanwhile.
    /// </summary>
    bool heroAttackLock;
    float talkDelay;
    float talkTime;

    [Serializable]
    public class Texts
    {
        public Text heroName;
        public Text heroTypeName;
        public Text heroLevel;
        public Text heroAtk;
        public Text traningLevelUpCost;
        public Text traningeNextLevelAddExp;
        public Text trainingLevel;
        public GameObject maxLableObj;
        public GameObject levelUpCostObj;

        public void Init()
        {
            StrMgr.Instance.SetTextConfigure(heroName);
            StrMgr.Instance.SetTextConfigure(heroTypeName);
        }
        public string HeroName
        {
            set { heroName.text = value; }
        }
        public string HeroTypeName
        {
            set { heroTypeName.text = value; }
        }
        public int HeroLevel
        {
            set { heroLevel.text = value.ToString(); }
        }
        public int TrainingLevel
        {
            set { trainingLevel.text = value.ToString(); }
        }
        public LargeFloat HeroAtk
        {
            set { heroAtk.text = value.ToString(); }
        }
        public LargeFloat TraningLevelUpCost
        {
            set
            {
                // A negative cost switches the row to the max-level label and hides the cost.
                if (value < 0)
                {
                    maxLableObj.SetActive(true);
                    levelUpCostObj.SetActive(false);
                    return;
                }
                maxLableObj.SetActive(false);
                levelUpCostObj.SetActive(true);
                traningLevelUpCost.text = value.ToString();
            }
        }
        public LargeFloat TraningNextLevelAddExp
        {
            set
            {
                // -1 is the value GetAddExp returns at max level; the label is then cleared and
                // its color reset.
                if (value == -1)
                {
                    traningeNextLevelAddExp.color = Color.white;
                    traningeNextLevelAddExp.text = null;
                    return;
                }
                traningeNextLevelAddExp.text = string.Format("+ {0} exp", value.ToString());
            }
        }
    }
    public Texts texs;

    HeroData data;
    float attackAniSec;
    bool isUpgradeMode;

    /// <summary>
    /// The index must match the hero's slot in TrainingMgr, because exp events for that slot are
    /// delivered to AddExpFx. Row 0 is the one the tutorial points at.
    /// </summary>
    public void Init(int index, HeroData data)
    {
        this.data = data;
        Manager<TrainingMgr>.Instance.SetEventAddExp(index, AddExpFx);

        if (index == 0)
            Manager<TutorialMgr>.Instance.trainingItem = this;

        texs.Init();
        heroAni.Init(data);
        heroAttackLock = false;

        heroAni.SortingOrder = 5;

        dummy.IsBroken = data.IsLastMaxLevel();
        uiGrade.Grade = data.grade;
        expDetailPop.Init();
        actionImoticon.Init();

        upArroFx.Init();
        // The extra 0.1 s makes Display wait until the attack clip has finished before it picks
        // the next action.
        attackAniSec = heroAni.GetPlayTime(HeroAniCtrl.State.Atk) + 0.1f;

        princess.SetData(data.training);
        heroBubble.Init(UISpeechBubble.Mode.Txt);

        CheckMaxLevel();
        expBar.Init(data.maxExp.GetRatio(data.curExp));

        texs.HeroName = data.name;
        texs.HeroTypeName = data.GetClassName();
        texs.HeroLevel = data.level;
        texs.HeroAtk = data.atk;
        texs.TraningLevelUpCost = data.training.LevelUpCost;
        texs.TraningNextLevelAddExp = data.training.GetAddExp();
        texs.TrainingLevel = data.training.level;

        // The hero type's integer value indexes typeIcons, so the array needs an entry for every
        // type.
        imgTypeIcon.overrideSprite = typeIcons[(int)data.type];

        timeGage.MaxTime = data.training.OneCycleTime;
        timeGage.CurrentTime = timeGage.MaxTime;

        // Start is clickable only when training is idle, the level is above 0 and the hero is not
        // a Grand Master at max level.
        SetActiveActionBtn(!data.training.IsActive && data.training.level > 0 && (data.grade != HeroGrade.GrandMaster || (data.grade == HeroGrade.GrandMaster && data.level < data.maxLevel)));

        // Staggers the first line by hero type: type 2 first talks after 20 s of displayed
        // training.
        talkDelay = ((int)data.type) * 10;
        talkTime = 0f;
        if (data.training.IsActive && data.training.level > 0)
        {
            StartCoroutine(Display());
        }

        CheckUpgradeCostBtn();
    }
    public void Refresh()
    {
        heroAni.Init(data);
        heroAttackLock = false;

        upArroFx.Off();
        
        uiGrade.Grade = data.grade;
        expBar.Init(data.maxExp.GetRatio(data.curExp));

        heroBubble.gameObject.SetActive(false);
        CheckMaxLevel();
        expDetailPop.Hide();

        texs.HeroName = data.name;
        princess.SetData(data.training);
        texs.HeroTypeName = data.GetClassName();
        texs.HeroLevel = data.level;
        texs.HeroAtk = data.atk;
        texs.TraningLevelUpCost = data.training.LevelUpCost;
        texs.TraningNextLevelAddExp = data.training.GetAddExp();
        texs.TrainingLevel = data.training.level;

        timeGage.MaxTime = data.training.OneCycleTime;
        // Unlike Init, this shows the real time left, because Refresh can run mid-cycle.
        timeGage.CurrentTime = data.training.GetRemainTime();

        SetActiveActionBtn(!data.training.IsActive && data.training.level > 0 && !data.IsLastMaxLevel());
        // A Display loop still running is stopped, so only the one started here runs.
        StopAllCoroutines();
        if (data.training.IsActive && data.training.level > 0)
        {
            StartCoroutine(Display());
        }
    }

    /// <summary>
    /// A hero at the last max level shows a broken dummy and a fixed max-level line in the bubble.
    /// </summary>
    void CheckMaxLevel()
    {
        if (data.IsLastMaxLevel() == true)
        {
            dummy.IsBroken = true;
            heroBubble.gameObject.SetActive(true);
            heroBubble.Talk(StrMgr.Instance.GetMaxLevelTalk(data.type));
        }
        else
        {
            dummy.IsBroken = false;
        }
    }

    /// <summary>
    /// During the training tutorial, step 5 only moves the tutorial on, and any step other than 6
    /// blocks the start.
    /// </summary>
    public void TrainingStart()
    {
        if (Manager<TutorialMgr>.Instance.CurrentKey == TutorialKey.Training )
        {
            if (Manager<TutorialMgr>.Instance.Step == 5)
            {
                Manager<TutorialMgr>.Instance.OnClickTouchObj();
                return;
            }

            if (Manager<TutorialMgr>.Instance.Step != 6)
                return;
        }

        // Start returns false if training is already running, and then no second Display loop is
        // started.
        if (data.training.Start() == true)
        {
            SetActiveActionBtn(false);
            StartCoroutine(Display());
        }
    }

    /// <summary>
    /// The checks run in order: Grand Master at max level, training max level, then gold. Gold is
    /// taken only after all of them pass. The gauge is resized only when the cycle length changed.
    /// </summary>
    public void OnClickUpgradeTraning()
    {
        if (data.grade == HeroGrade.GrandMaster && data.level >= data.maxLevel)
        {
            SetActiveActionBtn(false);
            return;
        }

        if (data.training.level >= TrainingData.MAX_LEVEL)
        {
            Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_MAX_LEVEL);
            return;
        }
        if (UserData.money.Gold < data.training.LevelUpCost)
        {
            Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_ENOUGH_GOLD);
            return;
        }
        UserData.money.AddGold(-data.training.LevelUpCost);

        TimeSpan prev = data.training.OneCycleTime;

        data.training.LevelUp();

        TimeSpan cur = data.training.OneCycleTime;
        if (prev != cur)
            timeGage.ChangeMaxTime(cur);

        texs.TraningLevelUpCost = data.training.LevelUpCost;
        texs.TraningNextLevelAddExp = data.training.GetAddExp();
        texs.TrainingLevel = data.training.level;
        Manager<GameMgr>.Instance.display.UpdateAll();
        upArroFx.Play();

        UpdateStatus();

        AudioManager.Instance.Play("btn/fx_training_upgrade");
    }

    /// <summary>
    /// Buys up to cnt levels one at a time, stopping early at MAX_LEVEL or when gold runs out;
    /// labels, gauge and status are refreshed on every exit so they match the levels already bought.
    /// </summary>
    bool UpgradeTraining(int cnt)
    {
        // The starting cycle length is kept so the gauge is resized only when the batch changed
        // it.
        TimeSpan prev = data.training.OneCycleTime;

        for (int i = 0; i < cnt; i++)
        {
            // A Grand Master at the last level gains nothing from training, as OnClickUpgradeTraning
            // refuses.
            if (data.training.level >= TrainingData.MAX_LEVEL || data.IsLastMaxLevel())
            {
                texs.TraningLevelUpCost = data.training.LevelUpCost;
                texs.TraningNextLevelAddExp = data.training.GetAddExp();
                texs.TrainingLevel = data.training.level;
                Manager<GameMgr>.Instance.display.UpdateAll();
                timeGage.ChangeMaxTime(data.training.OneCycleTime);
                UpdateStatus();
                return false;
            }

            if (UserData.money.Gold < data.training.LevelUpCost)
            {
                texs.TraningLevelUpCost = data.training.LevelUpCost;
                texs.TraningNextLevelAddExp = data.training.GetAddExp();
                texs.TrainingLevel = data.training.level;
                Manager<GameMgr>.Instance.display.UpdateAll();
                timeGage.ChangeMaxTime(data.training.OneCycleTime);
                UpdateStatus();
                return false;
            }

            UserData.money.AddGold(-data.training.LevelUpCost);
            data.training.LevelUp();
        }

        texs.TraningLevelUpCost = data.training.LevelUpCost;
        texs.TraningNextLevelAddExp = data.training.GetAddExp();
        texs.TrainingLevel = data.training.level;
        Manager<GameMgr>.Instance.display.UpdateAll();
        upArroFx.Play();

        UpdateStatus();

        TimeSpan cur = data.training.OneCycleTime;
        if (prev != cur)
            timeGage.ChangeMaxTime(cur);

        AudioManager.Instance.Play("fx_training_upgrade");
        return true;
    }

    /// <summary>
    /// The button component is disabled rather than hidden, and the emoticon hint follows the same
    /// state.
    /// </summary>
    void SetActiveActionBtn(bool isActive)
    {
        activeBtn.enabled = isActive;
        actionImoticon.Active(isActive);
    }

    /// <summary>
    /// With the training menu open the gain is animated, and a level-up plays the full
    /// LevelUpAction. Otherwise the labels and bar are set directly, with no animation.
    /// </summary>
    void AddExpFx(bool isPromotion, HeroGrade beforeGrade, int levelUpCnt, LargeFloat addExp)
    {
        if (Manager<MenuMgr>.Instance.IsActive(MenuMgr.MenuType.Traning))
        {
            expBar.PopAddExpLabel(addExp);
            if (levelUpCnt <= 0)
            {
                expBar.GuageAni(expBar.Val, data.maxExp.GetRatio(data.curExp));
            }
            else
            {
                StartCoroutine(LevelUpAction(isPromotion));
            }
        }
        else
        {
            if (isPromotion == true)
            {
                heroAni.Init(data);
                texs.HeroTypeName = data.GetClassName();
            }
            texs.HeroLevel = data.level;
            texs.HeroAtk = data.atk;
            expBar.Val = data.maxExp.GetRatio(data.curExp);
        }
    }
    /// <summary>
    /// Fills the bar to full and waits for that animation, then shows the new level and grade. It
    /// then animates from empty to the new ratio, so a level-up reads as one wrap of the bar.
    /// </summary>
    IEnumerator LevelUpAction(bool isPromotion)
    {
        heroAttackLock = true;
        
        heroAni.LevelUp();
        if (princess.gameObject.activeSelf == true)
        {
            princess.LevelUp();
        }
        
        expBar.GuageAni(expBar.Val, 1);
        yield return new WaitForSeconds(expBar.playTime + 0.1f);

        if (isPromotion)
        {
            heroAni.Init(data);
            uiGrade.Grade = data.grade;
            texs.HeroTypeName = data.GetClassName();
        }

        texs.HeroLevel = data.level;
        texs.HeroAtk = data.atk;
        expBar.GuageAni(0, data.maxExp.GetRatio(data.curExp));

        heroAttackLock = false;
    }
    bool RandomTraningAction()
    {
        if (heroAttackLock == true)
            return false;

        // Picks an attack about 70% of the time; never while a level-up animation holds the lock.
        return (UnityEngine.Random.Range(0f, 1f) > 0.3f);
    }
    /// <summary>
    /// Runs until TrainingMgr's GetExp marks training inactive, then resets the button and gauge.
    /// The gauge shows zero for one frame before it refills to a full cycle.
    /// </summary>
    IEnumerator Display()
    {
        float time = 0;
        starFx.Play();
        princess.Play();

        while (data.training.IsActive)
        {
            timeGage.CurrentTime = data.training.GetRemainTime();

            // Time 0 means the first pass or a finished attack; a new action is chosen only then,
            // so attacks don't overlap.
            if (time == 0 || time > attackAniSec)
            {
                time = 0;
                if (RandomTraningAction() == true)
                {
                    heroAni.Attack();
                    dummy.Hit(0.25f);
                    if (talkTime >= talkDelay)
                    {
                        talkDelay = talk_term;
                        talkTime = 0;
                        heroBubble.Talk(StrMgr.Instance.GetHeroTalk(data.type));
                    }
                }
            }

            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
            talkTime += Time.deltaTime;
        }
        // The end-of-training UI reset is skipped while the row is hidden, since its objects are
        // inactive.
        starFx.enabled = false;

        if (gameObject.activeSelf)
        {
            SetActiveActionBtn(!data.training.IsActive && (data.grade != HeroGrade.GrandMaster || (data.grade == HeroGrade.GrandMaster && data.level < data.maxLevel)));

            timeGage.CurrentTime = TimeSpan.Zero;
            heroBubble.gameObject.SetActive(false);
            yield return new WaitForEndOfFrame();

            timeGage.CurrentTime = data.training.OneCycleTime;
        }
    }

    public void UpgradeButtonDown()
    {
        isUpgradeMode = true;
        // Started and stopped by name, so UpgradeButtonUp can stop it with StopCoroutine.
        StartCoroutine("UpgradeAcc");
    }
    public void UpgradeButtonUp()
    {
        isUpgradeMode = false;
        StopCoroutine("UpgradeAcc");
    }
    /// <summary>
    /// After a 0.5 s hold it buys levels every fixed step. During the first second of repeats each
    /// step buys 1 level, because (int)time is 0 and 10^0 is 1. After that the exponent is clamped
    /// to 1, so each step buys 10.
    /// </summary>
    IEnumerator UpgradeAcc()
    {
        yield return new WaitForSeconds(0.5f);

        float time = 0;
        int onetimeUpgrade = 1;
        while (isUpgradeMode == true)
        {
            if( UpgradeTraining(onetimeUpgrade) == false )
            {
                break;
            }

            yield return new WaitForFixedUpdate();
            time += Time.fixedDeltaTime;
            onetimeUpgrade = Mathf.FloorToInt(Mathf.Pow(10, Mathf.Clamp((int)time, 0, 1)));
        }

        isUpgradeMode = false;
    }

    #region Exp

    public void OnClickStatus()
    {
        UpdateStatus();
        expDetailPop.Show();
    }
    void UpdateStatus()
    {
        expDetailPop.OnetimeEXP = data.training.OneCycleExp;
        expDetailPop.CurrentEXP = data.curExp;
        expDetailPop.MaxEXP = data.maxExp;
    }

    #endregion
    #region relic

    public TrainingData GetTrainingData()
    {
        return data.training;
    }
    #endregion

    public void CheckUpgradeCostBtn()
    {
        // Enabled only below MAX_LEVEL when the relic-adjusted cost can be paid from current gold.
        upgradeBtn.Enable = data.training.level < TrainingData.MAX_LEVEL && data.training.LevelUpCost <= UserData.money.Gold;
    }
}
