/*
 * Shows the post-battle victory popup and applies the server's battle result to local game data.
 * SetUI hides the action buttons and starts the PlayVictoryAnimation coroutine, which reads
 * DataController.RecentBattleInfo, updates stages, quests, player totals and monster counts, then
 * animates stars, monster experience, gold, team experience and level-ups, and reward thumbnails
 * in turn. While it runs, the popup's first button is repointed three times: to an empty action,
 * then to PlayNextAnimation to dismiss the level-up panel, and finally to OnClickBackToMenu. The
 * action buttons and the grade popup only become usable after the coroutine finishes, and
 * OnDisable stops it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using LitJson;
using UnityEngine;

public class CommonVictoryPopUpUI : BasePopUpUI
{
    /// <summary>
    /// Shown only when the result carries a positive VIP gold bonus; otherwise both stay hidden.
    /// </summary>
    public UILabel vipBonusGold;
    public UISprite vipBonusIcon;

    public UILabel rank;
    public UILabel expPercentage;
    public UISprite expGauge;
    public UILabel gold;
    /// <summary>
    /// Thumbnail slots; only the first min(reward count, slot count) are filled, so extra rewards
    /// are not shown.
    /// </summary>
    public RewardThumbObject[] rewards;
    public GameObject commonRewardRoot;
    public GameObject monsterRewardRoot;
    /// <summary>
    /// Only element 1 is toggled here, for the stamina or cost row of the level-up panel.
    /// </summary>
    public GameObject[] arrows;
    /// <summary>
    /// Indexed by deck slot, alongside monsterLevelInfos, so both must be at least as long as
    /// CurrentDeck.Monsters.
    /// </summary>
    public MenuActorUI[] actors;
    public VictoryPopUpMonsterLevelInfoObject[] monsterLevelInfos;

    public GradePopUpUI gradePopUp;
    /// <summary>
    /// Set true by SetUI and cleared by PlayNextAnimation; the coroutine spins on it before the
    /// final reward reveal.
    /// </summary>
    private bool onWaitTouchEvent = false;

    public GameObject starRoot;
    /// <summary>
    /// Star effect instances spawned by the current showing, kept so OutUI can destroy them.
    /// </summary>
    public List<GameObject> stars;

    /// <summary>
    /// Stays false until the animation ends; OpenGradePopUp ignores clicks while it is false.
    /// </summary>
    private bool _readyForButton = false;
    public GameObject reenterButton;
    public GameObject nextButton;
    public GameObject featButton;

    public GameObject rewardRoot;
    public UILabel currentFollowCountLabel;
    public UILabel afterFollowCountLabel;
    public UILabel currentLevel;
    public UILabel afterLevel;
    public UILabel rewardText;
    public UILabel currentReward;
    public UILabel afterReward;

    /// <summary>
    /// Most recently instantiated team level-up effect; SetUI and PlayNextAnimation destroy it.
    /// </summary>
    private GameObject effect;
    public UISprite rewardBg;
    public GameObject followRoot;
    /// <summary>
    /// Copied from the result so PlayNextAnimation, which runs later from a button press, knows
    /// whether to spawn the act-clear effect.
    /// </summary>
    private bool _isActClear = false;

    void Awake()
    {
        // Replaces any inspector-assigned list, so only stars spawned at runtime are tracked.
        stars = new List<GameObject> ();
    }

    public override void OutUI ()
    {
        base.OutUI ();
        // Destroys every star from this showing, so reopening the popup does not stack old stars
        // on new ones.
        for (int i = 0; i < stars.Count; i++)
        {
            Destroy (stars [i]);
        }

        stars.Clear ();
    }

    public void CloseGradePopUp ()
    {
        gradePopUp.OutUI ();
    }

    public void OnClickNextStageButton ()
    {
        Debug.Log ("Next");
        // The two flags are set as a pair so only the next-stage flag is true; the reenter and
        // back-to-menu handlers set the other combinations.
        DataController.Instance.OnMoveToNext = true;
        DataController.Instance.OnReenter = false;

        PopUpLogic.Instance.ClosePopUp ();
        // SendMessage calls a method named LoadScene on the SceneController's GameObject.
        SceneController.Instance.SendMessage ("LoadScene", Scene.Menu);
    }

    public void OnClickReenterStageButton ()
    {
        Debug.Log ("Reenter");
        DataController.Instance.OnReenter = true;
        DataController.Instance.OnMoveToNext = false;

        PopUpLogic.Instance.ClosePopUp ();
        SceneController.Instance.SendMessage ("LoadScene", Scene.Menu);
    }

    private void OnClickBackToMenu ()
    {
        DataController.Instance.OnReenter = false;
        DataController.Instance.OnMoveToNext = false;

        PopUpLogic.Instance.ClosePopUp ();
        SceneController.Instance.SendMessage ("LoadScene", Scene.Menu);
    }

    private void PlayNextAnimation()
    {
        // The act-clear effect is spawned when the player dismisses the level-up panel, not when
        // the result is first read.
        if (_isActClear) {
            ResourceController.Instance.MakeEffect ("ActClearEffect", new Vector3 (0f, 0.15f, 0f), null);
        }

        Debug.Log ("PlayNextAnimation");
        rewardRoot.SetActive (false);
        Destroy (effect);
        // Releases the wait loop near the end of PlayVictoryAnimation.
        onWaitTouchEvent = false;
    }

    public void OpenGradePopUp ()
    {
        if (!_readyForButton) {
            return;
        }

        gradePopUp.SetUI ();
    }

    public override void SetUI ()
    {
        base.SetUI();
        _readyForButton = false;
        onWaitTouchEvent = true;
        // Placeholder action so the first button does nothing until the animation assigns
        // PlayNextAnimation or OnClickBackToMenu.
        PopUpLogic.Instance.FirstButtonInfo = new ButtonInfo (string.Empty, ButtonType.PositiveButton, delegate {
        });

        // The three action buttons are fully hidden (transparent, zero scale, inactive) until the
        // animation finishes and reactivates them.
        reenterButton.GetComponent<UISprite> ().alpha = 0f;
        reenterButton.transform.localScale = Vector3.zero;


        nextButton.GetComponent<UISprite> ().alpha = 0f;
        nextButton.transform.localScale = Vector3.zero;

        featButton.GetComponent<UISprite> ().alpha = 0f;
        featButton.transform.localScale = Vector3.zero;

        reenterButton.SetActive(false);
        nextButton.SetActive(false);
        featButton.SetActive(false);

        Destroy (effect);

        // Started by name so OnDisable can stop it with the same string.
        StartCoroutine("PlayVictoryAnimation");

    }

    void OnDisable()
    {
        CloseGradePopUp ();
        StopCoroutine ("PlayVictoryAnimation");
    }

    private void ApplyBattleResult()
    {
    }

    IEnumerator PlayVictoryAnimation ()
    {
        JsonData result = DataController.Instance.RecentBattleInfo;

        vipBonusGold.gameObject.SetActive(false);
        vipBonusIcon.gameObject.SetActive(false);

        string actId = result ["stage_rewards"] ["act_id"].ToString ();
        // The last two digits of stage_id minus one give the zero-based stage index, e.g. 1003 → 3
        // − 1 = 2; the last two digits must be at least 01.
        int stageIndex = JsonDataExtension.ToInt(result ["stage_rewards"] ["stage_id"]) % 100 - 1;

        DataController.Instance.UpdateClearQuest (result ["completed_quests"]);
        DataController.Instance.UpdateOpenQuest (result ["opened_quests"]);

        bool newGrade = false;

        // The stage is always marked cleared; the stored grade is replaced only when the new grade
        // is higher.
        DataController.Instance.GetActInfo (actId).Stages [stageIndex].StageStatus = Status.Clear;
        if (JsonDataExtension.ToInt(result ["stage_grade"]) > DataController.Instance.GetActInfo (actId).Stages [stageIndex].Grades) {
			newGrade = true;
			DataController.Instance.GetActInfo(actId).Stages[stageIndex].Grades = JsonDataExtension.ToInt(result ["stage_grade"]);
		}

        // Each stage in open_stage becomes New, and its act is raised from Closed to New; this
        // loop reuses actId and stageIndex.
        for (int i = 0; i < result ["open_stage"].Count; i++) {
            actId = result ["open_stage"] [i] ["act_id"].ToString ();
            stageIndex = JsonDataExtension.ToInt(result ["open_stage"] [i] ["stage_id"]) % 100 - 1;

            if (DataController.Instance.GetActInfo (actId).ActStatus == Status.Closed) {
                DataController.Instance.GetActInfo (actId).ActStatus = Status.New;
            }

            DataController.Instance.GetActInfo (actId).Stages [stageIndex].StageStatus = Status.New;
        }

        // After the loop, actId is the act of the last opened stage, or the cleared act if
        // open_stage is empty; only that act gets UpdateStatus.
        DataController.Instance.GetActInfo (actId).UpdateStatus ();

        for (int i = 0; i < result["stage_rewards"]["get_characters"].Count; i++)
        {
            // Each id in get_characters increments that monster's GetCount once, so a repeated id
            // counts twice.
            DataController.Instance.Monsters[JsonDataExtension.ToInt(result ["stage_rewards"]["get_characters"][i])].GetCount++;
        }

        // Snapshot taken before the result is applied below, so later comparisons show what
        // changed; these reads must stay above the player updates.
        int currentFollowCount = DataController.Instance.Player.MaxFollowCount;
        int currentRank = DataController.Instance.Player.TeamLevel;
        int currentExp = DataController.Instance.Player.Experience;
        int currentStamina = DataController.Instance.Player.MaxStamina;
        int currentCost = DataController.Instance.Player.MaxTeamCost;
        float currentExpPercentage = DataController.Instance.Player.ExpPercentage;

        // Display starts from the old values, e.g. 0.456 formatted with "0%" shows "46%".
        expPercentage.text = currentExpPercentage.ToString ("0%");
        expGauge.fillAmount = currentExpPercentage;

        rank.text = currentRank.ToString();

        gold.text = "0";

        // Initialize
        rewardRoot.SetActive(false);
        int getGold = JsonDataExtension.ToInt(result ["stage_rewards"] ["get_gold"]);
        int getSoulStone = 0;

        // Player gold receives get_gold plus the VIP bonus; the on-screen count later shows the
        // two separately.
        getGold += JsonDataExtension.ToInt(result ["stage_rewards"] ["get_vip_gold_bonus"]);
        DataController.Instance.Player.Gold += getGold;

        // The server sends absolute totals, so these are assigned rather than added.
        DataController.Instance.Player.Experience = JsonDataExtension.ToInt(result ["stage_rewards"] ["team_experience"]);
        // Invariant culture keeps "0.5" parsing the same on devices with comma decimal separators.
        DataController.Instance.Player.ExpPercentage = float.Parse (result ["stage_rewards"] ["team_level_percent"].ToString (), System.Globalization.CultureInfo.InvariantCulture);
        DataController.Instance.Player.TeamLevel = JsonDataExtension.ToInt(result ["stage_rewards"] ["team_level"]);

		RewardInfo.GetStageClearRewards (result ["stage_rewards"] ["rounds"]);

        List<RewardInfo> rewardInfos = new List<RewardInfo>();

        bool isActClear = JsonDataExtension.ToInt(result["act_clear"]) == 1;
        _isActClear = isActClear;
        int rewardGold = 0;

        // The act-clear bonus is a fixed constant; the first-clear and hidden-clear fields are
        // used directly as amounts, and zero or negative adds nothing.
        if (isActClear) {
            DataController.Instance.Player.SoulStone += CommonValue.SoulStoneRewardForFirstActClear;
            getSoulStone += CommonValue.SoulStoneRewardForFirstActClear;
        }

        int isStageFirstClear = JsonDataExtension.ToInt(result["stage_rewards"]["is_stage_first_clear"]);
        if (isStageFirstClear > 0) {
            DataController.Instance.Player.SoulStone += isStageFirstClear;
            getSoulStone += isStageFirstClear;
        }

        int isHiddenStageClear = JsonDataExtension.ToInt(result["stage_rewards"]["is_hidden_first_clear"]);
        if (isHiddenStageClear > 0) {
            DataController.Instance.Player.SoulStone += isHiddenStageClear;
            getSoulStone += isHiddenStageClear;
        }

        // Round gold and soul stones are only summed here; other listed types become reward
        // thumbnails; Monster carries new_id, Candy/Item/Puzzle/Formation a count of 1, and
        // puzzles/equipment pass reward_value_2; unlisted types are ignored.
        for (int i = 0; i < result ["stage_rewards"] ["rounds"].Count; i++) {
            RewardType type = (RewardType)JsonDataExtension.ToInt(result ["stage_rewards"] ["rounds"] [i] ["reward"] ["reward_type"]);
            switch (type) {
			case RewardType.Gold:
                rewardGold += JsonDataExtension.ToInt(result ["stage_rewards"] ["rounds"] [i] ["reward"] ["reward_value_1"]);
				break;
            case RewardType.SoulStone:
                getSoulStone += JsonDataExtension.ToInt(result ["stage_rewards"] ["rounds"] [i] ["reward"] ["reward_value_1"]);
                break;
            case RewardType.Monster:
                rewardInfos.Add (new RewardInfo ((RewardType)JsonDataExtension.ToInt(result ["stage_rewards"] ["rounds"] [i] ["reward"] ["reward_type"]), JsonDataExtension.ToInt(result ["stage_rewards"] ["rounds"] [i] ["reward"] ["reward_value_1"]), 1, result ["stage_rewards"] ["rounds"] [i] ["reward"] ["new_id"].ToString()));
                break;
			case RewardType.Candy:
            case RewardType.Item:
            case RewardType.Puzzle:
            case RewardType.Formation:
                rewardInfos.Add(new RewardInfo((RewardType)JsonDataExtension.ToInt(result ["stage_rewards"] ["rounds"] [i] ["reward"] ["reward_type"]), JsonDataExtension.ToInt(result ["stage_rewards"] ["rounds"] [i] ["reward"] ["reward_value_1"]), 1));
				break;
            case RewardType.MonsterPuzzle:
                rewardInfos.Add(new RewardInfo((RewardType)JsonDataExtension.ToInt(result ["stage_rewards"] ["rounds"] [i] ["reward"] ["reward_type"]), JsonDataExtension.ToInt(result ["stage_rewards"] ["rounds"] [i] ["reward"] ["reward_value_1"]), JsonDataExtension.ToInt(result ["stage_rewards"] ["rounds"] [i] ["reward"] ["reward_value_2"])));
                break;
            case RewardType.EquipmentPuzzle:
            case RewardType.Equipment:
                rewardInfos.Add(new RewardInfo((RewardType)JsonDataExtension.ToInt(result ["stage_rewards"] ["rounds"] [i] ["reward"] ["reward_type"]), JsonDataExtension.ToInt(result ["stage_rewards"] ["rounds"] [i] ["reward"] ["reward_value_1"]), JsonDataExtension.ToInt(result ["stage_rewards"] ["rounds"] [i] ["reward"] ["reward_value_2"])));
                break;
            }
        }

        // All soul stone sources merge into one thumbnail added last, e.g. a first clear of 5 plus
        // a round reward of 3 gives one entry of 8.
        if (getSoulStone > 0) {
            rewardInfos.Add(new RewardInfo(RewardType.SoulStone, getSoulStone, getSoulStone));
        }

        // Read after the player updates above, so these are the new values.
        int nextRank = DataController.Instance.Player.TeamLevel;
        int nextExp = DataController.Instance.Player.Experience;
        int afterFollowCount = DataController.Instance.Player.MaxFollowCount;
        float nextExpPercentage = DataController.Instance.Player.ExpPercentage;

        // All thumbnails start hidden and are revealed one at a time later.
        for (int i = 0; i < rewards.Length; i++) {
            rewards [i].gameObject.SetActive (false);
        }

        for (int i = 0; i < DataController.Instance.Player.CurrentDeck.Monsters.Length; i++)
        {
            // Outside the first tutorial stage, empty deck slots hide their actor and level info,
            // and filled slots show that monster idling.
            if (DataController.Instance.CurrentBattleInfo.StageId != CommonValue.FirstTutorialStageId)
            {
                string monsterId = DataController.Instance.Player.CurrentDeck.Monsters[i];

                if (string.IsNullOrEmpty(monsterId)) {
                    actors[i].gameObject.SetActive(false);
                    monsterLevelInfos[i].gameObject.SetActive(false);
                }
                else {
                    actors[i].gameObject.SetActive(true);
                    actors[i].InitActorUI(DataController.Instance.Player.Monsters[monsterId].Index);
                    actors[i].SetAnimation(AnimationType.Idle);

                    monsterLevelInfos[i].gameObject.SetActive(true);
                }
            }

			else
			{
				// The first tutorial stage shows a fixed monster index per slot regardless of the
				// deck; slots past 5 only get the animation call, and level infos are left
				// untouched.
				switch(i)
				{
				case 0:
					actors[i].InitActorUI(3);
					break;
				case 1:
					actors[i].InitActorUI(6);
					break;
				case 2:
					actors[i].InitActorUI(12);
					break;
				case 3:
					actors[i].InitActorUI(31);
					break;
				case 4:
					actors[i].InitActorUI(18);
					break;
				case 5:
					actors[i].InitActorUI(47);
					break;
				}

				actors[i].SetAnimation(AnimationType.Idle);
            }
        }

        int grades = JsonDataExtension.ToInt(result ["stage_grade"]);
        int howManyStars = 0;

        // The star count equals the number of set bits in the grade for values 1–7 (7 gives 3, 5
        // gives 2, 4 gives 1); any other value gives no stars.
        switch (grades)
        {
        case 7 :
            howManyStars = 3;
            break;
        case 3 :
        case 5 :
        case 6 :
            howManyStars = 2;
            break;
        case 1 :
        case 2 :
        case 4 :
            howManyStars = 1;
            break;
        }


        // Each loading step is re-yielded so the effect is loaded before the Effects lookup below.
        foreach (object obj in ResourceController.Instance.PreLoadEffect("StarEffect_2"))
        {
            yield return obj;
        }

        for (int i = 0; i < 3; i++ )
        {
            if (i < howManyStars)
            {
                GameObject temp = NGUITools.AddChild(starRoot, ResourceController.Instance.Effects["StarEffect_2"]);
                // Stars sit at x = −124, 0 and 124, appear 0.2 s apart, and take the popup's layer
                // and render queue so they draw inside it.
                temp.transform.localPosition = new Vector3(124 * (i - 1), -32, 0);
                temp.transform.SetLayersRecursively(LayerMask.LayerToName(this.gameObject.layer));
                temp.GetComponent<RenderQueueModifier>().target = starRoot.GetComponent<UISprite>();
                stars.Add(temp);

                yield return new WaitForSeconds(0.2f);
            }
        }


        // The tutorial act skips the monster experience animations entirely.
        if (DataController.Instance.CurrentBattleInfo.ActId != CommonValue.TutorialActId) {

            float currentProgress = 0;
            for (int i = 0; i < result["stage_rewards"]["character_get_exp"].Count; i++)
            {
                string monsterId = result["stage_rewards"]["character_get_exp"][i]["character_id"].ToString();
                int monsterPosition = Array.IndexOf(DataController.Instance.Player.CurrentDeck.Monsters, monsterId);
                // Entries with id "0" or not in the current deck count as finished right away, so
                // the wait loop can still reach the entry count.
                if (monsterId == "0" || monsterPosition < 0) {
                    currentProgress++;
                    continue;
                }

                PlayerMonsterInfo monster = DataController.Instance.Player.Monsters[result["stage_rewards"]["character_get_exp"][i]["character_id"].ToString()];
                // Total experience is clamped to the amount for the monster's max level, so the
                // gauge never runs past max.
                int monsterNextExp = Mathf.Clamp(JsonDataExtension.ToInt(result["stage_rewards"]["character_get_exp"][i]["character_total_exp"]), 0, monster.GetExpbyLevel(monster.MaxLevel));
                float multiplierFactor = JsonDataExtension.ToFloat(result["stage_rewards"]["character_get_exp"][i]["character_get_exp_multiply"]);

                // All animations run in parallel on each slot's level-info object, and each one's
                // callback counts it as done.
                StartCoroutine(monsterLevelInfos[monsterPosition].PlayGetExpAnimation(monsterId, multiplierFactor, monsterNextExp, delegate {
                    currentProgress++;
                }));

            }
        
		    // 모든 몬스터의 이펙트가 끝이 날 때까지 대기
		    while(currentProgress < result["stage_rewards"]["character_get_exp"].Count)
		    {
		        yield return null;
		    }
        }

        float totalTweenTime = 1f;
        float eachTweenTime = 1f;
        eachTweenTime = totalTweenTime;
        TweenLabel tweenLabel = gold.GetComponent<TweenLabel>();
        TweenFillAmount tweenFillAmount = expGauge.GetComponent<TweenFillAmount>();
        tweenLabel.from = 0;
        // The first gold count shows base gold plus round gold, without the VIP bonus.
        tweenLabel.to = JsonDataExtension.ToInt(result ["stage_rewards"] ["get_gold"]) + rewardGold;
        tweenLabel.duration = totalTweenTime;
        tweenLabel.ResetAndBegin();

        // With a VIP bonus, the bonus label counts up for 1 s; after a 0.2 s pause it moves into
        // gold. E.g. base 100, round 20 and bonus 30 go 0→120, then 120→150 while the bonus counts
        // 30→0 and its icon slides down 32 and fades.
        if (JsonDataExtension.ToInt(result ["stage_rewards"] ["get_vip_gold_bonus"]) > 0) {
            vipBonusIcon.gameObject.SetActive(true);
            vipBonusGold.gameObject.SetActive(true);

            vipBonusGold.GetComponent<TweenLabel>().from = 0;
            vipBonusGold.GetComponent<TweenLabel>().to = JsonDataExtension.ToInt(result ["stage_rewards"] ["get_vip_gold_bonus"]);
            vipBonusGold.GetComponent<TweenLabel>().duration = totalTweenTime;
            vipBonusGold.GetComponent<TweenLabel>().ResetAndBegin();
            yield return new WaitForSeconds(totalTweenTime);
        } else {
            vipBonusGold.gameObject.SetActive(false);
            vipBonusIcon.gameObject.SetActive(false);
        }

        if (JsonDataExtension.ToInt(result ["stage_rewards"] ["get_vip_gold_bonus"]) > 0) {
            yield return new WaitForSeconds(0.2f);

            tweenLabel.from = JsonDataExtension.ToInt(result ["stage_rewards"] ["get_gold"]) + rewardGold;
            tweenLabel.to = JsonDataExtension.ToInt(result ["stage_rewards"] ["get_gold"]) + rewardGold + JsonDataExtension.ToInt(result ["stage_rewards"] ["get_vip_gold_bonus"]);
            tweenLabel.duration = totalTweenTime;

            vipBonusGold.GetComponent<TweenLabel>().from = JsonDataExtension.ToInt(result ["stage_rewards"] ["get_vip_gold_bonus"]);
            vipBonusGold.GetComponent<TweenLabel>().to = 0;
            vipBonusGold.GetComponent<TweenLabel>().duration = totalTweenTime;

            vipBonusIcon.GetComponent<TweenPosition>().from = new Vector3(174, -270, 0);
            vipBonusIcon.GetComponent<TweenPosition>().to = new Vector3(174, -302, 0);
            vipBonusIcon.GetComponent<TweenPosition>().duration = totalTweenTime;

            vipBonusIcon.GetComponent<TweenAlpha>().from = 1f;
            vipBonusIcon.GetComponent<TweenAlpha>().to = 0f;
            vipBonusIcon.GetComponent<TweenAlpha>().duration = totalTweenTime;

            tweenLabel.ResetAndBegin();
            vipBonusIcon.GetComponent<TweenPosition>().ResetAndBegin();
            vipBonusIcon.GetComponent<TweenAlpha>().ResetAndBegin();
            vipBonusGold.GetComponent<TweenLabel>().ResetAndBegin();

            yield return new WaitForSeconds(totalTweenTime);
        }
        
        // One second is split over the gauge segments, one per level gained plus the final partial
        // fill. E.g. rank 4→6 gives 1/3 s each: old%→100%, 0→100%, then 0→new%.
        eachTweenTime = totalTweenTime / (nextRank - currentRank + 1);
        tweenLabel = expPercentage.GetComponent<TweenLabel>();
        tweenLabel.duration = 1;
        tweenLabel.from = currentExpPercentage;
        tweenLabel.duration = eachTweenTime;
        tweenFillAmount.from = currentExpPercentage;
        tweenFillAmount.duration = eachTweenTime;
        if (currentRank < nextRank) {
            tweenLabel.to = 1;
            tweenLabel.ResetAndBegin ();
            tweenFillAmount.to = 1;
            tweenFillAmount.ResetAndBegin();
            yield return new WaitForSeconds (tweenLabel.duration);

            // Read after TeamLevel was updated, to compare with the stats snapshot.
            int nextStamina = DataController.Instance.Player.MaxStamina;
            int nextCost = DataController.Instance.Player.MaxTeamCost;

            afterLevel.color = new Color(255 / 255f, 0 / 255f, 0 / 255f); // red
            afterReward.color = new Color (70 / 255f, 255 / 255f, 0 / 255f);
            rewardRoot.SetActive(true);
            // The background grows from 180 to 238 high only when the follow-count row is shown.
            if (currentFollowCount < afterFollowCount) {
                rewardBg.SetDimensions(754, 238);
                followRoot.SetActive(true);
                currentFollowCountLabel.text = currentFollowCount.ToString();
                afterFollowCountLabel.color = new Color(70 / 255f, 255 / 255f, 0 / 255f);
                afterFollowCountLabel.text = afterFollowCount.ToString();

                afterFollowCountLabel.GetComponent<TweenAlpha>().ResetAndBegin();
            } else {
                rewardBg.SetDimensions(754, 180);
                followRoot.SetActive(false);
            }
            currentLevel.text = currentRank.ToString();
            afterLevel.text = DataController.Instance.Player.TeamLevel.ToString();
            // At most one stat row is shown: stamina if it rose, else cost, else the row is blank
            // with no arrow.
            if (nextStamina > currentStamina) {
                
                rewardText.text = "스태미나";
                currentReward.text = currentStamina.ToString();
                afterReward.text = nextStamina.ToString();
                arrows[1].SetActive(true);
            }
            else if (nextCost > currentCost)
            {

                rewardText.text = "코스트";
                currentReward.text = currentCost.ToString();
                afterReward.text = nextCost.ToString();
                arrows[1].SetActive(true);
            }
            else {
                rewardText.text = string.Empty;
                currentReward.text = string.Empty;
                afterReward.text = string.Empty;
                arrows[1].SetActive(false);
            }

            afterLevel.GetComponent<TweenAlpha>().ResetAndBegin();
            afterReward.GetComponent<TweenAlpha>().ResetAndBegin();

            // The level-up sound and effect play once per level gained: here for the first, then
            // once per loop pass.
            AudioController._instance.Play(AudioClipType.BattleResultTeamLevelUp, AudioType.Effect, 0, true, 1f);

            foreach (object obj in ResourceController.Instance.PreLoadEffect("TeamLevelUpEff_Keep"))
            {
                yield return obj;
            }
			effect = Instantiate((UnityEngine.Object)ResourceController.Instance.Effects["TeamLevelUpEff_Keep"]) as GameObject;
			effect.transform.localPosition = new Vector3(0f, 0.05f, 0f);

            // The rank label steps one level at a time, showing currentRank+1 here and
            // currentRank+1+i in the loop, ending at nextRank.
            rank.text = (currentRank + 1).ToString();
            yield return new WaitForSeconds(0.5f);

			// Runs nextRank − currentRank − 1 times; each intermediate level fills the whole
			// gauge, then pauses 1.5 s.
			for(int i = 1; i < nextRank - currentRank; i++)
			{
	            tweenLabel.from = 0;
	            tweenLabel.to = 1;
				tweenLabel.ResetAndBegin();

	            tweenFillAmount.from = 0;
	            tweenFillAmount.to = 1;
	            tweenFillAmount.ResetAndBegin();

	            yield return new WaitForSeconds(tweenLabel.duration);
				AudioController._instance.Play(AudioClipType.BattleResultTeamLevelUp, AudioType.Effect, 0, true, 1f);

	            effect = Instantiate((UnityEngine.Object)ResourceController.Instance.Effects["TeamLevelUpEff_Keep"]) as GameObject;
				effect.transform.localPosition = new Vector3(0f, 0.05f, 0f);

	            rank.text = (currentRank + 1 + i).ToString();
				yield return new WaitForSeconds(1.5f);
			}

            // The final partial fill brings the gauge to the new level's percentage.
            tweenLabel.from = 0;
            tweenLabel.to = nextExpPercentage;
            tweenLabel.ResetAndBegin ();

            tweenFillAmount.from = 0;
            tweenFillAmount.to = nextExpPercentage;
            tweenFillAmount.ResetAndBegin();

            yield return new WaitForSeconds (tweenLabel.duration);
        }
        else if (currentExp != DataController.Instance.Player.Experience)
        {
            tweenLabel.to = nextExpPercentage;
            tweenLabel.ResetAndBegin();

            tweenFillAmount.to = nextExpPercentage;
            tweenFillAmount.ResetAndBegin();

            yield return new WaitForSeconds(tweenLabel.duration);
        }

        // Thumbnails appear 0.1 s apart with a sound, capped at the slot count.
        for (int i = 0; i < Mathf.Min(rewardInfos.Count, rewards.Length); i++) {
            rewards [i].gameObject.SetActive (true);
            rewards [i].SetRewardThumb (rewardInfos [i]);
            AudioController._instance.Play (AudioClipType.EvolveDDong, AudioType.Effect, 0, true, 1f);
            yield return new WaitForSeconds (0.1f);
        }

        // The touch wait happens only when there are rewards; with none, the animation continues
        // without waiting.
        if (rewardInfos.Count > 0)
        {
            PopUpLogic.Instance.FirstButtonInfo.OnClickAction = PlayNextAnimation;
            do
            {
                yield return null;
            } while (onWaitTouchEvent);
        }

        for (int i = 0; i < Mathf.Min(rewardInfos.Count, rewards.Length); i++) {
			// SetThumbOn is started by name on each thumbnail's own component, 0.5 s apart.
			rewards[i].StartCoroutine("SetThumbOn");
			yield return new WaitForSeconds(0.5f);
		}

        // From here on, the action buttons and OpenGradePopUp respond.
        _readyForButton = true;
        reenterButton.SetActive(true);
        nextButton.SetActive(true);
        featButton.SetActive(true);
        starRoot.GetComponent<UIPlayTween>().Play(888, true);
        gradePopUp.grades = JsonDataExtension.ToInt(result ["stage_grade"]);
        // The stage is looked up again from stage_rewards because actId and stageIndex were
        // overwritten by the open-stage loop.
        gradePopUp.maximumTurnForGrade = DataController.Instance.GetActInfo(result ["stage_rewards"] ["act_id"].ToString ()).Stages[JsonDataExtension.ToInt(result ["stage_rewards"] ["stage_id"]) % 100 - 1].MaximumTurnForGrade;

        // After the animation, the first button returns to the menu with both flags cleared.
        PopUpLogic.Instance.FirstButtonInfo.OnClickAction = OnClickBackToMenu;
    }

}
