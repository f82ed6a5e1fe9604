/*
 * Fills an equipment summary widget made of an icon, a name label and a list of stat rows. Each
 * stat above zero takes the next free row in a fixed order, and unused rows stay hidden. Three Set
 * overloads share that row-filling walk: one reads an EquipmentInfo, one reads an
 * EquipmentInstance (or shows zeroed rows for afterItem when the slot is empty), and the
 * parameterless one reads the player's equipment by EquipId and adds the difference against the
 * equipment-change popup's before item. EquipId must be assigned before the parameterless Set is
 * called.
 */
using UnityEngine;
using System.Collections.Generic;

public class EquipItemInfoThumbObject : MonoBehaviour
{
	//위젯들
	public UILabel _equipItemName;
	public UISprite _equipIcon;
	/// <summary>
	/// Rows are reused in list order. Each Set path that fills rows hides them all, then turns on
	/// one row per positive stat. The list therefore needs as many entries as an item can have
	/// positive stats, up to seven, or indexing past its end throws.
	/// </summary>
	public List<BaseEquipItemAbility> _baseEquipItemAbilitys = new List<BaseEquipItemAbility>();
	
	/// <summary>
	/// Backing field of EquipId, read only by the parameterless Set to pick the player's equipment
	/// entry.
	/// </summary>
	private uint equipId;
	
	//초기화
	private void Start()
	{
	}
	
	//갱신
	private void Update ()
	{
	}
   
	/// <summary>
	/// Shows the stats of an equipment definition and leaves the icon and name untouched. Stats are
	/// visited in the order Atk, Hp, Accuracy, Cri, CriDamage, CriRegist, Dodge, and values of zero
	/// or below are skipped, so rows pack together. For example, with Atk 50, Hp 0, Cri 5 and the
	/// rest 0, row 0 shows 50 with AttackIcon, row 1 shows 5 with CriticalIcon, and all other rows
	/// stay hidden.
	/// </summary>
	public void Set(EquipmentInfo equipItemInfo)
	{
		Debug.Log("11");
		// Hide every row first, so rows left over from an item with more stats do not stay
		// visible.
		for ( int i = 0 ; i < _baseEquipItemAbilitys.Count; i ++ )
		{
			_baseEquipItemAbilitys[i].gameObject.SetActive( false );
		}
		
		// Index of the next free row; it advances only when a stat is shown.
		int index = 0;
		
		// The loop over 0..6 with its switch only fixes the display order of the seven stats.
		for ( int i =0; i < 7; i ++ )
		{
			switch ( i )
			{
				case 0 : 
					if ( equipItemInfo.Atk > 0 )
					{
						_baseEquipItemAbilitys[index].gameObject.SetActive( true );
						_baseEquipItemAbilitys[index].Set( "AttackIcon", equipItemInfo.Atk, true );						
						index ++;
					}
					break;
				case 1 : 
					if ( equipItemInfo.Hp > 0 )
					{
						_baseEquipItemAbilitys[index].gameObject.SetActive( true );
						_baseEquipItemAbilitys[index].Set("HpIcon", equipItemInfo.Hp, true );						
						index ++;
					}
					break;
				case 2 : 
					if ( equipItemInfo.Accuracy > 0 )
					{
						_baseEquipItemAbilitys[index].gameObject.SetActive( true );
						_baseEquipItemAbilitys[index].Set("HitIcon", equipItemInfo.Accuracy, true );						
						index ++;
					}
					break;
				case 3 : 
					if ( equipItemInfo.Cri > 0 )
					{
						_baseEquipItemAbilitys[index].gameObject.SetActive( true );
						_baseEquipItemAbilitys[index].Set("CriticalIcon", equipItemInfo.Cri, true );						
						index ++;
					}
					break;
				case 4 : 
					if ( equipItemInfo.CriDamage > 0 )
					{
						_baseEquipItemAbilitys[index].gameObject.SetActive( true );
						_baseEquipItemAbilitys[index].Set("CriticalDamageIcon", equipItemInfo.CriDamage, true );						
						index ++;
					}
					break;
				case 5 : 
					if ( equipItemInfo.CriRegist > 0 )
					{
						_baseEquipItemAbilitys[index].gameObject.SetActive( true );
						_baseEquipItemAbilitys[index].Set("CriticalResIcon", equipItemInfo.CriRegist, true );						
						index ++;
					}
					break;
				case 6 : 
					if ( equipItemInfo.Dodge > 0 )
					{
						_baseEquipItemAbilitys[index].gameObject.SetActive( true );
						_baseEquipItemAbilitys[index].Set("DodgeIcon", equipItemInfo.Dodge , true );						
						index ++;
					}
					break;
			}
		}
	}
	
	/// <summary>
	/// Shows an owned equipment instance. When equipItem is null, the icon and name are blanked. If
	/// afterItem is also given, each stat that afterItem has above zero gets a row with value 0, so
	/// the empty side of a comparison lines up row for row. When both are null, the rows keep
	/// whatever the previous call showed.
	/// </summary>
	public void Set(EquipmentInstance equipItem , EquipmentInstance afterItem = null )
	{
		Debug.Log("22");
		if ( equipItem == null )
		{
			_equipIcon.spriteName = string.Empty;
			_equipItemName.text = string.Empty;
			if ( afterItem != null )
			{
				// The rows are hidden only inside this branch, which is why they are left as they
				// were when afterItem is null too.
				for ( int i = 0 ; i < _baseEquipItemAbilitys.Count; i ++ )
				{
					_baseEquipItemAbilitys[i].gameObject.SetActive( false );
				}
				
				int index = 0;
				
				for ( int i =0; i < 7; i ++ )
				{
					switch ( i )
					{
						case 0 : 
							if ( afterItem.Atk > 0 )
							{
								_baseEquipItemAbilitys[index].gameObject.SetActive( true );
								// The value is 0 because the slot has no item; afterItem only
								// decides which rows appear.
								_baseEquipItemAbilitys[index].Set( "AttackIcon", 0, true );						
								index ++;
							}
							break;
						case 1 : 
							if ( afterItem.Hp > 0 )
							{
								_baseEquipItemAbilitys[index].gameObject.SetActive( true );
								_baseEquipItemAbilitys[index].Set("HpIcon", 0, true );						
								index ++;
							}
							break;
						case 2 : 
							if ( afterItem.Accuracy > 0 )
							{
								_baseEquipItemAbilitys[index].gameObject.SetActive( true );
								_baseEquipItemAbilitys[index].Set("HitIcon", 0, true );						
								index ++;
							}
							break;
						case 3 : 
							if ( afterItem.Cri > 0 )
							{
								_baseEquipItemAbilitys[index].gameObject.SetActive( true );
								_baseEquipItemAbilitys[index].Set("CriticalIcon", 0, true );						
								index ++;
							}
							break;
						case 4 : 
							if ( afterItem.CriDamage > 0 )
							{
								_baseEquipItemAbilitys[index].gameObject.SetActive( true );
								_baseEquipItemAbilitys[index].Set("CriticalDamageIcon", 0, true );						
								index ++;
							}
							break;
						case 5 : 
							if ( afterItem.CriRegist > 0 )
							{
								_baseEquipItemAbilitys[index].gameObject.SetActive( true );
								_baseEquipItemAbilitys[index].Set("CriticalResIcon", 0, true );						
								index ++;
							}
							break;
						case 6 : 
							if ( afterItem.Dodge > 0 )
							{
								_baseEquipItemAbilitys[index].gameObject.SetActive( true );
								_baseEquipItemAbilitys[index].Set("DodgeIcon", 0 , true );						
								index ++;
							}
							break;
					}
				}
			}
            
			// Stop here so the code below never reads equipItem while it is null.
			return;
		}

		// On this path the widgets are null-checked, unlike the blanking above, so a missing icon
		// or name label is simply skipped.
		if ( _equipIcon != null )
		{
			_equipIcon.atlas = ResourceController.Instance.GetEtcAtlas( ResourceController.EtcAtlas.EquipmentThumb );
			// IconIndex is zero-padded to three digits, so 7 becomes EquipThumb_007, looked up in
			// the equipment thumbnail atlas assigned on the line above.
			_equipIcon.spriteName = "EquipThumb_" + equipItem.IconIndex.ToString("000");
		}
		
		if ( _equipItemName != null )
		{
			_equipItemName.text = equipItem.Name;
		}
		

		for ( int i = 0 ; i < _baseEquipItemAbilitys.Count; i ++ )
		{
			_baseEquipItemAbilitys[i].gameObject.SetActive( false );
		}
		
		int index2 = 0;
		
		for ( int i =0; i < 7; i ++ )
		{
			switch ( i )
			{
				case 0 : 
					if ( equipItem.Atk > 0 )
					{
						_baseEquipItemAbilitys[index2].gameObject.SetActive( true );
						_baseEquipItemAbilitys[index2].Set( "AttackIcon", equipItem.Atk, true );						
						index2 ++;
					}
					break;
				case 1 : 
					if ( equipItem.Hp > 0 )
					{
						_baseEquipItemAbilitys[index2].gameObject.SetActive( true );
						_baseEquipItemAbilitys[index2].Set("HpIcon", equipItem.Hp, true );						
						index2 ++;
					}
					break;
				case 2 : 
					if ( equipItem.Accuracy > 0 )
					{
						_baseEquipItemAbilitys[index2].gameObject.SetActive( true );
						_baseEquipItemAbilitys[index2].Set("HitIcon", equipItem.Accuracy, true );						
						index2 ++;
					}
					break;
				case 3 : 
					if ( equipItem.Cri > 0 )
					{
						_baseEquipItemAbilitys[index2].gameObject.SetActive( true );
						_baseEquipItemAbilitys[index2].Set("CriticalIcon", equipItem.Cri, true );						
						index2 ++;
					}
					break;
				case 4 : 
					if ( equipItem.CriDamage > 0 )
					{
						_baseEquipItemAbilitys[index2].gameObject.SetActive( true );
						_baseEquipItemAbilitys[index2].Set("CriticalDamageIcon", equipItem.CriDamage, true );						
						index2 ++;
					}
					break;
				case 5 : 
					if ( equipItem.CriRegist > 0 )
					{
						_baseEquipItemAbilitys[index2].gameObject.SetActive( true );
						_baseEquipItemAbilitys[index2].Set("CriticalResIcon", equipItem.CriRegist, true );						
						index2 ++;
					}
					break;
				case 6 : 
					if ( equipItem.Dodge > 0 )
					{
						_baseEquipItemAbilitys[index2].gameObject.SetActive( true );
						_baseEquipItemAbilitys[index2].Set("DodgeIcon", equipItem.Dodge , true );						
						index2 ++;
					}
					break;
			}
		}
	}
	/// <summary>
	/// Shows the player's equipment with id EquipId and, for each stat, the change against the
	/// popup's before item. The change is the new value minus the before value, with the before
	/// value taken as 0 when there is no before item. For example, Atk 120 against 100 gives 20,
	/// and with no before item it gives 120. A stat that is 0 on the new item gets no row even if
	/// the before item had it, so a drop to zero is not shown.
	/// </summary>
	public void Set()
	{
		Debug.Log("33");
		// Both lookups run before the null check; the check stops the method only when the stored
		// entry itself is null.
		EquipmentInstance equipItem = DataController.Instance.Player.Equipments[equipId];
		EquipmentInstance beforItem = PopUpLogic.Instance.GetSubMenu( PopUpMenu.EquipChangeItem).GetComponent<EquipChangePopUpUI>().BeforeEquipInstance;
        
		if ( equipItem == null)
		{
			Debug.LogError ( "equipItem null" );
			return;
		}
		
		if ( _equipIcon != null )
		{
			_equipIcon.atlas = ResourceController.Instance.GetEtcAtlas( ResourceController.EtcAtlas.EquipmentThumb );
			_equipIcon.spriteName = "EquipThumb_" + equipItem.IconIndex.ToString("000");
		}
		
		if ( _equipItemName != null )
		{
			_equipItemName.text = equipItem.Name;
		}
		
		for ( int i = 0 ; i < _baseEquipItemAbilitys.Count; i ++ )
		{
			_baseEquipItemAbilitys[i].gameObject.SetActive( false );
		}
		
		int index = 0;
		
		for ( int i =0; i < 7; i ++ )
		{
			switch ( i )
			{
				case 0 : 
					if ( equipItem.Atk > 0 )
					{
						_baseEquipItemAbilitys[index].gameObject.SetActive( true );
						// beforeParam is worked out per stat, so a missing before item counts as 0
						// for every stat.
						int beforeParam = beforItem == null ? 0 : beforItem.Atk;
						_baseEquipItemAbilitys[index].Set( "AttackIcon", equipItem.Atk, true ,equipItem.Atk-beforeParam ,true );						
						index ++;
					}
					break;
				case 1 : 
					if ( equipItem.Hp > 0 )
					{
						int beforeParam = beforItem == null ? 0 : beforItem.Hp;
						
						_baseEquipItemAbilitys[index].gameObject.SetActive( true );
						_baseEquipItemAbilitys[index].Set("HpIcon", equipItem.Hp, true , equipItem.Hp-beforeParam , true );	
						
						index ++;
					}
					break;
				case 2 : 
					if ( equipItem.Accuracy > 0 )
					{
						_baseEquipItemAbilitys[index].gameObject.SetActive( true );
						int beforeParam = beforItem == null ? 0 : beforItem.Accuracy;
						
						_baseEquipItemAbilitys[index].Set("HitIcon", equipItem.Accuracy, true, equipItem.Accuracy-beforeParam , true );						
						index ++;
					}
					break;
				case 3 : 
					if ( equipItem.Cri > 0 )
					{
						_baseEquipItemAbilitys[index].gameObject.SetActive( true );
						int beforeParam = beforItem == null ? 0 : beforItem.Cri;
						
						_baseEquipItemAbilitys[index].Set("CriticalIcon", equipItem.Cri, true , equipItem.Cri-beforeParam , true);						
						index ++;
					}
					break;
				case 4 : 
					if ( equipItem.CriDamage > 0 )
					{
						int beforeParam = beforItem == null ? 0 : beforItem.CriDamage;
						_baseEquipItemAbilitys[index].gameObject.SetActive( true );
						_baseEquipItemAbilitys[index].Set("CriticalDamageIcon", equipItem.CriDamage, true , equipItem.CriDamage-beforeParam , true );						
						index ++;
					}
					break;
				case 5 : 
					if ( equipItem.CriRegist > 0 )
					{
						int beforeParam = beforItem == null ? 0 : beforItem.CriRegist;
						_baseEquipItemAbilitys[index].gameObject.SetActive( true );
						_baseEquipItemAbilitys[index].Set("CriticalResIcon", equipItem.CriRegist, true, equipItem.CriRegist-beforeParam , true);						
						index ++;
					}
					break;
				case 6 : 
					if ( equipItem.Dodge > 0 )
					{
						int beforeParam = beforItem == null ? 0 : beforItem.Dodge;
						_baseEquipItemAbilitys[index].gameObject.SetActive( true );
						_baseEquipItemAbilitys[index].Set("DodgeIcon", equipItem.Dodge , true , equipItem.Dodge-beforeParam , true );						
						index ++;
					}
					break;
			}
		}
	}
	/// <summary>
	/// Must be set before the parameterless Set, which reads it to find the equipment.
	/// </summary>
	public uint EquipId {
		get {
			return equipId;
		}
		set {
			equipId = value;
		}
	}
}
