/*
 * Holds one story quest parsed from JSON: localized text, a clear requirement with up to three
 * values, rewards, the dialogs and background music before and after it, a linked tutorial and an
 * NPC index. The constructor reads every field once and sets Status to Closed. Other code then
 * moves Status on through its public setter. Most other properties also have public setters, but
 * Id and the text fields do not.
 */
using System.Collections.Generic;
using LitJson;

using static CommonValue;
/// <summary>
/// 퀘스트에 대한 데이터를 가지고 있는 객체이다.
/// </summary>
public class QuestInfo
{

	private int _id;
	private QuestStatus _status;
	private string _title;
	private string _description;
	private string _hint;

	private QuestType _questClearRequirement;
	private int _questClearRequirementValue_0;
	private int _questClearRequirementValue_1;
	private int _questClearRequirementValue_2;

	private List<RewardInfo> _rewards;

	private DialogDataType _dialogDataTypeBeforeQuest;
	private DialogDataType _dialogDataTypeAfterQuest;
	private int _dialogIdBeforeQuest;
	private int _dialogIdAfterQuest;

	private int _beforeBgmId;
	private int _afterBgmId;

	private TutorialType _tutorialType;
	private int _npcIndex;

	public QuestInfo(JsonData initData)
	{
		Id = initData["quest_id"].ToInt();
		NpcIndex = initData["quest_npc_index"].ToInt();
		// Only Korean and English are handled; under any other language, Title, Description and
		// Hint stay null.
		if (LangaugeController.Instance._langaugeType == LangaugeType.Kor) 
		{
			Title = initData ["quest_title"].ToString ();
			Description = initData ["quest_description"].ToString ();
			// The hint text comes from the quest_condition field.
			Hint = initData ["quest_condition"].ToString ();
		} 
		else if(LangaugeController.Instance._langaugeType == LangaugeType.Eng)
		{
			Title = initData ["quest_title_eng"].ToString ();
			Description = initData ["quest_description_eng"].ToString ();
			Hint = initData ["quest_condition_eng"].ToString ();

		}
		// Every quest starts Closed whatever the JSON holds.
		Status = QuestStatus.Closed;
		// The category code selects the requirement type, and the three quest_value fields are its
		// parameters, whose meaning depends on that type.
		QuestClearRequirement = (QuestType)initData["category"].ToInt();
		QuestClearRequirementValue_0 = initData["quest_value_0"].ToInt();
		QuestClearRequirementValue_1 = initData["quest_value_1"].ToInt();
		QuestClearRequirementValue_2 = initData["quest_value_2"].ToInt();
		// Dialog ids and their data types are read as pairs, one pair for before the quest and one
		// for after.
		DialogIdBeforeQuest = initData["dialog_before"].ToInt();
		DialogDataTypeBeforeQuest = (DialogDataType)initData["dialog_before_type"].ToInt();
		DialogIdAfterQuest = initData["dialog_after"].ToInt();
		DialogDataTypeAfterQuest = (DialogDataType)initData["dialog_after_type"].ToInt();
		BgmIdBeforeQuest = initData["bgm_index_before"].ToInt();
		BgmIdAfterQuest = initData["bgm_index_after"].ToInt();
		Rewards = new List<RewardInfo>();
		// Each rewards entry becomes a RewardInfo built from its type code and two values, kept in
		// JSON order.
		for(int i = 0; i < initData["rewards"].Count; i++)
		{
			Rewards.Add(new RewardInfo((RewardType)initData["rewards"][i]["reward_type"].ToInt(), initData["rewards"][i]["reward_value_1"].ToInt(), initData["rewards"][i]["reward_value_2"].ToInt()));
		}
		// The tutorial code is cast straight to TutorialType, so an unknown code stays as an
		// unnamed enum value.
		TutorialType = (TutorialType)initData["tutorial"].ToInt();
	}

	#region Properties
	public QuestType QuestClearRequirement
	{
		get { return _questClearRequirement; }
		set { _questClearRequirement = value; }
	}
	public int QuestClearRequirementValue_0
	{
		get { return _questClearRequirementValue_0; }
		set { _questClearRequirementValue_0 = value; }
	}
	public int QuestClearRequirementValue_1
	{
		get { return _questClearRequirementValue_1; }
		set { _questClearRequirementValue_1 = value; }
	}
	public int QuestClearRequirementValue_2
	{
		get { return _questClearRequirementValue_2; }
		set { _questClearRequirementValue_2 = value; }
	}

	public DialogDataType DialogDataTypeBeforeQuest {
		get {
			return _dialogDataTypeBeforeQuest;
		}
		set {
			_dialogDataTypeBeforeQuest = value;
		}
	}

	public DialogDataType DialogDataTypeAfterQuest {
		get {
			return _dialogDataTypeAfterQuest;
		}
		set {
			_dialogDataTypeAfterQuest = value;
		}
	}

	public int NpcIndex {
		get {
			return _npcIndex;
		}
		set {
			_npcIndex = value;
		}
	}
	public TutorialType TutorialType {
		get {
			return _tutorialType;
		}
		set {
			_tutorialType = value;
		}
	}
	public List<RewardInfo> Rewards { get { return _rewards; } set { _rewards = value; } }
	/// <summary>
	/// Id, Title, Description and Hint have private setters, so only the constructor fills them.
	/// </summary>
	public int Id { get { return _id; } private set { _id = value; } }
	public QuestStatus Status { get { return _status; } set { _status = value; } }
	public string Title { get { return _title; } private set { _title = value; } }
	public string Description { get { return _description; } private set { _description = value; } }
	public string Hint { get { return _hint; } private set { _hint = value; } }
	public int DialogIdBeforeQuest {
		get {
			return _dialogIdBeforeQuest;
		}
		set {
			_dialogIdBeforeQuest = value;
		}
	}

	public int DialogIdAfterQuest {
		get {
			return _dialogIdAfterQuest;
		}
		set {
			_dialogIdAfterQuest = value;
		}
	}

	public int BgmIdBeforeQuest {
		get {
			return _beforeBgmId;
		}
		set {
			_beforeBgmId = value;
		}
	}

	public int BgmIdAfterQuest {
		get {
			return _afterBgmId;
		}
		set {
			_afterBgmId = value;
		}
	}
	#endregion
}
