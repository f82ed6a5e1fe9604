/*
 * Equipment slot on the monster detail screen. It keeps the id of the item shown (0 means empty)
 * and lays out that item's nonzero stats in a list of ability rows. Start wires the empty-slot
 * button to OnEquipEmptyClick. Clicking an empty slot closes the detail view, switches the
 * equipment tab to this slot's type and opens the inventory. SetIcon and EmptyIcon set the id that
 * this click checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class MonsterDetailEquipObject : MonoBehaviour
{
	public UISprite _equipIcon;
	public UIButtonMessage _equipEmptyButton;

	/// <summary>
	/// Reusable stat rows, filled in order by SetEquipAbility. The list must have at least as many
	/// rows as the item has positive stats.
	/// </summary>
	public List<BaseEquipItemAbility> _baseEquipItemAbilitys = new List<BaseEquipItemAbility>();

	/// <summary>
	/// Zero marks an empty slot; SetIcon sets a real id and EmptyIcon resets it to 0.
	/// </summary>
	private uint equipId;
	public uint EquipId {
		get{return equipId;}
		set{equipId = value;}
	}
	public EquipmentType equipType;

	void Start ()
	{
		// Sends the button's message to this object, so the method named here must stay public on
		// this component.
		_equipEmptyButton.target = gameObject;
		_equipEmptyButton.functionName = "OnEquipEmptyClick";
	}
	
	void Update ()
	{
	
	}

	public void OnEquipEmptyClick ()
	{
		// Does nothing while no monster is selected on the detail screen.
		if (string.IsNullOrEmpty (MonsterDetailLogic.MonsterId)) {
			return;
		}
		// Only an empty slot reacts; a slot holding an item ignores the click.
		if (equipId == 0) {
			InventoryLogic.IsEquipChange = true;
			MonsterDetailLogic.Instance.CloseMonsterDetail ();
			EquipmentType equipType2 = MonsterDetailEquipContent._currentSelectType;
			// The tab is switched only when a different type is selected, and only for armour,
			// shoe and weapon slots.
			if (equipType2 != equipType) {
				if (equipType == EquipmentType.Armour) {
					MonsterDetailLogic.Instance.subMenus [0].GetComponent<MonsterDetailUINew> ().contents [4].GetComponent<MonsterDetailEquipContent> ().ArmourTabClick ();
				} else if (equipType == EquipmentType.Shoe) {
					MonsterDetailLogic.Instance.subMenus [0].GetComponent<MonsterDetailUINew> ().contents [4].GetComponent<MonsterDetailEquipContent> ().ShoeTabClick ();
				} else if (equipType == EquipmentType.Weapon) {
					MonsterDetailLogic.Instance.subMenus [0].GetComponent<MonsterDetailUINew> ().contents [4].GetComponent<MonsterDetailEquipContent> ().WeaponTabClick ();
				}
			}
			MenuLogic.Instance.SetMenu (MainMenu.Inventory, 16);
		}
	}

	public void EmptyIcon ()
	{
		equipId = 0;
		string sprName = "Thumb_Plus";
		_equipIcon.atlas = ResourceController.Instance.GetEtcAtlas (ResourceController.EtcAtlas.Common);
		_equipIcon.spriteName = sprName;
	}

	public void SetIcon (EquipmentInstance equipInstance)
	{
		equipId = equipInstance.Id;
		_equipIcon.atlas = ResourceController.Instance.GetEtcAtlas (ResourceController.EtcAtlas.EquipmentThumb);
		_equipIcon.spriteName = "EquipThumb_" + equipInstance.IconIndex.ToString ("000");
	}

	public void OtherHideAbility ()
	{
		foreach (BaseEquipItemAbility baseEquipItemAbility in _baseEquipItemAbilitys) {
			baseEquipItemAbility.OtherHide ();
		}
	}

	public void HideAbility ()
	{
		Debug.Log ("HideAbility");
		foreach (BaseEquipItemAbility baseEquipItemAbility in _baseEquipItemAbilitys) {
			baseEquipItemAbility.Hide ();
		}
	}

	public void SetEquipAbility (EquipmentInstance equipInstance)
	{
		// All rows are hidden first, so rows left from a previous item never stay visible.
		for (int i = 0; i < _baseEquipItemAbilitys.Count; i++) {
			_baseEquipItemAbilitys [i].gameObject.SetActive (false);
		}
		int eequipType = 0;
		// Fills rows top-down, skipping stats that are zero or below, in the order Atk, Hp,
		// Accuracy, Cri, CriDamage, CriRegist, Dodge. E.g. Atk 5, Hp 0, Accuracy 3 puts attack in
		// row 0 and hit in row 1.
		for (int j = 0; j < 7; j++) {
			switch (j) {
			case 0:
				if (equipInstance.Atk > 0) {
					_baseEquipItemAbilitys [eequipType].gameObject.SetActive (true);
					_baseEquipItemAbilitys [eequipType].Set ("AttackIcon", equipInstance.Atk);
					eequipType++;
				}
				break;
			case 1:
				if (equipInstance.Hp > 0) {
					_baseEquipItemAbilitys [eequipType].gameObject.SetActive (true);
					_baseEquipItemAbilitys [eequipType].Set ("HpIcon", equipInstance.Hp);
					eequipType++;
				}
				break;
			case 2:
				if (equipInstance.Accuracy > 0) {
					_baseEquipItemAbilitys [eequipType].gameObject.SetActive (true);
					_baseEquipItemAbilitys [eequipType].Set ("HitIcon", equipInstance.Accuracy);
					eequipType++;
				}
				break;
			case 3:
				if (equipInstance.Cri > 0) {
					_baseEquipItemAbilitys [eequipType].gameObject.SetActive (true);
					_baseEquipItemAbilitys [eequipType].Set ("CriticalIcon", equipInstance.Cri);
					eequipType++;
				}
				break;
			case 4:
				if (equipInstance.CriDamage > 0) {
					_baseEquipItemAbilitys [eequipType].gameObject.SetActive (true);
					_baseEquipItemAbilitys [eequipType].Set ("CriticalDamageIcon", equipInstance.CriDamage);
					eequipType++;
				}
				break;
			case 5:
				if (equipInstance.CriRegist > 0) {
					_baseEquipItemAbilitys [eequipType].gameObject.SetActive (true);
					_baseEquipItemAbilitys [eequipType].Set ("CriticalResIcon", equipInstance.CriRegist);
					eequipType++;
				}
				break;
			case 6:
				if (equipInstance.Dodge > 0) {
					_baseEquipItemAbilitys [eequipType].gameObject.SetActive (true);
					_baseEquipItemAbilitys [eequipType].Set ("DodgeIcon", equipInstance.Dodge);
					eequipType++;
				}
				break;
			}
		}
	}
}
