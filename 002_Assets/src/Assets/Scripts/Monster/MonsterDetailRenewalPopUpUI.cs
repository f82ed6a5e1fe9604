/*
 * Popup that fills each renewal slot from the renewal list of the currently chosen base monster. A
 * slot's renewalType is matched to an entry's DivergeIndex, and the base popup setup runs last.
 */
using System.Collections.Generic;
using UnityEngine;

public class MonsterDetailRenewalPopUpUI : BasePopUpUI
{
	public MonsterRenewalObject[] renewalObjects;

	public override void SetUI ()
	{
		List<MonsterRenewalInfo> renewalInfos = DataController.Instance.MonsterRenewalInfos [DataController.Instance.Player.Monsters [MonsterMenuLogic.BaseMonsterId].Index];
		for (int i = 0; i < this.renewalObjects.Length; i++) {
			MonsterRenewalInfo renewalInfo = renewalInfos.Find (I => I.DivergeIndex == (int)this.renewalObjects [i].renewalType);
			this.renewalObjects [i].Set (renewalInfo.EvolvedCharacterIndex, renewalInfo.NeedGold);
		}
		base.SetUI ();
	}
}
