/*
 * Opens shop-related popups. OnClickMenu turns the clicked object's name into a ShopMenu value,
 * and the static OpenPopUp routes that value either straight to a shop popup or through
 * ShopNetwork. The recovery entries check the player's stats first and offer a purchase only when
 * it can apply.
 */
using UnityEngine;

public class ShopMenuLogic : BaseMenuLogic {
	
	//Variavles
	public static ShopMenuLogic Instance;
	
    void Awake()
    {
        Instance = this;
    }
    /// <summary>
    /// The clicked GameObject's name must match a ShopMenu member name, because that name is the
    /// only input used to pick the popup.
    /// </summary>
    public override void OnClickMenu(GameObject target)
    {
        MainMenu nextMain = MainMenu.Home;
        Debug.Log("target.name " + target.name);
        OpenPopUp(target.name.ToEnum<ShopMenu>());
    }

    /// <summary>
    /// Static, so other code can open a shop entry without an instance. Values with no case fall
    /// into default and do nothing.
    /// </summary>
    public static void OpenPopUp(ShopMenu target)
    {
        switch (target)
        {
            case ShopMenu.RandomShop:
                // While CommonValue.GetRandomStoreItem is false, the random shop is fetched
                // through ShopNetwork. Once it is true, the mystery shop popup opens without a
                // request.
                if (!CommonValue.GetRandomStoreItem)
                {
                    ShopNetwork.GetStoreItem(StoreType.Random);
                }
                else
                {
                    PopUpLogic.Instance.OpenPopUp((int)PopUpMenu.InGame_MysteryShop);
                }
                break;
            case ShopMenu.PackageShop:
                PopUpLogic.Instance.OpenPopUp((int)PopUpMenu.PackageShop);
                break;
            case ShopMenu.SoulStoneShop:
                PopUpLogic.Instance.OpenPopUp((int)PopUpMenu.SoulStoneShop);
                break;
            case ShopMenu.GoldShop:
                PopUpLogic.Instance.OpenPopUp((int)PopUpMenu.GoldShop);
                break;
            case ShopMenu.CandyShop:
                PopUpLogic.Instance.OpenPopUp((int)PopUpMenu.CandyShop);
                break;
            case ShopMenu.AddInventory:
                ShopNetwork.OpenAddInventoryPopUp();
                break;
            case ShopMenu.RecoverStamina:
                // The checks run in order. Stamina at or above max shows a notice with no buttons.
                // Otherwise, fewer soul stones than DefaultSoulStoneForShop offers a Buy button
                // that opens the soul stone shop. Otherwise a confirmation shows the cost, and its
                // Confirm button runs ShopNetwork.OpenRecoverStaminaPopUp. For example, 40 of 40
                // stamina stops at the first check whatever the soul stone count.
                if (DataController.Instance.Player.CurrentStamina >= DataController.Instance.Player.MaxStamina)
                {
                    PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleRecoverStamina"), LangaugeController.Instance.GetText("AlreadyMaxStamina"), null, null, null, null);
                    return;
                }
                else if (DataController.Instance.Player.SoulStone < CommonValue.DefaultSoulStoneForShop)
                {
                    PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleRecoverStamina"), LangaugeController.Instance.GetText("NotenoughSoulStoneStamina"), 
                        new ButtonInfo("Buy", ButtonType.PositiveButton, () => { PopUpLogic.Instance.OpenPopUp((int)PopUpMenu.SoulStoneShop); }), 
                        PopUpLogic.Instance.DefaultButtonInfo, null, null);
                    return;
                }
                else
                {
                    PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleRecoverStamina"), LangaugeController.Instance.GetRecoverText("RecoverContent", CommonValue.DefaultSoulStoneForShop, "Stamina"),
                       new ButtonInfo("Confirm", ButtonType.PositiveButton, ShopNetwork.OpenRecoverStaminaPopUp), 
                       PopUpLogic.Instance.DefaultButtonInfo, null, null);
                }
                break;
            case ShopMenu.RecoverBp:
                // Runs the same three checks as stamina, using Bp against MaxBp, with
                // SoulStoneForBpRecovery as the cost; Confirm runs ShopNetwork.OpenRecoverBpPopUp.
                if (DataController.Instance.Player.Bp >= DataController.Instance.Player.MaxBp)
                {
                    PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleRecoverBP"), LangaugeController.Instance.GetText("AlreadyMaxBP"), null, null, null, null);
                    return;
                }
                else if (DataController.Instance.Player.SoulStone < CommonValue.SoulStoneForBpRecovery)
                {
                    PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleRecoverBP"), LangaugeController.Instance.GetText("NotenoughBP"),
                        new ButtonInfo("Buy", ButtonType.PositiveButton, () => { PopUpLogic.Instance.OpenPopUp((int)PopUpMenu.SoulStoneShop); }), PopUpLogic.Instance.DefaultButtonInfo, null, null);
                    return;
                }
                else
                {
                    PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleRecoverBP"), LangaugeController.Instance.GetRecoverText("RecoverContent", CommonValue.SoulStoneForBpRecovery, "BP"),
                       new ButtonInfo("Confirm", ButtonType.PositiveButton, ShopNetwork.OpenRecoverBpPopUp), PopUpLogic.Instance.DefaultButtonInfo, null, null);
                }
                break;
            case ShopMenu.AddTeamCost:
                ShopNetwork.OpenAddTeamCostPopUp();
                break;
            default:
                break;
        }
    }

	void OnDestroy()
	{
		Instance = null;
		GameObject.Destroy(this);
	}


}
