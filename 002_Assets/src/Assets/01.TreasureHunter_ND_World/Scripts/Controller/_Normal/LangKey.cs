/// <summary>
/// 언어 데이터(LangaugeController)의 키.
/// </summary>
public class LangKey
{
    /// <summary>
    /// Each value equals its own name, except for the two puzzle keys at the end.
    /// </summary>
    public const string Cancel = "Cancel";
    public const string CheckSellMonster = "CheckSellMonster";
    public const string Confirm = "Confirm";
    public const string EQUIPMENT_PIECE_COMPLETE_ERRCODE_0 = "EQUIPMENT_PIECE_COMPLETE_ERRCODE_0";
    public const string EQUIPMENT_PIECE_COMPLETE_ERRCODE_1 = "EQUIPMENT_PIECE_COMPLETE_ERRCODE_1";
    public const string EQUIPMENT_PIECE_COMPLETE_ERRCODE_2 = "EQUIPMENT_PIECE_COMPLETE_ERRCODE_2";
    public const string EQUIPMENT_SET_ON_ERRORCODE_1 = "EQUIPMENT_SET_ON_ERRORCODE_1";
    public const string EQUIPMENT_SET_ON_ERRORCODE_2 = "EQUIPMENT_SET_ON_ERRORCODE_2";
    public const string EQUIPMENT_SET_ON_ERRORCODE_3 = "EQUIPMENT_SET_ON_ERRORCODE_3";
    public const string EquipBuyContent = "EquipBuyContent";
    public const string EquipBuyTitle = "EquipBuyTitle";
    public const string ErrorContent = "ErrorContent";
    public const string Sell = "Sell";
    /// <summary>
    /// BattleNetwork passes "TitleError", "ErrorContent" and "Confirm" as literals that match these
    /// keys.
    /// </summary>
    public const string TitleError = "TitleError";
    public const string TitlePuzzleError = "TitlePuzzleError";
    /// <summary>
    /// C# names can't begin with a digit, so the name takes a leading underscore while the key text
    /// does not.
    /// </summary>
    public const string _101PuzzleError = "101PuzzleError";
    public const string _102PuzzleError = "102PuzzleError";
}
