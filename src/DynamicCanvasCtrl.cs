/*
 * Shows a long vertical list in a uGUI ScrollRect while keeping objects only for the rows inside
 * the viewport. Init sizes the content for every row, fills a pool with the sample item plus
 * clones, and subscribes OnScroll. Each scroll works out the first and last visible row from the
 * content offset, returns rows outside that range to the pool and fills rows that came into view.
 * Shown rows are keyed by data index in visiableItemList, and an item's Index must match its key
 * for removal to work.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DynamicCanvasCtrl<T> : MonoBehaviour
{
    public ScrollRect scrollRect;
    public UIDynamicListItem sampleItem;
    
    protected RectTransform content;
    private float visiableLength;
    private Transform itemParent;

    private ObjectPool<UIDynamicListItem> objectPool;
    protected List<T> dataList;
    protected Dictionary<int, UIDynamicListItem> visiableItemList;
    protected Vector2 itemScale;

    private int firstIndex;
    private int lastIndex;

    public virtual void Init(List<T> dataList)
    {
        this.dataList = dataList;

        visiableItemList = new Dictionary<int, UIDynamicListItem>();
        visiableLength = scrollRect.GetComponent<RectTransform>().sizeDelta.y;

        content = scrollRect.content;
        itemScale = sampleItem.Scale;
        itemParent = sampleItem.transform.parent;

        sampleItem.gameObject.SetActive(false);

        // Pool size is the number of rows that fit, plus two for partial rows at both edges. For
        // example, a 500-high viewport with 100-high rows gives 5 + 2 = 7 objects.
        int itemCount = Mathf.CeilToInt(visiableLength / itemScale.y) + 2;

        objectPool = new ObjectPool<UIDynamicListItem>(itemCount);
        // The sample item is the first pooled object, so the clone loop starts at 1.
        objectPool.Push(sampleItem);

        GameObject itemObj = sampleItem.gameObject;
        for (int i = 1; i < itemCount; i++)
        {
            Transform newItem = Instantiate(itemObj).transform;
            newItem.SetParent(itemParent);
            newItem.localScale = Vector3.one;
            objectPool.Push(newItem.GetComponent<UIDynamicListItem>());
        }

        // The content is as tall as all rows together, so the scroll range matches the data count.
        content.sizeDelta = new Vector2(itemScale.x, itemScale.y * dataList.Count);
        
        scrollRect.onValueChanged.AddListener(OnScroll);
        OnScroll(Vector2.zero);
    }

    public void OnScroll(Vector2 deltaPos)
    {
        Vector2 contentPos = content.localPosition;
        // Content y grows as the list scrolls down. With y = 250, row height 100 and a 500
        // viewport, start is floor(250/100) = 2 and end is floor(750/100) = 7.
        int start = GetIndex(-contentPos);
        int end = GetIndex(-contentPos - Vector2.up * visiableLength);

        // Only the previous range is scanned for rows to recycle, so firstIndex and lastIndex must
        // stay in step with what is shown.
        for (int i = firstIndex; i <= lastIndex; i++)
        {
            if (i < start || i > end)
            {
                if (visiableItemList.ContainsKey(i))
                {
                    DeleteItem(visiableItemList[i]);
                }
            }
        }

        for (int i = start; i <= end; i++)
        {
            AddItem(i);
        }

        firstIndex = start;
        lastIndex = end;
    }

    private void AddItem(int index)
    {
        // Indices past either end of the data and rows already shown are ignored. This lets
        // OnScroll pass a range that overruns the list.
        if (index < 0 || index >= dataList.Count || visiableItemList.ContainsKey(index))
        {
            return;
        }

        UIDynamicListItem newItem = objectPool.Pop();
        newItem.SetData(dataList[index]);
        newItem.transform.localPosition = GetItemPosition(index);
        newItem.gameObject.SetActive(true);
        newItem.Index = index;
        visiableItemList.Add(index, newItem);
    }

    protected void DeleteItem(UIDynamicListItem item)
    {
        item.gameObject.SetActive(false);
        visiableItemList.Remove(item.Index);
        objectPool.Push(item);
    }

    public virtual Vector3 GetItemPosition(int index)
    {
        // Places the row's centre below the content top, assuming a top pivot. For example, index
        // 2 with height 100 sits at y = -250.
        Vector3 pos = Vector3.down * ((index + 0.5f) * itemScale.y);
        pos.z = 0;

        return pos;
    }
    
    public virtual int GetIndex(Vector2 position)
    {
        return Mathf.FloorToInt(-position.y / itemScale.y);
    }
}
