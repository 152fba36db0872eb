/*
 * Drives scripted tutorials one at a time, keyed by TutorialKey, with completion flags kept in the
 * user record and saved to PlayerPrefs as JSON. Play checks those flags, pauses the hero, resets
 * step to 0 and calls the key's step method. Each step method shows a bubble, highlight or touch
 * marker and advances step. It passes itself as the bubble callback, so the next step runs when
 * the player dismisses the text. Steps that wait for a tap on the marker are continued by
 * OnClickTouchObj, which switches on the same key and step. TutorialEnd records the flag, hides
 * the overlay and resumes battle.
 */
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class TutorialMgr : Manager<TutorialMgr>
{
    /// <summary>
    /// One flag per TutorialKey, indexed by the key cast to int, so entries must follow that enum's
    /// order; slot 0 is None and is skipped by Init's completion check. Also serves as the template
    /// when saved arrays differ in length.
    /// </summary>
    public static readonly bool[] default_condition = new bool[]
    {
        false,  //  NONE,

        false,  //  HERO_INFO,
        false,  //  USE_SKILL,
        false,  //  MAP_DESC,
        false,  //  MINE_DESC,
        false,  //  MINE_AUTO_DESC,
        false,  //  TRAINING_DESC,
        false,  //  WEAPON_DESC,
        false,  //  REBORN_DESC,
        false,  // COLLECTION_DESC,
        false,  // STAR_POINT,
    };

    /// <summary>
    /// Extra height reserved for ads, at least 110, computed in Init; TutorialBubble uses it to
    /// offset some highlights.
    /// </summary>
    public int AdHeight { get { return adHeight; } }

    public bool[] Condition
    {
        get
        {
            return UserData.record.tutorialCondition;
        }
    }

    /// <summary>
    /// Reports None whenever no tutorial is running, even though currentKey keeps the last key.
    /// </summary>
    public TutorialKey CurrentKey
    {
        get
        {
            if (isPlay == false)
                return TutorialKey.None;

            return currentKey;
        }
    }

    public int Step { get { return step; } }

    int adHeight;

    public GameObject totalObj;
    public TutorialBubble bubble;
    public UISelect select;
    public UITouchObj touchObj;
    public GameObject pointObj;
    public StageSelectView stageSelectBtn;
    public VictoryView victory;
    public TrainingListItem trainingItem;
    public TrainingListCtrl trainingList;
    public WeapoNSkillMgr weaponMgr;
    public WeaponPop weaponPop;
    public CollectionMenu collectionMenu;
    public Transform transBottomMenu;
    
    /// <summary>
    /// True only when every flag after slot 0 was already set at Init. TutorialEnd does not update
    /// it, so keys finished during a session are refused by Play's per-key check instead.
    /// </summary>
    bool isComplete;
    /// <summary>
    /// Position within the current tutorial's script; the step methods and OnClickTouchObj both
    /// read and advance it.
    /// </summary>
    int step;
    TutorialKey currentKey;

    /// <summary>
    /// Blocks Play from starting a second tutorial until TutorialEnd clears it.
    /// </summary>
    private bool isPlay;

    /// <summary>
    /// Must run before Play: normalises the saved flags, decides whether anything is left to show
    /// and places the bottom menu above the ad area.
    /// </summary>
    public void Init()
    {
        if (UserData.record.tutorialCondition == null)
            UserData.record.tutorialCondition = default_condition;

        // Saved arrays of another length are resized: flags are copied up to the shorter length
        // and new slots take defaults; e.g. 8 saved flags become 11 with slots 8–10 false, and a
        // longer array is cut to 11.
        if (default_condition.Length != UserData.record.tutorialCondition.Length)
        {
            var newCondition = new bool[default_condition.Length];
            for (int i = 0; i < UserData.record.tutorialCondition.Length && i < newCondition.Length; i++)
                newCondition[i] = UserData.record.tutorialCondition[i];
            for (int i = UserData.record.tutorialCondition.Length; i < newCondition.Length; i++)
                newCondition[i] = default_condition[i];
            UserData.record.tutorialCondition = newCondition;
        }
        isComplete = true;
        // Starts at 1 so the None slot does not count.
        for (int i = 1; i < UserData.record.tutorialCondition.Length; i++)
        {
            if (UserData.record.tutorialCondition[i] == false)
            {
                isComplete = false;
                break;
            }
        }
        // Select and bubble are only initialised when some tutorial is left, matching Play
        // refusing everything once isComplete is true.
        if (isComplete == false)
        {
            select.Init();
            bubble.Init();
            select.SetActive(false);
        }
        pointObj.SetActive(false);
        totalObj.SetActive(false);

        // Rounds up. For example, a height of 1920 gives 34, which is clamped to 110; only
        // screens shorter than about 582 pixels go above the minimum.
        adHeight = Mathf.CeilToInt(64000f / Screen.height);
        if (adHeight < 110)
            adHeight = 110;

        Vector3 pos = transBottomMenu.localPosition;
        // With the minimum of 110 the menu sits at y = -530.
        pos.y = -640 + adHeight;
        transBottomMenu.localPosition = pos;

        // Skill buttons stay hidden until UseSkill is complete; that tutorial's step 0 shows them.
        Manager<SkillButtonMgr>.Instance.SetActive(UserData.record.tutorialCondition[(int)TutorialKey.UseSkill]);
    }

    /// <summary>
    /// The &amp;&amp; chain short-circuits, so at most one tutorial starts. A Play that starts
    /// returns true and stops the chain; a false one (done or blocked) lets the check reach the
    /// next floor gate. For example, at floor 6 with Training done, Play(Training) is false, 6
    /// &gt;= 5 holds, and Play(Weapon) starts. Reborn is reached only from floor 10 with none of
    /// the earlier three started.
    /// </summary>
    public void MenuOpenTutorialCheck()
    {
        if (UserData.record.currentFloor >= 3
                    && Manager<TutorialMgr>.Instance.Play(TutorialKey.Training) == false
                    && UserData.record.currentFloor >= 5
                    && Manager<TutorialMgr>.Instance.Play(TutorialKey.Weapon) == false
                    && UserData.record.currentFloor >= 7
                    && Manager<TutorialMgr>.Instance.Play(TutorialKey.Collection) == false
                    && UserData.record.currentFloor >= 10)
        {
            Manager<TutorialMgr>.Instance.Play(TutorialKey.Reborn);
        }
    }

    /// <summary>
    /// Returns true only when a tutorial actually starts. It returns false when all were complete
    /// at Init, one is running, or this key is already done.
    /// </summary>
    public bool Play(TutorialKey key)
    {
        if (isComplete == true || isPlay == true || UserData.record.tutorialCondition[(int)key] == true)
            return false;

        // Step restarts at 0 for every tutorial, and overlay pieces left by an earlier run are
        // hidden before the step method shows what it needs.
        isPlay = true;
        currentKey = key;
        step = 0;
        totalObj.SetActive(true);
        touchObj.SetActive(false);
        pointObj.SetActive(false);
        select.SetActive(false);
        // The hero stays paused until a step or TutorialEnd resumes battle.
        Manager<HeroMgr>.Instance.Pause();

        switch (key)
        {
            case TutorialKey.HeroInfo:
                HeroInfo();
                return true;

            case TutorialKey.UseSkill:
                UseSkill();
                return true;

            case TutorialKey.MapDesc:
                MapDescription();
                return true;

            case TutorialKey.MineDesc:
                MineDescription();
                // MineDesc, Training and Weapon also unlock their menu buttons when started.
                Manager<MenuMgr>.Instance.UnlockBtn(MenuMgr.MenuType.Shop);
                return true;

            case TutorialKey.MineAuto:
                MineAuto();
                return true;

            case TutorialKey.Training:
                Manager<MenuMgr>.Instance.UnlockBtn(MenuMgr.MenuType.Traning);
                Training();
                return true;

            case TutorialKey.Weapon:
                Manager<MenuMgr>.Instance.UnlockBtn(MenuMgr.MenuType.WeaponNSkill);
                Weapon();
                return true;

            case TutorialKey.Reborn:
                Reborn();
                return true;

            case TutorialKey.Collection:
                Collection();
                return true;

            case TutorialKey.StarPoint:
                StartPoint();
                return true;
        }

        // Keys without a case close the overlay and restart battle, and Play reports false.
        totalObj.SetActive(false);
        Manager<HeroMgr>.Instance.Resume();
        Manager<HeroMgr>.Instance.BattleStart();

        return false;
    }

    /// <summary>
    /// Marks the current key done and saves the whole flag array as JSON, so the flag survives
    /// restarts.
    /// </summary>
    public void TutorialEnd()
    {
        isPlay = false;
        UserData.record.tutorialCondition[(int)currentKey] = true;
        PlayerPrefs.SetString(SaveOptionKey.TUTORIAL_CONDITION, JsonMapper.ToJson(UserData.record.tutorialCondition));

        totalObj.SetActive(false);

        switch(currentKey)
        {
            case TutorialKey.MapDesc:
                // MapDesc returns here without resuming the hero or checking mine achievements;
                // its last tap calls stageSelectBtn.OnClickTutorial right after this.
                return;
            case TutorialKey.Reborn:
                Manager<MenuMgr>.Instance.UnlockBtn(MenuMgr.MenuType.Relic);
                break;
            case TutorialKey.UseSkill:
                // 몬스터가 없으면 스테이지 다음으로 넘기기
                if (Manager<MonsterMgr>.Instance.GetCurrentMonster() == null)
                    Manager<GameMgr>.Instance.SelectNextStage(true);
                break;
            case TutorialKey.MineDesc:
                // Ending the mine tutorial shows the stage clear result and unlocks the
                // tutorial-end achievement.
                Manager<PopupMgr>.Instance.Pop(PopupType.StageClearResult);
                Manager<AchieveMgr>.Instance.UnlockAchievement(AchievementKey.TUTORIAL_END);
                break;
        }

        Manager<HeroMgr>.Instance.Resume();
        Manager<HeroMgr>.Instance.BattleStart();
        
        MineAchieveCheck();
    }

    /// <summary>
    /// Unlocks OPEN_MINE_6 and OPEN_MINE_9 by building the enum name from each threshold.
    /// Thresholds ascend, so the loop stops at the first unmet one; with 7 open jobs only
    /// OPEN_MINE_6 unlocks. Enum.Parse throws if a name is missing from AchievementKey.
    /// </summary>
    void MineAchieveCheck()
    {
        int[] mineCount = { 6, 9 }; // 광산 달성 업적 기준
        
        int currentOpenMine = UserData.job.Count;
        for (int i = 0; i < mineCount.Length; ++i)
        {
            if (currentOpenMine >= mineCount[i])
            {
                AchievementKey achieveKey = (AchievementKey)System.Enum.Parse(typeof(AchievementKey) , "OPEN_MINE_" + mineCount[i]);
                Manager<AchieveMgr>.Instance.UnlockAchievement(achieveKey);
            }
            else
                break;
        }
    }

    /// <summary>
    /// Continues the steps that end by showing the touch marker. Each case matches the step value
    /// the step method left after incrementing; other steps ignore the tap.
    /// </summary>
    public void OnClickTouchObj()
    {
        touchObj.SetActive(false);

        switch (currentKey)
        {
            case TutorialKey.HeroInfo:
                switch(step)
                {
                    // HeroInfo step 4 showed the marker and moved to 5; here the hero info popup
                    // opens, the bubble hides, and HeroInfo resumes at step 6 after 0.8 seconds.
                    case 5:
                        select.SetActive(false);
                        Manager<PopupMgr>.Instance.Pop(PopupType.HeroInfo);
                        bubble.SetActive(false);
                        bubble.SetBgActive(false);
                        step++;
                        // Invoke finds the method by name, so renaming HeroInfo breaks this delay.
                        Invoke("HeroInfo", 0.8f);
                        break;

                    case 8:
                        touchObj.SetActive(false);
                        TutorialEnd();
                        Manager<PopupMgr>.Instance.Close(PopupType.HeroInfo);
                        // HeroInfo ends here instead of through a bubble callback, adding attack
                        // gauge after TutorialEnd has already resumed battle.
                        Manager<HeroMgr>.Instance.AddAtkGaute(2f);
                        Manager<HeroMgr>.Instance.Resume();
                        Manager<HeroMgr>.Instance.BattleStart();
                        break;
                }
                break;

            case TutorialKey.UseSkill:
                switch(step)
                {
                    // UseSkill step 2 left step at 3. The overlay closes, battle runs, skill
                    // button 2 is pressed and the hero is paused again, with step at 4.
                    case 3:
                        step++;
                        select.SetActive(false);
                        totalObj.SetActive(false);
                        Manager<MonsterMgr>.Instance.SpwanComplete();
                        Manager<HeroMgr>.Instance.Resume();
                        Manager<HeroMgr>.Instance.BattleStart();
                        Manager<SkillButtonMgr>.Instance.GetButton(2).OnClick();
                        Manager<HeroMgr>.Instance.Pause();
                        break;
                    // Continues into UseSkill at step 4, which shows bubble 7.
                    case 4:
                        UseSkill();
                        break;
                }
                break;

            case TutorialKey.MapDesc:
                switch (step)
                {
                    // MapDesc reaches 2 after its step 1 resumed battle; this brings the overlay
                    // back and plays bubble 10, whose callback continues at step 3.
                    case 2:
                        select.SetStep(3);
                        totalObj.SetActive(true);
                        step++;
                        bubble.Play(10, true, MapDescription);
                        break;

                    // Tap on the map button highlighted at step 4: opens the dungeon map and
                    // continues with bubble 12 at step 6.
                    case 5:
                        select.SetActive(false);
                        step++;
                        Manager<MenuMgr>.Instance.ActiveMenu(MenuMgr.MenuType.DungeonMap);
                        MapDescription();
                        break;

                    // TutorialEnd runs first, then the stage select button's tutorial handler.
                    case 10:
                        step++;
                        TutorialEnd();
                        stageSelectBtn.OnClickTutorial();
                        break;
                }
                break;

            case TutorialKey.MineDesc:
                switch (step)
                {
                    // MineDescription runs before the first job is caught, so bubble 18 is already
                    // playing when the home menu refreshes.
                    case 4:
                        step++;
                        MineDescription();
                        UserData.job.allList[0].Catch();
                        HomeMenu.Instance.Refresh();
                        break;
                }
                break;

            case TutorialKey.Training:
                switch (step)
                {
                    // A tap at 1 opens the training menu and continues at 2; a tap at 5 starts the
                    // highlighted training item and continues at 6.
                    case 1:
                        step++;
                        select.SetActive(false);
                        Manager<MenuMgr>.Instance.ActiveMenu(MenuMgr.MenuType.Traning);
                        Training();
                        break;
                    case 5:
                        step++;
                        select.SetActive(false);
                        trainingItem.TrainingStart();
                        Training();
                        break;
                }
                break;
            case TutorialKey.Weapon:
                switch (step)
                {
                    case 2:
                        step++;
                        select.SetActive(false);
                        weaponMgr.Scroll(0f);
                        Manager<MenuMgr>.Instance.ActiveMenu(MenuMgr.MenuType.WeaponNSkill);
                        Weapon();
                        break;
                    // The popup compares the current weapon at its max level with the next weapon
                    // at level 1; a next id of -1 reuses the current id.
                    case 5:
                        step++;
                        touchObj.SetActive(false);
                        WeaponData cur = UserData.heroses.list[0].weapon;
                        int nextID = WeaponInfo.GetData(cur.id).nextWeaponID;
                        if(nextID == -1)
                        {
                            nextID = cur.id;
                        }

                        WeaponData prev = new WeaponData(cur.id, cur.maxLevel);
                        WeaponData next = new WeaponData(nextID, 1);

                        weaponPop.SetData(prev, next);
                        Manager<PopupMgr>.Instance.Pop(PopupType.Weapon);
                        Weapon();
                        break;
                    case 8:
                        TutorialEnd();
                        Manager<PopupMgr>.Instance.Close(PopupType.Weapon);
                        break;
                }
                break;
            case TutorialKey.Collection:
                switch(step)
                {
                    // Tap on the highlighted collection button opens that menu and continues at
                    // step 2.
                    case 1:
                        step++;
                        select.SetActive(false);
                        Manager<MenuMgr>.Instance.ActiveMenu(MenuMgr.MenuType.Collection);
                        Collection();
                        break;
                }
                break;
        }
    }

    /// <summary>
    /// HeroInfo script: steps 0–3 play bubbles 0–3, with 2 and 3 also setting select step 0. Step 4
    /// shows the marker, 6 plays bubble 4 after the popup, and 7 switches to select step 1 with a
    /// second marker. Steps 5 and 8 wait for taps in OnClickTouchObj.
    /// </summary>
    void HeroInfo()
    {
        switch (step)
        {
            case 2:
            case 3:
                select.SetStep(0);
                // Post-increment: the bubble shows the current step and its callback runs at the
                // next one.
                bubble.Play(step++, true, HeroInfo);
                break;

            case 4:
                touchObj.LocalPosition = select.GetTouchPosition(-1);
                touchObj.SetActive(true);
                step++;
                break;

            case 5:
                // 탭하면 팝업 팝업
                break;

            case 6:
                // Step 6 maps to bubble 4, following bubble 3 from step 3.
                bubble.Play(step - 2, true, HeroInfo);
                step++;
                break;

            case 7:
                bubble.SetBgActive(false);
                bubble.SetActive(false);
                select.SetStep(1);
                select.SetActive(false);
                touchObj.LocalPosition = select.GetTouchPosition(-1);
                touchObj.SetActive(true);
                step++;
                break;
            default:
                bubble.Play(step++, true, HeroInfo);
                break;
        }
    }

    /// <summary>
    /// UseSkill plays bubbles 5 to 8: step 0 gives 5, 1 gives 6, 4 gives 7 and 5 gives 8. Step 2
    /// hides the bubble and shows the marker; step 3 is handled by the tap; step 6 adds a small
    /// attack gauge and ends.
    /// </summary>
    void UseSkill()
    {
        switch (step)
        {
            case 2:
                step++;
                touchObj.LocalPosition = select.GetTouchPosition(-1);
                touchObj.SetActive(true);
                bubble.SetBubleActive(false);
                break;

            case 4:
            case 5:
                Manager<HeroMgr>.Instance.Pause();
                totalObj.SetActive(true);
                // 3 + step is read before step increases: step 4 plays 7, step 5 plays 8.
                bubble.Play(3 + step, true, UseSkill);
                step++;
                break;

            case 6:
                Manager<HeroMgr>.Instance.AddAtkGaute(0.5f);
                Manager<HeroMgr>.Instance.Resume();
                Manager<HeroMgr>.Instance.BattleStart();
                TutorialEnd();
                break;

            case 1:
                bubble.Play(5 + step, true, UseSkill);
                select.SetStep(2);
                step++;
                break;

            case 0:
                // The first UseSkill step reveals the skill buttons that Init kept hidden.
                Manager<SkillButtonMgr>.Instance.SetActive(true);
                bubble.Play(5 + step++, true, UseSkill);
                break;

            default:
                bubble.Play(5 + step++, true, UseSkill);
                break;
        }
    }

    /// <summary>
    /// MapDesc plays bubbles 9 to 14 around three taps. Step 1 lets battle run until
    /// OnClickTouchObj is called at step 2. Step 4 highlights the map button for the tap at 5, and
    /// step 9 shows the marker for the final tap at 10.
    /// </summary>
    void MapDescription()
    {
        switch (step)
        {
            case 0:
                bubble.Play(9 + step, true, MapDescription);
                step++;
                break;

            case 1:
                totalObj.SetActive(false);
                Manager<MonsterMgr>.Instance.SpwanComplete();
                Manager<HeroMgr>.Instance.Resume();
                Manager<HeroMgr>.Instance.BattleStart();
                step++;
                break;

            case 3:
                Manager<MenuMgr>.Instance.UnlockBtn(MenuMgr.MenuType.DungeonMap);
                select.SetActive(false);
                // With step 3, 8 + step gives bubble 11.
                bubble.Play(8 + step++, true, MapDescription);
                break;

            case 4:
                step++;
                // Highlight 4 is one of the entries GetBGRect shifts by the ad height.
                bubble.SetBG(4);
                bubble.SetActive(false);
                bubble.SetCatState(TutorialBubble.CatState.None);
                bubble.SetBgActive(true);
                select.SetStep(4);
                touchObj.LocalPosition = select.GetTouchPosition(-1);
                touchObj.SetActive(true);
                break;

            case 6:
            case 7:
                // Step 6 sets select step 5 and bubble 12; step 7 sets select step 6 and bubble
                // 13.
                select.SetStep(step - 1);
                bubble.Play(6 + step++, true, MapDescription);
                break;

            case 8:
                step++;
                select.SetStep(3);
                bubble.Play(14, true, MapDescription);
                break;

            case 9:
                touchObj.LocalPosition = select.GetTouchPosition(-1);
                touchObj.SetActive(true);
                step++;
                break;
        }
    }

    /// <summary>
    /// Bubbles 15, 16 and 17 lead to a marker at step 3. The tap at 4 calls this again at 5, whose
    /// bubble 18 ends the tutorial with TutorialEnd as the callback.
    /// </summary>
    void MineDescription()
    {
        switch (step)
        {
            case 0:
                step++;
                select.SetStep(7);
                bubble.Play(15, true, MineDescription);
                break;

            case 1:
                step++;
                select.SetStep(8);
                // Closes the victory view and moves to the home menu scrolled to the top before
                // bubble 16.
                victory.VictoryEnd();
                Manager<MenuMgr>.Instance.ActiveMenu(MenuMgr.MenuType.Home);
                Manager<MenuMgr>.Instance.RefreshHomeMenu(0);
                HomeMenu.Instance.Scroll(0);
                bubble.Play(16, true, MineDescription);
                break;

            case 2:
                step++;
                HomeMenu.Instance.Scroll(0);
                select.SetStep(9);
                bubble.Play(17, true, MineDescription);
                break;

            case 3:
                step++;
                touchObj.LocalPosition = select.GetTouchPosition(-1);
                touchObj.SetActive(true);
                break;

            case 5:
                step++;
                select.SetStep(10);
                bubble.Play(18, true, TutorialEnd);
                break;
        }
    }

    /// <summary>
    /// Single step with bubble 19 and select step 11, ending when the bubble is dismissed; step is
    /// not used.
    /// </summary>
    void MineAuto()
    {
        HomeMenu.Instance.Scroll(0);
        select.SetStep(11);
        bubble.Play(19, true, TutorialEnd);
    }

    /// <summary>
    /// Resets the training list scroll on every call. Step 0 highlights the training button for a
    /// tap at 1, and 2 and 3 play bubbles 20 and 21. Step 4 places a marker 60 units right of the
    /// target for the tap at 5. Step 6 plays bubble 22 and points at the item, and steps 7–10 play
    /// bubbles 23–26, the last ending the tutorial.
    /// </summary>
    void Training()
    {
        trainingList.Scroll(0f);
        switch (step)
        {
            case 0:
                step++;
                select.SetStep(12);
                bubble.SetBubleActive(false);
                bubble.SetCatState(TutorialBubble.CatState.None);
                bubble.SetBG(12);
                touchObj.LocalPosition = select.GetTouchPosition(-1);
                touchObj.SetActive(true);
                break;

            case 2:
            case 3:
                select.SetStep(13);
                bubble.Play(18 + step++, true, Training);
                break;

            case 4:
                step++;
                touchObj.LocalPosition = select.GetTouchPosition(-1) + Vector3.right * 60f;
                touchObj.SetActive(true);
                break;

            case 6:
                step++;
                // false keeps the touch marker hidden when this bubble finishes typing.
                bubble.Play(22, false, Training);
                pointObj.transform.localPosition = select.GetPointingPosition(14);
                pointObj.SetActive(true);
                var data = trainingItem.GetTrainingData();
                // Only a training with time left is changed; its getExpTime moves to two seconds
                // from now in local time.
                if (data.GetRemainTime() > System.TimeSpan.Zero)
                    data.getExpTime = System.DateTime.Now.AddSeconds(2);
                break;

            case 7:
                select.SetStep(15);
                pointObj.SetActive(false);
                // 16 + step is read before the increment: 7 plays 23, 8 plays 24, 9 plays 25 and
                // 10 plays 26.
                bubble.Play(16 + step++, true, Training);
                break;

            case 8:
                select.SetActive(false);
                pointObj.SetActive(false);
                bubble.Play(16 + step++, true, Training);
                break;

            case 9:
                select.SetStep(17);
                pointObj.transform.localPosition = select.GetPointingPosition(-1);
                pointObj.SetActive(true);
                bubble.Play(16 + step++, true, Training);

                break;

            case 10:
                trainingItem.OnClickStatus();
                pointObj.transform.localPosition = select.GetPointingPosition(15);
                pointObj.SetActive(true);
                select.SetActive(false);
                bubble.Play(16 + step++, true, TutorialEnd);
                break;
        }
    }

    /// <summary>
    /// Bubble 29, then a marker on select step 22 for the tap at 2. Bubble 30, then a marker for
    /// the tap at 5, which opens the weapon popup. Bubble 31, then a marker at touch position 24
    /// for the final tap at 8.
    /// </summary>
    void Weapon()
    {
        switch(step)
        {
            case 0:
                step++;
                select.SetStep(22);
                bubble.Play(29, true, Weapon);
                break;
            case 1:
                step++;
                select.SetStep(22);
                touchObj.LocalPosition = select.GetTouchPosition(-1);
                touchObj.SetActive(true);
                break;
            case 3:
                step++;
                select.SetStep(23);
                bubble.Play(30, true, Weapon);
                break;
            case 4:
                step++;
                touchObj.LocalPosition = select.GetTouchPosition(-1);
                touchObj.SetActive(true);
                break;
            case 6:
                step++;
                select.SetActive(false);
                bubble.Play(31, true, Weapon);
                break;
            case 7:
                step++;
                touchObj.LocalPosition = select.GetTouchPosition(24);
                touchObj.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Bubble 27 over the training menu scrolled to 1, then bubble 28 with the relic popup and
    /// menu; the third call closes the popup and ends, and TutorialEnd then unlocks the relic
    /// button.
    /// </summary>
    void Reborn()
    {
        switch(step)
        {
            case 0:
                step++;
                Manager<MenuMgr>.Instance.ActiveMenu(MenuMgr.MenuType.Traning);
                trainingList.Scroll(1);
                bubble.Play(27, true, Reborn);
                break;
            case 1:
                step++;
                pointObj.SetActive(false);
                Manager<PopupMgr>.Instance.Pop(PopupType.Relic);
                Manager<MenuMgr>.Instance.ActiveMenu(MenuMgr.MenuType.Relic);
                bubble.Play(28, true, Reborn);
                break;
            case 2:
                Manager<PopupMgr>.Instance.Close(PopupType.Relic);
                TutorialEnd();
                break;
        }
    }

    /// <summary>
    /// Step 0 highlights the collection button for the tap at 1; later calls run through bubbles 32
    /// to 40 and end at step 11.
    /// </summary>
    void Collection()
    {
        switch(step)
        {
            case 0:
                step++;
                // Puts the collection bottom button in its Normal state before highlighting it.
                Manager<MenuMgr>.Instance.btns[(int)MenuMgr.MenuType.Collection].SetState(UIBottomButton.State.Normal);
                select.SetStep(25);
                
                bubble.SetCatState(TutorialBubble.CatState.None);
                bubble.SetBubleActive(false);
                bubble.SetBG(24);
                bubble.SetBgActive(true);
                touchObj.LocalPosition = select.GetTouchPosition(-1);
                touchObj.SetActive(true);
                break;

            case 2:
            case 3:
                step++;
                // Step is incremented first here, so step 2 plays 32 and step 3 plays 33.
                bubble.Play(29 + step, true, Collection);
                break;

            case 4:
            case 5:
            case 6:
            case 7:
            case 8:
                step++;
                // Steps 4–8 become 5–9, so buttons 0–4 are pressed, select steps 26–30 set and
                // bubbles 34–38 played; in TutorialBubble bubble 34 maps to highlight 25.
                collectionMenu.OnClickBtn(step - 5);
                select.SetStep(21 + step);
                bubble.Play(29 + step, true, Collection);
                break;

            case 9:
                step++;
                bubble.Play(39, true, Collection);
                break;
            case 10:
                step++;
                select.SetStep(31);
                bubble.Play(40, true, Collection);
                break;
            case 11:
                TutorialEnd();
                break;
        }
    }

    /// <summary>
    /// StarPoint tutorial: bubble 41, then the end on the following call.
    /// </summary>
    void StartPoint()
    {
        switch (step)
        {
            case 0:
                step++;
                bubble.Play(41, true, StartPoint);
                break;
            case 1:
                step++;
                TutorialEnd();
                break;
        }
    }
}
