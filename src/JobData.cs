using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 보유한 광산 목록 (UserData.job). Clearing floor n (1..30) for the first time opens mine n;
/// clearing floors 31..35 offers to change the monster of mine 1..5.
/// </summary>
public class JobData
{
    /// <summary> 층을 깨서 여는 광산 수 (JobInfo 1..30) </summary>
    public const int BUY_JOB_MAX = 30;

    public List<Job> allList = new List<Job>();

    public int Count
    {
        get { return allList.Count; }
    }

    /// <summary> 다음 광산이 열리는 층을 깼을 때만 새 광산을 연다. </summary>
    public bool BuyJob(int floor)
    {
        if (floor != allList.Count + 1 || floor > BUY_JOB_MAX)
            return false;

        allList.Add(new Job(floor));
        return true;
    }

    /// <summary> 31층 이상: mine index can take the monster of that floor unless it already has it. </summary>
    public bool IsChangeable(int index, int floor)
    {
        return floor > BUY_JOB_MAX && JobInfo.GetJobInfoData(floor) != null
            && index >= 0 && index < allList.Count && allList[index].id != floor;
    }

    public bool ChangeJob(int index, int floor)
    {
        if (!IsChangeable(index, floor))
            return false;

        allList[index].Change(floor);
        return true;
    }

    /// <summary> 자동 상점에 나올 광산: the first one that is not auto yet, or null. </summary>
    public Job GetAutoShopData()
    {
        for (int i = 0; i < allList.Count; i++)
        {
            if (!allList[i].IsAuto)
                return allList[i];
        }
        return null;
    }

    public void BuyAutoJob(Job job)
    {
        job.IsAuto = true;
        job.Start();
    }

    /// <summary> 환생: all mines close and open again floor by floor. </summary>
    public void Reborn()
    {
        allList.Clear();
    }

    /// <summary> 오래 비운 경우: one working or escaped mine becomes empty. </summary>
    public void SetRandomEmpty()
    {
        List<Job> list = allList.FindAll(j => j.state == MineState.Normal || j.state == MineState.Escape);
        if (list.Count > 0)
            list[UnityEngine.Random.Range(0, list.Count)].Empty();
    }

    /// <summary> 일하던 광산 하나의 알바가 도망간다; null when no mine has a worker. </summary>
    public Job SetRandomEscape()
    {
        List<Job> list = allList.FindAll(j => j.state == MineState.Normal);
        if (list.Count == 0)
            return null;

        Job job = list[UnityEngine.Random.Range(0, list.Count)];
        job.Escape(DateTime.Now);
        return job;
    }

    public int GetEmptyCount()
    {
        return allList.FindAll(j => j.state == MineState.Empty).Count;
    }

    public List<Job> GetEscapeList()
    {
        return allList.FindAll(j => j.state == MineState.Escape);
    }

    /// <summary>
    /// 접속 시 정산: a mine whose work ended while away pays one cycle; a manual mine then stops,
    /// an auto mine starts again from now. Longer absences are paid by GetTotalAutoGoldOutput.
    /// </summary>
    public LargeFloat CheckTimeWhenFirstLoading(DateTime now)
    {
        LargeFloat gold = 0;
        for (int i = 0; i < allList.Count; i++)
        {
            Job job = allList[i];
            if (!job.IsActive || job.state != MineState.Normal || job.endTime > now)
                continue;

            gold += job.GoldOutput;
            if (job.IsAuto)
                job.endTime = now.Add(job.Duration);
            else
                job.IsActive = false;
        }
        return gold;
    }

    /// <summary> 자동 광산의 1회 채굴량 합계 </summary>
    public LargeFloat GetTotalAutoGoldOutput()
    {
        LargeFloat total = 0;
        for (int i = 0; i < allList.Count; i++)
        {
            if (allList[i].IsAuto && allList[i].state == MineState.Normal)
                total += allList[i].GoldOutput;
        }
        return total;
    }
}
