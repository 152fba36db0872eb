/*
 * Shows rewarded video ads, capped at MAX_AD_PLAY_COUNT plays per calendar day, and reports each
 * outcome through callbacks that a caller registers. Start restores the daily counter from
 * PlayerPrefs as JSON and configures AdColony and Unity Ads. ShowVideoAD then resets the counter
 * on a new day, checks the cap and picks a provider order from the counter's parity. Every
 * successful show increments the counter, stamps lastPlayTime and saves it. Outcomes go through
 * OnVideoFinished, which forwards them only when the last request was a boss ad.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using LitJson;

public class ADPlayMgr : Manager<ADPlayMgr>
{
    private const string APP_ID = "YOUR_ADCOLONY_APP_ID";
    private const string ZONE_ID = "YOUR_ADCOLONY_ZONE_ID";
    private const string UNITY_AD_ID_IOS = "YOUR_UNITY_ADS_IOS_GAME_ID";
    private const string UNITY_AD_ID_ANDROID = "YOUR_UNITY_ADS_ANDROID_GAME_ID";
    
    private const int MAX_AD_PLAY_COUNT = 70;
    private const string COUNT_SAVE_KEY = "AD_PLAY_COUNT";

    [SerializeField]
    private NendUnityPlugin.AD.NendAdBanner nendAdBanner;

    /// <summary>
    /// Persisted day counter; lastPlayTime is the day the count belongs to and changes only when an
    /// ad is shown.
    /// </summary>
    public class ADCountData
    {
        public DateTime lastPlayTime;
        public int adCount;
        public ADCountData() 
        {
            lastPlayTime = DateTime.Now;
            adCount = 0;
        }
    }
    
    Action<bool> onVideoFinished;
    Action onVideoStart;
    private ADCountData countData;
    private bool isBossAd;
    void Start()
    {
        DontDestroyOnLoad(gameObject);
        
        
        // With no saved entry the counter starts at zero, dated now.
        string countDataStr = PlayerPrefs.GetString(COUNT_SAVE_KEY, null);
        if (string.IsNullOrEmpty(countDataStr))
        {
            countData = new ADCountData();
        }
        else
        {
            countData = JsonMapper.ToObject<ADCountData>(countDataStr);
        }
        
        
        // AdColony reports the start and end of its videos through these delegates, so an AdColony
        // show reaches onVideoFinished only through this hookup.
        AdColony.Configure("1.0", APP_ID, new string[] { ZONE_ID });
        AdColony.OnVideoStarted = OnVideoStarted;
        AdColony.OnVideoFinished = OnVideoFinished;
        
        UnityEngine.Advertisements.Advertisement.Initialize(UNITY_AD_ID_ANDROID, false);
        UnityEngine.Advertisements.Advertisement.debugLevel = UnityEngine.Advertisements.Advertisement.DebugLevel.None;
    }
    public void CreateBanner()
    {

    }


    public void AdmobRequestInterstital()
    {

    }
    public void AdmobDisplay()
    {

    }

    public void HideBanner()
    {

    }
    public void SetOnVideStart(Action onStart)
    {
        this.onVideoStart = onStart;
    }
    public void SetOnVideFinished(Action<bool> onVideoFinished)
    {
        this.onVideoFinished = onVideoFinished;
    }
    void ADCntCheck(DateTime now)
    {
        // Days are compared by their short date string, so a call at 00:01 after a show at 23:59
        // counts as a new day and the count drops to 0. lastPlayTime is left as is, so the reset
        // repeats on later calls that day until an ad is shown.
        if (!now.ToShortDateString().Equals(countData.lastPlayTime.ToShortDateString()))
        {
            countData.adCount = 0;
            PlayerPrefs.SetString(COUNT_SAVE_KEY, JsonMapper.ToJson(countData));
        }
    }
    public bool ShowVideoAD(bool isBossExe = true)
    {
        isBossAd = isBossExe;
        
        DateTime now = DateTime.Now;

        ADCntCheck(now);
        
        // Example: after 70 shows today the count is 70, which is >= 70, so the caller gets false
        // and, for a boss ad, onVideoFinished(false).
        if(countData.adCount >= MAX_AD_PLAY_COUNT)
        {
            OnVideoFinished(false);
            return false;
        }
        
        // Even counts try Unity Ads first and odd counts take the other branch, so consecutive
        // shows alternate provider order.
        if (countData.adCount % 2 == 0)
            return ShowVideoADUnityFirst(now);
        else
            return ShowVideoADColonyFirst(now);
    }

    bool ShowVideoADUnityFirst(DateTime now)
    {
        if(UnityEngine.Advertisements.Advertisement.IsReady())
        {
            // Success is reported right after Show returns, without waiting for the video to end.
            UnityEngine.Advertisements.Advertisement.Show();
            countData.adCount += 1;
            countData.lastPlayTime = now;
            PlayerPrefs.SetString(COUNT_SAVE_KEY, JsonMapper.ToJson(countData));
            OnVideoFinished(true);
            return true;
        }
        else if(AdColony.IsVideoAvailable(ZONE_ID))
        {
            // The count is saved before AdColony plays; the finish result arrives later through
            // the AdColony delegate set in Start.
            countData.adCount += 1;
            countData.lastPlayTime = now;
            PlayerPrefs.SetString(COUNT_SAVE_KEY, JsonMapper.ToJson(countData));
            AdColony.ShowVideoAd(ZONE_ID);
            return true;
        }
        
        OnVideoFinished(false);
        return false;
    }
    
    bool ShowVideoADColonyFirst(DateTime now)
    {
        // Only Unity Ads is checked on this path; if it is not ready, the request fails.
        if(UnityEngine.Advertisements.Advertisement.IsReady())
        {
            UnityEngine.Advertisements.Advertisement.Show();
            countData.adCount += 1;
            countData.lastPlayTime = now;
            PlayerPrefs.SetString(COUNT_SAVE_KEY, JsonMapper.ToJson(countData));
            OnVideoFinished(true);
            return true;
        }
        
        OnVideoFinished(false);
        return false;
    }
    
    
    void OnVideoStarted()
    {
        if (onVideoStart != null)
        {
            onVideoStart();
        }
    }

    void OnVideoFinished(bool isAdShown)
    {
        // Results of ads requested with isBossExe false stop here, so only boss ads reach
        // onVideoFinished.
        if (isBossAd == false)
            return;
        
        if (onVideoFinished != null)
        {
            onVideoFinished(isAdShown);
        }
    }
}
