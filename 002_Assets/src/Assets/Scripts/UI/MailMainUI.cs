/*
 * Mail screen that fills its list with one bar per player mail after the base setup. Each bar
 * receives the id of the mail at its position in Mails and is renamed with that index.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class MailMainUI : BaseMenuUI
{
	public InfiniteListPopulator mailBarsRoot;

	public GameObject mailBarPrefab;

	List< MailBarObject > _clonedMailBars = new List< MailBarObject > ( );

	public override void SetUI ( )
	{
		base.SetUI ( );

		mailBarsRoot.CheckAndSetTableView ( DataController.Instance.Player.Mails.Count , ( item , dataIndex ) =>
		{
			item.GetComponent< MailBarObject > ( ).SetMail ( DataController.Instance.Player.Mails.ElementAt ( dataIndex ).Value.Id );
			item.gameObject.name = "MailBar_" + dataIndex;
		} );

	}
}
