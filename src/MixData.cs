/*
 * Builds one Mixture per record in MixInfo.manual, in the table's order, and hands that list out
 * through GetList. Each Mixture copies the id, icon and part counts from its record and looks up
 * its display name and description through StrMgr. It reads how many are owned, and adds more,
 * through UserData.itemData using the item key taken at construction. IsUseable decides per
 * mixture id whether the mixture may be used right now, by reading game state such as the boss
 * stage, running buffs or the gold multiplier.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

using CodeStage.AntiCheat.ObscuredTypes;

public class MixData
{
    /// <summary>
    /// Filled once in the constructor; GetList returns this same list object, so changes made by a
    /// caller are seen by every other caller.
    /// </summary>
    List<Mixture> list;

    public MixData()
    {
        list = new List<Mixture>();

        // Index order is kept, so list[i] is built from MixInfo.manual[i].
        for (int i = 0; i < MixInfo.manual.Length; ++i)
        {
            list.Add(new Mixture(MixInfo.manual[i]));
        }
    }

    public List<Mixture> GetList()
    {
        return list;
    }
    
    public class Mixture
    {
        public ObscuredInt id;
        public ObscuredString iconName;
        public ObscuredString name;
        public ObscuredString desc;
        /// <summary>
        /// Part id to required count, held in a new dictionary of obscured values rather than the
        /// record's own dictionary.
        /// </summary>
        public Dictionary<ObscuredInt, ObscuredInt> parts;

        private string itemKey;
        public bool isItem;
        
        public int count;

        public Mixture(MixInfo.Information info)
        {
            id = info.id;
            iconName = info.iconName;
            name = StrMgr.Instance.GetMixtureName(info.id);
            desc = StrMgr.Instance.GetMixtureDesc(info.id);
            isItem = info.isItem;
            itemKey = info.GetItemKey();
            parts = new Dictionary<ObscuredInt, ObscuredInt>();

            // The keys are copied into an array and each value is then read by key; Add cannot
            // meet a duplicate because the keys come from one dictionary's key set.
            int[] keys = new int[info.parts.Count];

            info.parts.Keys.CopyTo(keys, 0);

            for (int i = 0; i < keys.Length; ++i)
            {
                int key = keys[i];

                parts.Add(key, info.parts[key]);
            }
        }

        /// <summary>
        /// Owned count: a mixture that is not an item always reports 0, and an item asks
        /// UserData.itemData using the stored key. The public count field is separate and is not
        /// read here.
        /// </summary>
        public int cnt
        {
            get
            {
                if (isItem)
                {
                    return UserData.itemData.GetItemCount(itemKey);
                }

                return 0;
            }
        }

        /// <summary>
        /// Only the ids listed here are known; any other id logs an error and returns false.
        /// Example: MoneyMultiplier is usable only while GetGoldOutputMultiplier returns 1, that
        /// is, once the timed gold boost has ended.
        /// </summary>
        public bool IsUseable()
        {
            switch (this.id)
            {
                case (int)MixInfo.MixtureID.RuneStone_1:
                case (int)MixInfo.MixtureID.RuneStone_2:
                    {
                        return UserData.record.IsBossStage == false; // 보스 스테이지에서 사용 불가능
                    }

                case (int)MixInfo.MixtureID.RuneStone_3:
                    {
                        return UserData.record.GetEventPositionCount() > 0; // 이벤트 포지션이 존재 하지 않을 때 사용 불가능
                    }
                case (int)MixInfo.MixtureID.BubbleGun:
                case (int)MixInfo.MixtureID.PowerBoard:
                case (int)MixInfo.MixtureID.GoldenArmor:
                case (int)MixInfo.MixtureID.Nitro:
                    {
                        return true;
                    }
                case (int)MixInfo.MixtureID.DoubleSpeed:
                    {
                        return UserData.record.buffDoubleSpeed.IsRun() == false; // 동작중 사용불가능
                    }

                case (int)MixInfo.MixtureID.HolyWater:
                    {
                        return true;
                    }
                case (int)MixInfo.MixtureID.MoneyMultiplier:
                    {
                        return UserData.money.GetGoldOutputMultiplier(DateTime.Now) == 1; // 버프가 적용중이면 사용 불가능
                    }
                case (int)MixInfo.MixtureID.SmartPath:
                    {
                        return UserData.record.buffSmartPath.IsRun() == false; // 동작중 사용불가능
                    }

                case (int)MixInfo.MixtureID.SkillCooldown:
                    {
                        return Manager<SkillButtonMgr>.Instance.IsUseableRefreshCooldown();
                    }
                default:
                    Debug.LogErrorFormat("존재하지 않는 조합아이디 입니다. {0}", id);
                    return false;
                    
            }
        }

        public string GetItemKey()
        {
            return itemKey;
        }

        /// <summary>
        /// Passes cnt with the stored item key to UserData.itemData.AddItem and returns its result
        /// unchanged.
        /// </summary>
        public bool AddItem(int cnt)
        {
            return UserData.itemData.AddItem(itemKey, cnt);
        }
    }
}
