using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 등록된 위젯들의 depth 를 화면 위쪽에 있는 것이 뒤로 가도록 정렬한다.
/// </summary>
public class DepthControl : MonoBehaviour
{
	public int depthStep = 10;

	private List<UIWidget> _targets = new List<UIWidget>();

	public void AddTarget(UIWidget target)
	{
		if (!_targets.Contains(target))
		{
			_targets.Add(target);
		}
	}

	public void RemoveTarget(UIWidget target)
	{
		_targets.Remove(target);
	}

	private void LateUpdate()
	{
		_targets.RemoveAll(l => l == null);
		_targets.Sort((a, b) => b.transform.position.y.CompareTo(a.transform.position.y));

		for (int i = 0; i < _targets.Count; i++)
		{
			_targets[i].depth = depthStep * (i + 1);
		}
	}
}
