/*
 * Wires the equipment menu's four buttons to handlers that open the inventory's equip view, the
 * crafting and compose popups, or the equipment shop once its items are loaded. SetUI can open the
 * compose popup once when DataController asks for it. UpdateUI shows the collect badge only while
 * a free equipment piece can still be taken.
 */
using UnityEngine;

public class BattleEquipmentUI : BaseMenuUI
{
	public UIButtonMessage _equipInvenButton;					
	public UIButtonMessage _equipCollectButton;					
	public UIButtonMessage _equipComposeButton;					
	public UIButtonMessage _equipShopButton;
	public GameObject _equipCollectOpenIcon;
	
	// Use this for initialization
	void Start ()
	{
		// UIButtonMessage calls the handler by name on target, so each functionName string must
		// match a method below exactly.
		_equipInvenButton.target = this.gameObject;
		_equipInvenButton.functionName = "OnEquipInvenClick";
		
		_equipCollectButton.target = this.gameObject;
		_equipCollectButton.functionName = "OnEquipCollectClick";
		
		_equipComposeButton.target = this.gameObject;
		_equipComposeButton.functionName = "OnEquipComposeClick";
		
		_equipShopButton.target = this.gameObject;
		_equipShopButton.functionName = "OnEquipShopClick";
	}
	
	void OnEquipInvenClick()
	{
		Debug.Log("OnEquipInvenClick");
		// The back scene points at the Equipment menu, so the inventory knows where to return.
		DataController.Instance.BackScene = new BackScene(MainMenu.Equipment, 0);
		MenuLogic.Instance.SetMenu(MainMenu.Inventory, (int)InventoryMenu.SetEquip);
	}
	
	void OnEquipCollectClick()
	{
		Debug.Log("OnEquipCollectClick");
		PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentCraftHome);
	}
	
	void OnEquipComposeClick()
	{
		Debug.Log("OnEquipComposeClick");
		PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentCraftCompose);
	}
	
	void OnEquipShopClick()
	{
		Debug.Log("OnEquipShopClick");
		// Until the flag says the equipment store items are loaded, a click asks the server for
		// them; after that it opens the exchange popup directly.
		if(!CommonValue.GetEquipItem)
		{
			ShopNetwork.GetStoreItem(StoreType.EquipMent);
		}
		else
		{
			PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipMentExchange);
		}
	}
	
	public override void SetUI ()
	{
		if(DataController.Instance.ShowEquipPopUpUI)
		{
			// The flag is cleared before the popup opens, so the compose popup opens once per
			// request rather than on every SetUI.
			DataController.Instance.ShowEquipPopUpUI = false;
			OnEquipComposeClick();
		}
		
		base.SetUI();
		UpdateUI();
	}
	
	public override void UpdateUI ()
	{
		// For example, 3 tries used leaves 2, so the badge follows CanTakeFreeEquipmentPiece; 5
		// tries used leaves 0 and hides it.
		if((5 - DataController.Instance.Player.FreeEquipmentPieceTriedCount) > 0)
		{
			if(DataController.Instance.Player.CanTakeFreeEquipmentPiece() == false)
			{
				_equipCollectOpenIcon.SetActive(false);
			}
			else
			{
				_equipCollectOpenIcon.SetActive(true);
			}
		}
		else
		{
			_equipCollectOpenIcon.SetActive(false);
		}
		
		base.UpdateUI();
	}
}
