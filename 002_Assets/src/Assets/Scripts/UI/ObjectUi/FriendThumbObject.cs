/*
 * A thumbnail whose click and long-click handlers are supplied by its owner through the two public
 * actions; an action left null makes that input do nothing.
 */
using UnityEngine;

public class FriendThumbObject : BaseThumbObject {
	#region 개체 변수 [콜 백]
	public System.Action callWhenClick;
	public System.Action callWhenLongClick;
	#endregion
	
	#region override 메서드 [마우스 클릭 응답]
	public override void CallWhenClick()
	{
		if( callWhenClick != null )	callWhenClick.Invoke();
	}
	
	protected override void CallWhenLongClick()
	{
		if( callWhenLongClick != null )	callWhenLongClick.Invoke();
	}
	#endregion
}
