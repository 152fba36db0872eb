using System.Collections.Generic;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// 도감 (UserData.collection): heroes by type and grade, floor bosses, weapons by hero and grade,
/// relics held, and etc items with their counts.
/// </summary>
public class Collection
{
    public class CollectionData
    {
        public HeroC hero;
        public BossC boss;
        public WeaponC weapon;
        public RelicC relic;
        public EtcC etc;

        /// <summary> 새 게임: the four Beginner heroes and their first weapons are already met. </summary>
        public static CollectionData Create()
        {
            CollectionData data = new CollectionData();
            data.hero = new HeroC();
            data.boss = new BossC();
            data.weapon = new WeaponC();
            data.relic = new RelicC();
            data.etc = new EtcC();

            for (int i = 0; i < 4; i++)
            {
                data.hero.isComplete[i, (int)HeroGrade.Beginner] = true;
                data.weapon.isComplete[i, 0] = true;
            }
            return data;
        }
    }

    static int Count(System.Array flags)
    {
        int cnt = 0;
        foreach (bool flag in flags)
            if (flag) cnt++;
        return cnt;
    }

    /// <summary> [HeroType, HeroGrade] </summary>
    public class HeroC
    {
        public bool[,] isComplete = new bool[4, 4];

        public int GetCompleteCnt()
        {
            return Count(isComplete);
        }

        /// <summary> 승급: every grade from before to after is met. </summary>
        public void Complete(HeroType type, HeroGrade before, HeroGrade after)
        {
            for (int g = (int)before; g <= (int)after; g++)
                isComplete[(int)type, g] = true;
        }
    }

    /// <summary> 층마다 보스 하나 (index = floor - 1) </summary>
    public class BossC
    {
        public bool[] isComplete = new bool[RecordData.MAX_FLOOR];

        public int GetCompleteCnt()
        {
            return Count(isComplete);
        }

        public void Complete(int floorIndex)
        {
            if (floorIndex >= 0 && floorIndex < isComplete.Length)
                isComplete[floorIndex] = true;
        }
    }

    /// <summary> [hero index, weapon grade]; weapon id = hero index + 1 + grade * 4 </summary>
    public class WeaponC
    {
        public bool[,] isComplete = new bool[4, WeaponInfo.GRADE_COUNT];

        public int GetCompleteCnt()
        {
            return Count(isComplete);
        }

        public void Complete(int weaponId)
        {
            isComplete[(weaponId - 1) % 4, (weaponId - 1) / 4] = true;
        }
    }

    /// <summary> 지금 가진 유물 (index = relic id - 1) </summary>
    public class RelicC
    {
        public bool[] isComplete = new bool[20];

        public int GetCompleteCnt()
        {
            return Count(isComplete);
        }

        public void Complete(int relicId)
        {
            isComplete[relicId - 1] = true;
        }

        public void UnComplete(int relicId)
        {
            isComplete[relicId - 1] = false;
        }

        /// <summary> UserData.relic의 목록과 맞춘다. </summary>
        public void Update()
        {
            for (int i = 0; i < isComplete.Length; i++)
                isComplete[i] = false;
            for (int i = 0; i < UserData.relic.list.Count; i++)
                isComplete[(int)UserData.relic.list[i].relicID - 1] = true;
        }
    }

    /// <summary> 기타 아이템 개수 (index = EtcInfo id - 1); an item counts as met while one is held. </summary>
    public class EtcC
    {
        public LargeFloat[] count = new LargeFloat[50];

        public int GetCompleteCnt()
        {
            int cnt = 0;
            for (int i = 0; i < count.Length; i++)
                if (count[i] > 0) cnt++;
            return cnt;
        }

        public LargeFloat GetItemCount(int etcId)
        {
            return count[etcId - 1];
        }

        /// <summary> 조합 재료 (etc id, 필요 개수)가 모두 있는가 </summary>
        public bool CheckItems(Dictionary<ObscuredInt, ObscuredInt> parts)
        {
            foreach (KeyValuePair<ObscuredInt, ObscuredInt> part in parts)
            {
                if (count[(int)part.Key - 1] < (int)part.Value)
                    return false;
            }
            return true;
        }

        public void UseItems(Dictionary<ObscuredInt, ObscuredInt> parts)
        {
            foreach (KeyValuePair<ObscuredInt, ObscuredInt> part in parts)
                count[(int)part.Key - 1] -= (int)part.Value;
        }
    }
}
