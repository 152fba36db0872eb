/*
 * Builds the weapon screen's four rows by cloning a template row beneath it, and binds each row to
 * the hero at the same index in UserData.heroses.list. While enabled, it subscribes to gold
 * updates so every row's upgrade button is rechecked when gold changes, and the check does nothing
 * until Init has run.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class WeaponMgr : MonoBehaviour
{
    public GameObject weaponItemPrefab;
    public int weaponHeight = 268;

    Transform weaponSet;
    WeaponItem[] weapons;
    bool isInitialized = false;

    void Awake()
    {
        isInitialized = false;
    }

    /// <summary>
    /// Can run before Init; Refresh is skipped until the rows exist, and CheckUpgradeButtons guards
    /// itself.
    /// </summary>
    void OnEnable()
    {
        if(isInitialized)
        {
            Refresh();
        }

        CheckUpgradeButtons();

        Manager<GameMgr>.Instance.display.AddMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Gold, CheckUpgradeButtons);

    }

    void OnDisable()
    {
        Manager<GameMgr>.Instance.display.RemoveMoneyUpdateMethod(GameMgr.DisplayText.MoneyType.Gold, CheckUpgradeButtons);
    }

    public void Init()
    {
        // The template row itself is row 0; the clones share its parent and are stacked below it.
        weaponSet = weaponItemPrefab.transform.parent;

        weapons = new WeaponItem[4];

        weapons[0] = weaponItemPrefab.GetComponent<WeaponItem>();

        for(int i = 1; i < weapons.Length; i++)
        {
            Transform clone = Instantiate(weaponItemPrefab).transform;
            clone.SetParent(weaponSet);
            clone.localPosition = GetWeaponPosition(i);
            weapons[i] = clone.GetComponent<WeaponItem>();
        }

        for(int i = 0; i < weapons.Length; i++)
        {
            weapons[i].SetData(UserData.heroses.list[i]);
        }

        isInitialized = true;

        Refresh();
    }

    Vector3 GetWeaponPosition(int index)
    {
        // Row i sits i times weaponHeight below the template, for example 536 units for row 2 with
        // the default 268.
        return weaponItemPrefab.transform.localPosition + Vector3.down * weaponHeight * index;
    }

    void Refresh()
    {

    }

    public void RefreshFace(int index)
    {
        weapons[index].RefreshFace();
    }

    void CheckUpgradeButtons()
    {
        if(!isInitialized)
        {
            return;
        }

        for(int i = 0; i < weapons.Length; i++)
        {
            weapons[i].CheckUpgradeBtn();
        }
    }
}
