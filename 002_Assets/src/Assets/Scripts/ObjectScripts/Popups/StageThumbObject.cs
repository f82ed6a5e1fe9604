/*
 * Drives one row of the stage list popup. SetStageInfo fills the row's labels, stars, drop icons,
 * lock cover and badge from a StageInfo, and also collapses the row's detail area by setting its
 * scale to stageClose, which is (1,0,1). Clicking the row grows or shrinks that area with
 * _tweenScale. The list's StagePopUI keeps _currentStage, so only one row is open at a time:
 * opening a row hides the previous one, and collapsing clears it. The start button closes the
 * popup and passes the row's zero-based index to BattleMenuLogic.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
public class StageThumbObject : MonoBehaviour {
    public UILabel _stageNo;
    public UISprite _stageIcon;
    public UILabel _stageName;
    public GameObject lockCover;
    public UILabel lockText;
    public List<UISprite> _stars;
    public List<RewardThumbObject> _dropMonsters;
    public UILabel _tip;
    public UILabel _stamina;
    public UILabel _round;
    public UIButtonMessage _startButton;
    public UIButtonMessage _stageClick;
    public TweenScale _tweenScale;
	public GameObject stageRoot;
	public BadgeObject badge;
	public UILabel _stageType;
	public float scrollNo;
	public UISprite staminaBg;
	public UISprite _strategy;

	private int index;
	private StagePopUI _stagePopupUI;
	/// <summary>
	/// Looked up from the StageList submenu on first read, then cached. The setter lets the caller
	/// supply it directly instead.
	/// </summary>
	public StagePopUI StagePopupUI
	{
		get
		{
			if( _stagePopupUI == null)
			{
				_stagePopupUI = PopUpLogic.Instance.GetSubMenu(PopUpMenu.StageList).GetComponent<StagePopUI>();
			}
			return _stagePopupUI;
		}
		set
		{
			_stagePopupUI = value;
		}
	}
    
	private StageInfo _stageInfo;
    
    private Vector3 stageClose = new Vector3(1,0,1);
    private Vector3 stageOpen = Vector3.one;
    
	private ActType _actType;
    
	/// <summary>
	/// NGUI's UIButtonMessage calls the named method on the target by message, so these names must
	/// match the private handlers below.
	/// </summary>
	void Start () {
        _stageClick.target = gameObject;
		_stageClick.functionName = "OnStageClick";
        _startButton.target = gameObject;
		_startButton.functionName = "OnStartClick";
		
	}

    /// <summary>
    /// When the row is re-enabled while it is still recorded as the open row, it is collapsed and
    /// the record is cleared.
    /// </summary>
    void OnEnable()
    {
        if (StagePopupUI._currentStage == this)
        {
            StagePopupUI._currentStage.HideStage();
        }
    }

	private void OnStartClick()
	{
		_stagePopupUI.isSoundOn = false;
		PopUpLogic.Instance.ClosePopUp();
		BattleMenuLogic.Instance.SelectStage(index);
	}

    public void SetStageInfo(StageInfo stageInfo)
    {
        _tip.text = stageInfo.Tip;
		_stageInfo = stageInfo;
		_stageName.text = stageInfo.Name;
		_strategy.gameObject.SetActive(stageInfo.Is_strategy);

		// Takes the last two digits of the stage id minus one. For example, 10105 % 100 is 5,
		// giving index 4, which is displayed as "05" through i below.
		index = stageInfo.StageId.ToInt() % 100-1;
		ActType actType = (ActType)stageInfo.ActId.ToInt().Slice(1, 2);
		switch(actType)
		{
			
		case ActType.GoAndStop:
			staminaBg.GetComponent<UISprite>().color = new Color(255f/255f,159f/255f,21f/255f);
			_stageType.text = "B.POINT";
			break;
		default:
			staminaBg.GetComponent<UISprite>().color = new Color(0,195f/255f,229f/255f);
			_stageType.text = "스태미나";
			break;
		}
		_stamina.text = stageInfo.Stamina.ToString();

		int	i = index;
		i++;

		int starCount = 0;
		// Grades is counted like a three-bit value: 1, 2 and 4 give one star, 3, 5 and 6 give two,
		// and 7 gives three. Zero, or any value outside 0 to 7, gives no stars.
		switch(stageInfo.Grades)
		{
		case 0:
			break;
		case 1:
		case 2:
		case 4:
			starCount = 1;
			break;
		case 3:
		case 5:
		case 6:
			starCount = 2;
			break;
		case 7:
			starCount = 3;
			break;
		}
		for (int j = 0; j < _stars.Count; j++) { 
			_stars[j].spriteName = j < starCount ? "StageStarFinal" : "StageStarBase";
		}
		_round.text = stageInfo.Round.ToString();
		
		
		// Only monster, monster piece and gold rewards appear, in their list order. Slots beyond
		// the filtered count are hidden, and rewards beyond the slot count are not shown.
		List<RewardInfo> rewardThumbInfos = stageInfo.Rewards.Where(l => l.RewardType == RewardType.Monster || l.RewardType == RewardType.MonsterPuzzle || l.RewardType == RewardType.Gold).ToList();
		for (int j = 0; j < _dropMonsters.Count; j++) {
			if(j>=rewardThumbInfos.Count)
			{

				_dropMonsters[j].gameObject.SetActive(false);
			}else{
				_dropMonsters[j].SetRewardThumb(rewardThumbInfos[j]);
				_dropMonsters[j].gameObject.SetActive(true);
			}
		}
		if(stageInfo.StageId.ToInt().Slice(1, 2)==3)
		{
			_stageNo.text = "S";
		}
		else
		{
			_stageNo.text = i.ToString("00");
		}
		_stageIcon.spriteName = "StageBar_" + stageInfo.StageBarSpriteIndex.ToString("000");
		if(_stageInfo.StageStatus == Status.Closed)
		{
			gameObject.GetComponent<UIWidget>().alpha = 0.3f;
		}
		else
		{
			gameObject.GetComponent<UIWidget>().alpha = 1;
		}
		stageRoot.transform.localScale = stageClose;
		if(stageInfo.LevelRequirement <= DataController.Instance.Player.TeamLevel)
		{
			lockCover.SetActive(false);
		}
		else
		{
			lockCover.SetActive(true);
			lockText.text = string.Format(LangaugeController.Instance.GetText("UnlockAtTeamLevel"), stageInfo.LevelRequirement);
        }
        
		bool onStory = false;
		// Collects new or in-progress quests whose clear condition is a stage clear. The row gets
		// the story badge if its StageId string equals a quest's first requirement value. That
		// badge takes priority over the "N" badge for a new stage.
		List<KeyValuePair<int, QuestInfo>> quests = DataController.Instance.Quests.Where(l => (l.Value.Status == CommonValue.QuestStatus.New || l.Value.Status == CommonValue.QuestStatus.OnDoing) && l.Value.QuestClearRequirement == CommonValue.QuestType.StageClear).ToList();
		foreach(KeyValuePair<int, QuestInfo> quest in quests)
		{
			string onStoryStageId =  quest.Value.QuestClearRequirementValue_0.ToString();
			onStory = _stageInfo.StageId.Equals(onStoryStageId);
			if(onStory)
				break;
		}
		if(onStory)
		{
			badge.badgeText.text = string.Empty;
			badge.GetComponent<UISprite>().spriteName = "BadgeBase_1";
			badge.SetBadge(true);
		}
		else if((int)stageInfo.StageStatus == (int)Status.New)
		{
			badge.badgeText.text = "N";
			badge.GetComponent<UISprite>().spriteName = "BadgeBase";
			badge.SetBadge(true);
		}
		else
		{
			badge.SetBadge(false);
		}
    }
	/// <summary>
	/// Invoked by _tweenScale when the open tween finishes. It clears the callback first, so later
	/// tweens on this row do not scroll again. It then scrolls the list vertically to this row's
	/// scrollNo.
	/// </summary>
	public void ScrollToBottom()
	{
		_tweenScale.callWhenFinished = null;
		_tweenScale.eventReceiver = null;
		StagePopupUI._scrollView.SetDragAmount(0f, scrollNo, false);
		
	}
    private void OnStageClick()
    {

		// The level gate reads the requirement from the act's stage list at this row's index, not
		// from _stageInfo.
		if(DataController.Instance.GetActInfo(BattleMenuLogic.ActId).Stages[index].LevelRequirement > DataController.Instance.Player.TeamLevel)
        {
            return;
        }
		if(_stageInfo.StageStatus == Status.Closed)
		{
			return;
		}
		AudioController._instance.Play(AudioClipType.Button, AudioType.Effect, 0.0f, true, 1.0f);

        if (StagePopupUI._currentStage != null && StagePopupUI._currentStage != this)
        {
            StagePopupUI._currentStage.HideStage();
        }

		// The check uses exact Vector3 equality with stageClose. A row caught mid-tween does not
		// match, so it takes the collapse branch.
		if(stageRoot.transform.localScale.Equals(stageClose))
        {
			stageRoot.SetActive(true);
			
            _tweenScale.from = stageClose;
            _tweenScale.to = stageOpen;
            _tweenScale.gameObject.SetActive(true);
			_tweenScale.ResetAndBegin();
            StagePopupUI._currentStage = this;
			transform.FindChild("Top/Bg").GetComponent<UISprite>().color = new Color(255/255f,250/255f,223/255f);
			
			// Unity screen y starts at the bottom. A touch in the lowest 1/3.2 of the screen
			// schedules a scroll after the row opens, for example at or below 400 pixels on a
			// 1280-pixel-high screen.
			float ratioHeight = Screen.height/3.2f;
			if(UICamera.lastTouchPosition.y <= ratioHeight)
			{	
				_tweenScale.callWhenFinished = "ScrollToBottom";
				_tweenScale.eventReceiver = gameObject;
			}
			else
			{
				_tweenScale.callWhenFinished = null;
				_tweenScale.eventReceiver = null;
			}
        }else
		{
			_tweenScale.from = stageOpen;
            _tweenScale.to = stageClose;
			_tweenScale.ResetAndBegin();
            StagePopupUI._currentStage = null;
			transform.FindChild("Top/Bg").GetComponent<UISprite>().color = Color.white;
        }
    }

    /// <summary>
    /// Collapses the row without the sound or the checks in OnStageClick. Used when another row
    /// opens or this one is re-enabled.
    /// </summary>
    public void HideStage()
    {
		transform.FindChild("Top/Bg").GetComponent<UISprite>().color = Color.white;
        _tweenScale.from = stageOpen;
        _tweenScale.to = stageClose;
		_tweenScale.ResetAndBegin();
        StagePopupUI._currentStage = null;
    }
}
