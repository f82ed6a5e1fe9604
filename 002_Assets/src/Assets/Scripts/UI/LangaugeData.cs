/// <summary>
/// 언어 데이터(LangaugeController)의 키.
/// </summary>
public class LangaugeData
{
    /// <summary>
    /// Each value repeats its constant's name exactly, and "Cancel" is also declared in
    /// LangaugeInfomation with the same value, so both constants name one key. Renaming a constant
    /// leaves its key unchanged unless the string is edited too.
    /// </summary>
    public const string Cancel = "Cancel";
    public const string EventGachaTimer = "EventGachaTimer";
    public const string GachaMaximumCount = "GachaMaximumCount";
    public const string GuildManager = "GuildManager";
    public const string GuildMaster = "GuildMaster";
    public const string GuildMemberCount = "GuildMemberCount";
    public const string GulindLog = "GulindLog";
    public const string LeaveSchool = "LeaveSchool";
    public const string LeaveSchoolContents = "LeaveSchoolContents";
    public const string LeaveSchoolTitle = "LeaveSchoolTitle";
    public const string NotAvailableEventGacha = "NotAvailableEventGacha";
}
