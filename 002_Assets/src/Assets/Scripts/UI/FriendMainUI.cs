/*
 * Menu screen exposing one badge reference and reusing the base setup unchanged.
 */
using UnityEngine;

public class FriendMainUI : BaseMenuUI
{
	public BadgeObject strangersWhoAddMeBadge;

	public override void SetUI ( )
	{
		base.SetUI ( );
	}
}
