/*
 * Manages the monsters of the current wave. Init pools each MonsterCtrl child of monsterSet, and
 * SpwanMonster pops and places one controller per living data entry, or only the boss. The manager
 * tracks the live list and a chosen target marker. targetLock keeps target queries empty or false
 * from Reset, from the last death or from giving up, until SpwanComplete. DieMonster, called from
 * each monster's Die, removes the dead monster and fires allMonsterDie once the list empties.
 * AttackHero applies fixed debuffs from the boss for specific floors.
 */
using System.Collections.Generic;
using UnityEngine;
using TimeSpan = System.TimeSpan;

public class MonsterMgr : Manager<MonsterMgr>
{
    private List<MonsterCtrl> currentMons;
    private MonsterCtrl targetMonster;
    private ObjectPool<MonsterCtrl> monsterPool;

    private bool isBossStage;

    public Transform monsterSet;
    public Transform[] transPos;
    public tk2dSprite selectImg;
    private Vector3[] positions;

    private System.Action allMonsterDie;

    /// <summary>
    /// Init clears it, and SpwanComplete clears it after each spawn; Reset, GiveUpMonster and the
    /// last death set it.
    /// </summary>
    private bool targetLock = true;

    /// <summary>
    /// Dead monsters are ignored, and the marker is shown only when nothing was selected before.
    /// </summary>
    public void SetTarget(MonsterCtrl newTarget)
    {
        if(newTarget.IsDie)
        {
            return;
        }

        if(targetMonster == null)
        {
            selectImg.gameObject.SetActive(true);
        }
        selectImg.transform.localPosition = newTarget.transform.localPosition;

        targetMonster = newTarget;
    }

    /// <summary>
    /// Must run before every other member; each child that has a MonsterCtrl is set up hidden,
    /// given RecycleMonster as its return method, and pooled.
    /// </summary>
    public void Init(System.Action allMonsterDie)
    {
        currentMons = new List<MonsterCtrl>();
        monsterPool = new ObjectPool<MonsterCtrl>(monsterSet.childCount);
        selectImg.gameObject.SetActive(false);
        targetMonster = null;
        targetLock = false;
        this.allMonsterDie = allMonsterDie;
        
        positions = new Vector3[transPos.Length];
        for (int i = 0; i < transPos.Length; i++)
        {
            positions[i] = transPos[i].localPosition;
        }

        for (int i = 0; i < monsterSet.childCount; i++)
        {
            MonsterCtrl mon = monsterSet.GetChild(i).GetComponent<MonsterCtrl>();
            if(mon != null)
            {
                mon.ObjInit();
                mon.SetRetrunMethod(RecycleMonster);
                monsterPool.Push(mon);
            }
        }
    }

    /// <summary>
    /// Pooled monsters are only hidden, and the list itself is not cleared here.
    /// </summary>
    public void Reset()
    {
        targetLock = true;

        for (int i = 0; i < currentMons.Count; i++)
        {
            currentMons[i].SetActive(false);
            monsterPool.Push(currentMons[i]);
        }
        targetMonster = null;
        selectImg.gameObject.SetActive(false);
    }

    /// <summary>
    /// The stage counts as a boss stage only when level equals MonsterInfo.BOSS_STAGE.
    /// </summary>
    public void SpwanMonster(int floor, int level)
    {
        MonsterData[] datas = MonsterInfo.GetStageMonsterData(floor, level);
        SpwanMonster(datas, (level == MonsterInfo.BOSS_STAGE), level);
    }

    public void SpwanMonster(MonsterData[] monData, bool isBossStage, int level)
    {
        // Stored by reference, so hp lost in battle shows in the record.
        UserData.record.monData = monData;
        this.isBossStage = isBossStage;
        currentMons.Clear();

        if (isBossStage)
        {
            // A boss already at zero hp moves straight to the next stage without spawning.
            if (monData[0].hp <= 0f)
            {
                Manager<GameMgr>.Instance.SelectNextStage(true);
                return;
            }

            MonsterCtrl mon = monsterPool.Pop();
            mon.Init(monData[0], level);
            mon.SetPosition(positions[(int)GameMgr.FormationPos.Boss]);
            currentMons.Add(mon);
        }
        else
        {
            int monCount = 0;
            // Entry i always goes to positions[i], so survivors keep their slots when dead entries
            // are skipped; monData must not be longer than positions.
            for (int i = 0; i < monData.Length; i++)
            {
                if (monData[i].hp <= 0f)
                {
                    continue;
                }
                monCount++;
                MonsterCtrl mon = monsterPool.Pop();
                mon.Init(monData[i], level);
                mon.SetPosition(positions[i]);
                currentMons.Add(mon);
            }

            if (monCount == 0)
            {
                Manager<GameMgr>.Instance.SelectNextStage(true);
            }
        }
    }

    public void SpwanComplete()
    {
        targetLock = false;
    }

    /// <summary>
    /// Only the boss at index 0 attacks, and floors without a case only play the attack animation.
    /// Each AttackHeros call checks immunity on its own, so floors 27, 29, 33 and 35 check twice.
    /// </summary>
    public void AttackHero()
    {

        if(!isBossStage)
        {
            return;
        }

        MonsterCtrl boss = currentMons[0];
        boss.AttackAni();

        switch((int)UserData.record.currentFloor)
        {
            case 21:
                boss.AttackHeros(1, DebuffSkill.Type.Sleep, new TimeSpan(0, 0, 40), 0f);
                break;

            case 23:
                boss.AttackHeros(new int[2] { 0, 1 }, DebuffSkill.Type.Silenced, new TimeSpan(0, 0, 40), 0f);
                break;

            case 25:
                boss.AttackHeros(GetRandomHeroIndex(4), DebuffSkill.Type.AtkDown, new TimeSpan(0, 0, 40), 0.2f);
                break;

            case 27:
                boss.AttackHeros(GetRandomHeroIndex(4), DebuffSkill.Type.AtkDown, new TimeSpan(0, 0, 40), 0.25f);
                boss.AttackHeros(1, DebuffSkill.Type.Silenced, new TimeSpan(0, 0, 40), 0f);
                break;

            case 29: 
                boss.AttackHeros(GetRandomHeroIndex(2), DebuffSkill.Type.AtkDown, new TimeSpan(0, 0, 40), 0.5f);
                boss.AttackHeros(GetRandomHeroIndex(5), DebuffSkill.Type.Blind, new TimeSpan(0, 0, 40), 0f);
                break;

            case 31:
                boss.AttackHeros(0, DebuffSkill.Type.Silenced, new TimeSpan(0, 0, 40), 0f);
                break;

            case 32:
                boss.AttackHeros(GetRandomHeroIndex(2), DebuffSkill.Type.AtkDown, new TimeSpan(0, 0, 40), 0.5f);
                break;

            case 33:
                // Three distinct heroes: the first is put to sleep, and the other two get the
                // attack-down debuff.
                int[] randomIndex = GetRandomHeroIndex(3);
                boss.AttackHeros(randomIndex[0], DebuffSkill.Type.Sleep, new TimeSpan(0, 0, 40), 0f);
                boss.AttackHeros(new int[2] { randomIndex[1], randomIndex[2] }, DebuffSkill.Type.AtkDown, new TimeSpan(0, 0, 40), 0.25f);
                break;

            case 34:
                boss.AttackHeros(GetRandomHeroIndex(4), DebuffSkill.Type.Blind, new TimeSpan(0, 0, 40), 0.5f);
                break;

            case 35:
                boss.AttackHeros(new int[] { 0, 2 }, DebuffSkill.Type.Silenced, new TimeSpan(0, 0, 40), 0f);
                boss.AttackHeros(new int[] { 1, 3 }, DebuffSkill.Type.AtkDown, new TimeSpan(0, 0, 40), 0.5f);
                break;
        }
    } // end fun AttackHero

    // 최대 4개 중복 없는 랜덤 인덱스 리턴.
    public int[] GetRandomHeroIndex(int count)
    {
        List<int> numbers = new List<int>( new int[] {0,1,2,3} );
        if (count >= numbers.Count)
        {
            return numbers.ToArray();
        }
        int[] index = new int[count];
        for (int i = 0; i < count; i++)
        {
            index[i] = numbers[Random.Range(0, numbers.Count)];
            numbers.Remove(index[i]);
        }

        return index;
    }

    public void DieMonster(MonsterCtrl dieMonster)
    {
        currentMons.Remove(dieMonster);
        UserData.record.KillMonsterRecord(dieMonster.GetData().name, isBossStage);

        // Clearing the target lets GetAttackTarget pick at random again.
        if (dieMonster == targetMonster)
        {
            targetMonster = null;
            selectImg.gameObject.SetActive(false);
        }

        if (currentMons.Count <= 0)
        {
            UserData.record.monData = null;
            selectImg.gameObject.SetActive(false);
            targetLock = true;
            allMonsterDie();
        }
    }

    private void RecycleMonster(MonsterCtrl mon)
    {
        // Reparented before pooling so the controller sits under monsterSet again.
        mon.transform.SetParent(monsterSet);
        monsterPool.Push(mon);
    }

    /// <summary>
    /// The selected target comes first; otherwise a random living monster is chosen.
    /// </summary>
    public MonsterCtrl GetAttackTarget()
    {
        if (targetLock || currentMons.Count == 0)
        {
            return null;
        }
        
        if(targetMonster != null)
        {
            return targetMonster;
        }

        return currentMons[Random.Range(0, currentMons.Count)];
    }

    /// <summary>
    /// Returns the live list itself, so the caller sees later removals.
    /// </summary>
    public List<MonsterCtrl> GetCurrentMonster()
    {
        if(targetLock)
        {
            return null;
        }
        return currentMons;
    }

    /// <summary>
    /// False while locked, even when the list is empty.
    /// </summary>
    public bool IsAllMonsterIsDie()
    {
        if(targetLock)
        {
            return false;
        }

        if(currentMons == null)
        {
            return true;
        }

        for(int i = 0; i < currentMons.Count; i++)
        {
            if(!currentMons[i].IsDie)
            {
                return false;
            }
        }
        return true;
    }

    public void GiveUpMonster()
    {
        // Returns monsters to the pool without death handling, so no coins, kill record or
        // allMonsterDie; the record drops them, so the stage loaded next spawns its own.
        targetLock = true;
        targetMonster = null;
        UserData.record.monData = null;
        selectImg.gameObject.SetActive(false);
        for (int i = 0; i < currentMons.Count; i++)
        {
            currentMons[i].SetActive(false);
            monsterPool.Push(currentMons[i]);
        }
    }
    
} // end class
