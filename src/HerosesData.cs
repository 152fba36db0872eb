using UnityEngine;
using System;

/// <summary>
/// 네 용사 (UserData.heroses). list[i] is the hero of HeroType i, starting as a Beginner (ids 1..4).
/// </summary>
public class HerosesData
{
    public HeroData[] list;

    /// <summary> 지금까지 한 번에 준 가장 큰 데미지 </summary>
    public LargeFloat topAtk = 0;

    public HerosesData()
    {
        list = new HeroData[4];
        for (int i = 0; i < list.Length; i++)
            list[i] = new HeroData(i + 1);
    }

    public void Reborn()
    {
        for (int i = 0; i < list.Length; i++)
            list[i].Reborn();
    }

    public void UpdateTopAtk(LargeFloat dmg)
    {
        if (dmg > topAtk)
            topAtk = dmg;
    }

    /// <summary> 모든 용사의 레벨 합 (등급마다 1부터 다시 센다) </summary>
    public int GetTotalLevel()
    {
        int total = 0;
        for (int i = 0; i < list.Length; i++)
            total += list[i].level;
        return total;
    }

    /// <summary> 모든 용사의 등급 합: 0 (all Beginner) .. 12 (all GrandMaster) </summary>
    public int GetTotalGrade()
    {
        int total = 0;
        for (int i = 0; i < list.Length; i++)
            total += (int)list[i].grade;
        return total;
    }

    /// <summary> 자동 수련 시간 구매: every hero gets the time. </summary>
    public void BuyAutoTime(TimeSpan time)
    {
        for (int i = 0; i < list.Length; i++)
            list[i].training.BuyAutoTraining(time);
    }

    /// <summary> 남은 자동 수련 시간 2배; false when no hero had time left to double. </summary>
    public bool BuyAutoTrainingDoubleTimes(DateTime now)
    {
        bool isDoubled = false;
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i].training.BuyAutoTrainingDoubleTimes(now))
                isDoubled = true;
        }
        return isDoubled;
    }

    /// <summary> 자동 수련은 돌고 있지 않을 때만 새로 산다 (남은 시간은 2배 상품으로 늘린다). </summary>
    public bool IsBuyableAutoTime()
    {
        for (int i = 0; i < list.Length; i++)
        {
            if (list[i].training.GetAutoRemainTime() > TimeSpan.Zero)
                return false;
        }
        return true;
    }
}
