using System.Collections.Generic;

/// <summary>
/// 소지 아이템 (UserData.itemData), by key such as MixInfo "Mixture_{id}". Each item holds at most
/// MAX_COUNT.
/// </summary>
public class InventoryData
{
    public const int MAX_COUNT = 99;

    public Dictionary<string, int> items = new Dictionary<string, int>();

    public int GetItemCount(string key)
    {
        int cnt;
        return items.TryGetValue(key, out cnt) ? cnt : 0;
    }

    /// <summary> false (nothing added) when it would pass the holding limit </summary>
    public bool AddItem(string key, int count)
    {
        int cnt = GetItemCount(key);
        if (count <= 0 || cnt + count > MAX_COUNT)
            return false;

        items[key] = cnt + count;
        return true;
    }

    /// <summary> false (nothing used) when fewer than count are held </summary>
    public bool UseItem(string key, int count)
    {
        int cnt = GetItemCount(key);
        if (count <= 0 || cnt < count)
            return false;

        items[key] = cnt - count;
        return true;
    }
}
