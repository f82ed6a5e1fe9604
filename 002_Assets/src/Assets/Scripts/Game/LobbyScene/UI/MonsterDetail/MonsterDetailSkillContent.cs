/*
 * Shows the leader and active skill of the monster chosen in MonsterDetailLogic and lets the
 * player raise an owned monster's active skill level through a game server request. The data
 * source is picked in the same order as the stat panel: owned monster, then catalog entry, then
 * friend's monster. SkillLevelUpdate stores the owned monster's Index in monsterIndex, or -1
 * otherwise, before CheckSkillLevelUp reads it to decide whether the level-up button is enabled. A
 * successful server reply updates gold, skill level and quests locally, plays an effect, and
 * redraws. UpdateUI turns both color tweens off, and a successful level-up turns
 * TweenColorRotation back on.
 */
using UnityEngine;
using System.Collections;
using LitJson;
using System.Collections.Generic;
using System.Linq;

public class MonsterDetailSkillContent : BaseMenuUI 
{
	public UILabel _leaderSkillName;
	public UILabel _leaderSkillInfo;

	public UILabel _activeSkillName;
	public UILabel _currentSkillLevel;
	public UILabel _currentSkillInfo;
	public UILabel _currentSkillCooltime;
	public UILabel _afterSkillLevel;
	public UILabel _afterSkillInfo;

	public UILabel _mygold;
	public UILabel _spendGold;

	/// <summary>
	/// Holds the most recently spawned level-up effect so that a new level-up, or
	/// CloseSkillLevelUp, destroys it first.
	/// </summary>
	public GameObject skillLevelUpEffect;

	public UIButtonMessage _levelupButton;
	/// <summary>
	/// Index of the owned monster on display, or -1 in the catalog and friend views;
	/// CheckSkillLevelUp treats -1 as "cannot level up".
	/// </summary>
	private int monsterIndex;
	
	/// <summary>
	/// The click is delivered by method name, so this string must match OnLevelButtonClick.
	/// </summary>
	void Start () 
	{
		_levelupButton.target = gameObject;
		_levelupButton.functionName = "OnLevelButtonClick";
	}

	/// <summary>
	/// Returns true only when the index is not -1, at least one owned monster has that Index, the
	/// monster at MonsterId has an active skill, and its SkillLevel is below MaxLevel. For example,
	/// level 4 of 5 returns true and level 5 of 5 returns false.
	/// </summary>
	private bool CheckSkillLevelUp(int monsterIndex)
	{
		if (monsterIndex == -1) return false;

		// Counts matches across the whole owned collection on each call.
		int monsterCountIndex = DataController.Instance.Player.Monsters.Count(I => I.Value.Index == monsterIndex);

		if (monsterCountIndex <= 0) return false;

		PlayerMonsterInfo me = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];

		if (me.ActiveSkill == null) return false;
		Debug.Log(me.SkillLevel + " / " + me.CurrentSkillMaxLevel);
		if (me.SkillLevel >= me.ActiveSkill.MaxLevel) return false;
		return true;
	}

	/// <summary>
	/// A disabled button is tinted grey (60/255 on each channel) and has its collider turned off so
	/// it cannot receive clicks; an enabled one is white with its collider on. The button object
	/// must carry both a UISprite and a BoxCollider.
	/// </summary>
	private void SetSkillLevelUpButton(bool isEnable)
	{
		_levelupButton.GetComponent<UISprite>().color = isEnable ? Color.white : new Color(60 / 255.0f, 60 / 255.0f, 60 / 255.0f);
		_levelupButton.GetComponent<BoxCollider>().enabled = isEnable;
	}

	private void SkillLevelUpdate()
	{
		if(string.IsNullOrEmpty(MonsterDetailLogic.MonsterId) == false)
		{
			PlayerMonsterInfo monster = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];
			monsterIndex = monster.Index;
			_leaderSkillName.text = monster.LeaderSkill != null ? monster.LeaderSkill.Name : string.Empty;
			_leaderSkillInfo.text = monster.LeaderSkill != null ? monster.LeaderSkill.GetExplanation("[000000]", "[1e78fe]", 1) : string.Empty;

			// The suffix reads like "(Lv 3/5)" below the maximum and "(MAX)" at the maximum.
			_activeSkillName.text = monster.ActiveSkill != null ? monster.ActiveSkill.Name + "(" + (monster.SkillLevel < monster.ActiveSkill.MaxLevel ? "Lv " + monster.SkillLevel + "/" + monster.ActiveSkill.MaxLevel : "MAX")+ ")" : string.Empty;
			_currentSkillCooltime.text = monster.ActiveSkill != null ? "(" + LangaugeController.Instance.GetText("SkillTurn") + ": " + monster.ActiveSkill.GetCooltime(monster.SkillLevel) + ")": string.Empty;
			// With no active skill, every level, explanation and gold label is cleared.
			if(monster.ActiveSkill == null)
			{
				_currentSkillLevel.text = string.Empty;
				_currentSkillInfo.text = string.Empty;
				_afterSkillLevel.text = string.Empty;
				_afterSkillInfo.text = string.Empty;
				_spendGold.text = string.Empty;
				_mygold.text = string.Empty;
			}
			else
			{
				_currentSkillLevel.text = "LEVEL." + monster.SkillLevel;
				_currentSkillInfo.text = monster.ActiveSkill.GetExplanation("[000000]", "[1e78fe]", monster.SkillLevel);
				if(monster.SkillLevel < monster.ActiveSkill.MaxLevel)
				{
					_afterSkillLevel.text = "LEVEL." + (monster.SkillLevel + 1);
					_afterSkillInfo.text = monster.ActiveSkill.GetSkillUpExplanation("[000000]", "[1e78fe]", monster.SkillLevel + 1);
					// The cost is BaseGoldForLevelUp times the current level, formatted with group
					// separators; for example, a base of 1000 at level 3 shows "3,000".
					_spendGold.text = (monster.ActiveSkill.BaseGoldForLevelUp * monster.SkillLevel).ToString("N0");
					_mygold.text = DataController.Instance.Player.Gold.ToString("N0");
				}
				else
				{
					_afterSkillLevel.text = string.Empty;
					_afterSkillInfo.text = "[000000]스킬레벨이 최대입니다.";
					_spendGold.text = "-";
					_mygold.text = DataController.Instance.Player.Gold.ToString("N0");
				}
			}
			// Only this owned-monster branch can enable the button; the other two branches always
			// disable it.
			SetSkillLevelUpButton( CheckSkillLevelUp( monsterIndex ) );
		}
		else if(MonsterDetailLogic.Index > 0)
		{
			// The catalog view previews level 1 going to level 2, at a cost of the base gold times
			// 1.
			BaseMonsterInfo monster = DataController.Instance.Monsters[MonsterDetailLogic.Index];
			monsterIndex = -1;
			_leaderSkillName.text = monster.LeaderSkill != null ? monster.LeaderSkill.Name : string.Empty;
			_leaderSkillInfo.text = monster.LeaderSkill != null ? monster.LeaderSkill.GetExplanation("[000000]", "[1e78fe]", 1) : string.Empty;
			
			_activeSkillName.text = monster.ActiveSkill != null ? monster.ActiveSkill.Name + "(Lv 1/" + monster.ActiveSkill.MaxLevel + ")" : string.Empty;
			_currentSkillCooltime.text = monster.ActiveSkill != null ? "(" + LangaugeController.Instance.GetText("SkillTurn") + ": " + monster.ActiveSkill.GetCooltime(1) + ")": string.Empty;

			if(monster.ActiveSkill == null)
			{
				_currentSkillLevel.text = string.Empty;
				_currentSkillInfo.text = string.Empty;
				_afterSkillLevel.text = string.Empty;
				_afterSkillInfo.text = string.Empty;
				_spendGold.text = string.Empty;
				_mygold.text = string.Empty;
			}
			else
			{
				_currentSkillLevel.text = "LEVEL.1";
				_currentSkillInfo.text = monster.ActiveSkill.GetExplanation("[000000]", "[1e78fe]", 1);
				_afterSkillLevel.text = "LEVEL.2";
				_afterSkillInfo.text = monster.ActiveSkill.GetSkillUpExplanation("[000000]", "[1e78fe]", 2);
				_spendGold.text = (monster.ActiveSkill.BaseGoldForLevelUp * 1).ToString("N0");
				_mygold.text = DataController.Instance.Player.Gold.ToString("N0");
			}
			SetSkillLevelUpButton( false );
		}
		else if(MonsterDetailLogic.FriendMonsterInfo != null)
		{
			Debug.Log("ffff");
			// The friend view uses the same layout as the owned view, but the button stays
			// disabled.
			MonsterInfo monster = MonsterDetailLogic.FriendMonsterInfo;
			monster.UpdateEnhanceValue();
			monsterIndex = -1;
			_leaderSkillName.text = monster.LeaderSkill != null ? monster.LeaderSkill.Name : string.Empty;
			_leaderSkillInfo.text = monster.LeaderSkill != null ? monster.LeaderSkill.GetExplanation("[000000]", "[1e78fe]", 1) : string.Empty;

			_activeSkillName.text = monster.ActiveSkill != null ? monster.ActiveSkill.Name + "(" + (monster.SkillLevel < monster.ActiveSkill.MaxLevel ? "Lv " + monster.SkillLevel + "/" + monster.ActiveSkill.MaxLevel : "MAX")+ ")" : string.Empty;
			_currentSkillCooltime.text = monster.ActiveSkill != null ? "(" + LangaugeController.Instance.GetText("SkillTurn") + ": " + monster.ActiveSkill.GetCooltime(monster.SkillLevel) + ")": string.Empty;
			if(monster.ActiveSkill == null)
			{
				_currentSkillLevel.text = string.Empty;
				_currentSkillInfo.text = string.Empty;
				_afterSkillLevel.text = string.Empty;
				_afterSkillInfo.text = string.Empty;
				_spendGold.text = string.Empty;
				_mygold.text = string.Empty;
			}
			else
			{
				_currentSkillLevel.text = "LEVEL." + monster.SkillLevel;
				_currentSkillInfo.text = monster.ActiveSkill.GetExplanation("[000000]", "[1e78fe]", monster.SkillLevel);
				if(monster.SkillLevel < monster.ActiveSkill.MaxLevel)
				{
					_afterSkillLevel.text = "LEVEL." + (monster.SkillLevel + 1);
					_afterSkillInfo.text = monster.ActiveSkill.GetSkillUpExplanation("[000000]", "[1e78fe]", monster.SkillLevel + 1);
					_spendGold.text = (monster.ActiveSkill.BaseGoldForLevelUp * monster.SkillLevel).ToString("N0");
					_mygold.text = DataController.Instance.Player.Gold.ToString("N0");
				}
				else
				{
					_afterSkillLevel.text = string.Empty;
					_afterSkillInfo.text = "[000000]스킬레벨이 최대입니다.";
					_spendGold.text = "-";
					_mygold.text = DataController.Instance.Player.Gold.ToString("N0");
				}
			}
			SetSkillLevelUpButton( false );
		}
	}
	
	/// <summary>
	/// Stops any highlight left from a previous level-up before redrawing; _afterSkillInfo must
	/// carry both tween components.
	/// </summary>
	public override void UpdateUI()
	{
		_afterSkillInfo.GetComponent<TweenColorRotation>().enabled = false;
		_afterSkillInfo.GetComponent<TweenColor>().enabled = false;
		SkillLevelUpdate();
	}

	/// <summary>
	/// Removes the previous effect so only one instance exists, then loads and spawns a new one
	/// asynchronously.
	/// </summary>
	private void PlayLevelupEffect()
	{
		if (skillLevelUpEffect != null)Destroy (skillLevelUpEffect);
		StartCoroutine(PlayEffect());
	}

	
	/// <summary>
	/// Each item from PreLoadEffect is yielded first, so the effect is loaded before
	/// Effects["SkillLevelUp"] is read and instantiated.
	/// </summary>
	private IEnumerator PlayEffect()
	{
		foreach(var R in ResourceController.Instance.PreLoadEffect("SkillLevelUp"))
		{
			yield return R;
		}

		skillLevelUpEffect = MonoBehaviour.Instantiate(ResourceController.Instance.Effects["SkillLevelUp"]) as GameObject;
		skillLevelUpEffect.transform.localPosition = new Vector3(-0.2f, -0.5f, 0f);
	}

	private void CloseSkillLevelUp()
	{
		if (skillLevelUpEffect != null)Destroy (skillLevelUpEffect);
	}

	/// <summary>
	/// These local guards allow requests only for an owned monster with an active skill below its
	/// maximum level; the server still decides the outcome and reports it through result_code.
	/// </summary>
	private void OnLevelButtonClick()
	{

		if(string.IsNullOrEmpty(MonsterDetailLogic.MonsterId)) return;

		if(DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId].ActiveSkill == null) return;

		if(DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId].SkillLevel >= DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId].ActiveSkill.MaxLevel) return;
		
		
		WWWForm form = new WWWForm();
		form.AddField("character_id", MonsterDetailLogic.MonsterId);
		// Sends the owned monster id as character_id; the callback handles every outcome of the
		// request.
		NetworkController.Instance.RequestToGameServer(Process.CHARACTER_SKILL_LEVEL_UP, form, true, (result) => 
		{
			// Any open popup is closed first, whatever the result.
			PopUpLogic.Instance.ClosePopUp();
			// An error_code of "0" means the request was processed, and result_code then selects
			// the outcome.
			if(result["error_code"].ToString() == "0")
			{
				switch(result["contents"]["result_code"].ToInt())

				{
					// On success, the effect starts, need_gold is subtracted from local gold, the
					// skill level is set to the server's result_level, and the quest lists are
					// updated.
					case 0:
						PlayLevelupEffect();
						DataController.Instance.Player.Gold -= result["contents"]["need_gold"].ToInt();
						DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId].SkillLevel = result["contents"]["result_level"].ToInt();
						DailyQuestInfo.UpdateDailyQuestInfo(result["contents"]["quest_daily"]);
						DataController.Instance.UpdateClearQuest(result["contents"]["completed_quests"]);
						DataController.Instance.UpdateOpenQuest(result["contents"]["opened_quests"]);
						_afterSkillInfo.GetComponent<TweenColorRotation>().enabled = true;
						// SkillLevelUpdate is called rather than UpdateUI, so the tween enabled
						// just above keeps running.
						SkillLevelUpdate();
						break;
					// Shows the gold failure text; its Confirm button opens popup 4, and a default
					// button is also passed.
					case 1:
						PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("FailCharLevelUp"),
						                              LangaugeController.Instance.GetText("FailCharLevelUpByGold"), 
						                              new ButtonInfo("Confirm", ButtonType.PositiveButton, () => {
							PopUpLogic.Instance.OpenPopUp(4);
						}), PopUpLogic.Instance.DefaultButtonInfo);
						break;
					// Codes 2 to 5 each show one localized failure reason with a Confirm button
					// that only closes the popup.
					case 2:
						PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("FailCharLevelUp"),
						                              LangaugeController.Instance.GetText("FailSkillMaxLevel"), 
						                              new ButtonInfo("Confirm", ButtonType.PositiveButton, () => {
							PopUpLogic.Instance.ClosePopUp();
						}));
						break;
					case 3:
						PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("FailCharLevelUp"),
						                              LangaugeController.Instance.GetText("FailSkillNoActiveSkill"), 
						                              new ButtonInfo("Confirm", ButtonType.PositiveButton, () => {
							PopUpLogic.Instance.ClosePopUp();
						}));
						break;
					case 4:
						PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("FailCharLevelUp"),
						                              LangaugeController.Instance.GetText("FailSkillTranning"), 
						                              new ButtonInfo("Confirm", ButtonType.PositiveButton, () => {
							PopUpLogic.Instance.ClosePopUp();
						}));
						break;
					case 5:
						PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("FailCharLevelUp"),
						                              LangaugeController.Instance.GetText("ContentDontSkillLevelUp"), 
						                              new ButtonInfo("Confirm", ButtonType.PositiveButton, () => {
							PopUpLogic.Instance.ClosePopUp();
						}));
						break;
					// An unknown result_code shows a generic error, and Confirm sends the game
					// back to Scene.FakeIntro.
					default:
						PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"),
							LangaugeController.Instance.GetText("ErrorContent"),
						              new ButtonInfo("Confirm", ButtonType.PositiveButton, () => {
											PopUpLogic.Instance.ClosePopUp();
											SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
										}));
						break;
				}
			}
			else
			{
				// A non-zero error_code gets the same error popup and return to Scene.FakeIntro.
				PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"),
					LangaugeController.Instance.GetText("ErrorContent"), 
				              new ButtonInfo("Confirm", ButtonType.PositiveButton, () => {
									PopUpLogic.Instance.ClosePopUp();
									SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
				              		}));
			}
		});
	}

	/// <summary>
	/// Redraws each time the panel becomes active, including after SetUI.
	/// </summary>
	void OnEnable()
	{
		UpdateUI();
	}

	public override void SetUI()
	{
		gameObject.SetActive(true);
	}
	
	public override void OutUI()
	{
		gameObject.SetActive(false);
	}
}
