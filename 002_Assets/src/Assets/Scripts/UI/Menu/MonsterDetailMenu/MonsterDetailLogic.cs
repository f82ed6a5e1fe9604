/*
 * Drives a monster detail screen with three sub-menus (main, item box, skill level-up), using a
 * static state to decide what the back action closes. Static fields record which monster is shown,
 * by index, by id or by friend info, and setting one of them clears the other two. Skill level-up
 * checks the active skill, the level cap and the gold locally, then asks the game server. The
 * server's result code picks a popup or updates gold, skill level and quests. Closing the main
 * screen runs a close callback, or, when a buy callback was given, opens a store popup chosen by
 * store type.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using LitJson;
using System;


/// <summary>
/// Tracks which sub-menu is frontmost; None means no sub-menu is open, so back navigation falls
/// through to the base menu logic.
/// </summary>
public enum MonsterDetailMenu
{
	None,
	Main,
	ItemBox,
	SkillLevelUp
}

public class MonsterDetailLogic : BaseMenuLogic 
{
	#region Log In

		private static MonsterDetailLogic _instance;
		private static int _monsterIndex;
		private static StoreType _storeType;
		private static string _monsterId;
		private static MonsterInfo _friendMonsterInfo;
		private static string _itemId;
		private static SlotRequirement _slot;
		private static MonsterDetailUINew _monsterDetatilUINew;
		
		/// <summary>
		/// Registers the scene object so the Instance getter does not instantiate another prefab.
		/// </summary>
		private void Awake()
		{
			Instance = this;
		}

		/// <summary>
		/// Clearing both statics means the next Instance access loads a fresh prefab and BackMenu
		/// defers to the base class.
		/// </summary>
		private void OnDestroy()
		{
			Instance = null;
			CurrentMonsterDetailMenu = MonsterDetailMenu.None;
		}

	#endregion


	#region Properties

		public static MonsterDetailLogic Instance
		{
			get {
				// Lazily loads and instantiates the root prefab; the new object's Awake also
				// assigns _instance.
				if (_instance == null)
				{
					_instance = ((GameObject)GameObject.Instantiate(Resources.Load("Prefab/Menu/MonsterDetailRootPrefab") as GameObject)).GetComponent<MonsterDetailLogic>();
				}
				return _instance;
			}
			set { _instance = value; }
		}

		private static MonsterDetailMenu _currentMonsterDetail = MonsterDetailMenu.None;
		public static MonsterDetailMenu CurrentMonsterDetailMenu
		{
			get { return _currentMonsterDetail; }
			set { _currentMonsterDetail = value; }
		}

		public MonsterDetailUINew MonsterDetatilUINew
		{
			// Looks up the component on the first sub-menu at every read.
			get { return subMenus[0].GetComponent <MonsterDetailUINew>(); }
			set { _monsterDetatilUINew = value; }
		}

		public static string ItemId 
		{
			get { return _itemId; }
			set { _itemId = value; }
		}
		
		/// <summary>
		/// Holds the slot passed to OpenItemBox, for the item box sub-menu to read.
		/// </summary>
		public static SlotRequirement ItemSlot 
		{
			get { return _slot; }
		}

		/// <summary>
		/// Index, FriendMonsterInfo and MonsterId identify the shown monster; each setter resets
		/// the other two (index to 0, id to empty, friend info to null) so only one source is
		/// active.
		/// </summary>
		public static int Index
		{
			get { return _monsterIndex; }
			set 
			{ 
				_monsterIndex = value; 
				_monsterId = string.Empty;
				_friendMonsterInfo = null;
			}
		}
		
		public static StoreType StoreType 
		{
			get { return _storeType; }
			set { _storeType = value; }
		}
		
		public static MonsterInfo FriendMonsterInfo 
		{
			get { return _friendMonsterInfo; }
			set 
			{ 
				_friendMonsterInfo = value; 
				_monsterId = string.Empty;
				_monsterIndex = 0;
			}
		}
		
		public static string MonsterId
		{
			get { return _monsterId; }
			set 
			{ 
				_monsterId = value; 
				_monsterIndex = 0;
				_friendMonsterInfo = null;
			}
		}

	#endregion



	#region Action

		/// <summary>
		/// Each branch closes only the frontmost layer: item box and skill level-up return to Main,
		/// Main returns to None.
		/// </summary>
		public override void BackMenu ()
		{
			switch (CurrentMonsterDetailMenu)
			{
				case MonsterDetailMenu.None:
					base.BackMenu();
					break;
				case MonsterDetailMenu.Main:
					CloseMonsterDetail();
					break;
				case MonsterDetailMenu.ItemBox:
					CloseItemBox();
					break;
				case MonsterDetailMenu.SkillLevelUp:
					CloseSkillLevelUp();
					break;
			}
		}

		public System.Action callAfterClose;
		/// <summary>
		/// Only the last callBack is kept; it runs once when the main screen closes without a buy
		/// callback. The tab index is stored on the main sub-menu before it is shown.
		/// </summary>
		public void OpenMonsterDetail(int tabIndex = 0, System.Action callBack = null, System.Action buyCallBack = null)
		{
			CurrentMonsterDetailMenu = MonsterDetailMenu.Main;
			callAfterClose = callBack;
			subMenus[0].GetComponent<MonsterDetailUINew>().tabIndex = tabIndex;
			SetMenu(0);

			// Without a buy callback the first button sits at x 0 alone; with one it moves to x
			// -150 and the buy button is shown beside it.
			if(buyCallBack == null) {
				CallBackBuy = null;
				firstButton.SetActive(true);
				firstButton.transform.localPosition = new Vector3(0f, -550f, -100f);
				buyButton.gameObject.SetActive(false);
			}
			else {
				CallBackBuy = buyCallBack;
				firstButton.SetActive(true);
				firstButton.transform.localPosition = new Vector3(-150f, -550f, -100f);
				buyButton.gameObject.SetActive(true);
			}
		}
		public System.Action CallBackBuy;
		public UIButtonMessage buyButton;
		public GameObject firstButton;
		
		/// <summary>
		/// Clearing after the call makes the buy callback fire at most once per opening.
		/// </summary>
		public void buyButtonClick() {
			Debug.Log ("buyButtonClick");
			if(CallBackBuy != null) CallBackBuy(); 
			CallBackBuy = null;
		}
		
		/// <summary>
		/// A non-null CallBackBuy marks a screen opened from a store, so closing returns to that
		/// store's popup and callAfterClose is not run in that branch.
		/// </summary>
		public void CloseMonsterDetail()
		{
			if(CallBackBuy == null) {
				// Destroys any level-up effect left on the skill tab (content 1) and grade effect
				// on the equip tab (content 4) so they do not outlive the screen.
				if(subMenus[0].GetComponent<MonsterDetailUINew>().contents[1].GetComponent<MonsterDetailSkillContent>().skillLevelUpEffect != null)
				{
					Destroy(subMenus[0].GetComponent<MonsterDetailUINew>().contents[1].GetComponent<MonsterDetailSkillContent>().skillLevelUpEffect);
				}
				if(subMenus[0].GetComponent<MonsterDetailUINew>().contents[4].GetComponent<MonsterDetailEquipContent>().equipGradeEffect != null)
				{
					Destroy(subMenus[0].GetComponent<MonsterDetailUINew>().contents[4].GetComponent<MonsterDetailEquipContent>().equipGradeEffect);
				}
				CurrentMonsterDetailMenu = MonsterDetailMenu.None;
				OutMenu(0);
				if(callAfterClose != null)
				{
					callAfterClose();
					// Cleared after running so a later close does not repeat it.
					callAfterClose = null;
				}
			}
			else {
				CurrentMonsterDetailMenu = MonsterDetailMenu.None;
				OutMenu(0);
				// A store type with no case here opens no popup after closing.
				switch(_storeType)
				{
				case global::StoreType.Honor:
					PopUpLogic.Instance.OpenPopUp(50);
					break;
				case global::StoreType.Normarl:
					PopUpLogic.Instance.OpenPopUp(49);
					break;
				case global::StoreType.Random:
					PopUpLogic.Instance.OpenPopUp(44);
					break;
				case global::StoreType.Pvp:
					PopUpLogic.Instance.OpenPopUp(33);
					break;
				}
			}
		}

		/// <summary>
		/// Stores the slot before showing the item box so ItemSlot is set when that sub-menu reads
		/// it.
		/// </summary>
		public void OpenItemBox(SlotRequirement slotRequirement)
		{
			_slot = slotRequirement;
			CurrentMonsterDetailMenu = MonsterDetailMenu.ItemBox;
			SetMenu(1);
		}

		public void CloseItemBox()
		{
			CurrentMonsterDetailMenu = MonsterDetailMenu.Main;
			OutMenu(1);
		}

		/// <summary>
		/// Works only when the monster was chosen by MonsterId, and expects that id in the player's
		/// Monsters dictionary.
		/// </summary>
		public void OpenSkillLevelUp()
		{
			if (string.IsNullOrEmpty(MonsterId))
				return;
			if (DataController.Instance.Player.Monsters[MonsterId].ActiveSkill == null)
				return;
			
			// The skill level must stay strictly below the hero level: a level 10 hero with skill
			// level 10 gets the refusal popup and the sub-menu is not opened.
			if (DataController.Instance.Player.Monsters[MonsterId].SkillLevel >= DataController.Instance.Player.Monsters[MonsterId].Level)
			{
				PopUpLogic.Instance.OpenPopUp(0, 
					LangaugeController.Instance.GetText("FailCharLevelUp"), 
					"The Skill Level cannot be higher that the Hero Level", 
					new ButtonInfo("Confirm", 
					               ButtonType.PositiveButton, 
					               () =>{PopUpLogic.Instance.ClosePopUp();
					}));
				return;
			}
			CurrentMonsterDetailMenu = MonsterDetailMenu.SkillLevelUp;
			SetMenu(2);
		}

		/// <summary>
		/// Removes the effect spawned by PlayLevelupEffect, then returns the state to Main.
		/// </summary>
		public void CloseSkillLevelUp()
		{
			if (Instance != null)
			{
				if (Instance.skillLevelUpEffect != null)
				{
					Destroy(Instance.skillLevelUpEffect);
				}
			}
			CurrentMonsterDetailMenu = MonsterDetailMenu.Main;
			OutMenu(2);
		}

		public void ConfirmSkillLevelUp()
		{
			PlayerMonsterInfo info = DataController.Instance.Player.Monsters[MonsterId];

			// Cost scales with the current skill level: base 100 at skill level 3 needs 300 gold,
			// and having exactly 300 is enough.
			int need = info.ActiveSkill.BaseGoldForLevelUp * info.SkillLevel ;
			int gold = DataController.Instance.Player.Gold;
			
			if (gold >= need)
			{
				LevelUpSkill();
			}
			else
			{
				PopUpLogic.Instance.OpenPopUp(4);
			}
		}

		public GameObject skillLevelUpEffect;

		/// <summary>
		/// Coroutine: drops any previous effect, yields through the preload steps, then
		/// instantiates the loaded effect.
		/// </summary>
		IEnumerator PlayLevelupEffect()
		{
			if (skillLevelUpEffect != null)
			{
				Destroy (skillLevelUpEffect);
			}

			foreach (var pre in ResourceController.Instance.PreLoadEffect("SkillLevelUp"))
				yield return pre;

			skillLevelUpEffect = Instantiate (ResourceController.Instance.Effects["SkillLevelUp"]) as GameObject;
		}


		/// <summary>
		/// Sends the level-up request keyed by MonsterId; the callback closes the current popup
		/// before acting on the reply.
		/// </summary>
		public void LevelUpSkill()
		{
			if (DataController.Instance.Player.Monsters[MonsterId].ActiveSkill == null)
				return;
			WWWForm form = new WWWForm();
			form.AddField("character_id", MonsterId);
			NetworkController.Instance.RequestToGameServer(Process.CHARACTER_SKILL_LEVEL_UP, form, true, delegate(JsonData result) {
				PopUpLogic.Instance.ClosePopUp();
				
				if (result["error_code"].ToString() == "0")
				{
					// Result code 0 is success; codes 1 to 5 show a specific refusal, where code 1
					// (not enough gold) leads to popup 4 on confirm.
					switch (JsonDataExtension.ToInt(result["contents"]["result_code"]))
					{
						case 0:
							// During the tutorial, an open main screen is closed on success.
							if(TutorialController.Instance.OnTutorial && Instance.subMenus[0].gameObject.activeSelf) {
								Instance.CloseMonsterDetail();
							}

							StartCoroutine(PlayLevelupEffect());

							// Gold and skill level come from the server's need_gold and
							// result_level, not from the local cost formula, keeping the client in
							// step with the server.
							DataController.Instance.Player.Gold -= JsonDataExtension.ToInt(result["contents"]["need_gold"]);
							DataController.Instance.Player.Monsters[MonsterId].SkillLevel = JsonDataExtension.ToInt(result["contents"]["result_level"]);
							DailyQuestInfo.UpdateDailyQuestInfo(result["contents"]["quest_daily"]);
							DataController.Instance.UpdateClearQuest(result["contents"]["completed_quests"]);
							DataController.Instance.UpdateOpenQuest(result["contents"]["opened_quests"]);
							// Refreshes the main and skill level-up sub-menus so they show the new
							// gold and level.
							subMenus[0].UpdateUI();
							subMenus[2].UpdateUI();
							break;
						case 1:
							PopUpLogic.Instance.OpenPopUp(0, 
							                              LangaugeController.Instance.GetText("FailCharLevelUp"), 
							                              LangaugeController.Instance.GetText("FailCharLevelUpByGold"), 
							                              new ButtonInfo("Confirm", 
							               ButtonType.PositiveButton, 
							               () =>{PopUpLogic.Instance.OpenPopUp(4);}),
							                               PopUpLogic.Instance.DefaultButtonInfo);
							break;
						case 2:
							PopUpLogic.Instance.OpenPopUp(0, 
							                              LangaugeController.Instance.GetText("FailCharLevelUp"), 
							                              LangaugeController.Instance.GetText("FailSkillMaxLevel"), 
							                              new ButtonInfo("Confirm", 
							               ButtonType.PositiveButton, 
							               () =>{PopUpLogic.Instance.ClosePopUp(); }));
							break;
						case 3:
							PopUpLogic.Instance.OpenPopUp(0, 
							                              LangaugeController.Instance.GetText("FailCharLevelUp"), 
							                              LangaugeController.Instance.GetText("FailSkillNoActiveSkill"), 
							                              new ButtonInfo("Confirm", 
							               ButtonType.PositiveButton, 
							               () =>{PopUpLogic.Instance.ClosePopUp(); }));
							break;
						case 4:
							PopUpLogic.Instance.OpenPopUp(0, 
							                              LangaugeController.Instance.GetText("FailCharLevelUp"), 
							                              LangaugeController.Instance.GetText("FailSkillTranning"), 
							                              new ButtonInfo("Confirm", 
							               ButtonType.PositiveButton, 
							               () =>{PopUpLogic.Instance.ClosePopUp(); }));
							break;
						case 5:
							PopUpLogic.Instance.OpenPopUp(0, 
							                              LangaugeController.Instance.GetText("FailCharLevelUp"), 
							                              LangaugeController.Instance.GetText("ContentDontSkillLevelUp"), 
							                              new ButtonInfo("Confirm", 
							               ButtonType.PositiveButton, 
							               () =>{PopUpLogic.Instance.ClosePopUp(); }));
							break;
						// An unknown result code, like a non-zero error_code below, shows an error
						// and reloads the FakeIntro scene on confirm.
						default:
							PopUpLogic.Instance.OpenPopUp(0, 
							                              LangaugeController.Instance.GetText("TitleError"), 
							                              LangaugeController.Instance.GetText("ErrorContent"), 
							                              new ButtonInfo("Confirm", 
							               ButtonType.PositiveButton, 
							               () =>{
								PopUpLogic.Instance.ClosePopUp();
								SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);}));
							break;
					}
				}
				else
				{
					PopUpLogic.Instance.OpenPopUp(0, 
					                              LangaugeController.Instance.GetText("TitleError"), 
					                              LangaugeController.Instance.GetText("ErrorContent"), 
					                              new ButtonInfo("Confirm", 
					               ButtonType.PositiveButton, 
					               () =>{
						PopUpLogic.Instance.ClosePopUp();
						SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);}));
				}
			});
		}

		public void SellItem()
		{
			Debug.Log ("Sell");
			string url = "item/item.sellItem.php";
			WWWForm form = new WWWForm ();
			form.AddField("user_id", DataController.Instance.Player.Id);
			form.AddField ("item_id", ItemId);
			StartCoroutine(NetworkController.Instance.RequestToGameServer(url, form, true, delegate(JsonData result) {
				// The item box closes whatever the outcome; the item leaves the local inventory
				// only when error_code is "0".
				CloseItemBox();
				if (result["error_code"].ToString() == "0")
				{
					DataController.Instance.Player.Items.Remove(ItemId);
				}
				else
				{
					PopUpLogic.Instance.OpenPopUp(0, "Warning", "Internal Error");
				}
			}));
		}

	#endregion
}
