using System;
using System.Xml.Serialization;

/// <summary>
/// 언어 데이터 (LangaugeController 가 XmlSerializer 로 읽는 XML).
/// &lt;LangaugeControllerData&gt;&lt;Strings&gt;&lt;String tag="Confirm"&gt;&lt;Words&gt;&lt;Word localeType="Kor" word="확인"/&gt;...
/// </summary>
[Serializable]
public class LangaugeControllerData
{
	[XmlArrayItem("String")]
	public LangaugeStrings[] Strings;

	[Serializable]
	public class LangaugeStrings
	{
		[XmlAttribute]
		public string tag;

		[XmlArrayItem("Word")]
		public LangaugeWord[] Words;
	}

	[Serializable]
	public class LangaugeWord
	{
		[XmlAttribute]
		public LangaugeType localeType;

		[XmlAttribute]
		public string word;
	}
}
