public partial class LangaugeController
{
	/// <summary>
	/// 언어 데이터의 키.
	/// </summary>
	public class Text
	{
		/// <summary>
		/// Each constant's value equals its name, so the key looked up in the language data matches
		/// the identifier used in code.
		/// </summary>
		public const string Confirm = "Confirm";
		public const string MonthSoulStoneInfo = "MonthSoulStoneInfo";
		public const string NotenoughGoldToCand = "NotenoughGoldToCand";
		public const string Vip1GradeInfo = "Vip1GradeInfo";
		public const string VipNeedCountInfo = "VipNeedCountInfo";
	}
}
