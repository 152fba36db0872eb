/*
 * Holds one hero's weapon state (id, display name, icon, level, level cap and attack) and rebuilds
 * the derived fields from WeaponInfo tables and StrMgr names whenever the id or level changes.
 * Weapons form chains through nextWeaponID: LevelUp either raises the level or, at the cap, swaps
 * to the next weapon at level 1 and marks it in the collection. A maxLevel of -1 makes the upgrade
 * checks treat the weapon as uncapped, and a nextWeaponID of -1 ends a chain.
 */
using UnityEngine;

[System.Serializable]
public class WeaponData
{            
    public int id;
    public string name;
    public string iconName;
    public int level;
    public int maxLevel;
    public LargeFloat atk;

    /// <summary>
    /// Builds a level-1 weapon from a table row; atk comes straight from the row, whereas Load asks
    /// WeaponInfo.GetAtk for the given level.
    /// </summary>
    public WeaponData(WeaponInfo.Data data)
    {
        id = data.id;
        name = StrMgr.Instance.GetWeaponName(data.id);
        iconName = data.iconName;
        level = 1;
        maxLevel = data.maxLevel;
        atk = data.atk;
    }

    public WeaponData(int id, int level)
    {
        Load(id, level);
    }

    /// <summary>
    /// Rebuilds every derived field from an (id, level) pair; id and level are assigned first
    /// because GetAtk reads the instance fields.
    /// </summary>
    public void Load(int id, int level)
    {
        this.id = id;
        this.level = level;
        WeaponInfo.Data data = WeaponInfo.GetData(id);
        name = StrMgr.Instance.GetWeaponName(id);
        iconName = data.iconName;
        maxLevel = data.maxLevel;
        atk = WeaponInfo.GetAtk(this.id, this.level);
    }

    public void Reset()
    {
        // Maps the id back into 1..4 while keeping its slot, so 7 becomes 3 and 8 becomes 4, with
        // that weapon's name, icon and maxLevel.
        id = id % 4;

        // A remainder of 0 means the fourth slot.
        if(id == 0)
        {
            id = 4;
        }

        WeaponInfo.Data data = WeaponInfo.GetData(id);
        name = StrMgr.Instance.GetWeaponName(id);
        iconName = data.iconName;
        maxLevel = data.maxLevel;
        // Level goes back to 1, so the base row's atk is used instead of GetAtk.
        level = 1;
        atk = data.atk;
    }

    public LargeFloat GetUpgradeCost()
    {
        return WeaponInfo.GetUpgradeCost(id, level);
    }

    /// <summary>
    /// Returns false only at a capped level with no successor; isPromotion tells the caller that
    /// the id, name and icon changed.
    /// </summary>
    public bool LevelUp(out bool isPromotion)
    {
        WeaponInfo.Data weaponData = WeaponInfo.GetData(id);
        isPromotion = false;

        // A maxLevel of -1 fails this test, so such a weapon keeps gaining levels.
        if(level >= maxLevel && maxLevel != -1 && weaponData.nextWeaponID == -1)
        {
            return false;
        }
        else
        {
            // Promotion needs the level to equal the cap exactly; the new weapon starts at level 1
            // and is recorded as obtained in the collection.
            if(level == maxLevel && weaponData.nextWeaponID != -1)
            {      
                level = 1;
                id = weaponData.nextWeaponID;
                weaponData = WeaponInfo.GetData(id);
                name = StrMgr.Instance.GetWeaponName(id);
                iconName = weaponData.iconName;
                maxLevel = weaponData.maxLevel;
                isPromotion = true;
                UserData.collection.weapon.Complete(id);
            }
            else
            {
                level++;
            }

            // Recomputed after either branch so atk matches the final id and level.
            atk = WeaponInfo.GetAtk(id, level);



            return true;
        }        
    }

    /// <summary>
    /// Integer division groups ids in fours: ids 1 to 4 give 0, and ids 5 to 8 give 1.
    /// </summary>
    public int GetGrade()
    {
        return (id - 1) / 4;
    }

    /// <summary>
    /// Applies the same stop rule as LevelUp without changing anything, so callers can test before
    /// upgrading.
    /// </summary>
    public bool isUpgradeable()
    {
        if(level >= maxLevel && maxLevel != -1)
        {
            WeaponInfo.Data weaponData = WeaponInfo.GetData(id);

            if(weaponData.nextWeaponID == -1)
            {
                return false;
            }
        }

        return true;
    }
}
