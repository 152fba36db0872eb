/*
 * Settles offline time at load, then pays jobs and resolves escaped workers on a repeating tick.
 * Init compares now with the saved last play time and awards bonus gold, or applies escape or
 * empty penalties. It then starts Working, which runs every tickTime seconds until Stop clears
 * isWorking. Working updates play time, pays each job, refreshes the gold display, and empties
 * escaped jobs left for over five minutes unless a NoEmpty item is spent to catch them.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class WorkingMgr : Manager<WorkingMgr> {
    public static readonly TimeSpan ESCAPE_TIME = new TimeSpan(9, 0, 0);
    public static readonly TimeSpan EMPTY_TIME = new TimeSpan(10, 0, 0);

    private List<Job> jobList;
    private List<Job> escapeList;
    public SleepEventPop sEvtPop;
    public float tickTime = 1;
    private bool isWorking = false;

    public void Init() {
        DateTime now = DateTime.Now;
        if (GameMgr.isReborn == false) {
            // 보너스 계산.
            TimeSpan span = now.Subtract(UserData.record.lastUpdatePlayTime);
            bool haveInsurance = false;
            // At 10 hours or more away, one NoEmpty item, if owned, is used up to avoid emptying a
            // random job. Between 9 and 10 hours, a random job escapes instead.
            if (span >= EMPTY_TIME) {
                if (UserData.record.GetShopItemCount((int)ShopType.NoEmpty) > 0) {
                    haveInsurance = true;
                    UserData.record.AddShopItemCount((int)ShopType.NoEmpty, -1);
                } else {
                    UserData.job.SetRandomEmpty();
                }
            } else if (span >= ESCAPE_TIME) {
                UserData.job.SetRandomEscape();
            }

            // The 9 to 10 hour escape case still earns the bonus. Only an uninsured absence of 10
            // hours or more loses it.
            if (span < EMPTY_TIME || haveInsurance) {
                LargeFloat plusGold = UserData.job.CheckTimeWhenFirstLoading(now);
                if (span.TotalHours >= 1) {
                    // The whole hours of the span, capped at 9 and times 5: 3 h 40 m away adds 15
                    // times the total auto output, a day or more 45 times.
                    int offHour = Mathf.Clamp((int)span.TotalHours, 0, 9) * 5;
                    plusGold += UserData.job.GetTotalAutoGoldOutput() * offHour;
                }
                UserData.money.AddGold(plusGold);
                sEvtPop.SetBonusMode(plusGold, haveInsurance);
            } else {
                // The jobs' offline timers are still settled, but their earnings are not added.
                UserData.job.CheckTimeWhenFirstLoading(now);
                sEvtPop.SetMinusMode(0);
            }

            sEvtPop.DelayPop(1f);
        }

        // This is also set on rebirth, so the first tick adds only time played from now.
        UserData.record.lastUpdatePlayTime = now;

        // Working indexes this list up to UserData.job.Count.
        jobList = UserData.job.allList;

        isWorking = true;
        StartCoroutine(Working());
    }

    public void Stop() {
        isWorking = false;
    }

    public void AddEscapeEvent() {
        // Combined, at most two jobs may be escaped or empty. escapeList is first filled when
        // Working starts, so this relies on Init having run.
        if (escapeList.Count + UserData.job.GetEmptyCount() >= 2) {
            return;
        }

        Job job = UserData.job.SetRandomEscape();
        if (job != null) {
            escapeList = UserData.job.GetEscapeList();

            HomeMenu.Instance.Refresh(job);
        }
    }

    private IEnumerator Working() {
        int lastGoldMultiplier = UserData.money.GetGoldOutputMultiplier(DateTime.Now);
        escapeList = UserData.job.GetEscapeList();
        List<Job> removeList = new List<Job>();

        while (isWorking) {
            DateTime now = DateTime.Now;
            // Play time grows by the wall-clock time since the previous tick, or since Init.
            UserData.record.playTime += now - UserData.record.lastUpdatePlayTime;
            UserData.record.lastUpdatePlayTime = now;
            int goldMultiplier = UserData.money.GetGoldOutputMultiplier(now);
            if (goldMultiplier != lastGoldMultiplier) {
                Manager<MenuMgr>.Instance.RefreshHomeMenu(0);
            }
            lastGoldMultiplier = goldMultiplier;

            bool isUpdateGold = false;
            for (int i = 0; i < UserData.job.Count; i++) {
                Job job = jobList[i];
                int moneyTime = job.CheckTime(now);
                if (moneyTime > 0) {
                    isUpdateGold = true;
                    // Pay is the number of completed cycles times the job's output, times any
                    // multiplier other than 1. For example, 2 cycles at 50 with a multiplier of 2
                    // pays 200.
                    LargeFloat pay = moneyTime * job.GoldOutput;
                    if (goldMultiplier != 1) {
                        pay *= goldMultiplier;
                    }
                    UserData.money.AddGold(pay);
                    Manager<GameMgr>.Instance.display.ShowGoldFX(pay, Color.white);
                    // Gold from a job that is neither automatic nor active flags the Home menu as
                    // new.
                    if (!job.IsAuto && !job.IsActive) {
                        Manager<MenuMgr>.Instance.SetNewIcon(MenuMgr.MenuType.Home, true);
                    }
                }
            }

            removeList.Clear();
            for (int i = 0; i < escapeList.Count; i++) {
                if (escapeList[i].state != MineState.Escape) {
                    removeList.Add(escapeList[i]);
                } else {
                    TimeSpan missTime = now.Subtract(escapeList[i].escapeTime);
                    // An escaped job left for more than five minutes is either caught by spending
                    // a NoEmpty item or emptied.
                    if (missTime.TotalMinutes > 5) {
                        if (UserData.record.GetShopItemCount((int)ShopType.NoEmpty) > 0) {
                            UserData.record.AddShopItemCount((int)ShopType.NoEmpty, -1);
                            escapeList[i].Catch();
                        } else {
                            escapeList[i].Empty();
                            removeList.Add(escapeList[i]);
                        }

                        HomeMenu.Instance.Refresh(escapeList[i]);
                    }
                }
            }

            // Jobs are removed only after the scan, so indexes stay valid during it.
            for (int i = 0; i < removeList.Count; i++) {
                escapeList.Remove(removeList[i]);
            }

            if (isUpdateGold) {
                // The gold display is refreshed only on ticks where some job paid.
                Manager<GameMgr>.Instance.display.Gold = UserData.money.Gold;
            }

            yield return new WaitForSeconds(tickTime);
        }
    }
}
