/*
 * Static holder for each section of the player's data, plus a load-complete flag. SetDefault
 * replaces every section with a new instance and clears the flag; SetLoadComple sets the flag, and
 * LoadComplete reads it.
 */
using UnityEngine;

public class UserData
{
    public static Collection.CollectionData collection;
    public static InventoryData itemData;
    public static MoneyData money = null;
    public static HerosesData heroses;
    public static RecordData record;
    public static JobData job;  
    public static RelicData relic;
    public static RunTime.CouponData coupon;
    public static bool isLoadComplete = false;

    public static bool LoadComplete
    {
        get
        {
            return isLoadComplete;
        }
    }

    public static void SetDefault()
    {
        // Cleared first, so LoadComplete reports false while the sections hold fresh defaults.
        isLoadComplete = false;

        money = new MoneyData();
        heroses = new HerosesData();
        record = new RecordData();
        job = new JobData();
        relic = new RelicData();

        collection = Collection.CollectionData.Create();
        itemData = new InventoryData();
        coupon = new RunTime.CouponData();
    }

    public static void SetLoadComple(bool isLoadComplete)
    {
        UserData.isLoadComplete = isLoadComplete;
    }
}
