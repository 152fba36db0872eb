/// <summary>
/// Keeps one flag per analytics event so that each event is reported only the first time it
/// happens. Each Check method turns its argument into an index into the flag array. If that flag is
/// already set it returns false; otherwise it sets the flag and returns true. Create starts from an
/// all-false copy of the defaults. Assign takes loaded flags, or resets to defaults when the loaded
/// data has no array.
/// </summary>
[System.Serializable]
public struct AnalyticsEventData
{
    /// <summary>
    /// Enum values double as indices into the flag array. Each promotion group must stay in Expert,
    /// Master, GrandMaster order for the grade arithmetic in the Check methods.
    /// </summary>
    public enum EventType
    {
        FIRST_BUY_AUTOSKILL = 0,
        FIRST_BUY_ATTACKSPEED,
        FIRST_BUY_AUTOTRAINING,
        FIRST_BUY_GOLDBOOSTER,
        FIRST_BUY_JEWELRY_1,
        FIRST_BUY_JEWELRY_2,
        FIRST_BUY_JEWELRY_3,

        // 유저가 리버스를 한번도 하지 않았을때 밀린영웅 도인/대도인/ 진인 최초 각성완료
        NO_REBORN_FIRST_HERO_EXPERT,
        NO_REBORN_FIRST_HERO_MASTER,
        NO_REBORN_FIRST_HERO_GRANDMASTER,

        // 영웅 도인/대도인/ 진인 최초 각성
        FIRST_HERO_EXPERT,
        FIRST_HERO_MASTER,
        FIRST_HERO_GRANDMASTER,

        // 영웅 4명 진인 각성 했을때
        ALL_HERO_GRANDMASTER
    }

    /// <summary>
    /// The length is the last enum value plus one, giving one slot per EventType. A member added
    /// after ALL_HERO_GRANDMASTER would get no slot.
    /// </summary>
    private static readonly bool[] default_event_complete = new bool[(int)EventType.ALL_HERO_GRANDMASTER + 1];
    private bool[] eventComplete;
    /// <summary> The flags as SaveNLoader saves them; loaded ones come back through Assign. </summary>
    public bool[] EventComplete { get { return eventComplete; } set { eventComplete = value; } }

    public static AnalyticsEventData Create()
    {
        AnalyticsEventData analytics = new AnalyticsEventData();
        // Cloned so that each instance writes its own array. Setting a flag in the shared static
        // array would mark that event done for every later Create.
        analytics.eventComplete = (bool[])default_event_complete.Clone();

        return analytics;
    }

    #region 샵 구매

    public bool CheckFirstBuyShopItem(EventType evt)
    {
        int typeIndex = (int)evt;

        if(eventComplete[typeIndex])
        {
            return false;
        }

        eventComplete[typeIndex] = true;
        return true;
    }

    #endregion

    #region 승격

    public bool CheckNoRebornHeroPromotion(HeroGrade grade)
    {
        // Grade minus one picks the slot within the group. For example, Master (2) gives 7 + 2 - 1
        // = 8, which is NO_REBORN_FIRST_HERO_MASTER.
        int typeIndex = (int)EventType.NO_REBORN_FIRST_HERO_EXPERT + (int)grade - 1;

        if (eventComplete[typeIndex])
        {
            return false;
        }

        eventComplete[typeIndex] = true;
        return true;
    }

    public bool CheckFirstHeroPromotion(HeroGrade grade)
    {
        // Same mapping on the second group: Expert (1) gives 10 + 1 - 1 = 10, which is
        // FIRST_HERO_EXPERT.
        int typeIndex = (int)EventType.FIRST_HERO_EXPERT + (int)grade - 1;

        if (eventComplete[typeIndex])
        {
            return false;
        }

        eventComplete[typeIndex] = true;
        return true;
    }

    public bool CheckAllHeroPromotionComplete()
    {
        int typeIndex = (int)EventType.ALL_HERO_GRANDMASTER;

        if (eventComplete[typeIndex])
        {
            return false;
        }

        eventComplete[typeIndex] = true;
        return true;
    }

    #endregion

    public void Assign(AnalyticsEventData valueData)
    {
        if (valueData.eventComplete == null)
        {
            eventComplete = (bool[])default_event_complete.Clone();
        }
        else
        {
            // Keeps a reference to the loaded array rather than a copy, so later checks set flags
            // in that same array.
            eventComplete = valueData.eventComplete;
        }
    }
}
