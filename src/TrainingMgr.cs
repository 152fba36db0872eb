/*
 * Runs training for every hero: it awards the experience earned while offline once at Init, then
 * polls all heroes every tickTime seconds in the Training coroutine. Each tick ends expired auto
 * periods and converts finished cycles into hero experience. It then plays level-up or promotion
 * effects and forwards the gain to the callback each list row registered with SetEventAddExp.
 * Other code can wait for the first poll to have been set up through WaitCeckStart.
 */
using System;
using System.Collections;
using UnityEngine;

public class TrainingMgr : Manager<TrainingMgr>
{
    /// <summary>
    /// Holds the same TrainingData objects the heroes own, so changes made through the list items
    /// are seen here.
    /// </summary>
    TrainingData[] trainingList;
    HeroData[] heroList;

    public float tickTime = 0.5f;

    /// <summary>
    /// One slot per list row, filled by SetEventAddExp. An index of 4 or more throws, and empty
    /// slots are skipped.
    /// </summary>
    Action<bool, HeroGrade, int, LargeFloat>[] eventAddExp = new Action<bool, HeroGrade, int, LargeFloat>[4];

    GameObject myObj;

    bool isCheckStarted;

    public void Init()
    {
        myObj = gameObject;
        heroList = UserData.heroses.list;

        trainingList = new TrainingData[heroList.Length];

        for (int i = 0; i < trainingList.Length; i++)
            trainingList[i] = UserData.heroses.list[i].training;

        // Runs before the tick loop starts, so offline experience is counted once, capped at one
        // cycle per hero by TrainingData.
        GetExpWhenFirstLoading(DateTime.Now);

        isWorking = true;
        StartCoroutine(Training());
        isCheckStarted = true;
    }

    void GetExpWhenFirstLoading(DateTime now)
    {
        for (int i = 0; i < trainingList.Length; i++)
        {
            LargeFloat addExp = trainingList[i].GetExpWhenFirstLoading(now);

            if (addExp > 0)
            {
                bool isPromotion;
                HeroGrade beforeGrade = UserData.heroses.list[i].grade;
                int levelUpCnt = UserData.heroses.list[i].AddExp(addExp, out isPromotion);

                // A level-up effect plays even when a promotion happened; the tick loop instead
                // plays only one of the two.
                if( levelUpCnt > 0 )
                    EventMgr.Instance.PlayLevelUp(UserData.heroses.list[i], 1);

                if (isPromotion == true)
                {                    
                    HeroMgr.Instance.Refresh(i);
                    TutorialMgr.Instance.weaponMgr.RefreshHeroFace(i);

                    SkillButtonMgr.Instance.RefreshFace(i);

                    EventMgr.Instance.PlayPromotion(UserData.heroses.list[i], beforeGrade);

                    UserData.collection.hero.Complete(heroList[i].type, beforeGrade, heroList[i].grade);

                    //log : promotion
                    SaveNLoader.Instance.SendLogPromotion(UserData.record.rebornCount, UserData.heroses.list[i].grade);
                }
            }
        }
    }
    public void SetEventAddExp(int index, Action<bool, HeroGrade, int, LargeFloat> evtAddExp)
    {
        eventAddExp[index] = evtAddExp;
    }

    public void WaitCeckStart(Action onFinish)
    {
        StartCoroutine(WaitForChecStart(onFinish));
    }
    IEnumerator WaitForChecStart(Action OnFinish)
    {
        // Waits until Init has run, or until the object is inactive, polling once per fixed
        // update.
        while (myObj == null || (myObj.activeSelf == true && isCheckStarted == false))
        {
            yield return new WaitForFixedUpdate();
        }

        OnFinish();
    }

    bool isWorking;
    public void Stop()
    {
        // The loop ends after its current wait; nothing restarts it except Init.
        isWorking = false;
    }
    IEnumerator Training()
    {
        bool isPromotion = false;
        while (isWorking == true)
        {
            DateTime now = DateTime.Now;

            int evtIndex = -1;
            bool autoEndEvt = false;
            for (int i = 0; i < trainingList.Length; i++)
            {
                TrainingData training = trainingList[i];
                // If several auto periods end in one tick, only the last such hero gets the
                // time-out event.
                if (training.CheckAutoEnd(now))
                {
                    evtIndex = i;
                    autoEndEvt = true;
                }

                LargeFloat addExp = training.GetExp(now);
                if (addExp <= 0)
                    continue;
                
                HeroGrade beforeGrade = heroList[i].grade;
                int levelUpCnt = heroList[i].AddExp(addExp, out isPromotion);

                if (isPromotion == true)
                {                    
                    HeroMgr.Instance.Refresh(i);
                    TutorialMgr.Instance.weaponMgr.RefreshHeroFace(i);

                    SkillButtonMgr.Instance.RefreshFace(i);

                    EventMgr.Instance.PlayPromotion(heroList[i], beforeGrade);
                    UserData.collection.hero.Complete(heroList[i].type, beforeGrade, heroList[i].grade);
                }
                else if ( levelUpCnt > 0)
                {
                    EventMgr.Instance.PlayLevelUp(heroList[i], 1);
                }

                if (eventAddExp[i] != null)
                    eventAddExp[i](isPromotion, beforeGrade, levelUpCnt, addExp);

                // A cycle just paid on a run that has now stopped marks the training menu as
                // having news.
                if (training.IsAuto == false && training.IsActive == false)
                    MenuMgr.Instance.SetNewIcon(MenuMgr.MenuType.Traning, true);
            }

            if(autoEndEvt)
                EventMgr.Instance.PlayTimeOut(heroList[evtIndex], 1);

            yield return new WaitForSeconds(tickTime);
        }
    }
}
