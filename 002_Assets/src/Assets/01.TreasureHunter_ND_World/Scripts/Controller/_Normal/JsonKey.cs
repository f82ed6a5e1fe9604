/// <summary>
/// 서버 응답(JSON)의 키.
/// </summary>
public class JsonKey
{
    /// <summary>
    /// BattleNetwork reads these same keys as string literals, so renaming a key here needs the
    /// same change there.
    /// </summary>
    public const string ErrorCode = "error_code";
    public const string Contents = "contents";
    public const string ResultCode = "result_code";
    public const string CompletedQuests = "completed_quests";
    public const string OpenedQuests = "opened_quests";
    public const string GetEquipId = "get_equip_id";
    public const string GetCharacterId = "get_character_id";
}
