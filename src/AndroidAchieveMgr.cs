/*
 * Thin wrapper over Unity's Social API with Google Play Games as the active platform: Activate
 * installs it, and achievement calls turn an integer key into an ID string by its position in
 * constants.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using System;
using UnityEngine;

public class AndroidAchieveMgr : Manager<AndroidAchieveMgr>
{
    public const string SAVE_KEY = "ACHIEVE_KEY";
    private AchievementData data;

    /// <summary>
    /// Position i holds the ID for key i; there are 27 entries, so a key outside 0–26 throws
    /// IndexOutOfRangeException.
    /// </summary>
    readonly string[] constants = new string[] {
        "ACHIEVEMENT_ID_01", "ACHIEVEMENT_ID_02", "ACHIEVEMENT_ID_03", "ACHIEVEMENT_ID_04", "ACHIEVEMENT_ID_05", "ACHIEVEMENT_ID_06",
        "ACHIEVEMENT_ID_07", "ACHIEVEMENT_ID_08", "ACHIEVEMENT_ID_09","ACHIEVEMENT_ID_10", "ACHIEVEMENT_ID_11", "ACHIEVEMENT_ID_12",
        "ACHIEVEMENT_ID_13","ACHIEVEMENT_ID_14", "ACHIEVEMENT_ID_15","ACHIEVEMENT_ID_16", "ACHIEVEMENT_ID_17","ACHIEVEMENT_ID_18",
        "ACHIEVEMENT_ID_19", "ACHIEVEMENT_ID_20", "ACHIEVEMENT_ID_21", "ACHIEVEMENT_ID_22", "ACHIEVEMENT_ID_23", "ACHIEVEMENT_ID_24",
        "ACHIEVEMENT_ID_25", "ACHIEVEMENT_ID_26","ACHIEVEMENT_ID_27"
    };

    bool Authenticated => Social.Active.localUser.authenticated;
    public void Activate()
    {
        PlayGamesPlatform.Activate();
    }
    public void Authenticate(Action<bool> _callback)
    {
        Social.localUser.Authenticate(_callback);
    }

    public void ReportLeaderboard(string _leaderId, long _score, Action<bool> _callback)
    {
        // When the user is not signed in, the score is not sent and _callback is never called.
        if(Authenticated)
            Social.ReportScore(_score, _leaderId, _callback);
    }

    public void UnlockAchievement(int key, Action<bool> _callback)
    {
        // 100 is full completion on the Social progress scale, which unlocks the achievement;
        // there is no sign-in check here.
        Social.ReportProgress(constants[key], 100f, _callback);
    }
    public void ReportProgress(int key, float progressRatio, Action<bool> _callback)
    {
        // progressRatio is passed on unchanged, so the Social API reads it on the same scale as
        // the 100 used above.
        Social.ReportProgress(constants[key], progressRatio, _callback);
    }
    
    public void ShowAchievements()
    {
        if(Authenticated)
            PlayGamesPlatform.Instance.ShowAchievementsUI();
    }
    
}
