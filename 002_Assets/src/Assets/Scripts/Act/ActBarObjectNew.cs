/*
 * Drives one entry of an act list. SetActInfo loads an act by id and hands plain and Advent acts
 * to SetActIcon and the seven daily stage types to SetDailyActInfo. Those methods lock or unlock
 * the icon, fill the star gauge and pick a quest or hidden-stage marker. For timed types
 * SetActInfo also caches seconds until open or close, and Update turns them into a countdown label
 * ticking once per second. ResetTween restores scale and tint, then opens the act popup or a reset
 * dialog according to the player's try limits.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

public class ActBarObjectNew : MonoBehaviour
{
	public UISprite gauge;
    public UISprite actIcon;
    public UISprite hiddenIcon;
    public UISprite actName;
    public UILabel[] actIndex;
    public UISprite lockIcon;
    public UILabel lockText;
    /// <summary>
    /// Try-count or reset bubble; SetActIcon always hides it, and SetDailyActInfo hides it on each
    /// early exit.
    /// </summary>
    public ActRestrictBubbleObject actRestrictBubbleIcon;

    private string _id;
	private ActInfo _actInfo;

	public UILabel scheduleInfo;
	public UISprite scheduleInfoBase;

	/// <summary>
	/// Set by SetActInfo: negative means no schedule, zero means the act is open now, positive is
	/// the seconds left until it opens.
	/// </summary>
	private int _cachedSecondsToOpen;
	/// <summary>
	/// Seconds until close, fetched only while CachedSecondsToOpen is zero.
	/// </summary>
	private int _cachedSecondsToClose;
	/// <summary>
	/// Accumulates frame time between countdown ticks, up to one second.
	/// </summary>
	private float _baseTime;
	/// <summary>
	/// Whole seconds Update has counted; subtracted from the cached values to get the time shown.
	/// </summary>
	private int _elaspedTime;

	public string Id{
		get{ return _id;}
		set{_id = value;}
	}

	public int ElaspedTime{
		get{return _elaspedTime;}
		set{_elaspedTime = value;}
	}
    public float OneSecondCheck
    {
        get { return _baseTime; }
        set { _baseTime = value; }
    }

	public int CachedSecondsToOpen
	{
		get{return _cachedSecondsToOpen;}
		set{_cachedSecondsToOpen = value; }
    }
    public int CachedSecondsToClose
    {
        get{ return _cachedSecondsToClose; }
        set{ _cachedSecondsToClose = value; }
    }
	/// <summary>
	/// Reads _actInfo without a check, so SetActInfo must have assigned it before this runs.
	/// </summary>
	void Update()
	{
		switch (_actInfo.ActType) {
		case ActType.Advent:
        case ActType.STAGE_BISCUIT:
        case ActType.STAGE_TOTEM_POLE:
        case ActType.STAGE_AMULET:
        case ActType.STAGE_WOODEN_DOLL:
        case ActType.STAGE_SOUL_STONE:
        case ActType.STAGE_SEED:
        case ActType.STAGE_BOSS:
			break;
		default:
			return;
		}
 
		// No schedule, so there is nothing to count down.
		if (CachedSecondsToOpen < 0)
		{
			return;
		}

        // When a full second has built up the accumulator goes back to zero rather than dropping
        // by one, so the leftover fraction is discarded. SetActInfo seeds it with 1, so the first
        // tick comes on the next frame.
        OneSecondCheck += Time.smoothDeltaTime;

        if (OneSecondCheck < 1f)
        {
            return;
        }
        else
        {
            OneSecondCheck = 0f;
        }

        ElaspedTime ++;

		// Open now, so the label counts down to the close.
		if(CachedSecondsToOpen == 0)
		{
			// Example: CachedSecondsToClose 90061 with ElaspedTime 0 gives 1 day, 1 h, 1 min, 1 s,
			// shown as the day count, the localized "Day" text and then "01:01:01".
			TimeSpan time = TimeSpan.FromSeconds(CachedSecondsToClose - ElaspedTime);
            if (time.Days > 0)
            {
                scheduleInfo.text = string.Format("{0}{1} {2:D2}:{3:D2}:{4:D2}", time.Days, LangaugeController.Instance.GetText("Day"), time.Hours, time.Minutes, time.Seconds);

            }
            else
            {
                scheduleInfo.text = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
            }
		}
		else
		{
			// Opening countdown has run out. The elapsed count is reset and SetActInfo refetches
			// both timers, so later ticks start from fresh server values.
			if (CachedSecondsToOpen - ElaspedTime <= 0)
			{
				ElaspedTime = 0;
				SetActInfo(Id);
				return;
			}
			TimeSpan time = TimeSpan.FromSeconds(CachedSecondsToOpen - ElaspedTime);
            if (time.Days > 0)
            {
				scheduleInfo.text = string.Format("{0}{1} {2:D2}:{3:D2}:{4:D2}", time.Days,  LangaugeController.Instance.GetText("Day"), time.Hours, time.Minutes, time.Seconds);

            }
            else
            {
                scheduleInfo.text = string.Format("{0:D2}:{1:D2}:{2:D2}", time.Hours, time.Minutes, time.Seconds);
            }
		}
	}
	/// <summary>
	/// Sets the icon state for plain and Advent acts. With isOpened false the icon locks with no
	/// text. A team level below LevelRequirement locks it with the unlock text. Otherwise the icon
	/// is enabled and tinted by ActStatus. Each lock path also hides the hidden marker and the
	/// gauge's parent before returning early.
	/// </summary>
	public void SetActIcon (ActInfo actInfo, bool isOpened)
	{
        actRestrictBubbleIcon.Hide();

        if (isOpened == false)
		{
            actIcon.GetComponentInChildren<BoxCollider>().enabled = false;
			// This grey Color32(100, 100, 100, 255) is the tint the class uses for each locked or
			// unavailable icon.
			actIcon.color = new Color32(100, 100, 100, 255);
			lockIcon.gameObject.SetActive(true);
			lockText.text = string.Empty;

            hiddenIcon.gameObject.SetActive(false);
            gauge.transform.parent.gameObject.SetActive(false);

			return;
		}

		if(actInfo.LevelRequirement > DataController.Instance.Player.TeamLevel)
		{
            actIcon.GetComponentInChildren<BoxCollider>().enabled = false;
			actIcon.color = new Color32(100, 100, 100, 255);
			lockIcon.gameObject.SetActive(true);
			lockText.text = string.Format(LangaugeController.Instance.GetText("UnlockAtTeamLevel"), actInfo.LevelRequirement);

            hiddenIcon.gameObject.SetActive(false);
            gauge.transform.parent.gameObject.SetActive(false);

			return;
		}
  
        // Reset before the status switch, because SetActInfo can run again on the same bar after
        // an earlier call locked it.
        lockIcon.gameObject.SetActive(false);
        actIcon.GetComponentInChildren<BoxCollider>().enabled = true;
        actIcon.color = Color.white;

		switch (actInfo.ActStatus) {
		case Status.Closed:
            actIcon.color = new Color32(100, 100, 100, 255);
            gauge.transform.parent.gameObject.SetActive(false);
            lockIcon.gameObject.SetActive(true);
			lockText.text = LangaugeController.Instance.GetText("NeedToClearPreviousAct");
			break;
		default:
            actIcon.color = Color.white;
			gauge.transform.parent.gameObject.SetActive(true);
			lockIcon.gameObject.SetActive(false);
			break;
		}

		switch (actInfo.ActType) {
		case ActType.Advent:
			actIndex[0].text = string.Empty;
			actIndex[1].text = string.Empty;
			break;
		default:
			// Label text comes from Id converted to int and passed through Slice(3, 4); both
			// actIndex labels get the same text.
			actIndex[0].text = "Act." + (Id.ToInt()).Slice(3, 4).ToString();
			actIndex[1].text = actIndex[0].text;
			break;
		}


        int maxStar = 0;
        int currentStar = 0;

        // Stages whose StageId gives 3 for Slice(1, 2) are left out. Every other stage adds 3 to
        // the maximum and its earned stars to the current count.
        actInfo.Stages.ForEach(obj =>
        {
            if (obj.StageId.ToInt().Slice(1, 2) == 3)
            {
                return;
            }
            maxStar += 3;
            currentStar += obj.GetHowManyStars();
        });

        // Example: four counted stages with 2, 3, 0 and 1 stars give 6 / 12 = 0.5.
        gauge.fillAmount = (float)currentStar / maxStar;

        bool isHiddenBrikc = false;

        // Active quests (New or OnDoing) whose clear requirement is clearing a stage.
        List<KeyValuePair<int, QuestInfo>> currentQuestInfo = DataController.Instance.Quests.Where(l => (l.Value.Status == CommonValue.QuestStatus.New
                                                                                                         || l.Value.Status == CommonValue.QuestStatus.OnDoing)
                                                                                                     && l.Value.QuestClearRequirement == CommonValue.QuestType.StageClear).ToList();
        foreach (KeyValuePair<int, QuestInfo> item in currentQuestInfo)
        {
            string currentRequirementStageId = item.Value.QuestClearRequirementValue_0.ToString();
            // Builds an act id from the quest's stage id: 1000000, plus the Slice(1, 2) value
            // times 10000 with 3 replaced by 0, plus the Slice(3, 4) value times 100. Example:
            // values 2 and 5 give "1020500"; values 3 and 5 give "1000500".
            string targetActId = (1000000 + ((currentRequirementStageId
                .ToInt().Slice(1, 2)) == 3 ? 0 : currentRequirementStageId.ToInt().Slice(1, 2)) * 10000 + currentRequirementStageId.ToInt().Slice(3, 4) * 100).ToString();
            // The flag is overwritten on each pass, so the break is what keeps a match true.
            isHiddenBrikc = Id.Equals(targetActId);
            if (isHiddenBrikc)
            {
                break;
            }
        }

        // A quest marker takes priority over the hidden-stage marker.
        if (isHiddenBrikc)
        {
            hiddenIcon.gameObject.SetActive(true);
            // Both markers share one sprite animation; changing the prefix and calling Reset
            // switches its frame set.
            hiddenIcon.GetComponent<UISpriteAnimation>().namePrefix = "QuestOpenIcon_";
            hiddenIcon.GetComponent<UISpriteAnimation>().Reset();
        }
        else
        {
            // Without a quest match, the marker shows when any stage with Slice(1, 2) equal to 3
            // is New or Visited.
            if (actInfo.Stages.Count(l => l.StageId.ToInt().Slice(1, 2) == 3 && (l.StageStatus == Status.New || l.StageStatus == Status.Visited)) > 0)
            {
                hiddenIcon.gameObject.SetActive(true);
                hiddenIcon.GetComponent<UISpriteAnimation>().namePrefix = "HiddenOpenIcon_";
                hiddenIcon.GetComponent<UISpriteAnimation>().Reset();
            }
            else
            {
                hiddenIcon.gameObject.SetActive(false);
            }
        }

	}

    /// <summary>
    /// A null or empty id hides the whole bar and loads nothing.
    /// </summary>
    public void SetActInfo(string actId)
    {
        // Only SetDailyActInfo shows the name sprite, so it is hidden first for every act.
        actName.gameObject.SetActive(false);
        if (!string.IsNullOrEmpty(actId))
        {
            gameObject.SetActive(true);
            Id = actId;
            _actInfo = DataController.Instance.GetActInfo(Id);

            actIcon.spriteName = (_actInfo.SpriteIndex).ToString();

            switch (_actInfo.ActType)
            {
                // Advent and the daily types set up the same timer. OneSecondCheck starts at 1 so
                // Update ticks on the next frame. The schedule base is hidden when there is no
                // schedule. It uses black text on the close base when the act is open now, and
                // white text on the open base while waiting.
                case ActType.Advent:
                    {
                        OneSecondCheck = 1f;
						CachedSecondsToOpen = DataController.Instance.Player.GetLeftSecondsToNextActOpen(actId.ToInt());
						if(CachedSecondsToOpen < 0)
						{
							scheduleInfoBase.gameObject.SetActive(false);
						}
						else if(CachedSecondsToOpen == 0)
						{
							scheduleInfo.text = string.Empty;
							scheduleInfo.color = Color.black;
							scheduleInfoBase.spriteName = "TimeBaseForClose";
							scheduleInfoBase.gameObject.SetActive(true);
						}
						else
						{
                            scheduleInfo.text = string.Empty;
							scheduleInfo.color = Color.white;
							scheduleInfoBase.spriteName = "TimeBaseForOpen";
							scheduleInfoBase.gameObject.SetActive(true);
						}

						if(DataController.Instance.Player.IsActOpen(actId.ToInt()))
						{
							// A close time is fetched only for an act that is open now.
							if(CachedSecondsToOpen == 0)
							{
								CachedSecondsToClose = DataController.Instance.Player.GetLeftSecondsToActClose(actId.ToInt());
							}
                            SetActIcon(_actInfo, true);
						}
						else
						{
							SetActIcon(_actInfo, false);
						}
                        break;
                    }

                case ActType.STAGE_BISCUIT:
                case ActType.STAGE_TOTEM_POLE:
                case ActType.STAGE_AMULET:
                case ActType.STAGE_WOODEN_DOLL:
                case ActType.STAGE_SOUL_STONE:
                case ActType.STAGE_SEED:
                case ActType.STAGE_BOSS:
                    {
                        OneSecondCheck = 1f;
						CachedSecondsToOpen = DataController.Instance.Player.GetLeftSecondsToNextActOpen(actId.ToInt());
                        if (CachedSecondsToOpen < 0)
                        {
                            scheduleInfoBase.gameObject.SetActive(false);
                        }
                        else if (CachedSecondsToOpen == 0)
                        {
                            scheduleInfo.text = string.Empty;
                            scheduleInfo.color = Color.black;
                            scheduleInfoBase.spriteName = "TimeBaseForClose";
                            scheduleInfoBase.gameObject.SetActive(true);
                        }
                        else
                        {
                            scheduleInfo.text = string.Empty;
                            scheduleInfo.color = Color.white;
                            scheduleInfoBase.spriteName = "TimeBaseForOpen";
                            scheduleInfoBase.gameObject.SetActive(true);
                        }

                        // Daily types skip IsActOpen here because SetDailyActInfo checks it
                        // itself. That method reads the CachedSecondsToOpen value assigned just
                        // above.
                        SetDailyActInfo(_actInfo);
                        break;
                    }
                // Other act types get no timer, and Update ignores them too.
                default:
                    scheduleInfoBase.gameObject.SetActive(false);
                    SetActIcon(_actInfo, true);
                    break;
            }

        }
        else
        {
            gameObject.SetActive(false);
        }

    }

    /// <summary>
    /// Daily counterpart of SetActIcon. It runs the same open, team-level and ActStatus checks,
    /// then adds the name sprite, the try and reset limits and the schedule state. It reads
    /// CachedSecondsToOpen, so SetActInfo must set that first.
    /// </summary>
    public void SetDailyActInfo(ActInfo actInfo)
    {
        // Daily acts show a name sprite instead of an act number.
        actIndex[0].text = string.Empty;
        actIndex[1].text = string.Empty;
        actName.gameObject.SetActive(false);

        bool isOpen = DataController.Instance.Player.IsActOpen(actInfo.Id.ToInt());
        bool isHiddenBrikc = false;

        if (!isOpen)
        {
            actIcon.GetComponentInChildren<BoxCollider>().enabled = false;
            actIcon.color = new Color32(100, 100, 100, 255);
            lockIcon.gameObject.SetActive(true);
            lockText.text = string.Empty;

            hiddenIcon.gameObject.SetActive(false);
            gauge.transform.parent.gameObject.SetActive(false);

            actRestrictBubbleIcon.Hide();
            return;
        }

        // The close time is fetched before the level check, so Update can count down to the close
        // even while the icon is level-locked.
        if (CachedSecondsToOpen == 0)
        {
            CachedSecondsToClose = DataController.Instance.Player.GetLeftSecondsToActClose(actInfo.Id.ToInt());
        }

        if (actInfo.LevelRequirement > DataController.Instance.Player.TeamLevel)
        {
            actIcon.GetComponentInChildren<BoxCollider>().enabled = false;
            actIcon.color = new Color32(100, 100, 100, 255);
            lockIcon.gameObject.SetActive(true);
            lockText.text = string.Format(LangaugeController.Instance.GetText("UnlockAtTeamLevel"), actInfo.LevelRequirement);

            hiddenIcon.gameObject.SetActive(false);
            gauge.transform.parent.gameObject.SetActive(false);

            actRestrictBubbleIcon.Hide();
            return;
        }

        actName.gameObject.SetActive(true);
        // The name sprite is SpriteIndex plus the "_tx_KOR" suffix, resized to its native size.
        actName.spriteName = actInfo.SpriteIndex + "_tx_KOR";
        actName.MakePixelPerfect();
        
        lockIcon.gameObject.SetActive(false);
        actIcon.color = Color.white;
        actIcon.GetComponentInChildren<BoxCollider>().enabled = true;

        switch (actInfo.ActStatus)
        {
            case Status.Closed:
                actIcon.color = new Color32(100, 100, 100, 255);
                gauge.transform.parent.gameObject.SetActive(false);
                lockIcon.gameObject.SetActive(true);
                lockText.text = LangaugeController.Instance.GetText("NeedToClearPreviousAct");
                break;
            default:
                actIcon.color = Color.white;
                gauge.transform.parent.gameObject.SetActive(true);
                lockIcon.gameObject.SetActive(false);
                break;
        }

        // The tints set below replace the one chosen by the status switch above.
        if (CachedSecondsToOpen == 0)
        {
            // A missing restriction entry is created dated one year before server time and stored
            // in the player's dictionary. Later lookups here and in ResetTween then always find
            // one.
            if (!DataController.Instance.Player.StageRestrictInfos.ContainsKey(_actInfo.Id.ToInt()))
            {
                StageRestrictInfo newStageRestrictInfo = new StageRestrictInfo(_actInfo.Id.ToInt(), DataController.Instance.ServerNow.AddYears(-1));
                DataController.Instance.Player.StageRestrictInfos.Add(newStageRestrictInfo.ActId, newStageRestrictInfo);
            }

            StageRestrictInfo stageRestrictInfo = DataController.Instance.Player.StageRestrictInfos[_actInfo.Id.ToInt()];

            if (stageRestrictInfo.CanTry())
            {
                if (stageRestrictInfo.IsOpenTime())
                {
                    // In the open window with tries allowed, a positive maximum shows the tries
                    // left. Example: max 3 with 1 used shows "2" and "/3". A maximum of 0 shows
                    // the schedule timer instead of a counter.
                    int maxTryCount = stageRestrictInfo.GetMaxTryCount();

                    if (maxTryCount > 0)
                    {
                        scheduleInfoBase.gameObject.SetActive(false);
                        actRestrictBubbleIcon.SetTryCount((maxTryCount - stageRestrictInfo.CurrentTryCount), maxTryCount);
                        actIcon.color = Color.white;
                    }
                    else
                    {
                        scheduleInfoBase.gameObject.SetActive(true);
                        actRestrictBubbleIcon.Hide();
                        actIcon.color = Color.white;
                    }
                }
                else
                {
                    // Outside the open window the icon is grey and the timer is visible.
                    scheduleInfoBase.gameObject.SetActive(true);
                    actRestrictBubbleIcon.Hide();
                    actIcon.color = new Color32(100, 100, 100, 255);
                }
            }
            else
            {
                // Out of tries: the reset bubble shows while a reset remains, otherwise the
                // counter shows with the tries left.
                actIcon.color = new Color32(100, 100, 100, 255);
                if (stageRestrictInfo.CanReset())
                {
                    int maxResetCount = stageRestrictInfo.GetMaxResetCount();

                    actRestrictBubbleIcon.SetResetIcon();
                    scheduleInfoBase.gameObject.SetActive(false);
                }
                else
                {
                    int maxTryCount = stageRestrictInfo.GetMaxTryCount();

                    actRestrictBubbleIcon.SetTryCount((maxTryCount - stageRestrictInfo.CurrentTryCount), maxTryCount);
                    scheduleInfoBase.gameObject.SetActive(false);

                }
            }
        }
        else if (CachedSecondsToOpen > 0)
        {
            // Waiting to open: grey icon, with neither timer nor bubble.
            Debug.LogWarning(actInfo.Id + ":WaitForTheOpen");
            scheduleInfoBase.gameObject.SetActive(false);
            actRestrictBubbleIcon.Hide();
            actIcon.color = new Color32(100, 100, 100, 255);

        }
        else
        {
            // No schedule: white icon, with neither timer nor bubble.
            scheduleInfoBase.gameObject.SetActive(false);
            actRestrictBubbleIcon.Hide();
            Debug.LogWarning(actInfo.Id + ":NoSchedule");
            actIcon.color = Color.white;
        }

        // Same star gauge and marker logic as in SetActIcon.
        int maxStar = 0;
        int currentStar = 0;

        actInfo.Stages.ForEach(obj =>
        {
            if (obj.StageId.ToInt().Slice(1, 2) == 3)
            {
                return;
            }
            maxStar += 3;
            currentStar += obj.GetHowManyStars();
        });

        gauge.fillAmount = (float)currentStar / maxStar;

        List<KeyValuePair<int, QuestInfo>> currentQuestInfo = DataController.Instance.Quests.Where(l => (l.Value.Status == CommonValue.QuestStatus.New
                                                                                                         || l.Value.Status == CommonValue.QuestStatus.OnDoing)
                                                                                                     && l.Value.QuestClearRequirement == CommonValue.QuestType.StageClear).ToList();
        foreach (KeyValuePair<int, QuestInfo> item in currentQuestInfo)
        {
            string currentRequirementStageId = item.Value.QuestClearRequirementValue_0.ToString();
            string targetActId = (1000000 + ((currentRequirementStageId
                .ToInt().Slice(1, 2)) == 3 ? 0 : currentRequirementStageId.ToInt().Slice(1, 2)) * 10000 + currentRequirementStageId.ToInt().Slice(3, 4) * 100).ToString();
            isHiddenBrikc = Id.Equals(targetActId);
            if (isHiddenBrikc)
            {
                break;
            }
        }

        if (isHiddenBrikc)
        {
            hiddenIcon.gameObject.SetActive(true);
            hiddenIcon.GetComponent<UISpriteAnimation>().namePrefix = "QuestOpenIcon_";
            hiddenIcon.GetComponent<UISpriteAnimation>().Reset();
        }
        else
        {
            if (actInfo.Stages.Count(l => l.StageId.ToInt().Slice(1, 2) == 3 && (l.StageStatus == Status.New || l.StageStatus == Status.Visited)) > 0)
            {
                hiddenIcon.gameObject.SetActive(true);
                hiddenIcon.GetComponent<UISpriteAnimation>().namePrefix = "HiddenOpenIcon_";
                hiddenIcon.GetComponent<UISpriteAnimation>().Reset();
            }
            else
            {
                hiddenIcon.gameObject.SetActive(false);
            }
        }

    }

    /// <summary>
    /// Restores default scale and widget tint, then stops for Closed acts. Daily types act on their
    /// try limits; all other types set BattleMenuLogic.ActId and open popup 31.
    /// </summary>
    public void ResetTween()
    {
        gameObject.transform.localScale = Vector3.one;
        gameObject.GetComponent<UIWidget>().color = Color.white;

        if (DataController.Instance.GetActInfo(Id).ActStatus == Status.Closed)
        {
            return;
        }

        switch (_actInfo.ActType)
        {
            case ActType.STAGE_BISCUIT:
            case ActType.STAGE_TOTEM_POLE:
            case ActType.STAGE_AMULET:
            case ActType.STAGE_WOODEN_DOLL:
            case ActType.STAGE_SOUL_STONE:
            case ActType.STAGE_SEED:
            case ActType.STAGE_BOSS:
                {
                    // Daily types do nothing unless the act is open now; a waiting or unscheduled
                    // act just reaches the break.
                    if (CachedSecondsToOpen == 0)
                    {
                        StageRestrictInfo stageRestrictInfo = null;
                        if (!DataController.Instance.Player.StageRestrictInfos.ContainsKey(_actInfo.Id.ToInt()))
                        {
                            StageRestrictInfo newStageRestrictInfo = new StageRestrictInfo(_actInfo.Id.ToInt(), DataController.Instance.ServerNow.AddYears(-1));
                            DataController.Instance.Player.StageRestrictInfos.Add(newStageRestrictInfo.ActId, newStageRestrictInfo);
                        }

                        stageRestrictInfo = DataController.Instance.Player.StageRestrictInfos[_actInfo.Id.ToInt()];

                        if (stageRestrictInfo.CanTry())
                        {
                            // CanTry outside the open window does nothing.
                            if (stageRestrictInfo.IsOpenTime())
                            {
                                BattleMenuLogic.ActId = Id;

                                PopUpLogic.Instance.OpenPopUp(31);
                            }
                        }
                        else
                        {
                            if (stageRestrictInfo.CanReset())
                            {
                                int maxResetCount = stageRestrictInfo.GetMaxResetCount();

                                // Cost grows with resets already used: base cost times
                                // CurrentResetCount + 1, so a base of 50 with one reset used shows
                                // 100. The second value is the resets left.
                                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("DailyActResetConfirmTitle")
                                    , string.Format(LangaugeController.Instance.GetText("DailyActResetConfirmMessage"), DataController.Instance.BaseDailyDungeonResetCost * (stageRestrictInfo.CurrentResetCount + 1), (stageRestrictInfo.GetMaxResetCount() - stageRestrictInfo.CurrentResetCount))
                                    , new ButtonInfo("Reset", ButtonType.NegativeButton, () =>
                                    {
                                        BattleMenuLogic.Instance.ResetTryCount(_actInfo.Id.ToInt());

                                        PopUpLogic.Instance.ClosePopUp();
                                    }), new ButtonInfo("Close", ButtonType.NeutralButton, PopUpLogic.Instance.ClosePopUp));
                            }
                            else
                            {
                                // With no resets left, an informational dialog offers only a close
                                // button.
                                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("DailyActResetConfirmTitle")
                                    , LangaugeController.Instance.GetText("DailyActResetExceedResetCountMessagee")
                                    , new ButtonInfo("Confirm", ButtonType.NeutralButton, PopUpLogic.Instance.ClosePopUp));
                            }
                        }
                    }
                    break;
                }
            default:
                {
                    BattleMenuLogic.ActId = Id;
                    PopUpLogic.Instance.OpenPopUp(31);
                    break;
                }
        }
    }
}
