using UnityEngine;

/// <summary>
/// InfiniteListPopulator 가 만든 아이템. 보여주는 데이터의 번호를 갖는다.
/// </summary>
public class InfiniteItemBehavior : MonoBehaviour
{
	public int itemDataIndex;
}
