/*
 * Keeps a reusable pool of items under a UIScrollView. CheckAndSetTableView grows the pool to the
 * data count, hides the extras and stores the setter, and Refresh then calls that setter with each
 * visible item and its data index. RemoveAll destroys the pool, and drag ends are passed to an
 * optional callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// UIScrollView 에 붙어 데이터 수만큼 itemPrefab 을 만들어 채우는 리스트.
/// 만든 아이템은 재사용하고, 남는 아이템은 끈다.
/// </summary>
public class InfiniteListPopulator : MonoBehaviour
{
	public Transform itemPrefab;

	// 스크롤을 끌었다 놓았을 때 (다음 페이지 요청 등)
	public Action callWhenDragFinished;

	private List<InfiniteItemBehavior> _items = new List<InfiniteItemBehavior>();
	private Action<Transform, int> _setItem;
	private int _dataCount;

	void Start()
	{
		GetComponent<UIScrollView>().onDragFinished += OnDragFinished;
	}

	void OnDragFinished()
	{
		if (callWhenDragFinished != null)
		{
			callWhenDragFinished();
		}
	}

	public void CheckAndSetTableView(int dataCount, Action<Transform, int> setItem)
	{
		_dataCount = dataCount;
		_setItem = setItem;

		// The pool only grows: 10 items followed by a count of 4 leaves items 4 to 9 inactive.
		while (_items.Count < dataCount)
		{
			GameObject item = NGUITools.AddChild(gameObject, itemPrefab.gameObject);
			InfiniteItemBehavior behavior = item.GetComponent<InfiniteItemBehavior>();
			if (behavior == null)
			{
				behavior = item.AddComponent<InfiniteItemBehavior>();
			}
			_items.Add(behavior);
		}

		for (int i = 0; i < _items.Count; i++)
		{
			_items[i].gameObject.SetActive(i < dataCount);
		}

		Refresh();
	}

	public void Refresh()
	{
		if (_setItem == null)
		{
			return;
		}

		for (int i = 0; i < _dataCount; i++)
		{
			_items[i].itemDataIndex = i;
			_items[i].name = "item" + i;
			_setItem(_items[i].transform, i);
		}
	}

	public void RemoveAll()
	{
		foreach (InfiniteItemBehavior item in _items)
		{
			Destroy(item.gameObject);
		}

		_items.Clear();
		// _setItem is kept, but with a count of zero Refresh sets nothing until the next
		// CheckAndSetTableView.
		_dataCount = 0;
	}

	public void JumpToTop()
	{
		GetComponent<UIScrollView>().ResetPosition();
	}
}
