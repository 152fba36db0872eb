/*
 * Holds the player's gold, star and cash balances, the lifetime gold and star totals and the
 * highest gold ever held, all in obscured large-float fields. AddGold and AddStar accept any
 * amount, but only positive amounts raise the totals and the gold peak; Reborn clears gold alone.
 * A timed gold multiplier is tracked by its end time: GetGoldOutputMultiplier returns 3 until that
 * time has passed and 1 after it, and BuyGoldMultiplier extends it. Load overwrites every field in
 * one call.
 */
using UnityEngine;
using System;
using CodeStage.AntiCheat.ObscuredTypes;
using CodeStage.AntiCheat.Storage;

public class MoneyData
{
    //골드
    ObscuredLargeFloat gold;
    //별
    ObscuredLargeFloat star;
    //캐쉬
    ObscuredLargeFloat cash;
    //지금까지 보유했던 최대골드치
    private ObscuredLargeFloat maxGold;
    //획득한 전체 골드
    private ObscuredLargeFloat totalGold;
    //획득한 전체 스타
    private ObscuredLargeFloat totalStar;

    /// <summary>
    /// Defaults to the construction time, so the boost counts as ended as soon as any time has
    /// passed.
    /// </summary>
    private DateTime goldMultipleEndTime = DateTime.Now;

    public MoneyData()
    {
        gold = 0;
        star = 0;
        cash = 0;
        maxGold = gold;
        totalGold = 0;
        totalStar = 0;
    }

    public LargeFloat Gold
    {
        get { return gold; }
    }
    public LargeFloat Star
    {
        get { return star; }
    }
    public LargeFloat Cash
    {
        get { return cash; }
    }
    public LargeFloat MaxGold
    {
        get { return maxGold; }
    }
    public LargeFloat TotalGold
    {
        get { return totalGold; }
    }
    public LargeFloat TotalStar
    {
        get { return totalStar; }
    }
    public DateTime GoldMultipleEndTime
    {
        get { return goldMultipleEndTime; }
    }

    public void Load(LargeFloat gold, LargeFloat star, LargeFloat cash, LargeFloat maxGold, LargeFloat totalGold, LargeFloat totalStar, DateTime goldMultipleEndTime)
    {
        this.gold = gold;
        this.star = star;
        this.cash = cash;
        this.maxGold = maxGold;
        this.totalGold = totalGold;
        this.totalStar = totalStar;
        this.goldMultipleEndTime = goldMultipleEndTime;
    }

    public void Reborn()
    {
        gold = 0;
    }

    public void AddGold(ObscuredLargeFloat add)
    {
        // A negative amount lowers the balance but leaves totalGold and maxGold alone, so spending
        // never reduces the lifetime figures.
        gold += add;
        if (add > 0)
        {
            totalGold += add;
            if (gold > maxGold)
            {
                maxGold = gold;
            }
        }
    }

    public void AddStar(ObscuredLargeFloat add)
    {
        star += add;
        if (add > 0)
        {
            totalStar += add;
        }
    }

    public void SetStar(ObscuredLargeFloat star)
    {
        this.star = star;
    }

    public void AddCash(ObscuredLargeFloat add)
    {
        cash += add;
    }

    public int GetGoldOutputMultiplier(DateTime now)
    {
        // The comparison is strict: at exactly the end time the boost still reports 3.
        if (goldMultipleEndTime < now)
        {
            return 1;
        }

        return 3;
    }

    public void BuyGoldMultiplier(TimeSpan timeSpan)
    {
        // An expired boost restarts from now rather than from the old end time, while an active
        // one is extended. Example: with 10 minutes left, buying 30 minutes leaves 40 minutes.
        if (goldMultipleEndTime < DateTime.Now)
        {
            goldMultipleEndTime = DateTime.Now;
        }

        goldMultipleEndTime = goldMultipleEndTime.Add(timeSpan);
    }
}
