/*
 * Shows a long vertical list in a tk2dUIScrollableArea using the same row recycling as the uGUI
 * version. Here the clones are created one per frame by a coroutine, and scrolling is ignored
 * until that finishes. Initialize sets the content length and pool size. MakeItemObjs fills the
 * pool, then MakeItemObjsComplete marks it ready, subscribes to scrolling and draws the first
 * rows. SetData swaps the list, and Refresh must follow a data change because rows are otherwise
 * rebuilt only as they scroll into view.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class DynamicListController<T> : MonoBehaviour
{
    public tk2dUIScrollableArea scrollArea;
    public UIDynamicListItem sampleItem;

    private Transform itemParent;
    private ObjectPool<UIDynamicListItem> itemPool;

    private List<T> dataList;
    private Dictionary<int, UIDynamicListItem> visiableItemList;

    private Vector2 itemScale;

    private int firstIndex;
    private int lastIndex;

    private bool initialized = false;

    public void Initialize(List<T> dataList)
    {
        this.dataList = dataList;
        visiableItemList = new Dictionary<int, UIDynamicListItem>();

        itemScale = sampleItem.Scale;

		scrollArea.ContentLength = dataList.Count * itemScale.y;

        itemParent = sampleItem.transform.parent;

        sampleItem.gameObject.SetActive(false);

        // Rows that fit plus two for partial edge rows. Only itemCount - 1 clones are made, and
        // the sample stays hidden and outside the pool.
        int itemCount = Mathf.CeilToInt(scrollArea.VisibleAreaLength / itemScale.y) + 2;

        itemPool = new ObjectPool<UIDynamicListItem>(itemCount);

        StartCoroutine(MakeItemObjs(itemCount - 1));
	}

	public void SetData(List<T> dataList)
	{
		// The first call builds everything. Later calls only swap the list and resize the content,
		// leaving shown rows as they were until Refresh.
		if (!initialized)
		{
			Initialize(dataList);
			return;
		}

		this.dataList = dataList;
		UpdateContentLength();
	}

	protected void UpdateContentLength()
	{
		scrollArea.ContentLength = dataList.Count * itemScale.y;
	}

	public void Refresh()
	{
		if (!initialized)
		{
			return;
		}

		UpdateContentLength();

		// Keys are copied first because DeleteItem removes entries from the dictionary, and
		// changing it while enumerating Keys would throw.
		int[] arrKey = new int[visiableItemList.Count];
		visiableItemList.Keys.CopyTo(arrKey, 0);

		for (int i = 0; i < arrKey.Length; ++i)
		{
			DeleteItem(visiableItemList[arrKey[i]]);
		}
		// With every row back in the pool, this redraws the visible range from the current data.
		OnScroll(scrollArea);
	}

	private void MakeItemObjsComplete()
    {
        initialized = true;

        // Starting at 0..0 means the first OnScroll checks only index 0 for removal.
        firstIndex = 0;
        lastIndex = 0;

        scrollArea.OnScroll += OnScroll;
        OnScroll(scrollArea);
    }

    private void OnScroll(tk2dUIScrollableArea scroll)
    {
        if (!initialized)
        {
            return;
        }

        int start = GetIndex(-scroll.contentContainer.transform.localPosition);
        // The end offset adds the visible length downward, so the range spans the whole viewport.
        // For example, offset 250, length 500 and row height 100 gives rows 2 to 7.
        int end = GetIndex(-scroll.contentContainer.transform.localPosition + Vector3.down * scroll.VisibleAreaLength);
        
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
        if (index < 0 || index >= dataList.Count || visiableItemList.ContainsKey(index))
        {
            return;
        }

        UIDynamicListItem newItem = itemPool.Pop();
        newItem.SetData(dataList[index]);
        newItem.transform.localPosition = GetItemPosition(index);
        newItem.gameObject.SetActive(true);
        newItem.Index = index;
        visiableItemList.Add(index, newItem);
    }

    private Vector3 GetItemPosition(int index)
    {
        Vector3 pos = Vector3.down * ((index + 0.5f) * itemScale.y);
        pos.z = 0;

        return pos;
    }

    private int GetIndex(Vector3 position)
    {
        return Mathf.FloorToInt(-position.y / itemScale.y);
    }

    private void DeleteItem(UIDynamicListItem item)
    {
        item.gameObject.SetActive(false);
        visiableItemList.Remove(item.Index);
        itemPool.Push(item);
    }

    private IEnumerator MakeItemObjs(int itemCont)
    {
        for (int i = 0; i < itemCont; i++)
        {
            GameObject itemObj = Instantiate(sampleItem.gameObject);
            UIDynamicListItem item = itemObj.GetComponent<UIDynamicListItem>();
            item.transform.parent = itemParent;
            item.transform.localScale = sampleItem.transform.localScale;
            item.gameObject.SetActive(false);
            itemPool.Push(item);
            // Waiting a frame between clones spreads the instantiation cost over several frames.
            yield return new WaitForEndOfFrame();
        }

        MakeItemObjsComplete();
    }
}
