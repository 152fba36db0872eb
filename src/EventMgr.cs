/*
 * Plays popup events across a fixed stack of layer transforms and dims the screen with a blank
 * image while any is running. The events are training level-ups and time-outs, promotions, catches
 * and escapes. PlayEventData starts an event while fewer than layer.Length are playing, first
 * moving each running one down a layer so the new one takes the last layer; otherwise the event is
 * queued. Each event calls its matching PlayEnd, which decrements the shared playCount and returns
 * pooled objects. PlayEnd then starts the next queued event or, once none is playing, checks grade
 * achievements and fades the blank away.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class EventMgr : Manager<EventMgr>
{
    public class EventData
    {
        public enum Type
        {
            LevelUp = 0,
            TimeOut,
            Promotion,
            Catch,
            Escape
        }

        public Type type;
        public HeroData hero;
        /// <summary>
        /// Holds the princess index for LevelUp and TimeOut, and the cast HeroGrade for Promotion.
        /// </summary>
        public int indexOrGrade;
        public string monName;

        public static EventData LevelUp(HeroData hero, int princessIndex)
        {
            var data = new EventData();
            data.type = Type.LevelUp;
            data.hero = hero;
            data.indexOrGrade = princessIndex;

            return data;
        }

        public static EventData TimeOut(HeroData hero, int princessIndex)
        {
            var data = new EventData();
            data.type = Type.TimeOut;
            data.hero = hero;
            data.indexOrGrade = princessIndex;

            return data;
        }

        public static EventData Promotion(HeroData hero, HeroGrade grade)
        {
            var data = new EventData();
            data.type = Type.Promotion;
            data.hero = hero;
            data.indexOrGrade = (int)grade;

            return data;
        }

        public static EventData Catch(string monName = null)
        {
            var data = new EventData();

            // A null or empty monster name makes this an escape, which is how PlayEscape reuses
            // this factory.
            if (string.IsNullOrEmpty(monName))
            {
                data.type = Type.Escape;
            }
            else
            {
                data.type = Type.Catch;
            }
            data.monName = monName;

            return data;
        }
    }

    private Queue<EventData> eventQueue = new Queue<EventData>();
    private ObjectPool<TrainingEvent> trPool;
    private ObjectPool<PromotionEvent> prPool;

    public RebornEvent reborn;
    public WeaponPop weapon;
    public CatchEvent evtCatch;

    public Image imgBlank;
    private Color openColor;
    private Color closeColor;

    public Transform[] layer;
    private Transform myTrans;
    private int playCount;

    bool isInitialized = false;

    void Awake()
    {
        Init();
    }

    private void Init()
    {
        if(isInitialized)
        {
            return;
        }

        myTrans = transform;

        // The blank's inspector colour is the dimmed state; the open state is the same colour with
        // alpha 0.
        closeColor = imgBlank.color;
        openColor = closeColor;
        openColor.a = 0;

        playCount = 0;

        // Each pool is filled from the children of this object that carry the component, and the
        // arrays hold three, so there must be at most three of each kind.
        TrainingEvent[] trArray = new TrainingEvent[3];
        PromotionEvent[] prArray = new PromotionEvent[3];

        int trCount = 0;
        int prCount = 0;

        for (var i = 0; i < myTrans.childCount; ++i)
        {
            Transform child = myTrans.GetChild(i);

            TrainingEvent tr = child.GetComponent<TrainingEvent>();

            if (tr != null)
            {
                trArray[trCount++] = tr;
                // A child carrying both components goes to the training pool only.
                continue;
            }
            
            PromotionEvent pr = child.GetComponent<PromotionEvent>();

            if (pr != null)
            {
                prArray[prCount++] = pr;
                continue;
            }
        }

        trPool = new ObjectPool<TrainingEvent>(trArray);
        prPool = new ObjectPool<PromotionEvent>(prArray);

        reborn.PreLoad();

        isInitialized = true;
    }

    public void PlayLevelUp(HeroData hero, int princessIndex)
    {
        PlayEventData(EventData.LevelUp(hero, princessIndex));
    }

    public void PlayTimeOut(HeroData hero, int princessIndex)
    {
        PlayEventData(EventData.TimeOut(hero, princessIndex));
    }

    public void PlayPromotion(HeroData hero, HeroGrade beforeGrade)
    {
        PlayEventData(EventData.Promotion(hero, beforeGrade));
    }

    public void PlayCatch(string monsterName)
    {
        PlayEventData(EventData.Catch(monsterName));
    }

    public void PlayEscape()
    {
        PlayEventData(EventData.Catch());
    }
    
    public void PlayWeaponPromotion(WeaponData before, WeaponData after)
    {
        weapon.SetData(before, after);
        Manager<PopupMgr>.Instance.Pop(PopupType.Weapon);
    }

    private void PlayEventData(EventData data)
    {
        // Level-up events are dropped when the record's event switch is off; other types still
        // play.
        if(!UserData.record.isEventOn && data.type == EventData.Type.LevelUp)
        {
            return;
        }

        // With every layer busy, the event waits in the queue until a PlayEnd frees a slot.
        if (playCount >= layer.Length)
        {
            eventQueue.Enqueue(data);
            return;
        }

        if(!isInitialized)
        {
            Init();
        }

        // Only the first running event fades the blank in.
        if(playCount <= 0)
        {
            CloseBlank();
        }

        // 이벤트 위치 이동
        for(int i=1; i<layer.Length; i++)
        {
            for(int j=0; j<layer[i].childCount; j++)
            {
                // Moves each event on layer i to layer i - 1, shifting the stack one step toward
                // layer 0 and freeing the last layer. For example, with three layers an event on
                // layer 2 moves to layer 1.
                layer[i].GetChild(j).GetComponent<EventPopup>().ChangeLayer(layer[i - 1]);
            }
        }

        playCount++;

        int last = layer.Length - 1;

        // 이벤트 실행
        switch (data.type)
        {
            case EventData.Type.LevelUp:
                trPool.Pop().LevelUp(data.hero, data.indexOrGrade).ChangeLayer(layer[last]);
                break;
            case EventData.Type.TimeOut:
                trPool.Pop().TimeOut(data.hero, data.indexOrGrade).ChangeLayer(layer[last]);
                break;
            case EventData.Type.Promotion:
                prPool.Pop().Play(data.hero, (HeroGrade)data.indexOrGrade).ChangeLayer(layer[last]);
                break;
            case EventData.Type.Catch:
                evtCatch.PlayCatch(data.monName);
                break;
            case EventData.Type.Escape:
                evtCatch.PlayEscape();
                break;
            default:
                Debug.LogErrorFormat("{0} is not defined", data.type);
                // An unknown type undoes the increment so the count still matches running events.
                playCount--;
                break;
        }
    }

    public void PlayReborn(HeroData[] heroData)
    {
        // Pending events are discarded. This does not count as a running event, so playCount is
        // left as it is.
        eventQueue.Clear();

        if (playCount <= 0)
        {
            CloseBlank();
        }

        reborn.Play(heroData);
    }

    // 프로모
    public void PlayEnd(PromotionEvent evt)
    {
        playCount--;
        prPool.Push(evt);
        evt.ChangeLayer(myTrans, false);

        // Another queued event starts only after this one is counted out. The blank fades away
        // only when nothing is running and nothing is queued.
        if (eventQueue.Count > 0 && playCount < layer.Length)
        {
            PlayEventData(eventQueue.Dequeue());
        }
        else if (playCount == 0)
        {
            OpenBlank();
        }
    }

    // 레벨업
    public void PlayEnd(TrainingEvent evt)
    {
        playCount--;
        trPool.Push(evt);
        evt.ChangeLayer(myTrans, false);

        if (eventQueue.Count > 0 && playCount < layer.Length)
        {
            PlayEventData(eventQueue.Dequeue());
        }
        else if (playCount == 0)
        {
            OpenBlank();
        }
    }

    // 드랍이벤트
    public void PlayEnd(CatchEvent evt)
    {
        playCount--;

        evt.ChangeLayer(myTrans, false);

        if (eventQueue.Count > 0 && playCount < layer.Length)
        {
            PlayEventData(eventQueue.Dequeue());
        }
        else if(playCount == 0)
        {
            OpenBlank();
        }
    }

    private void CloseBlank()
    {
        imgBlank.gameObject.SetActive(true);
		StartCoroutine(ColorChange(openColor, closeColor, true));
    }

    private void OpenBlank()
    {
        AchievementKey[] heroKeys = {
            AchievementKey.HERO_PROMOTION_EXPERT,
            AchievementKey.HERO_PROMOTION_MASTER,
            AchievementKey.HERO_PROMOTION_G_MASTER,
        };

        // Grades are checked upward and the loop stops at the first grade not every hero has
        // reached. For example, if the lowest hero is Master, Expert and Master unlock and the
        // loop stops at GrandMaster.
        for (var grade = HeroGrade.Expert; grade <= HeroGrade.GrandMaster; ++grade)
        {
            bool bUnlock = true;

            for (int i = 0; i < UserData.heroses.list.Length; ++i)
            {
                HeroData heroData = UserData.heroses.list[i];
                if (heroData.grade < grade)
                {
                    bUnlock = false;
                    break;
                }
            }

            if (bUnlock)
            {
                // Expert (1) maps to heroKeys[0], and so on up to GrandMaster at heroKeys[2].
                Manager<AchieveMgr>.Instance.UnlockAchievement(heroKeys[(int)grade - 1]);
            }
            else
            {
                break;
            }
        }

        imgBlank.gameObject.SetActive(true);
        // Fades to transparent, then deactivates the blank because isActive is false.
        StartCoroutine(ColorChange(closeColor, openColor, false));
    }

    private IEnumerator ColorChange(Color startColor, Color endColor, bool isActive = true)
    {
        float time = 0;
        float playTime = 0.5f;
        // Scales elapsed time into the 0 to 1 fraction for Lerp over 0.5 seconds; the end colour
        // is set exactly after the loop.
        float multiplier = 1 / playTime;

        while (time < playTime)
        {
            imgBlank.color = Color.Lerp(startColor, endColor, time * multiplier);
            yield return new WaitForEndOfFrame();
            time += Time.deltaTime;
        }

        imgBlank.color = endColor;
        imgBlank.gameObject.SetActive(isActive);
    }
}
