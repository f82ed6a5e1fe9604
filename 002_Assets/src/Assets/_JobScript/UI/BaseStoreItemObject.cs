/*
 * Drives one store slot in a Unity UI. Set or VipHonorItemSet fills the slot's labels and sprites
 * from a StoreInfo and stores that StoreInfo and the StoreType, and Start points the buy button at
 * OnItemBuyClick, which reads those stored values when the slot is tapped. A tap runs three checks
 * in order: is the item sold out, can the player afford it from the DataController balance for its
 * currency, and what kind of reward is it. The reward kind picks the confirmation UI, and
 * confirming ends in ShopNetwork.BuyStoreItem. Cancel and close paths reopen the store popup that
 * matches the stored StoreType, so a fill call must come before any tap can do anything.
 */
using System;
using System.Text;
using UnityEngine;
using LitJson; 

/// <summary>
/// One slot MonoBehaviour; every purchase decision reads the _storeInfo and _storeType fields that
/// the last fill call left behind.
/// </summary>
public class BaseStoreItemObject : MonoBehaviour 
{
	
	private RewardType _rewardType;
	private CurrencyType _currencyType;

	/// <summary>
	/// Public copy of storeInfo.index, written by both fill methods; the click handler reads
	/// _storeInfo.index, not this field.
	/// </summary>
	public int _index;
	/// <summary>
	/// Shows the price as text, tinted red when the player's balance for the item's currency is
	/// below the price and black otherwise.
	/// </summary>
	public UILabel _price;
	public UISprite _Icon;
	/// <summary>
	/// Wired to this component by name in Start, not through the inspector target.
	/// </summary>
	public UIButtonMessage _itemBuyButton;

	/// <summary>
	/// Null until Set or VipHonorItemSet runs; OnItemBuyClick returns at once while it is null.
	/// </summary>
	private StoreInfo _storeInfo;
	/// <summary>
	/// Filled through the out parameter of CommonValue.SetPvpRewardIcon and used as argument {0} of
	/// the ItemBuyContent confirmation text.
	/// </summary>
	private string _itemName;

	/// <summary>
	/// Count label: "x1" for Formation and Monster rewards, otherwise "x" followed by
	/// storeInfo.cnt.
	/// </summary>
	public UILabel _cnt;

	/// <summary>
	/// Background behind the price; its sprite name is chosen by the item's currency type.
	/// </summary>
	public UISprite _pvpPriceBg;
	/// <summary>
	/// Chooses which purchase branch runs and which store popup the cancel and close callbacks
	/// reopen.
	/// </summary>
	private StoreType _storeType;
	/// <summary>
	/// Shown only when isSoldOut is exactly 1.
	/// </summary>
	public UISprite _soldOutIcon;
	/// <summary>
	/// Cover sprite over the thumbnail, used for monster covers and for both puzzle reward kinds.
	/// </summary>
	public UISprite _thumbCover;
	/// <summary>
	/// Star strip, shown only for Monster and MonsterPuzzle rewards.
	/// </summary>
	public UISprite _star;
	/// <summary>
	/// Shown by Set when badgeIndex is positive; VipHonorItemSet does not touch it.
	/// </summary>
	public UISprite badgeIcon;

	// Use this for initialization
	void Start () {
		// UIButtonMessage sends its function name as a message to the target object, so the string
		// must match the private method name below; a rename breaks the button without a compile
		// error.
		_itemBuyButton.target = this.gameObject;
		_itemBuyButton.functionName = "OnItemBuyClick";
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	

	/// <summary>
	/// Reached only through the UIButtonMessage set up in Start. The handler branches on store
	/// type, then on currency, sold-out state, affordability and reward type. Every delegate it
	/// creates captures this, so _storeInfo and _storeType are read when the popup button is
	/// pressed, not when the delegate is built. A fill call made in between therefore changes what
	/// gets bought or reopened.
	/// </summary>
	private void OnItemBuyClick()
	{
		
		// A slot that was never filled has nothing to buy, and every branch below dereferences
		// _storeInfo.
		if (_storeInfo == null)
			return;

	

		// Honor, Normarl and EquipMent share one currency-based flow. Pvp always charges PvpPoint.
		// Random has its own currency flow that always returns to the mystery shop. Any other
		// store type does nothing.
		switch (_storeType)
		{
		case StoreType.Honor:
		case StoreType.Normarl:
		case StoreType.EquipMent:
  			// Only Gold and SoulStone are handled here; an item priced in any other currency
  			// ignores the tap.
  			switch (_storeInfo.currencyType) 
			{
			case CurrencyType.Gold:



				
				// Any nonzero isSoldOut blocks the purchase here, while the sold-out icon is lit
				// only for exactly 1.
				if (_storeInfo.isSoldOut != 0)
				{
					// The sold-out message offers only Confirm, which reopens the store popup for
					// the current store type so the player lands back in the list.
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("ShopIsSoldOut"), new ButtonInfo("Confirm", ButtonType.PositiveButton, 
					                          																						   delegate
					                          {

						switch (_storeType)
						{
   							case StoreType.Honor: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore); break;
							case StoreType.Normarl: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore); break;
							case StoreType.EquipMent : PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipMentExchange); break;
							
						}
					}));

				}
				else
				{
					// Strict comparison: a price equal to the balance passes. With Gold 500, a
					// price of 500 goes on to the reward switch, and a price of 501 shows the
					// message.
					if (_storeInfo.price > DataController.Instance.Player.Gold)
					{
						// Confirm sends the player to the GoldShop popup. Cancel reopens the
						// originating store. The return below ends the tap without a purchase
						// either way.
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("NotenoughGold"),
						                              new ButtonInfo("Confirm", ButtonType.PositiveButton, 
						                               delegate
						                               {
							PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoldShop);
						}), new ButtonInfo("Cancel", ButtonType.NegativeButton, 
					                   delegate
						               {
							switch (_storeType)
							{
   								case StoreType.Honor: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore); break;
								case StoreType.Normarl: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore); break;
								case StoreType.Random: PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop); break;
								case StoreType.Pvp: PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop); break;
								case StoreType.EquipMent : PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipMentExchange); break;
								
							}
						}));
						return;
					}
					
					
					
					
					// Once affordability passes, the reward type picks the confirmation UI; each
					// branch reaches ShopNetwork.BuyStoreItem only from a positive callback.
					switch (_storeInfo.rewardType)
					{
					case RewardType.MonsterPuzzle:
					case RewardType.Monster:

						// The store popup is closed first. The monster index and store type go
						// into MonsterDetailLogic's static fields before the detail view opens,
						// and its callback closes the view before sending the purchase.
						PopUpLogic.Instance.ClosePopUp();
						MonsterDetailLogic.Index = _storeInfo.index;
						MonsterDetailLogic.StoreType = _storeType;

						// The third argument is the action run from the detail view; here it
						// closes the view and then calls BuyStoreItem with the captured fields.
						MonsterDetailLogic.Instance.OpenMonsterDetail(0, null,
						delegate
						{
							MonsterDetailLogic.Instance.CloseMonsterDetail();

							ShopNetwork.BuyStoreItem(_storeInfo, _storeType);
						});
						break;
					case RewardType.Formation:

						// The formation index is placed in a static field before the
						// SetFormationCheck popup opens, so that popup needs no argument for it
						// and shows empty title and message strings.
						SetFormationCheckPopUp.formationIndex = _storeInfo.index;
						
						// Buy closes the check popup and sends the purchase; Cancel closes it and
						// reopens the store for the current type.
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.SetFormationCheck, string.Empty, string.Empty,
						                              new ButtonInfo("Buy", ButtonType.PositiveButton, 
						                               delegate
						                               {
						Debug.Log("2");
						PopUpLogic.Instance.ClosePopUp();
						ShopNetwork.BuyStoreItem(_storeInfo, _storeType);
						
					}), new ButtonInfo("Cancel", ButtonType.NegativeButton, 
					                   delegate
					                   {
						Debug.Log("1");
						PopUpLogic.Instance.ClosePopUp();
						switch (_storeType)
						{
							case StoreType.Honor: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore); break;
							case StoreType.Normarl: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore); break;
							case StoreType.Random: PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop); break;
							case StoreType.Pvp: PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop); break;
							case StoreType.EquipMent : PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipMentExchange); break;
						}
					}));
						break;
					
					case RewardType.EquipmentPuzzle:
					case RewardType.Equipment:
						
						PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().type = EquipInfoPopupType.EquipBuy;
						PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().EquipId =  (uint)_storeInfo.index;
						
						// Unlike the other buy paths, this callback calls no ClosePopUp itself; it
						// only sends the purchase.
						PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().equipBuyCallBack = delegate
						{
							  ShopNetwork.BuyStoreItem(_storeInfo, _storeType);
						};
						
						// Runs when the equipment info popup is closed without buying, returning
						// the player to the matching store.
						PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().equipCloseCallBack = delegate
						{
							switch (_storeType)
							{
						   	    case StoreType.Honor: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore); break;
							    case StoreType.Normarl: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore); break;
							    case StoreType.Random: PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop); break;
							    case StoreType.Pvp: PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop); break;
							    case StoreType.EquipMent : PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipMentExchange); break;

							}
						};
						
						// Opened last, after its component has been configured, so its first frame
						// already sees the buy mode and id.
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipItemInfo);
						
						break;
						
					// Every other reward type gets a plain confirm dialog whose body is the
					// localized ItemBuyContent text with _itemName filled into it.
					default:
						// A fresh builder per tap. AppendFormat treats the localized text as a
						// composite format string, so a placeholder beyond {0} in that text would
						// throw a FormatException.
						StringBuilder stringBuilder = new StringBuilder();
						
						string message = stringBuilder
							.AppendFormat(LangaugeController.Instance.GetText ("ItemBuyContent"), _itemName).ToString();
						
						// Confirm closes the dialog and buys; Cancel closes it and reopens the
						// store for the current type.
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), message,
						                              new ButtonInfo("Confirm", ButtonType.PositiveButton, 
						                               delegate
						                               {
							PopUpLogic.Instance.ClosePopUp();
							ShopNetwork.BuyStoreItem(_storeInfo, _storeType);
						}), new ButtonInfo("Cancel", ButtonType.NegativeButton, 
					                   delegate
						               {
							PopUpLogic.Instance.ClosePopUp();
							switch (_storeType)
							{
								case StoreType.Honor: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore); break;
								case StoreType.Normarl: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore); break;
								case StoreType.EquipMent : PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipMentExchange); break;	
							}
						}));
						break;
					}
				}	



				break;
			// Mirrors the Gold flow, but checks the SoulStone balance, and the shortfall path
			// offers the SoulStoneShop instead of the GoldShop.
			case CurrencyType.SoulStone:
		
				// Same nonzero sold-out rule as the Gold path; Confirm returns to the store for
				// the current type.
				if (_storeInfo.isSoldOut != 0)
				{
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("ShopIsSoldOut"), new ButtonInfo("Confirm", ButtonType.PositiveButton, 
					                                                                                                                   delegate {

						switch (_storeType)
						{
							case StoreType.Honor: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore); break;
							case StoreType.Normarl: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore); break;
							case StoreType.Random: PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop); break;
							case StoreType.Pvp: PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop); break;
							case StoreType.EquipMent : PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipMentExchange); break;
						}
					}));
				}
				else
				{
					// Strict comparison against SoulStone: SoulStone 30 and price 30 proceeds,
					// price 31 shows the message.
					if (_storeInfo.price > DataController.Instance.Player.SoulStone)
					{
						// Confirm opens the SoulStoneShop popup. Cancel reopens the store. The
						// return keeps the reward switch from running.
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("NotenoughGoldToCand"),
						                              new ButtonInfo("Confirm", ButtonType.PositiveButton, 
						                               delegate
						                               {
							PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop);
						}), new ButtonInfo("Cancel", ButtonType.NegativeButton, 
					                   delegate
						               {
							switch (_storeType)
							{
								case StoreType.Honor: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore); break;
								case StoreType.Normarl: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore); break;
								case StoreType.Random: PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop); break;
								case StoreType.Pvp: PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop); break;
								case StoreType.EquipMent : PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipMentExchange); break;
							}
						}));
						return;
					}
					
					
					
					
					// Same reward dispatch as the Gold path, now reached only after the SoulStone
					// balance check.
					switch (_storeInfo.rewardType)
					{
					case RewardType.MonsterPuzzle:
					case RewardType.Monster:

						// Static MonsterDetailLogic state must be set before OpenMonsterDetail;
						// the callback closes the view and then buys.
						PopUpLogic.Instance.ClosePopUp();
						MonsterDetailLogic.Index = _storeInfo.index;
						MonsterDetailLogic.StoreType = _storeType;

						MonsterDetailLogic.Instance.OpenMonsterDetail(0, null,
						delegate
						{
							MonsterDetailLogic.Instance.CloseMonsterDetail();

							ShopNetwork.BuyStoreItem(_storeInfo, _storeType);
						});
						break;
					case RewardType.Formation:

						// Static formation index first, then the check popup with Buy and Cancel.
						SetFormationCheckPopUp.formationIndex = _storeInfo.index;
						
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.SetFormationCheck, string.Empty, string.Empty,
						                              new ButtonInfo("Buy", ButtonType.PositiveButton, 
						                               delegate
						                               {
							Debug.Log("4");
							PopUpLogic.Instance.ClosePopUp();
							ShopNetwork.BuyStoreItem(_storeInfo, _storeType);
							
						}), new ButtonInfo("Cancel", ButtonType.NegativeButton, 
					                   delegate
					                   {
						Debug.Log("3");
						PopUpLogic.Instance.ClosePopUp();
						switch (_storeType)
						{
							case StoreType.Honor: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore); break;
							case StoreType.Normarl: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore); break;
							case StoreType.Random: PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop); break;
							case StoreType.Pvp: PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop); break;
							case StoreType.EquipMent : PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipMentExchange); break;
						}
					}));
						break;
					
					case RewardType.EquipmentPuzzle:
					case RewardType.Equipment:
						
						// The equipment info popup is configured through its component before it
						// opens, as in the Gold path.
						PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().type = EquipInfoPopupType.EquipBuy;
						PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().EquipId =  (uint)_storeInfo.index;
						
						PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().equipBuyCallBack = delegate
						{
							ShopNetwork.BuyStoreItem(_storeInfo, _storeType);
						};
						
						// The close callback picks the return popup from the current store type.
						PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().equipCloseCallBack = delegate
						{
							switch (_storeType)
							{
							    case StoreType.Honor: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore); break;
							    case StoreType.Normarl: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore); break;
							    case StoreType.Random: PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop); break;
							    case StoreType.Pvp: PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop); break;
							    case StoreType.EquipMent : PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipMentExchange); break;
							}
						};
						
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipItemInfo);
						
						break;
						
					default:
						// Generic confirmation for the remaining reward types, formatted from
						// ItemBuyContent and _itemName.
						StringBuilder stringBuilder = new StringBuilder();
						
						string message = stringBuilder
							.AppendFormat(LangaugeController.Instance.GetText ("ItemBuyContent"), _itemName).ToString();
						
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), message,
						                              new ButtonInfo("Confirm", ButtonType.PositiveButton, 
						                               delegate
						                               {
							PopUpLogic.Instance.ClosePopUp();
							ShopNetwork.BuyStoreItem(_storeInfo, _storeType);
						}), new ButtonInfo("Cancel", ButtonType.NegativeButton, 
					                   delegate
						               {
							PopUpLogic.Instance.ClosePopUp();
							switch (_storeType)
							{
								case StoreType.Honor: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore); break;
								case StoreType.Normarl: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore); break;
								case StoreType.Random: PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop); break;
								case StoreType.Pvp: PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop); break;
								case StoreType.EquipMent : PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipMentExchange); break;
							}
						}));
						break;
					}
				}

				break;
			}
			break;



				// The PvP store has no currency switch: the price is always compared with
				// PvpPoint, whatever currencyType the item carries.
				case StoreType.Pvp:

			// Both the sold-out and shortfall messages offer a single Confirm that reopens
			// PvpStoreShop; there is no top-up shop for PvP points.
			if (_storeInfo.isSoldOut != 0)
			{
				PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage,LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("ShopIsSoldOut"),new ButtonInfo("Confirm", ButtonType.PositiveButton, 
					delegate {
						
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop);
					}));	
			}
			else
			{
				// Strict comparison: PvpPoint 100 buys an item priced 100, but not one priced 101.
				if (_storeInfo.price > DataController.Instance.Player.PvpPoint)
				{
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("PvpPointLag"),new ButtonInfo("Confirm", ButtonType.PositiveButton, 
						delegate {
						
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop);
					}));
					return;
				}
				
				
				
				
				// Reward dispatch for the PvP store; monster and generic purchases pass
				// StoreType.Pvp as a literal, which equals _storeType inside this branch.
				switch (_storeInfo.rewardType)
				{
				case RewardType.MonsterPuzzle:
				case RewardType.Monster:


					// Closes the PvP store before the monster detail view opens; the detail
					// callback sends the purchase.
					PopUpLogic.Instance.ClosePopUp();
					MonsterDetailLogic.Index = _storeInfo.index;
					MonsterDetailLogic.StoreType = _storeType;

					MonsterDetailLogic.Instance.OpenMonsterDetail(0, null,
					delegate
					{
						MonsterDetailLogic.Instance.CloseMonsterDetail();
		
					  	   ShopNetwork.BuyStoreItem(_storeInfo,  StoreType.Pvp);
					});
					break;
				case RewardType.Formation:
					
					// Formation check for PvP: Buy purchases, and Cancel reopens the store chosen
					// from _storeType.
					SetFormationCheckPopUp.formationIndex = _storeInfo.index;
					
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.SetFormationCheck, string.Empty, string.Empty,
					                              new ButtonInfo("Buy", ButtonType.PositiveButton, 
					                               delegate
					                               {
						Debug.Log("6");
						PopUpLogic.Instance.ClosePopUp();
						ShopNetwork.BuyStoreItem(_storeInfo, _storeType);
						
					}), new ButtonInfo("Cancel", ButtonType.NegativeButton, 
				                   delegate
					               {
						Debug.Log("5");
						PopUpLogic.Instance.ClosePopUp();
						switch (_storeType)
						{
							case StoreType.Honor: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore); break;
							case StoreType.Normarl: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore); break;
							case StoreType.Random: PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop); break;
							case StoreType.Pvp: PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop); break;
						}
					}));
					break;
					
					
					
				case RewardType.EquipmentPuzzle:
				case RewardType.Equipment:
					// Equipment purchase through the EquipItemInfo popup, configured before it
					// opens.
					PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().type = EquipInfoPopupType.EquipBuy;
					PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().EquipId =  (uint)_storeInfo.index;
					
					PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().equipBuyCallBack = delegate
					{
						ShopNetwork.BuyStoreItem(_storeInfo, _storeType);
					};
					
					PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().equipCloseCallBack = delegate
					{
						switch (_storeType)
						{
						    case StoreType.Honor: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore); break;
						    case StoreType.Normarl: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore); break;
						    case StoreType.Random: PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop); break;
						    case StoreType.Pvp: PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop); break;
						}
					};
					
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipItemInfo);
					
					break;
				// Generic confirm; both its Confirm and Cancel first close the dialog, and Cancel
				// goes straight back to PvpStoreShop.
				default:
					StringBuilder stringBuilder = new StringBuilder();
					
					string message = stringBuilder
						.AppendFormat(LangaugeController.Instance.GetText ("ItemBuyContent"), _itemName).ToString();
					
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), message,
					                              new ButtonInfo("Confirm", ButtonType.PositiveButton, 
					                               delegate
					                               {
						PopUpLogic.Instance.ClosePopUp();
						
						ShopNetwork.BuyStoreItem(_storeInfo, StoreType.Pvp);
					}), new ButtonInfo("Cancel", ButtonType.NegativeButton, 
				                   delegate
					               {
						PopUpLogic.Instance.ClosePopUp();
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop);
					}));
					break;
				}
			}				
			break;
		// The mystery shop repeats the Gold and SoulStone flows, but every sold-out, shortfall and
		// generic-cancel path returns to InGame_MysteryShop directly rather than switching on the
		// store type.
		case StoreType.Random:

  			switch (_storeInfo.currencyType) 
			{
			case CurrencyType.Gold:



				
				// A nonzero isSoldOut blocks the purchase; Confirm returns to the mystery shop.
				if (_storeInfo.isSoldOut != 0)
				{
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("ShopIsSoldOut"), new ButtonInfo("Confirm", ButtonType.PositiveButton, 
					                          																						   delegate
					                          {
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop); 
						
					}));

				}
				else
				{
					// Strict comparison with Gold; on a shortfall Confirm opens the GoldShop and
					// Cancel returns to the mystery shop.
					if (_storeInfo.price > DataController.Instance.Player.Gold)
					{
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("NotenoughGold"), 

						                              new ButtonInfo("Confirm", ButtonType.PositiveButton, 
						                               delegate
						                               {
							PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoldShop);
						}), new ButtonInfo("Cancel", ButtonType.NegativeButton, 
					                   delegate
						               {
						
							PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop);								
						}));
						return;
					}
				

					 // Monster and generic purchases here pass StoreType.Random explicitly, which
					 // equals _storeType inside this branch.
					 switch (_storeInfo.rewardType)
					 {
					case RewardType.MonsterPuzzle:
					case RewardType.Monster:
						
						PopUpLogic.Instance.ClosePopUp();
						MonsterDetailLogic.Index = _storeInfo.index;
						MonsterDetailLogic.StoreType = _storeType;
						
						MonsterDetailLogic.Instance.OpenMonsterDetail(0, null,
						delegate
						{
							MonsterDetailLogic.Instance.CloseMonsterDetail();
							
							ShopNetwork.BuyStoreItem(_storeInfo, StoreType.Random);
						});
						break;
					case RewardType.Formation:
						
						// Formation check for the mystery shop: Buy purchases, and Cancel reopens
						// the store chosen from _storeType.
						SetFormationCheckPopUp.formationIndex = _storeInfo.index;
						
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.SetFormationCheck, string.Empty, string.Empty,
						                              new ButtonInfo("Buy", ButtonType.PositiveButton, 
						                               delegate
						                               {
							Debug.Log("9");
							 PopUpLogic.Instance.ClosePopUp();
							ShopNetwork.BuyStoreItem(_storeInfo, _storeType);
							
						}), new ButtonInfo("Cancel", ButtonType.NegativeButton, 
					                   delegate
					                   {
							Debug.Log("8");
							PopUpLogic.Instance.ClosePopUp();
							switch (_storeType)
							{
								case StoreType.Honor: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore); break;
								case StoreType.Normarl: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore); break;
								case StoreType.Random: PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop); break;
								case StoreType.Pvp: PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop); break;
							}
					}));
						break;
					
					case RewardType.EquipmentPuzzle:
					case RewardType.Equipment:
						
						// Equipment detail popup, set to buy mode with the cast item id and both
						// callbacks before it opens.
						PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().type = EquipInfoPopupType.EquipBuy;
						PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().EquipId =  (uint)_storeInfo.index;
						
						PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().equipBuyCallBack = delegate
						{
							  ShopNetwork.BuyStoreItem(_storeInfo, _storeType);
						};
						
						PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().equipCloseCallBack = delegate
						{
							switch (_storeType)
							{
							    case StoreType.Honor: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore); break;
							    case StoreType.Normarl: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore); break;
							    case StoreType.Random: PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop); break;
							    case StoreType.Pvp: PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop); break;
							}
						};
						
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipItemInfo);
						
						break;
						
					// Generic confirm formatted from ItemBuyContent; Cancel closes it and reopens
					// the mystery shop.
					default:
						StringBuilder stringBuilder = new StringBuilder();
						
						string message = stringBuilder
							.AppendFormat(LangaugeController.Instance.GetText ("ItemBuyContent"), _itemName).ToString();
						
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), message,
						                              new ButtonInfo("Confirm", ButtonType.PositiveButton, 
						                               delegate
						                               {
							PopUpLogic.Instance.ClosePopUp();
							ShopNetwork.BuyStoreItem(_storeInfo, StoreType.Random);
						}), new ButtonInfo("Cancel", ButtonType.NegativeButton, 
					                   delegate
						               {
							PopUpLogic.Instance.ClosePopUp();
							PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop);
						}));
						break;
					}
				}	



				break;
			// SoulStone variant of the mystery shop flow; a shortfall offers the SoulStoneShop.
			case CurrencyType.SoulStone:
				
				
				
				if (_storeInfo.isSoldOut != 0)
				{
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("ShopIsSoldOut"), new ButtonInfo("Confirm", ButtonType.PositiveButton, 
					                                                                                                                   delegate {

						PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop);														
					}));
				}
				else
				{
					// Strict comparison: SoulStone 10 and price 10 proceeds.
					if (_storeInfo.price > DataController.Instance.Player.SoulStone)
					{
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("NotenoughGoldToCand"),
						                              new ButtonInfo("Confirm", ButtonType.PositiveButton, 
						                               delegate
						                               {
							PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop);
						}), new ButtonInfo("Cancel", ButtonType.NegativeButton, 
					                   delegate
						               {
							PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop);
						}));
						return;
					}
					
					
					
					
					// Reward dispatch, identical to the Gold mystery-shop path apart from the
					// currency already checked.
					switch (_storeInfo.rewardType)
					{
					case RewardType.MonsterPuzzle:
					case RewardType.Monster:
						

						 PopUpLogic.Instance.ClosePopUp();
						MonsterDetailLogic.Index = _storeInfo.index;
						MonsterDetailLogic.StoreType = _storeType;
						
						MonsterDetailLogic.Instance.OpenMonsterDetail(0, null,
						delegate
						{
							MonsterDetailLogic.Instance.CloseMonsterDetail();
							
								ShopNetwork.BuyStoreItem(_storeInfo, StoreType.Random);
						});
						break;
					case RewardType.Formation:
						
						// Static formation index, then the check popup.
						SetFormationCheckPopUp.formationIndex = _storeInfo.index;
						
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.SetFormationCheck, string.Empty, string.Empty,
						                              new ButtonInfo("Buy", ButtonType.PositiveButton, 
						                               delegate
						                               {
							Debug.Log("11");
							 PopUpLogic.Instance.ClosePopUp();
							ShopNetwork.BuyStoreItem(_storeInfo, _storeType);
							
						}), new ButtonInfo("Cancel", ButtonType.NegativeButton, 
					                   delegate
					                   {
							Debug.Log("10");
							PopUpLogic.Instance.ClosePopUp();
							switch (_storeType)
							{
								case StoreType.Honor: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore); break;
								case StoreType.Normarl: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore); break;
								case StoreType.Random: PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop); break;
								case StoreType.Pvp: PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop); break;
							}
					}));
						break;
					
					case RewardType.EquipmentPuzzle:
					case RewardType.Equipment:
						
						// Equipment detail popup configured, then opened.
						PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().type = EquipInfoPopupType.EquipBuy;
						PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().EquipId =  (uint)_storeInfo.index;
						
						PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().equipBuyCallBack = delegate
						{
							  ShopNetwork.BuyStoreItem(_storeInfo, _storeType);
						};
						
						PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().equipCloseCallBack = delegate
						{
							switch (_storeType)
							{
							    case StoreType.Honor: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentHonorStore); break;
							    case StoreType.Normarl: PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipmentStore); break;
							    case StoreType.Random: PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop); break;
							    case StoreType.Pvp: PopUpLogic.Instance.OpenPopUp(PopUpMenu.PvpStoreShop); break;
							}
						};
						
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipItemInfo);
						
						break;
						
					// Generic confirm; Confirm buys with StoreType.Random.
					default:
						StringBuilder stringBuilder = new StringBuilder();
						
						string message = stringBuilder
							.AppendFormat(LangaugeController.Instance.GetText ("ItemBuyContent"), _itemName).ToString();
						
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("Confirm"), message,
						                              new ButtonInfo("Confirm", ButtonType.PositiveButton, 
						                               delegate
						                               {
							PopUpLogic.Instance.ClosePopUp();
							ShopNetwork.BuyStoreItem(_storeInfo, StoreType.Random);
						}), new ButtonInfo("Cancel", ButtonType.NegativeButton, 
					                   delegate
						               {
							PopUpLogic.Instance.ClosePopUp();
							PopUpLogic.Instance.OpenPopUp(PopUpMenu.InGame_MysteryShop);
						}));
						break;
					}
				}

				break;
			}
			break;

		}
	}

	#region Vip Item Buy
	/// <summary>
	/// Fill variant for the VIP honor list. It does what Set does for sprites, counts and price,
	/// adds a VIP grade gate that can disable the slot's BoxCollider, and leaves badgeIcon
	/// untouched.
	/// </summary>
	public void VipHonorItemSet(StoreInfo storeInfo, StoreType storeType)
	{
		// Star and cover start hidden, so reward types not matched by the switch below do not keep
		// sprites from an earlier fill of this slot.
		_star.gameObject.SetActive(false);
		_thumbCover.gameObject.SetActive(false);

		_storeType = storeType;
		_storeInfo = storeInfo;
		// Activates the slot object, so a hidden slot becomes visible once it has data.
		this.gameObject.SetActive(true);

		_rewardType = storeInfo.rewardType;
		_index = storeInfo.index;
		
		_price.text = storeInfo.price.ToString();
		
		// Sets the icon sprite and returns the display name that the generic purchase dialog later
		// formats into its message.
		CommonValue.SetPvpRewardIcon(_Icon, storeInfo, out _itemName);
		_soldOutIcon.gameObject.SetActive(storeInfo.isSoldOut == 1);
		
		// Formation and Monster always show "x1". Other rewards show their count, so cnt 5 gives
		// "x5", and MonsterPuzzle also uses cnt.
		if (storeInfo.rewardType == RewardType.Formation || storeInfo.rewardType == RewardType.Monster)
		{
			_cnt.text = "x1";
		}
		else
		{
			_cnt.text = "x" + storeInfo.cnt;
		}
		
		switch (storeInfo.rewardType) 
		{
		case RewardType.Monster:
			
			_star.gameObject.SetActive(true);
			// Rating of the last evolution of the listed monster, found through
			// GetLastEvolveMonsterIndex and looked up again in the same Monsters table.
			int rating = DataController.Instance.Monsters[DataController.Instance.Monsters[storeInfo.index].GetLastEvolveMonsterIndex()].Rating;
			// The star sprite name joins the cover index, the last-evolution rating and the
			// monster's own rating: cover 2, last rating 5 and own rating 3 give
			// "ThumbStar_2_5_3".
			_star.spriteName = "ThumbStar_" 
				+ DataController.Instance.Monsters[storeInfo.index].ThumbCoverIndex + "_" 
					+ rating + "_"
					+ DataController.Instance.Monsters[storeInfo.index].Rating;

			// A cover appears only for a positive ThumbCoverIndex, so index 2 gives "ThumbCover_2"
			// and index 0 hides it.
			if (DataController.Instance.Monsters[storeInfo.index].ThumbCoverIndex > 0)
			{
				_thumbCover.spriteName = "ThumbCover_" + DataController.Instance.Monsters[storeInfo.index].ThumbCoverIndex;
				_thumbCover.gameObject.SetActive(true);
			}
			else
			{
				_thumbCover.gameObject.SetActive(false);
			}
			break;
		case RewardType.MonsterPuzzle:
			_star.gameObject.SetActive(true);
			rating = DataController.Instance.Monsters[DataController.Instance.Monsters[storeInfo.index].GetLastEvolveMonsterIndex()].Rating;
			_star.spriteName = "ThumbStar_" 
				+ DataController.Instance.Monsters[storeInfo.index].ThumbCoverIndex + "_" 
					+ rating + "_" 
					+ DataController.Instance.Monsters[storeInfo.index].Rating;
			
			// Puzzle rewards always show a cover, even for index 0, which gives "PuzzleCover_0".
			_thumbCover.spriteName = "PuzzleCover_" + DataController.Instance.Monsters[storeInfo.index].ThumbCoverIndex;
			_thumbCover.gameObject.SetActive(true);
			break;
			
		case RewardType.EquipmentPuzzle:
			// Equipment puzzles use one fixed cover regardless of the item.
			_thumbCover.spriteName = "PuzzleCover_0";
			_thumbCover.gameObject.SetActive(true);
			break;
		}
		
		// The currency picks the balance that colours the price, the price background sprite and,
		// here, the VIP gate.
		switch (storeInfo.currencyType) {
		case CurrencyType.Gold:
		    _price.color = storeInfo.price > DataController.Instance.Player.Gold? Color.red : Color.black;
			// A VIP grade above CommonValue._vipHonorItemBuyPossibleGrade greys the icon and turns
			// off the BoxCollider, so taps on the slot get no input. The else branch re-enables
			// the collider, restoring input that an earlier fill of this slot disabled.
			if (DataController.Instance.Player.VipInfo.Grade > CommonValue._vipHonorItemBuyPossibleGrade)
			{
				// 80/255 is about 0.31 for each colour channel with full alpha, a dark grey tint
				// used for every dimmed icon in this file.
				_Icon.color = new Color(80/255f, 80/255f, 80/255f, 255/255f);
				this.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				_Icon.color = storeInfo.price >  DataController.Instance.Player.Gold? new Color(80/255f, 80/255f, 80/255f, 255/255f): Color.white;
				_Icon.color = storeInfo.isSoldOut == 0? Color.white: new Color(80/255f, 80/255f, 80/255f, 255/255f);
				this.gameObject.GetComponent<BoxCollider>().enabled = true;
			}

			_pvpPriceBg.spriteName = "GoldBase"; 
			break;
			
		// Same gate for PvpPoint items, with the medal price background.
		case CurrencyType.PvpPoint:
			_price.color = storeInfo.price > DataController.Instance.Player.PvpPoint? Color.red : Color.black;
			_pvpPriceBg.spriteName = "Medalbase";
			if (DataController.Instance.Player.VipInfo.Grade > CommonValue._vipHonorItemBuyPossibleGrade)
			{
				_Icon.color = new Color(80/255f, 80/255f, 80/255f, 255/255f);
				this.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				_Icon.color = storeInfo.price >  DataController.Instance.Player.PvpPoint? new Color(80/255f, 80/255f, 80/255f, 255/255f): Color.white;
				_Icon.color = storeInfo.isSoldOut == 0? Color.white: new Color(80/255f, 80/255f, 80/255f, 255/255f);
				this.gameObject.GetComponent<BoxCollider>().enabled = true;
			}
			break;
			
		// SoulPoint items only have their background sprite name cleared; price and icon colours
		// keep whatever an earlier fill set.
		case CurrencyType.SoulPoint:
			_pvpPriceBg.spriteName = string.Empty;
			break;
			
		// Same gate for SoulStone items, priced against the SoulStone balance.
		case CurrencyType.SoulStone:
			_price.color = storeInfo.price > DataController.Instance.Player.SoulStone? Color.red : Color.black;
			_pvpPriceBg.spriteName = "SoulStoneBase";
			if (DataController.Instance.Player.VipInfo.Grade > CommonValue._vipHonorItemBuyPossibleGrade)
			{
				_Icon.color = new Color(80/255f, 80/255f, 80/255f, 255/255f);
				this.gameObject.GetComponent<BoxCollider>().enabled = false;
			}
			else
			{
				_Icon.color = storeInfo.price >  DataController.Instance.Player.SoulStone? new Color(80/255f, 80/255f, 80/255f, 255/255f): Color.white;
				_Icon.color = storeInfo.isSoldOut == 0? Color.white: new Color(80/255f, 80/255f, 80/255f, 255/255f);
				this.gameObject.GetComponent<BoxCollider>().enabled = true;
			}
			break;
		}
	}
	#endregion

	/// <summary>
	/// Regular fill used for store lists without the VIP gate. It stores the StoreInfo and
	/// StoreType for the click handler, then sets the badge, count, icon, star, cover, price colour
	/// and background, and never changes the BoxCollider.
	/// </summary>
	public void Set(StoreInfo storeInfo, StoreType storeType)
	{

     	// Star and cover are reset first, so only the reward cases below can turn them back on.
     	_star.gameObject.SetActive(false);
		_thumbCover.gameObject.SetActive(false);

		_storeType = storeType;
		_storeInfo = storeInfo;
		// A positive badgeIndex n shows sprite "BadgeIcon_n", for example 3 gives "BadgeIcon_3"; 0
		// or a negative value hides the badge.
		if (_storeInfo.badgeIndex > 0)
		{
			badgeIcon.spriteName = "BadgeIcon_" + _storeInfo.badgeIndex;
			badgeIcon.gameObject.SetActive(true);			
		}
		else
		{
			badgeIcon.gameObject.SetActive(false);			
		}
		
		this.gameObject.SetActive(true);
		
		_rewardType = storeInfo.rewardType;
		_index = storeInfo.index;
		
		_price.text = storeInfo.price.ToString();
		
		// Fills the icon sprite and _itemName, which the generic confirm dialog needs later.
		CommonValue.SetPvpRewardIcon(_Icon, storeInfo, out _itemName);
		_soldOutIcon.gameObject.SetActive(storeInfo.isSoldOut == 1);
		
		// Formation and Monster show "x1"; other rewards show "x" plus cnt.
		if (storeInfo.rewardType == RewardType.Formation || storeInfo.rewardType == RewardType.Monster)
		{
			_cnt.text = "x1";
		}
		else
		{
			_cnt.text = "x" + storeInfo.cnt;
		}
		
		switch (storeInfo.rewardType) 
		{
		case RewardType.Monster:

			_star.gameObject.SetActive(true);
			// Rating of the listed monster's last evolution, used as the middle number of the star
			// sprite name.
			int rating = DataController.Instance.Monsters[DataController.Instance.Monsters[storeInfo.index].GetLastEvolveMonsterIndex()].Rating;
			_star.spriteName = "ThumbStar_" 
				+ DataController.Instance.Monsters[storeInfo.index].ThumbCoverIndex + "_" 
					+ rating + "_"
					+ DataController.Instance.Monsters[storeInfo.index].Rating;

			// ThumbCoverIndex above 0 shows "ThumbCover_" plus the index; 0 keeps the cover
			// hidden.
			if (DataController.Instance.Monsters[storeInfo.index].ThumbCoverIndex > 0)
			{
				_thumbCover.spriteName = "ThumbCover_" + DataController.Instance.Monsters[storeInfo.index].ThumbCoverIndex;
				_thumbCover.gameObject.SetActive(true);
			}
			else
			{
				_thumbCover.gameObject.SetActive(false);
			}
			break;
		case RewardType.MonsterPuzzle:
			_star.gameObject.SetActive(true);
			 rating = DataController.Instance.Monsters[DataController.Instance.Monsters[storeInfo.index].GetLastEvolveMonsterIndex()].Rating;
				_star.spriteName = "ThumbStar_" 
					+ DataController.Instance.Monsters[storeInfo.index].ThumbCoverIndex + "_" 
						+ rating + "_" 
						+ DataController.Instance.Monsters[storeInfo.index].Rating;

				// Puzzle cover named from the monster's ThumbCoverIndex, shown even when that
				// index is 0.
				_thumbCover.spriteName = "PuzzleCover_" + DataController.Instance.Monsters[storeInfo.index].ThumbCoverIndex;
				_thumbCover.gameObject.SetActive(true);
			break;
			
		// Equipment puzzles always show "PuzzleCover_0".
		case RewardType.EquipmentPuzzle:
			_thumbCover.spriteName = "PuzzleCover_0";
			_thumbCover.gameObject.SetActive(true);
			break;
		}
		
		// The price turns red when it exceeds the matching balance, for example price 200 against
		// Gold 150, and the background sprite follows the currency.
		switch (storeInfo.currencyType) {
		case CurrencyType.Gold:
			
     	    _price.color = storeInfo.price > DataController.Instance.Player.Gold? Color.red : Color.black;
			_Icon.color = storeInfo.price >  DataController.Instance.Player.Gold? new Color(80/255f, 80/255f, 80/255f, 255/255f): Color.white;

			_pvpPriceBg.spriteName = "GoldBase"; 
			break;
			
		case CurrencyType.PvpPoint:
     	    _price.color = storeInfo.price > DataController.Instance.Player.PvpPoint? Color.red : Color.black;
			_Icon.color = storeInfo.price >  DataController.Instance.Player.PvpPoint? new Color(80/255f, 80/255f, 80/255f, 255/255f): Color.white;

			_pvpPriceBg.spriteName = "Medalbase";
			break;
			
		// SoulPoint only clears the background sprite name; the price colour is left as it was.
		case CurrencyType.SoulPoint:
			_pvpPriceBg.spriteName = string.Empty;
			break;
			
		case CurrencyType.SoulStone:
			_price.color = storeInfo.price > DataController.Instance.Player.SoulStone? Color.red : Color.black;
			_Icon.color = storeInfo.price >  DataController.Instance.Player.SoulStone? new Color(80/255f, 80/255f, 80/255f, 255/255f): Color.white;

			
			_pvpPriceBg.spriteName = "SoulStoneBase";
			break;
		}
		
		// Runs after the currency switch, so it sets the icon's final tint: white when isSoldOut
		// is 0 and the 80/255 grey otherwise.
		_Icon.color = storeInfo.isSoldOut == 0? Color.white: new Color(80/255f, 80/255f, 80/255f, 255/255f);
	}
}
