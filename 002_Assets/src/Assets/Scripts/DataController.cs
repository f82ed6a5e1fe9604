using UnityEngine;
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Collections.Generic;
using System.Threading;
using LitJson;
using TapjoyUnity;
using ICSharpCode.SharpZipLib.Zip;
using UniLinq;

public class DataController : MonoBehaviour
{
	private Dictionary<int, EnemyMonsterInfo> _enemyMonsters;
	private Dictionary<int, MonsterSet> _monsterSets;
	private List<int> _actIds;
	public List<int> ActIds
	{
		get{ return _actIds;}
		set{ _actIds = value;}
	}

	public Dictionary<int, MonsterSet> MonsterSets
	{
		get{ return _monsterSets;}
		set{ _monsterSets = value;}
	}
	
	public Dictionary<int, EnemyMonsterInfo> EnemyMonsters
	{
		get{ return _enemyMonsters;}
		set{ _enemyMonsters = value;}
	}
	
	public static DataController Instance;

	/*BUNDLE VERSION*/
	public string bundleVersion;
	public string GetCurrentBundleVersion()
	{
		return bundleVersion + NetworkController.Instance.targetServer.ToString()[0];
	}

	/*CLIENT VERSION*/
	public int ClientVersion;

	/*CALL BACK*/
	public Action<float> callAfterGettingResponse;

	public TextAsset loadingCutSceneData;

	private bool _onMoveToNext;
	private bool _onReenter;
	private bool _onFromBattle;
	private int _gmtServerFactor;

	private List<RefreshScheduleInfo> _refreshSchedules;
	private List<PvpReward> _pvpRewards;
	private List<TipInfo> _tips;
	private List<EventInfo> _events;
	private List<BannerInfo> _banners;
	private List<HelperInfo> _helpsInfos;
	private List<LoadingCutSceneInfo> _loadingCutScenes;
	private Dictionary<int, VipGuideInfo> _vipGuideInfos;
	private Dictionary<int, SkillInfo> _skills;
	private Dictionary<int, int> _minimumMonsterIndexInGroup;
	private Dictionary<int, RelationInfo> _relations;
	private Dictionary<int, BaseItemInfo> _items;
	private Dictionary<int, BaseFormationInfo> _formations;
	private Dictionary<int, string> _puzzles;
	private Dictionary<int, BaseMonsterInfo> _monsters;
	private Dictionary<int, List<MonsterRenewalInfo>> _monsterRenewalInfos;
	private Dictionary<ActType, object> _acts;
	private Dictionary<int, QuestInfo> _quests;
	private Dictionary<int, List<DialogInfo>> _dialogs;
	private Dictionary<int, RewardInfo> _attendRewards;
	private Dictionary<int, List<int>> _environmentEffects;
	private Dictionary<string, string> _reciveDatas;
	private Dictionary<uint, Dictionary<byte, EquipmentInfo>> _equipmentInfos;
	private Dictionary<int, List<RankUpRewardInfo>> _rankUpRewards;
	private Dictionary<string, ProductInfo> _productInfos;
	private Dictionary<int, List<MonsterRenewalingredientInfo>> _monsterRenewalingredientInfo;
	private List<PvpRefreshInfo> _pvpRefreshInfos;
	private List<EquipShopRefreshInfo> _equipShopRefreshInfos;
	private Dictionary<string, StoreRefreshInfo> _storeRefreshInfos;
	private List<GoldShopItemInfo> _goldShopItemInfos;
	private List<PvpRankInfo> _pvpRanks;
	private List<StoreInfo> _pvpStoreInfos;
	private List<StoreInfo> _randomStoreInfos;
	private List<StoreInfo> _vipNormalInfos;
	private List<StoreInfo> _vipHonorInfos;
	private List<StoreInfo> _equipStoreInfos;
	private List<uint> _equipComposeIds;
	private EnemyPlayerInfo _myPvpLeaderDeck;
	private EnemyPlayerInfo _enemyLeaderDeck;
	private Dictionary<int, DailyQuestInfo> _dailyQuests;
	private MoveScene _moveScene;
	private BackScene _backScene;
	private RefreshTimeInfo _refreshTimeInfo;
	private int currentRankPage;
	public int monthlyFirstSoulStoneBonus;
	private PlayerInfo _playerInfo;
	private BattleInfo _battleInfo;
	private FollowInfo _helperInfo;
	private Queue _justClearQuestIds;
	private Queue<string> _justOpenQuestIds;
	private Queue _nextDialogIds;
	private JsonData _recentBattleInfo;
	private bool _justLogined;
	private float _tipStandByTime;
	private int _frameCount;

	public int BaseDailyDungeonResetCost
	{
		get;
		set;
	}

	public DateTime ServerNow
	{
		get
		{
			return DateTime.Now.AddHours(_gmtServerFactor);
		}
	}
	
	public List<PvpReward> PvpRewards
	{
		get{ return _pvpRewards;}
		set{ _pvpRewards = value;}
	}
	
	public List<RefreshScheduleInfo> RefreshSchedules
	{
		get{ return _refreshSchedules;}
		set{ _refreshSchedules = value;}
	}
	
	public Dictionary<int, SkillInfo> Skills
	{
		get{ return _skills;}
		set{ _skills = value;}
	}
	
	public Dictionary<int, int> MinimumMonsterIndexInGroup
	{
		get{ return _minimumMonsterIndexInGroup;}
		set{ _minimumMonsterIndexInGroup = value;}
	}

	public void QuestAuth(string param)
	{
		PlayGameServices.showQuestList();	
		GPGManager.authenticationSucceededEvent -= QuestAuth;
	}

	public void AchiveGoogleAuth(string param)
	{
		PlayGameServices.showAchievements();
		GPGManager.authenticationSucceededEvent -= AchiveGoogleAuth;
	}


	public void LeaderBoardAuth(string param)
	{
		PlayGameServices.showLeaderboard("YOUR_LEADERBOARD_ID",GPGLeaderboardTimeScope.AllTime);
		GPGManager.authenticationSucceededEvent -= LeaderBoardAuth;
	}

	void Awake()
	{
		if(Instance == null)
		{
			Instance = this;
			DontDestroyOnLoad(gameObject);
		}
		else if(Instance != this)
		{
			StopAllCoroutines();
			DestroyImmediate(gameObject);
		}

		//ClientVersion
		ClientVersion = 16;
		
		

		if(onReset)
			PlayerPrefs.DeleteAll();


		_justClearQuestIds = new Queue();
		_justOpenQuestIds = new Queue<string>();
		NextDialogIds = new Queue();
		_reciveDatas = new Dictionary<string, string>();
		_productInfos = new Dictionary<string, ProductInfo>();
		_pvpRefreshInfos = new List<PvpRefreshInfo>();
		_equipShopRefreshInfos = new List<EquipShopRefreshInfo>();
		
		LoadingCutScenes = new List<LoadingCutSceneInfo>();
		_equipComposeIds = new List<uint>();


		JsonData initData = JsonMapper.ToObject(loadingCutSceneData.text);
		
		for(int i=0; i<initData.Count;i++)
		{
			LoadingCutScenes.Add(new LoadingCutSceneInfo(initData[i]));
		}
	}

	public void OpenChatPopUp()
	{
		chat.gameObject.SetActive(true);
		chat.gameObject.GetComponent<UIPlayTween>().Play(true);
	}
	public void CloseChatPopUp()
	{
		chat.gameObject.GetComponent<UIPlayTween>().Play(false);
	}

	void OnDestroy()
	{
		if(Instance!=null && Instance.Equals(this))
		{
			Instance = null;
		}
	}
		
	void Update()
	{
		if(SceneController.Instance == null) return;
		if(SceneController.Instance.CurrentScene != Scene.Menu) return;
		if(OnWait) return;
		if(NetworkController.Instance.OnNetwork) return;
		if(PopUpLogic.Instance == null) return;
		if(PopUpLogic.Instance.CurrentPopUpIndex != -1) return;
		if(TutorialController.Instance.OnTutorial) return;
		if(CutInDialogController.Instance.onDialog) return;

		if(NextDialogIds.Count>0)
		{
			int dialogId = (int)NextDialogIds.Dequeue();
			NextDialogIds.Clear();
			CutInDialogController.Instance.StartDialog(DialogDataType.Xml, dialogId, dialogId==165?2:0,
				()=>{TutorialController.Instance.EnterTutorialBattle(1);});
			return;
		}
		else if(JustClearQuestIds.Count>0)
		{
			if(MonsterDetailLogic.CurrentMonsterDetailMenu != MonsterDetailMenu.None)
				return;
			
			int questId = (int)JustClearQuestIds.Peek();
			CommonValue.RewardQuestId = questId;
			CommonValue.AuthShowQuestId = questId;
			JustClearQuestIds.Dequeue();
			TutorialController.Instance.StartTutorial(CommonValue.TutorialType.HowToGetQuestReward);
			return;
		}
		else if(JustOpenQuestIds.Count>0)
		{
			int questId = ((string)JustOpenQuestIds.Peek()).ToInt();

			JustOpenQuestIds.Dequeue();

			if(Quests[questId].DialogIdBeforeQuest > 0)
			{
				CutInDialogController.Instance.StartDialog(Quests[questId].DialogDataTypeBeforeQuest, Quests[questId].DialogIdBeforeQuest, Quests[questId].BgmIdBeforeQuest, 
                   ()=>{
						PopUpLogic.Instance.OpenPopUp(7, questId.ToString(), 
							string.Empty, 
							new ButtonInfo("Close", ButtonType.NegativeButton),
							new ButtonInfo("QuestShortcut", ButtonType.PurpleButton));
				   });
			}
			else
			{
				PopUpLogic.Instance.OpenPopUp(7, questId.ToString(), 
					string.Empty, 
					new ButtonInfo("Close", ButtonType.NegativeButton),
					new ButtonInfo("QuestShortcut", ButtonType.PurpleButton));
			}
			return;
		}
		else if(Player.JustOpenedContents.Count>0)
		{
			PopUpLogic.Instance.PlayContentsOpenAnimation();
			return;
		}
		else if(Player.SoulPointBasket>0)
		{
			int soulPointBasket = Player.SoulPointBasket;
			Instance.Player.SoulPointBasket = 0;
			OnWait = true;

			PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("SoulPointBasketTitle"),
				string.Format(LangaugeController.Instance.GetText("SoulPointBasketContents"),
			              soulPointBasket, _playerInfo.SoulPoint),
				new ButtonInfo("Confirm", ButtonType.PositiveButton, 
					()=>{
						PopUpLogic.Instance.ClosePopUp();
						OnWait = false;
					}));
			return;
		}

		if(!FB.IsLoggedIn && !PlayGameServices.isSignedIn() && TimerGooglePopUp())
		{
			_googlePopUpTime += Time.deltaTime * 1.0f;
	
			if(_googlePopUpTime >= _googlePopupShtoTime)
			{
				_googlePopUpTime = 0.0f;
				PopUpLogic.Instance.OpenPopUp(28);
				return;
			}
		}

		if(CommonValue.isLobbyPlaceMent)
		{
			TapjoyPlacement.instance.ShowPlaceMent("ENTERLOBBY");
			CommonValue.isLobbyPlaceMent = false;
			return;
		}
		else if (CommonValue.isShopClickPlaceMent)
		{
			TapjoyPlacement.instance.ShowPlaceMent("SHOPCLICK");
			CommonValue.isShopClickPlaceMent = false;
			return;
		}
		else if (CommonValue.isGachClickPlaceMent)
		{
			TapjoyPlacement.instance.ShowPlaceMent("GachaClick");
			CommonValue.isGachClickPlaceMent = false;
			return;
		}
		else if (CommonValue.isTeamLevelPlaceMent && SceneController.Instance.CurrentScene == Scene.Menu)
		{
			TapjoyPlacement.instance.ShowPlaceMent("TeamLevel");
			CommonValue.isTeamLevelPlaceMent = false;
		}

		if(_justLogined && Instance.Player.isGetAttendReward)
		{
			_justLogined = false;
			PopUpLogic.Instance.OpenPopUp(22);
			return;
		}

		if(_frameCount++%60==0)	//check day change first, then login date time
		{

			DateTime normalDate = ServerNow.AddHours(-4).Date;
			DateTime loginDate = Instance.Player.LoginAt;
			loginDate = loginDate.AddHours(-4);

			if(loginDate < normalDate)
			{
				int uid = Instance.Player.Id.ToInt()%100;
				if(uid*6 > ServerNow.Second && ServerNow.Hour < 4 && ServerNow.Minute < 11)
					return;

				if (MenuLogic.Instance.CurrentMain != MainMenu.Home)
					return;

				PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("RefreshGameData"), 
							new ButtonInfo("OK", ButtonType.PositiveButton, Refresh));
			}
		}
	}


	public void SendFirstRunApp(int type)
	{
		Debug.Log("SendFirstRunApp "+type);

		string endpoint = "Server.php";

		WWWForm wwwForm = new WWWForm();
		string androidUUid = " ";
		string adid = " ";
		
		wwwForm.AddField("proc", 1000);
		wwwForm.AddField("type", type);
		
		#if UNITY_ANDROID
		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		androidUUid = jo.Get<string>("androidUUid");
		adid = jo.Get<string>("adid");
		#endif
		
		wwwForm.AddField("uuid", androidUUid);
		wwwForm.AddField("adid", adid);

		StartCoroutine(
			NetworkController.Instance.RequestToGameServer(endpoint, wwwForm,
		                                               true, 
		                                               (result)=>
		                                               {
													   }
		                                               )
			);
	}
	
	public void UpdateClearQuest(JsonData questsData)
	{
		for(int i=0; i<questsData.Count; i++)
		{
			int questId = questsData[i].ToInt();
			Quests[questId].Status = CommonValue.QuestStatus.HaveReward;
			
			
			if(CommonValue.HowToGetQuestRewardTutorialIds.Contains(questId))
			{
				JustClearQuestIds.Enqueue(questId);
			}
		}
		
		if(SceneController.Instance.CurrentScene == Scene.Menu)
		{
			MenuLogic.Instance.questBadge.SetBadge(Instance.Quests.Count(l=>l.Value.Status==CommonValue.QuestStatus.New
		                                                               || l.Value.Status==CommonValue.QuestStatus.OnDoing
		                                                               || l.Value.Status==CommonValue.QuestStatus.HaveReward)
		                                                               );
			
			
			bool onDungeonQuest = Instance.Quests.Count(l=>(l.Value.Status==CommonValue.QuestStatus.New 
		                                                    || l.Value.Status==CommonValue.QuestStatus.OnDoing)
		                                                    && l.Value.QuestClearRequirement == CommonValue.QuestType.StageClear) > 0;


			if(onDungeonQuest)
			{
				MenuLogic.Instance.battleBadge.badgeText.text = string.Empty;
				MenuLogic.Instance.battleBadge.gameObject.GetComponent<UISprite>().spriteName = "BadgeBase_1";
				MenuLogic.Instance.battleBadge.SetBadge(true);
			}
			else if(Instance.GetActInfos(ActType.Normal).Count(l=>l.ActStatus==Status.New) > 0)
			{
				MenuLogic.Instance.battleBadge.badgeText.text = "N";
				MenuLogic.Instance.battleBadge.gameObject.GetComponent<UISprite>().spriteName = "BadgeBase";
				MenuLogic.Instance.battleBadge.SetBadge(true);
			}
			else
			{
				MenuLogic.Instance.battleBadge.SetBadge(false);
			}
			
			if(MenuLogic.Instance.CurrentMain == MainMenu.Quest)
			{
				QuestMenuLogic.Instance.subMenus[0].UpdateUI();
			}
		}
	}

	public void UpdateOpenQuest(JsonData questsData)
	{
		for(int i=0; i<questsData.Count; i++)
		{
			Quests[questsData[i].ToInt()].Status = CommonValue.QuestStatus.New;
			JustOpenQuestIds.Enqueue(questsData[i].ToString());
			
			TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.QUEST, TapjoyEventSubCategoryType.OPEN_QUEST, Quests[questsData[i].ToInt()].Title);
		}
		
		if(SceneController.Instance.CurrentScene == Scene.Menu)
		{
			MenuLogic.Instance.questBadge.SetBadge(Instance.Quests.Count(l=>l.Value.Status==CommonValue.QuestStatus.New 
		                                                               || l.Value.Status==CommonValue.QuestStatus.OnDoing
		                                                               || l.Value.Status==CommonValue.QuestStatus.HaveReward)
		                                                               );
			
			
			bool onDungeonQuest = Instance.Quests.Count(l=>(l.Value.Status==CommonValue.QuestStatus.New 
		                                                    || l.Value.Status==CommonValue.QuestStatus.OnDoing)
		                                                    && l.Value.QuestClearRequirement == CommonValue.QuestType.StageClear) > 0;
			
			if(onDungeonQuest)
			{
				MenuLogic.Instance.battleBadge.badgeText.text = string.Empty;
				MenuLogic.Instance.battleBadge.gameObject.GetComponent<UISprite>().spriteName = "BadgeBase_1";
				MenuLogic.Instance.battleBadge.SetBadge(true);
			}
			else if(Instance.GetActInfos(ActType.Normal).Count(l=>l.ActStatus==Status.New) > 0)
			{
				MenuLogic.Instance.battleBadge.badgeText.text = "N";
				MenuLogic.Instance.battleBadge.gameObject.GetComponent<UISprite>().spriteName = "BadgeBase";
				MenuLogic.Instance.battleBadge.SetBadge(true);
			}
			else
			{
				MenuLogic.Instance.battleBadge.SetBadge(false);
			}
			
			if(MenuLogic.Instance.CurrentMain == MainMenu.Quest)
			{
				QuestMenuLogic.Instance.subMenus[0].UpdateUI();
			}
		}
	}
	
	public List<ActInfo> GetActInfos(ActType actType)
	{

		
		switch(actType)
		{
		case ActType.Normal:
		case ActType.Technical:
			
			return ((LinkedList<ActInfo>)_acts[actType]).ToList();
			
		default:
			return (List<ActInfo>)_acts[actType];
		}
	}
	
	public ActInfo GetActInfo(ActType actType, int index)
	{
		switch(actType)
		{
		case ActType.Normal:
		case ActType.Technical:
			
			return ((LinkedList<ActInfo>)_acts[actType]).ElementAt(index);
		
		default:
			return ((List<ActInfo>)_acts[actType]).ElementAt(index);
		}
	}
	
	public ActInfo GetActInfo(string actId)
	{
		foreach (KeyValuePair<ActType, object> pair in _acts)
		{
			switch(pair.Key)
			{
			case ActType.Normal:
			case ActType.Technical:
				
				if(((LinkedList<ActInfo>)_acts[pair.Key]).Count(l=>l.Id == actId)>0)
				{
					return ((LinkedList<ActInfo>)_acts[pair.Key]).First(l=>l.Id == actId);
				}
				break;
				
			default:
				
				if(((List<ActInfo>)_acts[pair.Key]).Count(l=>l.Id == actId)>0)
				{
					return ((List<ActInfo>)_acts[pair.Key]).First(l=>l.Id == actId);
				}
				break;
			}
		}
		return null;
	}
	
	public void AddActInfo(ActInfo actInfo)
	{
		switch(actInfo.ActType)
		{
		case ActType.Normal:
		case ActType.Technical:
			
			((LinkedList<ActInfo>)_acts[actInfo.ActType]).AddLast(actInfo);
			break;

		default:
			((List<ActInfo>)_acts[actInfo.ActType]).Add(actInfo);
			break;
		}
		
		actInfo = null;
	}
	
	public void OrderActInfo()
	{
		for(int i=0; i<_acts.Count;i++)
		{
			switch(_acts.ElementAt(i).Key)
			{
			case ActType.Normal:
			case ActType.Technical:
				
				_acts[_acts.ElementAt(i).Key] = new LinkedList<ActInfo>(((LinkedList<ActInfo>)_acts.ElementAt(i).Value).OrderBy(l=>l.Id).ToList());
				break;
				
			default:
				_acts[_acts.ElementAt(i).Key] = ((List<ActInfo>)_acts.ElementAt(i).Value).OrderBy(l=>l.Id).ToList();
				break;
			}
		}
	}
	
	public string GetNextAct(string actId)
	{
		int actNum = actId.ToInt();
		ActType actType = (ActType)actNum.Slice(1,2);  

		switch(actType)
		{
		case ActType.Normal:
		case ActType.Technical:
			LinkedListNode<ActInfo> current = ((LinkedList<ActInfo>)_acts[actType]).First;
			while(current != null)
			{
				if(current.Value.Id == actId)
				{
					return current.Next != null ? current.Next.Value.Id : null;
				}
				
				current = current.Next;
			}
			return null;
			
		default:
			return null;
		}
	}
	
	public void UpdateActStatus()
	{
		LinkedList<ActInfo> currentTechnicals = new LinkedList<ActInfo>();
		
		foreach (KeyValuePair<ActType, object> pair in _acts)
		{
			
			switch(pair.Key)
			{
			case ActType.Normal:
			case ActType.Technical:
				
				LinkedListNode<ActInfo> current = ((LinkedList<ActInfo>)pair.Value).First;
				
				while(current != null)
				{
					current.Value.Stages = current.Value.Stages.OrderBy(l=>l.StageId).ToList();
					if(current.Value.UpdateStatus()==Status.Closed)
					{
						if(current.Previous!=null)
						{
							if(current.Previous.Value.ActStatus==Status.Clear)
							{
								current.Value.OpenAct();
							}
						}
					}
					
					current = current.Next;
				}
				break;
				
			case ActType.Advent:
				List<ActInfo> aTemps = (List<ActInfo>)pair.Value;
				for(int i=0; i<aTemps.Count; i++)
				{
					aTemps[i].UpdateStatus();
				}
				break;

			case ActType.STAGE_BISCUIT:
			case ActType.STAGE_TOTEM_POLE:
			case ActType.STAGE_AMULET:
			case ActType.STAGE_WOODEN_DOLL:
			case ActType.STAGE_SOUL_STONE:
			case ActType.STAGE_SEED:
			case ActType.STAGE_BOSS:
				List<ActInfo> bTemps = (List<ActInfo>)pair.Value;
				for(int i=0; i<bTemps.Count; i++)
				{
					bTemps[i].UpdateStatus();
				}
				break;
				
			default:
				break;
			}
		}
	}	

	public void GetNextRankList(Action callBack)
	{
	}

	public void GetRankList(int index, Action callBack)
	{
	}


	/*
		mail/get.php
		in : { "recent_mail" : 0/1}
	*/
	public void GetLatestMail(bool isForcing, bool isPopUp = false, Action CallBack = null)
	{
		if(!isForcing)
		{
			if((ServerNow - _getLatestMailAt).TotalMinutes < 2.0)
			{
				return;
			}
		}
		
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("recent_mail", 1);
		
		NetworkController.Instance.RequestToGameServer(Process.MAIL_GET, wwwForm, true, 
		                                               (result)=>{
			_getLatestMailAt = ServerNow;
			
			Player.SetMail(result["contents"]["gohmail"]);
			
			Player.Mails = Instance.Player.Mails.OrderByDescending(l=>l.Value.ArrivalDate).ToDictionary(l=>l.Key, l=>l.Value);
			
			
			if(SceneController.Instance.CurrentScene == Scene.Menu)
			{
				MenuLogic.Instance.homeMenuBadge.SetBadge(
																Instance.DailyQuests.Values.Count(l=>l.IsClear && l.HaveReward) 
																+ Instance.Player.Mails.Values.Count(l=>l.IsRead==false)>0);
			}
			
			if(isPopUp)
			{
				PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("MailSucceedPaid"), 
				                              new ButtonInfo("Confirm", ButtonType.PositiveButton, CallBack!=null?CallBack:new Action(PopUpLogic.Instance.ClosePopUp)));
			}
		});
	}

	bool TimerGooglePopUp()
	{
		MainMenu mainMenu = SceneController.Instance.CurrentMainMenu;
		
		if(mainMenu == MainMenu.Battle) return false;
		if(mainMenu == MainMenu.Rank) return false;
		if(mainMenu == MainMenu.Ncucu) return false;
		if(mainMenu == MainMenu.Monster) return false;

		return true;
	}

	public void Refresh()
	{
		PopUpLogic.Instance.ClosePopUp();
		SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
	}

	public void Login(string UserId)
	{
		int userIdNum;

		string _cPkSsKy = string.Empty;
		userIdNum = UserId.ToInt();

		#if UNITY_ANDROID

		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");
		_cPkSsKy = jo.Get<string>("cookie");

		#elif UNITY_IOS

		_cPkSsKy = UserId.ToString();

		#endif
		

		int step=0;
		int maxStep=1;

		_playerInfo = new PlayerInfo(userIdNum.ToString());

		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("channel", 1);
        wwwForm.AddField("cucudas", _cPkSsKy);

		NetworkController.Instance.RequestToGameServer(Process.LOGIN, wwwForm, false, 
		                                               (result)=>{

			if(result["contents"]["result_code"].ToInt() == 1001)
			{
				string banValidFormat = LangaugeController.Instance.GetText("ban_valid");
				string banReasonFormat = LangaugeController.Instance.GetText("ban_reason");
				StringBuilder validStr = new StringBuilder();
				StringBuilder ReasonStr = new StringBuilder();

				PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("BanTitle"), validStr.AppendFormat(banValidFormat, result["contents"]["ban_valid"]).ToString() + "\n\n" + ReasonStr.AppendFormat(banReasonFormat, result["contents"]["reason"]).ToString(),
					new ButtonInfo("Confirm", ButtonType.PositiveButton, 
					               ()=>{
					Application.Quit();
				}));
				return;
			}
			else if(result["contents"]["result_code"].ToInt() == 1002)
			{
				PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("Confirm"), LangaugeController.Instance.GetText("XignCodeBadLogin"), 
					new ButtonInfo("Confirm", ButtonType.PositiveButton,
						()=>{
					Application.Quit();
				}));
				return;
			}

			double exp = result["contents"]["server_gmt"].ToInt();
			TimeSpan localZone = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
			_gmtServerFactor = (int)(exp - localZone.TotalHours);


			try{
				for(int i=0; i<result["contents"]["check_daily"].Count;i++)
				{
					int i_index = result["contents"]["check_daily"][i]["check_index"].ToInt();
					if( i_index == 1 ) {
						_playerInfo.FreeSoulPointGacha = new FreeGachaInfo(result["contents"]["check_daily"][i]);
					}
					else if( i_index == 2 ) {
						if(result["contents"]["check_daily"][i]["check_datetime"].ToString().Length>0)
						{
							DateTime normalDate = Instance.ServerNow.AddHours(-4).Date;
							DateTime dateTime =	DateTime.Parse(result["contents"]["check_daily"][i]["check_datetime"].ToString());
							dateTime = dateTime.AddHours(-4);
							
							_playerInfo.FreeEquipmentPieceTriedCount = dateTime < normalDate ? 0 : result["contents"]["check_daily"][i]["check_progress"].ToInt();
							_playerInfo.LastFreeMineTime = dateTime < normalDate ?	
		                                                          Instance.ServerNow.AddDays(-1) : 
		                                                          DateTime.Parse(result["contents"]["check_daily"][i]["check_datetime"].ToString());
						}
						else
						{
							_playerInfo.LastFreeMineTime = Instance.ServerNow.AddDays(-1);
							_playerInfo.FreeEquipmentPieceTriedCount = result["contents"]["check_daily"][i]["check_progress"].ToInt();
						}
					}
				}
			}catch(Exception){
				
			}

			for(int i=0; i<result["contents"]["quest_daily"].Count; i++)
			{
				if(result["contents"]["quest_daily"][i]["quest_datetime"].ToString().Length>0)
				{
					DateTime normalDate = ServerNow.AddHours(-4).Date;
					DateTime dateTime = DateTime.Parse(result["contents"]["quest_daily"][i]["quest_datetime"].ToString());
					dateTime = dateTime.AddHours(-4);

					DailyQuests[result["contents"]["quest_daily"][i]["quest_index"].ToInt()].CurrentProgress = 
						dateTime < normalDate ? 0 : result["contents"]["quest_daily"][i]["quest_progress"].ToInt();
					
					DailyQuests[result["contents"]["quest_daily"][i]["quest_index"].ToInt()].HaveReward = 
						dateTime < normalDate ? false : result["contents"]["quest_daily"][i]["have_reward"].ToInt()==1;
				}
				else
				{
					DailyQuests[result["contents"]["quest_daily"][i]["quest_index"].ToInt()].CurrentProgress = 
						result["contents"]["quest_daily"][i]["quest_progress"].ToInt();
					
					DailyQuests[result["contents"]["quest_daily"][i]["quest_index"].ToInt()].HaveReward = 
						result["contents"]["quest_daily"][i]["have_reward"].ToInt()==1;
				}
				
			}

			AttendRewards = new Dictionary<int, RewardInfo>();
			for(int i=0; i<result["contents"]["attend_info"]["attend_schedule"].Count; i++)
			{
				RewardInfo rewardInfo = new RewardInfo((RewardType)result["contents"]["attend_info"]["attend_schedule"][i]["reward_type"].ToInt(), 
				                                       result["contents"]["attend_info"]["attend_schedule"][i]["reward_value_1"].ToInt(), 
				                                       result["contents"]["attend_info"]["attend_schedule"][i]["reward_value_2"].ToInt());

				AttendRewards.Add(result["contents"]["attend_info"]["attend_schedule"][i]["attend_count"].ToInt(), rewardInfo);
			}
			
			_playerInfo.AttendCount = result["contents"]["attend_info"]["attend_month_count"].ToInt();
			_playerInfo.isGetAttendReward = result["contents"]["attend_info"]["attend_reward"].ToString() == "null"?false:true;

			_playerInfo.SetActSchedule(result["contents"]["act_schedule"]);

			/*GACHA SCHEDULE*/

			_playerInfo.SetGachaSchedule(result["contents"]["gacha_schedules"]);

			_justLogined = true;
			
			BaseDailyDungeonResetCost = int.Parse(result["contents"]["stage_try_cnt_reset_cost"].ToString());
			
			/*INFORMATION PART*/
			for(int i=0; i<result["contents"]["character_box"].Count;i++)
			{
				PlayerMonsterInfo playerMonsterInfo = new PlayerMonsterInfo(Owner.Player, result["contents"]["character_box"][i]);
				_playerInfo.Monsters.Add(playerMonsterInfo.Id, playerMonsterInfo);
				
				playerMonsterInfo = null;
			}

			for(int i=0; i<result["contents"]["decks"].Count; i++)
			{
				DeckInfo deckInfo = new DeckInfo(Owner.Player, result["contents"]["decks"][i]);
				_playerInfo.Decks.Add(deckInfo);
				
				deckInfo = null;
			}

			DeckInfo playerInfo = new DeckInfo(Owner.Player, result["contents"]["pvp_decks"][0]);
			_playerInfo.PvpDeck = playerInfo;
			playerInfo = null;

			_tips = new List<TipInfo>();
			for(int i=0; i<result["contents"]["short_notice_schedules"].Count; i++)
			{
				TipInfo tipInfo = new TipInfo(result["contents"]["short_notice_schedules"][i]);
				_tips.Add(tipInfo);
				tipInfo = null;
			}

			JsonData stageRestrictInfoDatas = result["contents"]["stage_restrict_info"];
			
			_playerInfo.StageRestrictInfos = new Dictionary<int, StageRestrictInfo>();
			
			for(int i=0; i<stageRestrictInfoDatas.Count; i++)
			{
				StageRestrictInfo tempStage = new StageRestrictInfo(stageRestrictInfoDatas[i]);
				_playerInfo.StageRestrictInfos.Add(tempStage.ActId, tempStage);
			}

			try{
				_events = new List<EventInfo>();
				for(int i=0; i<result["contents"]["value_schedules"].Count; i++)
				{
				}
			}catch(Exception e){}
			
			_banners = new List<BannerInfo>();
			for(int i=0; i<result["contents"]["banner_schedules"].Count; i++)
			{
				BannerInfo bannerInfo = new BannerInfo(result["contents"]["banner_schedules"][i]);
				_banners.Add(bannerInfo);
				
				bannerInfo = null;
			}

			/*stage clear count*/
			for(int i=0; i<result["contents"]["stage_history"].Count; i++)
			{
				string currentActId = result["contents"]["stage_history"][i]["act_id"].ToString();
				int currentStageNum = 
					Mathf.Max(result["contents"]["stage_history"][i]["stage_id"].ToInt()%100 - 1, 0);
				int clearCnt = result["contents"]["stage_history"][i]["clear_count"].ToInt();
				int currentTryCnt = result["contents"]["stage_history"][i]["try_count"].ToInt();



				ActInfo currentAct = GetActInfo(currentActId);

				if(currentAct == null)
					continue;

				if(currentStageNum >= currentAct.Stages.Count)
					continue;

				Status status;
				if(clearCnt>0)
				{
					status = Status.Clear;
				}
				else if(currentTryCnt>0)
				{
					status = Status.Visited;
				}
				else if(currentTryCnt==0)
				{
					status = Status.New;
				}
				else
				{
					status = Status.Closed;
				}

				if(status == Status.Closed)
				{
					switch(currentAct.ActType){
					case ActType.Normal:
					case ActType.Technical:
					case ActType.Guerrilla:
					case ActType.Advent:
						break;
					default:
						status = Status.New;
						break;
					}
				}
				
				currentAct.Stages[currentStageNum].StageStatus = 
				   status;
				currentAct.Stages[currentStageNum].Grades = result["contents"]["stage_history"][i]["stage_grade"].ToInt();
			}
			UpdateActStatus();

			UpdateOpenQuest(result["contents"]["opened_quests"] [0]);
			
			for(int i=0; i<result["contents"]["quest_history"].Count; i++)
			{
				CommonValue.QuestStatus status = (CommonValue.QuestStatus)result["contents"]["quest_history"][i]["status"].ToInt();
				int questId = result["contents"]["quest_history"][i]["quest_id"].ToInt();

				try{
					Quests[questId].Status = (CommonValue.QuestStatus)(status==CommonValue.QuestStatus.OnDoing?1:(int)status);
					if(Quests[questId].Status == CommonValue.QuestStatus.HaveReward && CommonValue.HowToGetQuestRewardTutorialIds.Contains(questId))
					{
						JustClearQuestIds.Enqueue(questId);
					}
				}catch(Exception e){
				}
			}
			List<int> newQuest = (from I in _quests where I.Value.Status==CommonValue.QuestStatus.New && !(I.Value.TutorialType==CommonValue.TutorialType.None) 
			                      select I).ToDictionary(l=>l.Key, l=>l.Value).Keys.ToList();

			for(int i=0; i<newQuest.Count; i++)
			{
				if(JustOpenQuestIds.Contains(newQuest[i].ToString()))
				{
					continue;
				}
				
				JustOpenQuestIds.Enqueue(newQuest[i].ToString());
			}

			for(int i=0; i<result["contents"]["formation_box"].Count; i++)
			{
				FormationInfo formationInfo = new FormationInfo(result["contents"]["formation_box"][i]);
				_playerInfo.Formations.Add(formationInfo.Id, formationInfo);
			}


			for(int i=0;i<Monsters.Count; i++)
			{
				if(Monsters.ElementAt(i).Value.IsTrash == 1)
				{
					continue;
				}
				
				if(Monsters.ElementAt(i).Value.HowManyPuzzleNeed == 0)
				{
					continue;
				}
				
				
				
				MonsterPuzzleInfo cMonsterPuzzleInfo = new MonsterPuzzleInfo(Monsters.ElementAt(i).Key, 
				                                                             0,
				                                                             Monsters.ElementAt(i).Value.HowManyPuzzleNeed);
				
				_playerInfo.MonsterPuzzles.Add(cMonsterPuzzleInfo.Index, cMonsterPuzzleInfo);
			}
			
			
			for(int i=0; i<result["contents"]["character_piece_box"].Count; i++)
			{
				if(!_playerInfo.MonsterPuzzles.ContainsKey(result["contents"]["character_piece_box"][i]["character_index"].ToInt()))
				{
					continue;
				}
				_playerInfo.MonsterPuzzles[result["contents"]["character_piece_box"][i]["character_index"].ToInt()].HowManyHave 
					+= result["contents"]["character_piece_box"][i]["have_count"].ToInt();
			}


			JsonData equipmentPiece = result["contents"]["equipment_piece_box"];
			for(int i=0; i<equipmentPiece.Count; i ++)
			{
				uint _equipIndex = equipmentPiece[i]["equip_index"].ToUInt();
				int _haveCount = equipmentPiece[i]["have_count"].ToInt();

				_playerInfo.EquipmentPieces.Add(_equipIndex, _haveCount);
			}


			if(result["contents"]["training_character"].ToString()!="null")
			{
				//string char_id, DateTime start_time, int time
				
				_playerInfo.TrainingInfo = new TrainingInfo(result["contents"]["training_character"]["character_id"].ToString(),
				                                            DateTime.Parse(result["contents"]["training_character"]["start_time"].ToString()),
				                                            result["contents"]["training_character"]["training_time"].ToInt());
			}
			else
			{
				_playerInfo.TrainingInfo = null;
			}
			
			
			int check_value = result["contents"]["account"]["check_value"].ToInt();
			_checkValue = check_value;

			int authValue = check_value & 0x80;
			_authValue = authValue;
			
			int monthly_bit = check_value & 0x01;
			_playerInfo.Residual_day = monthly_bit==0?-1:result["contents"]["monthly_product"]["residual_day"].ToInt();


			_playerInfo.InitPlayerInfo(result["contents"]["account"]);

			if(result["contents"]["guild_info"] != null)
			{
				_playerInfo.MyGuild = new PlayerGuildInfo(result["contents"]["guild_info"]);
			}
			
			TapjoyUnity.Tapjoy.SetUserLevel(_playerInfo.TeamLevel);
			TapjoyUnity.Tapjoy.SetUserFriendCount(_playerInfo.Follows.Count);
			TapjoyUnity.Tapjoy.SetUserID(_playerInfo.Id);
			TapjoyUnity.Tapjoy.SetUserCohortVariable(1, _playerInfo.VipInfo.Grade.ToString());
			
			PlugInManager.Instance.SetXignCodeUserId(_playerInfo.Id);

			if(result["contents"]["character_book_history"].Count>0)
			{
				for(int i=0; i<result["contents"]["character_book_history"].Count; i++)
				{
					int index = result["contents"]["character_book_history"][i]["character_index"].ToInt();
					
					if(!Monsters.ContainsKey(index))
					{
						continue;
					}
				
					Monsters[index].KillCount = 1;
					Monsters[index].GetCount = result["contents"]["character_book_history"][i]["get_count"].ToInt();
				}
			}

			if(!string.IsNullOrEmpty(result["contents"]["social_account"].ToString()))
			{
				if(string.IsNullOrEmpty(result["contents"]["social_account"]["google_account"].ToString())
				   && PlayGameServices.isSignedIn())
				{
					PlayGameServices.signOut();
				}

				if(string.IsNullOrEmpty(result["contents"]["social_account"]["facebook_account"].ToString())
				   && FB.IsLoggedIn)
				{
					FB.Logout();
				}
			}
			
			for(int i=0; i<_refreshSchedules.Count; i++)
			{
				_refreshSchedules[i].RecentRefreshAt = ServerNow;
			}
			
			step++;
			callAfterGettingResponse((float)step/(float)maxStep);
		});
	}
	
	void SucceedFacebookLogout(JsonData result)
	{
		if(result["error_code"].ToString() == "0") 
		{ 
			switch(result["contents"]["result_code"].ToInt())
			{
			case 0:
				
				FB.Logout();
				
				break;
			case 1:
				
				break;
			}
		}
	}
	
	void SucceedGoogleLogout(JsonData result)
	{
		if(result["error_code"].ToString() == "0") 
		{
			switch(result["contents"]["result_code"].ToInt())
			{
			case 0:
				
				PlayGameServices.signOut();
				break;
			case 1:
				
				break;
			}
		}
	}
	
	public void DownloadPlayerData()
	{
		string myUserId = Instance.Player.Id;
		
		int step=0;
		int maxStep=1;

		WWWForm wwwForm = new WWWForm();

		wwwForm = new WWWForm();
		wwwForm.AddField("recent_mail", 0);

		NetworkController.Instance.RequestToGameServer(Process.MAIL_GET, wwwForm, false, 
		                                               (result)=>{
			_getLatestMailAt = ServerNow;
			
			Player.SetMail(result["contents"]["gohmail"]);

			Player.Mails = _playerInfo.Mails.OrderByDescending(l=>l.Value.ArrivalDate).ToDictionary(l=>l.Key, l=>l.Value);

			step++;

			if(callAfterGettingResponse != null)
					callAfterGettingResponse((float)step/(float)maxStep);

		});
	}

	public void GetEquipBox(Action callBack)
	{
		if(CommonValue.GetEquip)
		{
			if(callBack != null)
				callBack();
			return;
		}

		WWWForm wwwForm = new WWWForm();

		NetworkController.Instance.RequestToGameServer(Process.EQUIPMENT_GET_BOX, wwwForm, false, 
		                                               (result)=>{
			CommonValue.GetEquip = true;
			if(result["error_code"].ToString() == "0") {
				for(int i=0; i<result["contents"]["equipment"].Count; ++i)
				{
					JsonData equip = result["contents"]["equipment"][i];
					EquipmentInstance _tempEquipmentInstance = new EquipmentInstance(equip);

					string monId = equip["character_id"].ToString();
					
					if(monId.Equals("0"))
					{
						_playerInfo.AddEquipmentItem(_tempEquipmentInstance);
					}
					else
					{
						if(_playerInfo.Monsters.ContainsKey(monId))
						{
							_playerInfo.Monsters[monId].Equip(_tempEquipmentInstance);
						}
					}
				}
			}

			if(callBack != null)
				callBack();
		});
	}

	public void SetVipReward(int invenReward, int costReward, int bpReward)
	{
		_playerInfo.MaxMonsterBox += invenReward;
		_playerInfo.MaxTeamCost += costReward;
		_playerInfo.MaxBp += bpReward;
		_playerInfo.Bp += bpReward;
	}



	
	//Coroutines
	//Download gameDataVersions
	public void GetGameDataVersion()
	{
		string versionGetWWWForm = NetworkController.Instance.GameDataVersionInfo;
		
		StartCoroutine(NetworkController.Instance.RequestTo(versionGetWWWForm,null, false, 
		                                                    (result)=>
		                                                    {

			Dictionary<string,int> fileList = new Dictionary<string, int>();
			for(int i=0; i<result["data"][0]["files"].Count; i++)
			{
				string key = "data_"+ i;
				int version = result["data"][0]["files"][i]["file_version"].ToInt();
				
				if(CheckGameDataVersion(key, version) == false)
				{
					fileList.Add(key,version);
				}
			}
			
			if(fileList.Count == 0)
			{
				StartCoroutine(LoadGameData());
			}
			else
			{
				StartCoroutine(DownloadGameData("patch/"+result["data"][0]["download_path"].ToString(), fileList));
			}
		}));
	}
	
	//Check GameData Version
	public bool CheckGameDataVersion(string dataType, int dataVersion)
	{
		if(!S2PlayerPrefs.HasKey(dataType))
		{
			return false;
		}
		
		if(dataVersion != S2PlayerPrefs.GetInt(dataType, 0))
		{
			return false;
		}

		return FileController.CheckFileExist(dataType);
	}
	
	//Download GameData
	public IEnumerator DownloadGameData(string path, Dictionary<string,int> fileListToDownload)
	{
		foreach(KeyValuePair<string,int> entry in fileListToDownload)
		{
			string uri = NetworkController.Instance.RootAddress + path+entry.Key+".bytes";
			yield return StartCoroutine(NetworkController.Instance.RequestTo(uri, null, false, (result)=>{
				FileController.Instance.WriteBytes(entry.Key, result.bytes);
				S2PlayerPrefs.SetInt(entry.Key.ToString(), entry.Value);
			}));
		}
		StartCoroutine(LoadGameData());
	}

	//read GameData mutithread
	void LoadingGameData(string filePath)
	{
		string first = "DATA_KEY_PART_1";
		string second = "DATA_KEY_PART_2";
		try
		{
			_threadText = Encoding.UTF8.GetString(EncDec.Decrypt(File.ReadAllBytes(filePath), first+second));
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
		finally
		{
			_playingThread = false;
		}
	}
	
	//read GameData
	public IEnumerator LoadGameData()
	{
		int step = 0;
		int maxStep = 6;

		for(int i=0; i<maxStep; ++i)
		{
			_playingThread = true;
			string filePath = FileController.GetPathDependOnPlatform("data_"+i);
			Thread t = new Thread(() => LoadingGameData(filePath));
			t.Start();
			while (_playingThread)
			{
				yield return null;
			}
			if (_threadText == null)
			{
				S2PlayerPrefs.DeleteKey("data_" + i);
				NetworkController.Instance.OpenCommonNetworkErrorPopUp();
				yield break;
			}
			
			LoadGameData((GameDataType)i, _threadText);
			_threadText = null;

			step++;
			if(callAfterGettingResponse != null)
					callAfterGettingResponse((float)step/(float)maxStep);

			yield return null;
		}
	}
	
	//Parse GameData
	public void LoadGameData(GameDataType dataType, string gameData)
	{
		JsonData initData = JsonMapper.ToObject(gameData);

		switch(dataType)
		{
			//1 monsterInfo
			case GameDataType.Character:

				#region ADD MONSTER GROWTH FROM SERVER
				_monsterRenewalInfos = new Dictionary<int, List<MonsterRenewalInfo>>();
				IDictionary jdict = initData ["renewal"];
				foreach (string key in jdict.Keys)
				{
					int indexA = key.ToString ().ToInt ();
					_monsterRenewalInfos.Add(indexA, new List<MonsterRenewalInfo> ());
					foreach (JsonData jd in (IList)jdict[key])
					{
						_monsterRenewalInfos[indexA].Add(new MonsterRenewalInfo(jd));
					}
				}

				_monsterRenewalingredientInfo = new Dictionary<int, List<MonsterRenewalingredientInfo>>();
				jdict = initData ["renewal_ingredient"];
				foreach (string key in jdict.Keys)
				{
					int indexB = key.ToString ().ToInt ();
					_monsterRenewalingredientInfo.Add(indexB, new List<MonsterRenewalingredientInfo>());
					foreach (JsonData jd in (IList)jdict[key])
					{
						_monsterRenewalingredientInfo[indexB].Add(new MonsterRenewalingredientInfo(jd));
					}
				}
				#endregion ADD MONSTER GROWTH FROM SERVER

				_monsters = new Dictionary<int, BaseMonsterInfo>();
				for(int i=0; i<initData["character"].Count; ++i)
				{
					BaseMonsterInfo monsterInfo = new BaseMonsterInfo(initData["character"][i]);
					monsterInfo.IsRenewal = _monsterRenewalInfos.ContainsKey(monsterInfo.Index);
					_monsters.Add(monsterInfo.Index, monsterInfo);
					monsterInfo = null;
				}
				
				_monsters = (from I in _monsters orderby I.Value.OrderIndex ascending, I.Key ascending select I).ToDictionary(l=>l.Key, l=>l.Value);
				
				_minimumMonsterIndexInGroup = new Dictionary<int, int>();

				IEnumerable<IGrouping<int,BaseMonsterInfo>> monsters = 
					from I in _monsters.Values where I.MonsterGroup>0 group I by I.MonsterGroup;

				foreach(IGrouping<int, BaseMonsterInfo> mList in monsters)
				{
					int Monster_index= 0;
					foreach(BaseMonsterInfo mGroup in mList)
					{
						if(Monster_index == 0)
						{
							Monster_index = mGroup.Index;
						}
						else
						{
							if(Instance.Monsters[Monster_index].Rating > mGroup.Rating)
							{
								Monster_index = mGroup.Index;
							}
						}
					}
					_minimumMonsterIndexInGroup.Add(mList.Key, Monster_index);
				}

				for(int i=0; i<initData["evolution"].Count; i++)
				{
					int key = initData["evolution"][i]["base_character_index"].ToInt();
					_monsters[key].EvolveTo = initData["evolution"][i]["evolved_character_index"].ToInt();
					_monsters[key].GoldForEvolve = initData["evolution"][i]["needed_gold"].ToInt();
					_monsters[key].IngredientsForEvolve = initData["evolution"][i]["need_ingredient_count"].ToInt();
					_monsters[key].EvolveGroup = initData["evolution"][i]["evolution_group_id"].ToInt();
					_monsters[key].EvolveOrder = initData["evolution"][i]["evolution_step"].ToInt();
				}
				
				_equipmentInfos = new Dictionary<uint, Dictionary<byte, EquipmentInfo>>();
				for(int i=0; i<initData["equipment"].Count; ++i)
				{
					EquipmentInfo equipmentInfo = new EquipmentInfo(initData["equipment"][i]);
					if(!_equipmentInfos.ContainsKey(equipmentInfo.Index))
					{
						_equipmentInfos.Add(equipmentInfo.Index, new Dictionary<byte, EquipmentInfo>());
					}

					_equipmentInfos[equipmentInfo.Index].Add(equipmentInfo.Raiting, equipmentInfo);
				}
				
				_skills = new Dictionary<int, SkillInfo>();
				for(int i=0; i<initData["skill"].Count; ++i)
				{
					SkillInfo skillInfo = new SkillInfo(initData["skill"][i]);
					_skills.Add(skillInfo.Id, skillInfo);
					skillInfo = null;
				}
				
				break;

			//2 Quest
			case GameDataType.Quest:

				Quests = new Dictionary<int, QuestInfo>();
				for(int i=0; i<initData["quest"].Count; ++i)
				{
					QuestInfo questInfo = new QuestInfo(initData["quest"][i]);
					Quests.Add(questInfo.Id, questInfo);
					questInfo = null;
				}
				
				Quests = (from I in Quests orderby I.Value.Id ascending select I).ToDictionary(l=>l.Key,l=>l.Value);
				
				DailyQuests = new Dictionary<int, DailyQuestInfo>();
				for(int i=0; i<initData["quest_daily"].Count; i++)
				{
					DailyQuestInfo dailyQuestInfo = new DailyQuestInfo(initData["quest_daily"][i]);
					DailyQuests.Add(dailyQuestInfo.Id, dailyQuestInfo);
					dailyQuestInfo = null;
				}
				
				Dialogs = new Dictionary<int, List<DialogInfo>>();
				for(int i=0; i<initData["dialog"].Count; ++i)
				{
					List<DialogInfo> dialogs = new List<DialogInfo>();
					for(int j=0; j<initData["dialog"][i]["dialog_set"].Count; ++j)
					{
						dialogs.Add(new DialogInfo(initData["dialog"][i]["dialog_set"][j]));
					}
					Dialogs.Add(initData["dialog"][i]["dialog_id"].ToInt(), dialogs);
				}
				
				break;

			//3 Monster
			case GameDataType.Monster:

				MonsterSets = new Dictionary<int, MonsterSet>();
                for (int i = 0; i < initData["monster_set_member"].Count; i++)
                {
					MonsterSet monsterSet = new MonsterSet(initData["monster_set_member"][i]);
					MonsterSets.Add(monsterSet.MonsterSetCode, monsterSet);
				}
				
				break;

			//4 Etc
			case GameDataType.Etc:


				_refreshSchedules = new List<RefreshScheduleInfo>();
				SetRefreshSchedule(initData["refresh_time_table"]);
				
				
				_formations = new Dictionary<int, BaseFormationInfo>();
				for(int i=0; i<initData["formation"].Count; ++i)
				{
					BaseFormationInfo formationInfo = new BaseFormationInfo(initData["formation"][i]);
					_formations.Add(formationInfo.Index, formationInfo);
					formationInfo = null;
				}
				
				_relations = new Dictionary<int, RelationInfo>();
				for(int i=0; i<initData["relation"].Count; ++i)
				{
					RelationInfo relationInfo = new RelationInfo(initData["relation"][i]);
					_relations.Add(relationInfo.Index, relationInfo);
					relationInfo = null;
				}
				
				EnvironmentEffects = new Dictionary<int, List<int>>();
				for(int i=0; i<initData["environment_effect"].Count; i++)
				{
					List<int> environmentEffect = new List<int>();
					for(int j=0; j<initData["environment_effect"][i]["effect_index"].Count; j++)
					{
						environmentEffect.Add(initData["environment_effect"][i]["effect_index"][j].ToInt());
					}
					
					EnvironmentEffects.Add(initData["environment_effect"][i]["environment_effect_id"].ToInt(), environmentEffect);
				}
				
				_rankUpRewards = new Dictionary<int, List<RankUpRewardInfo>>();
				for(int i=0; i<initData["rank_up_reward"].Count; i++)
				{
					int key = initData["rank_up_reward"][i]["rank_level"].ToInt();
					
					if(!RankUpRewards.ContainsKey(key))
					{
						RankUpRewards.Add(key, new List<RankUpRewardInfo>());
					}
					
					RankUpRewardInfo rankUpRewardInfo = new RankUpRewardInfo(initData["rank_up_reward"][i]);
					RankUpRewards[key].Add(rankUpRewardInfo);
					
					rankUpRewardInfo = null;
				}
				
				_helpsInfos = new List<HelperInfo>();
				for(int i=0; i<initData["help"].Count; ++i)
				{
					HelperInfo helperInfo = new HelperInfo(initData["help"][i]);
					_helpsInfos.Add(helperInfo);
					helperInfo = null;
				}
				
				_vipGuideInfos = new Dictionary<int, VipGuideInfo>();
				for(int i=0; i<initData["vip_help"].Count; ++i)
				{
					VipGuideInfo info = new VipGuideInfo(initData["vip_help"][i]);
					_vipGuideInfos.Add(info.Grade, info);
					info = null;
				}

				PvpReward pvpReward;
				
				_pvpRewards = new List<PvpReward>();
				IDictionary devPerfectArray = initData["pvp_reward"];
				foreach (string devPerfectKey in devPerfectArray.Keys)
				{
					pvpReward = new PvpReward();
					pvpReward.Rank = devPerfectKey.ToInt();
					foreach (JsonData jd in (IList)devPerfectArray[devPerfectKey])
					{
						pvpReward.PvpRewardInfos.Add(new PvpRewardInfo(jd));
					}
					_pvpRewards.Add (pvpReward);
				}
				
				break;

			//5 Stage
			//stage must to be in last
			case GameDataType.Stage:
				ActIds = new List<int>();

				_acts = new Dictionary<ActType, object>();
				_acts.Add(ActType.Normal, new LinkedList<ActInfo>());
				_acts.Add(ActType.Guerrilla, new List<ActInfo>());
				_acts.Add(ActType.Advent, new List<ActInfo>());
				_acts.Add(ActType.Hidden, new List<ActInfo>());
				_acts.Add(ActType.GoAndStop, new List<ActInfo>());
				_acts.Add(ActType.Pvp, new List<ActInfo>());
				_acts.Add(ActType.Technical, new LinkedList<ActInfo>());
				_acts.Add(ActType.STAGE_BISCUIT, new List<ActInfo>());
				_acts.Add(ActType.STAGE_TOTEM_POLE, new List<ActInfo>());
				_acts.Add(ActType.STAGE_AMULET, new List<ActInfo>());
				_acts.Add(ActType.STAGE_WOODEN_DOLL, new List<ActInfo>());
				_acts.Add(ActType.STAGE_SOUL_STONE, new List<ActInfo>());
				_acts.Add(ActType.STAGE_SEED, new List<ActInfo>());
				_acts.Add(ActType.STAGE_BOSS, new List<ActInfo>());
				
				for(int i=0; i<initData["acts"].Count;i++)
				{
					ActInfo actInfo;
					actInfo = new ActInfo(initData["acts"][i]);
					

					ActIds.Add(actInfo.Id.ToInt());
					AddActInfo(actInfo);
					
					actInfo = null;
				}
				
				OrderActInfo();
				
				for(int i=0; i<initData["stage"].Count;i++)
				{
					for(int j=0; j<initData["stage"][i].Count; j++)
					{
						StageInfo stageInfo = new StageInfo(initData["stage"][i][j]);
						
						GetActInfo(stageInfo.ActId).Stages.Add(stageInfo);
						stageInfo = null;
					}
				}
				
				this.ActRestrictInfo = new Dictionary<int, ActRestrictInfo>();
				
				JsonData actRestrictInfoDatas = initData["act_restrict_info"];
				Debug.LogWarning(JsonMapper.ToJson(initData["act_restrict_info"]));
				for(int i=0; i<actRestrictInfoDatas.Count; ++i)
				{
					ActRestrictInfo newActRestrictInfo = new ActRestrictInfo(actRestrictInfoDatas[i]);
					this.ActRestrictInfo.Add(newActRestrictInfo.ActId, newActRestrictInfo);
				}
				
				break;

			//6 Renewal table
			case GameDataType.Renewal:

				_storeRefreshInfos = new Dictionary<string, StoreRefreshInfo>();
				Debug.LogWarning(JsonMapper.ToJson(initData));
				IDictionary storeRefreshInfo = initData["storeRefreshInfo"][0] as IDictionary;
				foreach (string key in storeRefreshInfo.Keys)
				{
					_storeRefreshInfos.Add(key.ToString(),new StoreRefreshInfo((JsonData)storeRefreshInfo[key]));
				}
				
				
				_refreshTimeInfo = new RefreshTimeInfo(initData["refreshTime"][0]);
				
				_goldShopItemInfos = new List<GoldShopItemInfo>();
				for(int i=0; i<initData["goldShop"][0].Count; i++)
				{
					_goldShopItemInfos.Add(new GoldShopItemInfo(initData["goldShop"][0][i], i));
				}
				
				monthlyFirstSoulStoneBonus = initData["soulStoneShop"]["MonthlyFirstBuyBonus"].ToInt();
				break;
		}
	}

	void SetRefreshSchedule(JsonData initData)
	{
		for(int i=0; i<initData.Count; i++)
		{
			RefreshScheduleInfo refreshSchedule = new RefreshScheduleInfo();
			refreshSchedule.InitSchedule(initData[i]);
			_refreshSchedules.Add(refreshSchedule);
		}
	}
	
	//Coroutines
	public IEnumerator DownloadBannerTexture()
	{	
		int step = 0;
		int maxStep = _banners.Count;
		string url = string.Empty;

		for(int i=0; i<_banners.Count; ++i)
		{
			url = _banners[i].ImgUrl;
			
			string fileName = url.Split('/').ToList().Last().Split('.')[0]+".bytes";
			if(FileController.CheckFileExist(fileName))
			{
				Texture2D texture = new Texture2D(1024,1024,TextureFormat.RGBA4444,false);
				texture.LoadImage(FileController.Instance.ReadBytes(fileName));
				
				_banners[i].BannerTexture = texture;
				step++;
				if(callAfterGettingResponse != null)
					callAfterGettingResponse((float)step/(float)maxStep);
			}
			else
			{
				yield return StartCoroutine(NetworkController.Instance.RequestTo(url, null, false, (result)=>{
					byte[] bytes = result.texture.EncodeToPNG();
					FileController.Instance.WriteBytes(fileName, bytes);
					
					_banners[i].BannerTexture = result.texture;
					step++;
					if(callAfterGettingResponse != null)
						callAfterGettingResponse((float)step/(float)maxStep);
				}));
			}
		}
	}
	
	public void DownloadMonsterBox()
	{
		int step = 0;
		int maxStep = 1;
		string myUserId = Instance.Player.Id;
		
		
		WWWForm wwwForm = new WWWForm();
		NetworkController.Instance.RequestToGameServer(Process.CHARACTER_GET_BOX, wwwForm, false, 
		                                               (result)=>{
			{
				for(int i=0; i<result["contents"]["character_box"].Count;i++)
				{
					PlayerMonsterInfo playerMonsterInfo = new PlayerMonsterInfo(Owner.Player, result["contents"]["character_box"][i]);
					
					if(_playerInfo.Monsters.ContainsKey(playerMonsterInfo.Id))
					{
						continue;
					}
					_playerInfo.Monsters.Add(playerMonsterInfo.Id, playerMonsterInfo);
					
					playerMonsterInfo = null;
				}
			}
			
			step++;
			if(callAfterGettingResponse != null)
					callAfterGettingResponse((float)step/(float)maxStep);
		});
	}

	public int GetNextPieceCount (uint equipIndex, byte currentRating)
	{
		currentRating ++;
		if(currentRating > 5) {
			return 0;
		}

		return _equipmentInfos[equipIndex][currentRating].PieceCount;
	}

	public IEnumerator TeamLevelPlaceMent()
	{
		yield return null;

		TapjoyPlacement.instance.ShowPlaceMent("TeamLevel");
	}


	public void AddProductItem(ProductInfo productInfo)
	{
		if(!string.IsNullOrEmpty(productInfo.ProductId))
		{
			ProductInfos.Add(productInfo.ProductId, productInfo);
		}
	}

	public int GetProductCode(string productId)
	{
		return ProductInfos[productId].ProductCode;
	}

	public int GetPrice(string productId)
	{
		return ProductInfos[productId].Price;
	}

	/*PVP REFRESH*/
	public int GetPvpRefreshPoint()
	{
		for(int i=0; i<_storeRefreshInfos["pvp"].refreshInfos.Count; i++)
		{
			if(i==0)
			{
				if(Instance.Player.PvpRefreshCount >= 0 && (Instance.Player.PvpRefreshCount
				                                            < _storeRefreshInfos["pvp"].refreshInfos[i].refreshCnt))
				{
					return _storeRefreshInfos["pvp"].refreshInfos[i].needCost;
				}
			}
			else
			{
				if(Instance.Player.PvpRefreshCount >= _storeRefreshInfos["pvp"].refreshInfos[i-1].refreshCnt
				   && (Instance.Player.PvpRefreshCount
				    < _storeRefreshInfos["pvp"].refreshInfos[i].refreshCnt))
				{
					return _storeRefreshInfos["pvp"].refreshInfos[i].needCost;
				}	
			}
		}

		return -1;
	}

	/*VIP STORE REFRESH*/
	public int GetVipStoreRefreshPoint(StoreType storeType)
	{
		switch(storeType)
		{
			case StoreType.Honor:
			for(int i=0; i<_storeRefreshInfos["vip_honor"].refreshInfos.Count; i++)
			{
				if(i==0)
				{
					if(Player.VipHonorShopRefreshCount >= 0 && (Player.VipHonorShopRefreshCount
							                                            < _storeRefreshInfos["vip_honor"].refreshInfos[i].refreshCnt))
					{
							return _storeRefreshInfos["vip_honor"].refreshInfos[i].needCost;
					}
				}
				else
				{
					if(Player.VipHonorShopRefreshCount >= _storeRefreshInfos["vip_honor"].refreshInfos[i-1].refreshCnt
						   && (Player.VipHonorShopRefreshCount
						    < _storeRefreshInfos["vip_honor"].refreshInfos[i].refreshCnt))
					{
							return _storeRefreshInfos["vip_honor"].refreshInfos[i].needCost;
					}	
				}
			}
			break;
			
			case StoreType.Normarl:
			for(int i=0; i<_storeRefreshInfos["vip_normal"].refreshInfos.Count; i++)
			{
				if(i==0)
				{
					if(Player.VipNormalShopRefreshCount >= 0 && (Player.VipNormalShopRefreshCount
							                                             < _storeRefreshInfos["vip_normal"].refreshInfos[i].refreshCnt))
					{
							return _storeRefreshInfos["vip_normal"].refreshInfos[i].needCost;
					}
				}
				else
				{
					if(Player.VipNormalShopRefreshCount >= _storeRefreshInfos["vip_normal"].refreshInfos[i-1].refreshCnt
						   && (Player.VipNormalShopRefreshCount
						    < _storeRefreshInfos["vip_normal"].refreshInfos[i].refreshCnt))
					{
							return _storeRefreshInfos["vip_normal"].refreshInfos[i].needCost;
					}	
				}
			}
			break;
		}
		

		return -1;
	}

	public int GetEquipShopRefreshCount()
	{
		for(int i=0; i<EquipShopRefreshInfos.Count; i++)
		{
			if(i==0)
			{
				if(Instance.Player.EquipShopRefreshCount >= 0 && Instance.Player.EquipShopRefreshCount <
				   EquipShopRefreshInfos[i].RefreshCount)
				{
					return EquipShopRefreshInfos[i].Point;
				}
			}
			else
			{
				if(Instance.Player.EquipShopRefreshCount >= EquipShopRefreshInfos[i-1].RefreshCount
				   && Instance.Player.EquipShopRefreshCount < EquipShopRefreshInfos[i].RefreshCount)
				{
					return EquipShopRefreshInfos[i].Point;
				}
			}
		}
		
		return -1;
	}
	public void GetDialogBgmId(int dailogId)
	{
		
	}

	/*PROPERTIES*/
	public List<LoadingCutSceneInfo> LoadingCutScenes
	{
		get{ return _loadingCutScenes;}
		set{ _loadingCutScenes = value;}
	}

	/*SCENE VALUES*/
	public bool OnMoveToNext
	{
		get{ return _onMoveToNext; }
		set{ _onMoveToNext = value;}
	}
	
	public bool OnReenter
	{
		get{ return _onReenter; }
		set{ _onReenter = value;}
	}

	public Dictionary<int, RewardInfo> AttendRewards
	{
		get{ return _attendRewards; }
		set{ _attendRewards = value; }
	}

	public List<PvpRankInfo> PvpRanks
	{
		get{ return _pvpRanks; }
		set{ _pvpRanks = value; }
	}

	public List<GoldShopItemInfo> GoldShopItemInfos
	{
		get{ return _goldShopItemInfos; }
		set{ _goldShopItemInfos = value; }
	}

	public List<HelperInfo> Helps
	{
		get{ return _helpsInfos; }
	}

	public Queue NextDialogIds
	{
		get{ return _nextDialogIds; }
		set{ _nextDialogIds = value; }
	}

	public List<EventInfo> Events
	{
		get{ return _events; }
		set{ _events = value; }
	}

	public Dictionary<int, List<RankUpRewardInfo>> RankUpRewards
	{
		get{ return _rankUpRewards; }
		set{ _rankUpRewards = value; }
	}

	public Dictionary<int, List<DialogInfo>> Dialogs
	{
		get{ return _dialogs; }
		private set{ _dialogs = value; }
	}

	public Queue JustClearQuestIds
	{
		get{ return _justClearQuestIds; }
	}

	public FollowInfo HelperInfo
	{
		get{ return _helperInfo; }
		set{ _helperInfo = value;}
	}

	public Queue<string> JustOpenQuestIds
	{
		get{ return _justOpenQuestIds;}
	}

	public Dictionary<int,QuestInfo> Quests
	{
		get{ return _quests; }
		set{ _quests = value;}
	}

	public List<BannerInfo> Banners
	{
		get{ return _banners;}
	}

	public Dictionary<int, BaseMonsterInfo> Monsters
	{
		get{ return _monsters; }
	}
	public Dictionary<int, List<MonsterRenewalInfo>> MonsterRenewalInfos
	{
		get{return _monsterRenewalInfos;}
	}

	public Dictionary<int, BaseFormationInfo> Formations
	{
		get{ return _formations;}
	}

	public Dictionary<int, BaseItemInfo> Items
	{
		get{ return _items; }
	}

	public Dictionary<uint, Dictionary<byte, EquipmentInfo>> EquipmentInfos
	{
		get{ return _equipmentInfos;}
	}
	
	public List<TipInfo> Tips
	{
		get{ return _tips;}
	}

	public PlayerInfo Player
	{
		get{ return _playerInfo; }
	}
	
	public Dictionary<int, RelationInfo> Relations
	{
		get{ return _relations; }
	}

	public BattleInfo CurrentBattleInfo
	{
		get{ return _battleInfo;}
		set
		{ 
			_battleInfo = value;
		}
	}
	
	public JsonData RecentBattleInfo
	{
		get{ return _recentBattleInfo;}
		set{ _recentBattleInfo = value;}
	}

	/*SYSTEM*/
	public bool onReset; /*RESET SAVE DATA*/
	
	public bool OnWait
	{
		get{ return _onWait;}
		set
		{ 
			_onWait = value;
		}
	}
	public bool _onWait;

	public Dictionary<int, DailyQuestInfo> DailyQuests
	{
		get{ return _dailyQuests; }
		set{ _dailyQuests = value; }
	}

	public Dictionary<int, List<int>> EnvironmentEffects
	{
		get{ return _environmentEffects; }
		set{ _environmentEffects = value; }
	}

	public int AuthValue
	{
		get{ return _authValue; }
		set{ _authValue = value; }
	}


	/*MOVE*/
	public MoveScene MoveScene
	{
		get{ return _moveScene;}
		set{ _moveScene = value;}
	}
	
	public BackScene BackScene
	{
		get{ return _backScene;}
		set{ _backScene = value;}
	}

	
	public List<StoreInfo> PvpStoreInfos
	{
		get{ return _pvpStoreInfos; }
		set{ _pvpStoreInfos = value; }
	}


	
	public EnemyPlayerInfo EnemyLeaderDeck
	{
		get{ return _enemyLeaderDeck; }
		set{ _enemyLeaderDeck = value; }
	}

	public Dictionary<string, ProductInfo> ProductInfos
	{
		get{ return _productInfos; }
		set{ _productInfos = value; }
	}


	/*MONSTER GROWTH*/
	public Dictionary<int, List<MonsterRenewalingredientInfo>> MonsterRenewalingredientInfo
	{
		get{ return _monsterRenewalingredientInfo; }
		set{ _monsterRenewalingredientInfo = value; }
	}

	/*REFRESH POINT*/
	public List<PvpRefreshInfo> PvpRefreshInfos
	{
		get{ return _pvpRefreshInfos; }
		set{ _pvpRefreshInfos = value; }
	}

	public List<EquipShopRefreshInfo> EquipShopRefreshInfos
	{
		get{ return _equipShopRefreshInfos; }
		set{ _equipShopRefreshInfos = value; }
	}

	public Dictionary<string, StoreRefreshInfo> StoreRefreshInfos
	{
		get{ return _storeRefreshInfos; }
		set{ _storeRefreshInfos = value; }
	}



	public List<StoreInfo> RandomStoreInfos
	{
		get{ return _randomStoreInfos; }
		set{ _randomStoreInfos = value; }
	}

	public List<StoreInfo> VipNormalInfos
	{
		get{ return _vipNormalInfos; }
		set{ _vipNormalInfos = value; }
	}


	public bool ShowEquipPopUpUI
	{
		get{ return _showEquipPopUpUI; }
		set{ _showEquipPopUpUI = value; }
	}

	public List<StoreInfo> VipHonorInfos
	{
		get{ return _vipHonorInfos; }
		set{ _vipHonorInfos = value; }
	}

	public List<StoreInfo> EquipStoreInfos
	{
		get{ return _equipStoreInfos; }
		set{ _equipStoreInfos = value; }
	}


	public List<uint> EquipComposeIds
	{
		get{ return _equipComposeIds; }
		set{ _equipComposeIds = value; }
	}
	
	public int CheckValue
	{
		get{ return _checkValue; }
		set{ _checkValue = value;}
	}

	/*VIP GUIDE INFORMATION*/
	public Dictionary<int, VipGuideInfo> VipGuideInfos
	{
		get{ return _vipGuideInfos; }
		set{ _vipGuideInfos = value; }
	}

	public RefreshTimeInfo RefreshTimeInfo
	{
		get{ return _refreshTimeInfo; }
		set{ _refreshTimeInfo = value; }
	}
	
	public Dictionary<int, ActRestrictInfo> ActRestrictInfo
	{
		get;
		set;
	}
	
	bool _isAuth = true;
	private float _googlePopupShtoTime = 300.0f;
	


	private int _authValue;
	private int _checkValue;

	public Chat chat;


	bool _isTeamLevelPlaceMent;


	private DateTime _getLatestMailAt;
	private float _googlePopUpTime;
	
	private bool _showEquipPopUpUI;


	#region threadCode
	private volatile bool _playingThread = false;
	private string _threadText;
	#endregion


}
