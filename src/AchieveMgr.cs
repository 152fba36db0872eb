/*
 * Records achievement unlocks in the saved user data and reports them one at a time to the
 * platform through AndroidAchieveMgr. Activate must run first, since it creates the wait queue and
 * picks the platform manager. isLock and curKey are shared by both send paths: while a report is
 * in flight, new unlocks are queued and then drained after the callback. UpdateUnSendAchievement
 * resends keys that are complete locally but not yet confirmed as sent.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.UI;

public class AchieveMgr : Manager<AchieveMgr>
{
    public const string SAVE_KEY = "ACHIEVE_KEY";

    private bool isLoaded;
    private AchievePop popup;
    private bool isLock;
    private AndroidAchieveMgr activeMgr;
    private List<AchievementKey> unSendingList;
    /// <summary>
    /// Index of the achievement whose report is in flight; the callbacks read it, so it must not
    /// change until they run.
    /// </summary>
    private int curKey = -1;

    private Queue<AchievementKey> waitList;

    public bool Authenticated
    {
        get { return Social.Active.localUser.authenticated; }
    }
    public AchievementData Data
    {
        get { return UserData.record.achieveData; }
        set { UserData.record.achieveData = value; }
    }

    public void SetPopup(AchievePop popup)
    {
        this.popup = popup;
    }
    void Pop(int index)
    {
        if(popup != null)
        {
            popup.SetData(index);
            Manager<PopupMgr>.Instance.Pop(PopupType.Achieve);
        }
    }
    public void Activate()
    {
        if (isLoaded)
            return;

        activeMgr = Manager<AndroidAchieveMgr>.Instance;
        activeMgr.Activate();
        isLock = false;
        isLoaded = true;
        waitList = new Queue<AchievementKey>();
    }
    public void UpdateUnSendAchievement()
    {
        unSendingList = new List<AchievementKey>();
        // The lock is taken before scanning, so unlocks that arrive while the chain runs are
        // queued.
        isLock = true;
        // Index i matches the AchievementKey value; for example, complete[3] true with send[3]
        // false queues key 3.
        for (int i = 0; i < Data.complete.Length; i++)
        {
            if(Data.complete[i] == true && Data.send[i] == false)
            {
                unSendingList.Add((AchievementKey)i);
            }
        }

        if(unSendingList.Count > 0)
        {
            SendUnSedingAchievement();
        }
        else
        {
            isLock = false;
        }
    }

    void SendUnSedingAchievement()
    {
        // Keys are taken in ascending index order, one per callback.
        var key = unSendingList[0];
        curKey = (int)key;
        unSendingList.RemoveAt(0);
        activeMgr.UnlockAchievement(curKey, SendUnSedingAchievementCallback);
    }

    void SendUnSedingAchievementCallback(bool isSuccess)
    {
        Data.send[curKey] = isSuccess;
        // The chain stops at the first failure. The remaining keys stay unsent until the list is
        // rebuilt by the next call. Keys queued while the chain held the lock are unlocked then.
        if (isSuccess == false || unSendingList.Count == 0)
        {
            isLock = false;
            UnlockWaitList();
            return;
        }

        SendUnSedingAchievement();
    }

    public void Authenticate(Action<bool> _callback)
    {
        Debug.Log("Authenticate");
        activeMgr.Authenticate(_callback);       
    }
    private void Save()
    {
        PlayerPrefs.Save();
    }

    public void UnlockAchievement(AchievementKey key)
    {
        // Queued even if the key is already complete; that check happens when the queue is
        // drained.
        if(isLock)
        {
            waitList.Enqueue(key);
            return;
        }

        curKey = (int)key;
        // A key that is already complete returns without taking the lock or reporting again.
        if (Data.complete[curKey])
            return;

        isLock = true;
        // Marked complete before the report, so a failed report leaves it complete with send
        // false, and UpdateUnSendAchievement resends it later.
        Data.complete[curKey] = true;

        Data.progress[curKey] = 100;
        Save();
        Debug.Log("UnlockAchievement");
        activeMgr.UnlockAchievement(curKey, AchievementCallback);
        Manager<SaveNLoader>.Instance.googleAnalytics.LogEvent("Achievement", "Unlocked", string.Format("Achievement {0} : {1}", curKey, key.ToString()), 1);
    }
  
    void AchievementCallback(bool isSuccess)
    {
        // curKey was set by UnlockAchievement, so this pops the popup for the key just reported,
        // whether or not the report succeeded.
        if (Data.complete[curKey])
            Pop(curKey);
        Data.send[curKey] = isSuccess;
        isLock = false;
        Save();

        UnlockWaitList();
    }

    void UnlockWaitList()
    {
        // Queued keys are taken until one sets isLock again; a key already complete takes no
        // lock, so the next one is tried.
        while (waitList.Count > 0 && !isLock)
            UnlockAchievement(waitList.Dequeue());
    }
    public void ShowAchievements()
    {
        if (Authenticated)
        {
            activeMgr.ShowAchievements();
        }
        else
        {
        }
    }

    void ShowAchievementsLoginCallback(bool isSuccess)
    {
        if(isSuccess)
            ShowAchievements();
    }
}

/// <summary>
/// Per-achievement state indexed by AchievementKey value; all three arrays have one slot per enum
/// name.
/// </summary>
[Serializable]
public class AchievementData
{
    public bool[] complete;
    public bool[] send;
    public double[] progress;
    public AchievementData()
    {
        int count = Enum.GetNames(typeof(AchievementKey)).Length;
        complete = new bool[count];
        progress = new double[count];
        send = new bool[count];
        for (int i = 0; i < count; i++)
        {
            complete[i] = false;
            send[i] = false;
            progress[i] = 0.0;
        }
    }
}
