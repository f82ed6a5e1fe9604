/// <summary>
/// 언어 데이터(LangaugeController)의 키.
/// </summary>
public class LangaugeInfomation
{
    /// <summary>
    /// Each value repeats its constant's name exactly. As const strings, the values are compiled
    /// into the code that uses them, so callers in another assembly keep an old value until they
    /// are rebuilt.
    /// </summary>
    public const string AddInventory = "AddInventory";
    public const string AddInventoryFail = "AddInventoryFail";
    public const string AddSuccessInventory = "AddSuccessInventory";
    public const string AddSuccessTeamCost = "AddSuccessTeamCost";
    public const string AlreadyMaxBP = "AlreadyMaxBP";
    public const string Buy = "Buy";
    /// <summary>
    /// Cancel is also declared in LangaugeData with the same value, so both constants name one key.
    /// </summary>
    public const string Cancel = "Cancel";
    public const string CharacterInvenLimit = "CharacterInvenLimit";
    public const string Confirm = "Confirm";
    public const string ErrorContent = "ErrorContent";
    public const string FailBuyBp = "FailBuyBp";
    public const string FailBuyStamina = "FailBuyStamina";
    public const string FailBuyStaminaByFullStamina = "FailBuyStaminaByFullStamina";
    public const string FailBuyStaminaBySoulStone = "FailBuyStaminaBySoulStone";
    public const string MaxRefreshInfo = "MaxRefreshInfo";
    public const string NotenoughGold = "NotenoughGold";
    public const string NotenoughGoldToCand = "NotenoughGoldToCand";
    public const string NotenoughSoulStoneToInvenTory = "NotenoughSoulStoneToInvenTory";
    public const string NotenoughSoulStoneToTeamCost = "NotenoughSoulStoneToTeamCost";
    public const string PvpPointLag = "PvpPointLag";
    public const string PvpShopNoPoint = "PvpShopNoPoint";
    public const string RecoverTeamContent = "RecoverTeamContent";
    public const string ShopIsSoldOut = "ShopIsSoldOut";
    public const string ShopRefresh = "ShopRefresh";
    public const string SuccessBuy = "SuccessBuy";
    public const string SuccessRecoverBP = "SuccessRecoverBP";
    public const string SuccessRecoverStamina = "SuccessRecoverStamina";
    public const string TeamCostTitle = "TeamCostTitle";
    public const string TitleError = "TitleError";
    public const string VipShopLimit = "VipShopLimit";
}
