/// <summary>
/// 언어 데이터(LangaugeController)의 키.
/// </summary>
public class TextType
{
    /// <summary>
    /// Each value is the constant's name without the TEXT_ prefix and is the key looked up in the
    /// language data. Renaming a constant is harmless, but editing a value changes which entry is
    /// found.
    /// </summary>
    public const string TEXT_Buy = "Buy";
    public const string TEXT_ErrorContent = "ErrorContent";
    public const string TEXT_EvenatCharacterGacha = "EvenatCharacterGacha";
    public const string TEXT_GoldCharacterGacha = "GoldCharacterGacha";
    public const string TEXT_NeedtoAddMonsterBox = "NeedtoAddMonsterBox";
    public const string TEXT_NotEnoughSoulStoneToGacha = "NotEnoughSoulStoneToGacha";
    public const string TEXT_NotEventGachaOpend = "NotEventGachaOpend";
    public const string TEXT_NotenoughGold = "NotenoughGold";
    public const string TEXT_NotenoughSoulPoint = "NotenoughSoulPoint";
    public const string TEXT_NotenoughSoulStoneCharacterInventory = "NotenoughSoulStoneCharacterInventory";
    public const string TEXT_PremiumCharacterGacha = "PremiumCharacterGacha";
    public const string TEXT_RecoverEventCharacterContent = "RecoverEventCharacterContent";
    public const string TEXT_RecoverSoulPointContent = "RecoverSoulPointContent";
    public const string TEXT_SoulPointGacha = "SoulPointGacha";
    public const string TEXT_TitleError = "TitleError";
}
