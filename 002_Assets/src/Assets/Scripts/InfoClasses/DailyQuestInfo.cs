/*
 * Holds one daily quest read from JSON: its text in the active language, a completion target, live
 * progress, and reward tiers keyed by team level. The constructor builds the fixed data. The
 * static UpdateDailyQuestInfo later writes progress and reward flags into quests already stored in
 * DataController.Instance.DailyQuests, so those objects must exist first. IsClear and
 * CurrentRewardInfo are worked out on each read from the progress and the player's current team
 * level.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using LitJson;
public class DailyQuestInfo  {
	/// <summary>
	/// One reward tier, whose rewards apply when the player's team level lies in the inclusive
	/// range MinimumTeamLevel to MaximumTeamLevel.
	/// </summary>
	public class DailyQuestRewardInfo
	{
		private int _minimumTeamLevel;
		private int _maximumTeamLevel;
		private List<RewardInfo> _rewards;

		public DailyQuestRewardInfo ()
		{
			Rewards = new List<RewardInfo>();
		}
		public int MinimumTeamLevel {
			get {
				return _minimumTeamLevel;
			}
			set {
				_minimumTeamLevel = value;
			}
		}

		public int MaximumTeamLevel {
			get {
				return _maximumTeamLevel;
			}
			set {
				_maximumTeamLevel = value;
			}
		}

		public List<RewardInfo> Rewards {
			get {
				return _rewards;
			}
			set {
				_rewards = value;
			}
		}
	}
	private int _id;
	private int _iconIndex;
	private string _name;
	private string _description;
	private bool _haveReward;
	private int _completeCondition;
	private int _currentProgress;
	private int _questOrder;
	private List<DailyQuestRewardInfo> _rewards2;
	public DailyQuestInfo (JsonData initData)
	{
	
		Id = initData["quest_index"].ToInt();
		IconIndex = initData["quest_icon_index"].ToInt();
		// Korean reads the plain fields, and every other language falls back to the _eng fields.
		if (LangaugeController.Instance._langaugeType == LangaugeType.Kor) 
		{
			Name = initData ["quest_name"].ToString();
			Description = initData ["quest_description"].ToString();
		}
		else
		{
			Name = initData["quest_name_eng"].ToString();
			Description = initData["quest_description_eng"].ToString();
		}
		_questOrder = initData ["quest_order"].ToInt();
		CompleteCondition = initData ["quest_complete_condition"].ToInt();
		Rewards2 = new List<DailyQuestRewardInfo> ();
		// Each rewards entry becomes a tier, and its nested rewards array gives the items, each
		// built from a type code and two values.
		for(int i =0; i < initData["rewards"].Count; i++)
		{
			DailyQuestRewardInfo rewardInfo = new DailyQuestRewardInfo();
			rewardInfo.MinimumTeamLevel = initData ["rewards"] [i] ["team_level_from"].ToInt ();
			rewardInfo.MaximumTeamLevel = initData ["rewards"] [i] ["team_level_to"].ToInt ();
			for(int j =0; j < initData["rewards"][i]["rewards"].Count; j++)
			{
				RewardInfo info = new RewardInfo((RewardType)initData ["rewards"] [i] ["rewards"][j] ["reward_type"].ToInt(), initData ["rewards"] [i] ["rewards"][j] ["reward_value_1"].ToInt(), initData ["rewards"] [i] ["rewards"][j] ["reward_value_2"].ToInt());
				rewardInfo.Rewards.Add(info);
			}
			Rewards2.Add(rewardInfo);
		}
	}

	public List<DailyQuestRewardInfo> Rewards2 {
		get {
			return _rewards2;
		}
		set {
			_rewards2 = value;
		}
	}

	public DailyQuestRewardInfo CurrentRewardInfo
	{
		get {
			// Returns the first tier whose inclusive range holds the player's team level, or null
			// if none does; with tiers 1-10 and 11-20, level 10 picks the first.
			return Rewards2.FirstOrDefault(l=>l.MinimumTeamLevel <= DataController.Instance.Player.TeamLevel && l.MaximumTeamLevel >= DataController.Instance.Player.TeamLevel);
		}
	}
	public bool HaveReward {
		get {
			return _haveReward;
		}
		set {
			_haveReward = value;
		}
	}

	/// <summary>
	/// 일일 퀘스트 정보 갱신.
	/// </summary>
	/// <param name="questData">일일 퀘스트 정보.</param>
	public static void UpdateDailyQuestInfo(JsonData questData)
	{
		bool haveNewReward = false;
		for(int i =0; i < questData.Count; i++)
		{
			// Progress is overwritten with the server value for the stored quest whose key matches
			// quest_index.
			DataController.Instance.DailyQuests[questData[i]["quest_index"].ToInt()].CurrentProgress = questData[i]["quest_progress"].ToInt();
			
			haveNewReward |= questData[i]["is_success"].ToInt () == 1;
			// This method only ever sets HaveReward to true and never clears it.
			if (questData[i]["is_success"].ToInt () == 1) {
				DataController.Instance.DailyQuests [questData [i] ["quest_index"].ToInt ()].HaveReward = true;
			}
		}
		// The UI is refreshed only when at least one entry reported success and the menu scene is
		// showing.
		if(haveNewReward)
		{
			if(SceneController.Instance.CurrentScene == Scene.Menu)
			{
				if(MenuLogic.Instance.CurrentMain == MainMenu.Home)
				{
					HomeMenuLogic.Instance.subMenus[0].UpdateUI();
				}
				// The badge shows when any quest is both clear and holding a reward, or when any
				// mail is unread.
				MenuLogic.Instance.homeMenuBadge.SetBadge(DataController.Instance.DailyQuests.Values.Count(l=>l.IsClear && l.HaveReward) > 0 || DataController.Instance.Player.Mails.Values.Count (l => !l.IsRead) > 0);
			}
		}
	}
	#region Properties
	public string Description {
		get {
			return _description;
		}
		set {
			_description = value;
		}
	}

	public int IconIndex {
		get {
			return _iconIndex;
		}
		set {
			_iconIndex = value;
		}
	}
	public int QuestOrder {
		get {
			return _questOrder;
		}
		set {
			_questOrder = value;
		}
	}

	public bool IsClear 
	{
		get
		{
			// A quest is clear once progress reaches the target; with a condition of 5, progress
			// of 5 or 6 counts as clear.
			return CurrentProgress >= CompleteCondition;
		}
	}
	public int Id {
		get {
			return _id;
		}
		set {
			_id = value;
		}
	}
	public string Name {
		get {
			return _name;
		}
		set {
			_name = value;
		}
	}

	public int CompleteCondition {
		get {
			return _completeCondition;
		}
		set {
			_completeCondition = value;
		}
	}

	public int CurrentProgress {
		get {
			return _currentProgress;
		}
		set {
			_currentProgress = value;
		}
	}
	#endregion
}
