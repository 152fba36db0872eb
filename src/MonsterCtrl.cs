/*
 * Controls one monster in battle on top of MonsterAniCtrl and an HP bar. ObjInit runs once when
 * the pool is built, and each spawn then calls Init and SetPosition in that order, because
 * SetPosition reads the height that Init measures. Damage subtracts from the shared MonsterData
 * and, once hp reaches zero, schedules Die after the hit animation. Die reports to MonsterMgr and
 * spawns coins, and DieAct waits for the death animation before hiding the object and passing it
 * to the return method. AttackHeros applies boss debuffs unless a matching immunity item is
 * available.
 */
using UnityEngine;
using System;
using System.Collections;

public class MonsterCtrl : MonoBehaviour
{
   
    public MonsterAniCtrl ani;
    public UIHPBar hpBar;

    public enum State
    {
        Live = 0,
        Die,
    };

    private MonsterData data;

    private GameObject myObj;
    private Transform myTransform;
    private Vector3 heroAttackPosition;
    private Vector3 dmgPosition;

    private State state;

    /// <summary>
    /// Keys from MixInfo entries 4 to 7, indexed by MixItemKeyType Item_0 to Item_3 to match the
    /// four debuff types.
    /// </summary>
    private readonly string[] immuneItemKey 
        = new string[] { MixInfo.GetInformation(4).GetItemKey(), MixInfo.GetInformation(5).GetItemKey(), MixInfo.GetInformation(6).GetItemKey(), MixInfo.GetInformation(7).GetItemKey(), };

    /// <summary>
    /// For example, a monster at (200,0,0) that is 100 tall gets a hero attack point at (100,0,0)
    /// and damage text at (200,30,0).
    /// </summary>
    public void SetPosition(Vector3 localPosition)
    {
        myTransform.localPosition = localPosition;
        ani.UpdateIdlePosition();
        UpdateSortInOrder();
        heroAttackPosition = myTransform.localPosition + (Vector3.left * 100f);
        dmgPosition = myTransform.localPosition + ((Vector3.up * ani.Height) * 0.3f);
    }

    // 데이터 오브젝트 초기화
    public void ObjInit()
    {
        myObj = gameObject;
        myTransform = transform;
        myObj.SetActive(false);
        ani.InitObj();
    }

    public bool IsDie
    {
        get { return state == State.Die; }
    }

    public void SetActive(bool isActive)
    {
        myObj.SetActive(isActive);
    }

    private void UpdateSortInOrder()
    {
        ani.SortIngOrder = GameMgr.GetSoringOrder(myTransform.localPosition.y);
        hpBar.SortingOrder = ani.SortIngOrder;
    }

    // 데이터 오브젝트 초기화
    public void Init(MonsterData data, int level)
    {
        this.data = data;
        ani.Init(data.name);
        this.state = State.Live;
        hpBar.Reset(data.maxHp);
        hpBar.Level = level;
        myObj.SetActive(true);
        hpBar.CurrentHP = data.hp;
    }

    public void AttackAni()
    {
        ani.Attack();
    }
    
    /// <summary>
    /// Returns whatever UseItem reports for one unit of the matching key; any other type returns
    /// false.
    /// </summary>
    private bool HaveImmuneItem(DebuffSkill.Type type)
    {
        switch (type)
        {
            case DebuffSkill.Type.Blind:
                return UserData.itemData.UseItem(immuneItemKey[(int)MixInfo.MixItemKeyType.Item_0], 1);
            case DebuffSkill.Type.Sleep:
                return UserData.itemData.UseItem(immuneItemKey[(int)MixInfo.MixItemKeyType.Item_1], 1);
            case DebuffSkill.Type.Silenced:
                return UserData.itemData.UseItem(immuneItemKey[(int)MixInfo.MixItemKeyType.Item_2], 1);
            case DebuffSkill.Type.AtkDown:
                return UserData.itemData.UseItem(immuneItemKey[(int)MixInfo.MixItemKeyType.Item_3], 1);
        }
        return false;
    }

    private void PrintImmuneMsg(DebuffSkill.Type type)
    {
        switch (type)
        {
            case DebuffSkill.Type.Blind:
                Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_MIX_IMMUNE_BLIND);
                break;
            case DebuffSkill.Type.Sleep:
                Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_MIX_IMMUNE_SLEEP);
                break;
            case DebuffSkill.Type.Silenced:
                Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_MIX_IMMUNE_SILENCED);
                break;
            case DebuffSkill.Type.AtkDown:
                Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_MIX_IMMUNE_ATKDOWN);
                break;
        }
    }

    private void HeroDebuffMsg(DebuffSkill.Type type)
    {
        switch (type)
        {
            case DebuffSkill.Type.Blind:
                Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_USE_SKILL_BLIND);
                break;
            case DebuffSkill.Type.Sleep:
                Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_USE_SKILL_SLEEP);
                break;
            case DebuffSkill.Type.Silenced:
                Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_USE_SKILL_SILENCED);
                break;
            case DebuffSkill.Type.AtkDown:
                Manager<SystemMsgMgr>.Instance.Print(StrKey.SYS_NOT_USE_SKILL_ATKDOWN);
                break;
        }
    }

    // 보스가 저주 걸어주는 핵심 코드
    public void AttackHeros(int[] heroIndexs, DebuffSkill.Type type, TimeSpan duration, float value = 0f)
    {
        if(HaveImmuneItem(type))
        {
            PrintImmuneMsg(type);
            return;
        }
        else
        {
            HeroDebuffMsg(type);
        } // end if-else heroimmuneyItem

        for (int i = 0; i < heroIndexs.Length; i++)
        {       
            AttackHeros(heroIndexs[i], type, duration, value, false);
        } // end for i
    } // end fun AttackHeros

    /// <summary>
    /// Only Blind and AtkDown pass value on to the hero manager.
    /// </summary>
    public void AttackHeros(int heroIndex, DebuffSkill.Type type, TimeSpan duration, float value = 0f, bool immuneCheck = true)
    {
        if(immuneCheck)
        {
            if (HaveImmuneItem(type))
            {
                PrintImmuneMsg(type);
                return;
            }
            else
            {
                HeroDebuffMsg(type);
            } // end if-else heroimmuneyItem
        }
            switch (type)
            {
                case DebuffSkill.Type.Silenced:
                    Manager<HeroMgr>.Instance.Slienced(heroIndex, duration);
                    break;
                case DebuffSkill.Type.AtkDown:
                    Manager<HeroMgr>.Instance.AtkDown(heroIndex, duration, value);
                    break;
                case DebuffSkill.Type.Sleep:
                    Manager<HeroMgr>.Instance.Sleep(heroIndex, duration);
                    break;
                case DebuffSkill.Type.Blind:
                    Manager<HeroMgr>.Instance.Blind(heroIndex, duration, value);
                    break;
            }
    }

    // 데미지 및 체력바 변동
    public void Damage(LargeFloat dmg, bool isCritical, bool isHit)
    {
        if(state == State.Die)
        {
            return;
        }

        if (isHit)
        {
            if (isCritical)
            {
                dmg *= HeroCtrl.CriticalDmgRatio;
            }
            UserData.heroses.UpdateTopAtk(dmg);
            // This changes the MonsterData object itself, which MonsterMgr also stores in the user
            // record.
            data.hp -= dmg;
            hpBar.CurrentHP = data.hp;
        }
        else
        {
            dmg = 0f;
        }

        Manager<DamageTxtMgr>.Instance.Play(dmg, dmgPosition, isCritical);
        float aniTime = ani.Damage();

        // Die is invoked by its name string, so renaming it breaks this call. Hits that land while
        // hp is at or below zero each schedule another call, and Die's state guard ignores them.
        if(state != State.Die && data.hp <= 0f)
        {
            Invoke("Die", aniTime);
        }
    }

    // 액션 끝낸 후 몬스터 재설정.
    private void Die()
    {
        if(state == State.Die)
        {
            return;
        }
        state = State.Die;
        if(data.type == MonsterData.Type.Mimic)
        {
            Manager<MapMgr>.Instance.GetMimicItem();
        }
        Manager<MonsterMgr>.Instance.DieMonster(this);
        Manager<CoinMgr>.Instance.Spwan(myTransform.localPosition, data.goldAmout);

        StartCoroutine(DieAct());
    }

    /// <summary>
    /// Set by MonsterMgr at pool setup and called at the end of DieAct; it must be set before any
    /// death.
    /// </summary>
    private System.Action<MonsterCtrl> returnMethod;

    public void SetRetrunMethod(System.Action<MonsterCtrl> returnMethod)
    {
        this.returnMethod = returnMethod;
    }

    // 몬스터 죽는 애니메이션
    IEnumerator DieAct()
    {
        yield return new WaitForSeconds(ani.Die());
        myObj.SetActive(false);
        returnMethod(this);
    }

    public Vector3 GetHeroAttackPosition()
    {
        return heroAttackPosition;
    }

    // return -50 from left
    public Vector3 GetHeroSkillPosition()
    {
        return heroAttackPosition + Vector3.left*50;
    }

    public MonsterData GetData()
    {
        return data;
    }
}
