/*
 * Shows a confirmation popup for putting the item with id afterEquipId onto the monster selected
 * in MonsterDetailLogic, in the slot type chosen in MonsterDetailEquipContent. AfterEquipId must
 * be set before SetUI runs. SetUI lays out the popup in one of two ways, depending on whether that
 * slot already holds an item, and fills the before and after item views. It then calls
 * ResetMyability to list the stat changes. EquipButtonClick sends the same monster and item ids to
 * InventoryLogic and closes the popup.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipChangePopUpUI : BasePopUpUI 
{
	public BaseThumbObject _monsterIcon;
	public UILabel _equipItemName;
	public EquipItemInfoThumbObject _beforeEquipItem;
	public EquipItemInfoThumbObject _afterEquipItem;
   
	private uint beforeEquipId;
	public uint BeEquipId
	{
		set{beforeEquipId = value;}
		get{return beforeEquipId;}
	}
	
	/// <summary>
	/// Id of the item the popup offers to equip; SetUI, ResetMyability and EquipButtonClick each
	/// look it up in the player's equipment table.
	/// </summary>
	private uint afterEquipId;
	public uint AfterEquipId
	{
		set{afterEquipId = value;}
		get{return afterEquipId;}
	}
	
	/// <summary>
	/// Item now in the selected slot; SetUI and ResetMyability assign it only when the slot is
	/// filled, and neither clears it when the slot is empty.
	/// </summary>
	private EquipmentInstance beforeEquipInstance;
	public EquipmentInstance BeforeEquipInstance
	{
		get{return beforeEquipInstance;}
	}
	public GameObject _buttonRoot;
	/// <summary>
	/// Pool of stat rows; ResetMyability hides every row and then shows one per nonzero stat of the
	/// new item, so the pool needs as many rows as such stats, up to seven.
	/// </summary>
	public List<BaseEquipItemAbility> _currentEquipAbilitys = new List<BaseEquipItemAbility>();
	public UISprite _popUpBg;
	public UILabel _dangerInfo;
	void Start () {
	
	}
	public void ClosePopup()
	{
		PopUpLogic.Instance.ClosePopUp ();
	}
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Fills the stat rows in a fixed order: attack, hp, accuracy, critical chance, critical
	/// damage, critical resist, dodge. Each row gets the monster's current total and a change,
	/// which is the new item's stat minus the same stat of the item in the slot, or minus zero when
	/// the slot is empty. For example, new Atk 30 replacing Atk 12 passes 18 as the attack change.
	/// A stat that is zero on the new item gets no row.
	/// </summary>
	void ResetMyability()
	{
		if(!string.IsNullOrEmpty(MonsterDetailLogic.MonsterId))
		{
			PlayerMonsterInfo myMonster = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];
			EquipmentInstance instance = DataController.Instance.Player.Equipments[afterEquipId];
			_equipItemName.text = "착용중:" + myMonster.Name;
			// This local hides the field; the conditional below also writes the field when the
			// slot is filled, and leaves the local null when it is empty.
			EquipmentInstance beforeEquipInstance;
			for(int i = 0;i < _currentEquipAbilitys.Count;++i)
			{
				_currentEquipAbilitys[i].gameObject.SetActive(false);
			}
			EquipmentType _equipType = MonsterDetailEquipContent._currentSelectType;
			beforeEquipInstance = myMonster.Equipments.ContainsKey(_equipType) ? this.beforeEquipInstance = myMonster.Equipments[_equipType] : null;
			int idx = 0;
			
			// i picks the stat while idx counts rows used so far, so shown stats fill rows from
			// the top with no gaps.
			for(int i = 0;i < 7;++i)
			{
                switch (i)
                {
                    case 0:
                        if (instance.Atk > 0)
                        {
							_currentEquipAbilitys[idx].gameObject.SetActive(true);
							int beforeStat = beforeEquipInstance == null ? 0 : beforeEquipInstance.Atk;
                            _currentEquipAbilitys[idx].Set("AttackIcon",myMonster.TotalDamage, false, instance.Atk - beforeStat,true);
						   	idx++;
                        }
                        break;

                    case 1:
						if(instance.Hp > 0)
						{
						    int beforeStat = beforeEquipInstance == null ? 0 : beforeEquipInstance.Hp;
							_currentEquipAbilitys[idx].gameObject.SetActive(true);
							_currentEquipAbilitys[idx].Set("HpIcon",myMonster.TotalHp, false,   instance.Hp-beforeStat,true);
							idx++;
						}
                        break;

                    case 2:
						if(instance.Accuracy > 0)
						{
						    int beforeStat = beforeEquipInstance == null ? 0 : beforeEquipInstance.Accuracy;
							_currentEquipAbilitys[idx].gameObject.SetActive(true);
							_currentEquipAbilitys[idx].Set("HitIcon",myMonster.TotalAttackAccuracy, false,    instance.Accuracy-beforeStat,true);
							idx++;
						}
                        break;

                    case 3:
                        if (instance.Cri > 0)
                        {
							int beforeStat = beforeEquipInstance == null ? 0 : beforeEquipInstance.Cri;
                            _currentEquipAbilitys[idx].gameObject.SetActive(true);
							_currentEquipAbilitys[idx].Set("CriticalIcon",myMonster.TotalCriticalChance, false,   instance.Cri-beforeStat,true);
							idx++;
                        }
                        break;

                    case 4:
                        if (instance.CriDamage > 0)
                        {
						    int beforeStat = beforeEquipInstance == null ? 0 : beforeEquipInstance.CriDamage;
							_currentEquipAbilitys[idx].gameObject.SetActive(true);
							_currentEquipAbilitys[idx].Set("CriticalDamageIcon",myMonster.TotalCriticalDamage, false,    instance.CriDamage-beforeStat,true);
							idx++;
                        }
                        break;

                    case 5:
                        if (instance.CriRegist > 0)
                        {
						    int beforeStat = beforeEquipInstance == null ? 0 : beforeEquipInstance.CriRegist;
							_currentEquipAbilitys[idx].gameObject.SetActive(true);
							_currentEquipAbilitys[idx].Set("CriticalResIcon",myMonster.TotalCriticalResist, false,   instance.CriRegist-beforeStat,true);
							idx++;
						}
                        break;

                    case 6:
                        if (instance.Dodge > 0)
                        {
						    int beforeStat = beforeEquipInstance == null ? 0 : beforeEquipInstance.Dodge;
							_currentEquipAbilitys[idx].gameObject.SetActive(true);
							_currentEquipAbilitys[idx].Set("DodgeIcon",myMonster.TotalAttackDodge, false,    instance.Dodge-beforeStat,true);
							idx++;
						}
                        break;
				}
			}
		}	
	}
	
	public override void SetUI()
	{
		// With no selected monster nothing is laid out here, but the base setup below still runs.
		if(!string.IsNullOrEmpty(MonsterDetailLogic.MonsterId))
		{
			PlayerMonsterInfo myMonster = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];
			_monsterIcon.SetThumb(myMonster.Id);
			EquipmentType _equipType = MonsterDetailEquipContent._currentSelectType;
		
			// A filled slot means a swap: buttons move to y 14, the background grows to 675 high,
			// and a warning formatted with the new item's name is shown.
			if(myMonster.Equipments.ContainsKey(_equipType))
			{
				_buttonRoot.transform.localPosition = new Vector3(0,14,0);
				_popUpBg.SetDimensions(598,675);
				string text = LangaugeController.Instance.GetText("EquipChangeDanger");
				System.Text.StringBuilder sb = new System.Text.StringBuilder();
				_dangerInfo.text = sb.AppendFormat(text, DataController.Instance.Player.Equipments[afterEquipId].Name).ToString();
				_beforeEquipItem.EquipId = myMonster.Equipments[_equipType].Id;
				beforeEquipInstance = myMonster.Equipments[_equipType];
				_beforeEquipItem.Set(this.beforeEquipInstance,null);
				_afterEquipItem.EquipId = afterEquipId;
				_afterEquipItem.Set();
			}else
			{
				_dangerInfo.text = string.Empty;
				_buttonRoot.transform.localPosition = new Vector3(0,100,0);
				_popUpBg.SetDimensions(598,596);
				// With an empty slot the warning is cleared, buttons sit at y 100, the background
				// is 596 high, and the before view gets only the new item as its second argument.
				_beforeEquipItem.Set(null,DataController.Instance.Player.Equipments[afterEquipId]);
				_afterEquipItem.EquipId = afterEquipId;
				_afterEquipItem.Set();
			}
			// Runs after the branch has set beforeEquipInstance for a filled slot.
			ResetMyability();
		}
		base.SetUI();
	}
	
	public void EquipButtonClick()
	{
		// The popup closes right after the equip call returns, using the same ids SetUI displayed.
		PlayerMonsterInfo me = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];
		InventoryLogic.Instance.EquipmentSetOn(me.Id,afterEquipId);
		PopUpLogic.Instance.ClosePopUp();
	}
	
	public void ComposeButtonClick()
	{
		
	}
	
	public void SellButtonClick()
	{
	}
}
