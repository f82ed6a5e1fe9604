/*
 * Shows the result of a daily quest reward by comparing a snapshot of the player's stats with the
 * values after the reward. BackUp must run before the reward changes
 * DataController.Instance.Player and before SetUI. SetUI starts LevelUpExpAnimation, which treats
 * the saved fields as the "before" values. The coroutine sizes the popup by whether team level and
 * follow count grew, fills the reward thumbnails, shows a stamina or cost gain, and animates the
 * exp gauge across any level-ups. Confirming destroys the level-up effect and reopens the daily
 * quest popup.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using LitJson;

public class DailyQuestRewardPopupUI : BasePopUpUI
{

    public UISprite expGauge;
    public UILabel rank;
    public UILabel expPercentage;
    public RewardThumbObject[] clonedPrefab;
    public UILabel _rewardType;
    public UILabel _beforerewardValue;
    public UILabel _afterRewardValue;
    public GameObject _sideEffect;
    public UISprite _backBg;
    public UILabel _beforeLevel;
    public UILabel _afterLevel;
    public UILabel _beforeFollowCount;
    public UILabel _afterFollowCount;
    public UISprite _popupImg;
    public GameObject button;
    /// <summary>
    /// Level-up effect instance, kept so OnClickFirstButton can destroy it.
    /// </summary>
    GameObject _levelUpEffect;
    public GameObject _followRoot;
 
    public GameObject[] arrows;
    /// <summary>
    /// Snapshot fields filled by BackUp. They keep the pre-reward values for the whole animation.
    /// </summary>
    int currentRank;
    int currentFollowCount;
    int currentStamina;
    int currentExp;
    float currentExpPercentage;
    int currentCost;
    int questid;
    Color afterColor = new Color(1, 0, 0, 1);
    Color beforeColor = new Color(0, 0, 0, 1);

    void Start()
    {

    }
    
    void Update()
    {

    }



    public override void OnClickFirstButton()
    {
        // The effect is only created when the level rose, so it can be null here.
        if (_levelUpEffect != null)
        {
            Destroy(_levelUpEffect);
        }

        PopUpLogic.Instance.OpenPopUp(PopUpMenu.DailyQuest);

    }

    /// <summary>
    /// Call with the quest id before the reward is applied. It also writes the old level into
    /// _beforeLevel at once.
    /// </summary>
    public void BackUp(int rewardQuestId)
    {
        questid = rewardQuestId;
        currentRank                 = DataController.Instance.Player.TeamLevel;
        currentExp                  = DataController.Instance.Player.Experience;
        currentExpPercentage        = DataController.Instance.Player.ExpPercentage;
        currentStamina              = DataController.Instance.Player.MaxStamina;
        currentCost                 = DataController.Instance.Player.MaxTeamCost;
        _beforeLevel.text           = DataController.Instance.Player.TeamLevel.ToString();
        currentFollowCount            = DataController.Instance.Player.MaxFollowCount;
      
       

    }

    public override void SetUI()
    {
        base.SetUI();
        StartCoroutine(LevelUpExpAnimation());
    }

    /// <summary>
    /// Fills thumbnails in order, skipping null rewards, then hides unused slots up to three. With
    /// rewards [A, null, B], slots 0 and 1 show A and B and slot 2 is hidden. clonedPrefab needs at
    /// least three slots, and at most three rewards can be non-null.
    /// </summary>
    void RewardItemSet()
    {
      

        int flag = 0;
        DailyQuestInfo info = DataController.Instance.DailyQuests[questid];

        if (info.CurrentRewardInfo != null)
        {
            for (int i = 0; i < info.CurrentRewardInfo.Rewards.Count; ++i)
            {
            
                
                if (info.CurrentRewardInfo.Rewards[i] == null)
                    continue;

                
                clonedPrefab[flag].SetRewardThumb(info.CurrentRewardInfo.Rewards[i]);

                flag++;
            }
        }

        int num = flag;

        for (; flag < 3; flag++)
            clonedPrefab[flag].gameObject.SetActive(false);


    }

    /// <summary>
    /// Disables the alpha tweens on the rank and "after" labels, so only the level-up branch below
    /// restarts them.
    /// </summary>
    void StopTeamLabel()
    {
        rank.GetComponent<TweenAlpha>().enabled = false;
        _afterRewardValue.GetComponent<TweenAlpha>().enabled = false;
        _afterLevel.GetComponent<TweenAlpha>().enabled = false;
        _afterFollowCount.GetComponent<TweenAlpha>().enabled = false;
    }

    IEnumerator LevelUpExpAnimation()
    {
    

        // With a level-up and a larger follow count, the follow row shows and the height is 465.
        // With a level-up alone, the row is hidden and the height is 426. With no level-up, the
        // height is 310, the side effect is hidden and the button moves up to -342.
        if (currentRank < DataController.Instance.Player.TeamLevel)
        {
            if (currentFollowCount < DataController.Instance.Player.MaxFollowCount)
            {
                
                _beforeFollowCount.text = currentFollowCount.ToString();
                _afterFollowCount.text  = DataController.Instance.Player.MaxFollowCount.ToString();
                _followRoot.SetActive(true);
                _popupImg.SetDimensions(602, 465);
                _sideEffect.gameObject.SetActive(true);
                button.transform.localPosition = new Vector3(0, -458, -55);
            }
            else
            {
                _popupImg.SetDimensions(602, 426);
                _sideEffect.gameObject.SetActive(true);
                _followRoot.SetActive(false);
                button.transform.localPosition = new Vector3(0, -458, -55);
            }
         
           
        }
        else
        {
            _popupImg.SetDimensions(602, 310);
            _sideEffect.gameObject.SetActive(false);
            button.transform.localPosition = new Vector3(0, -342, -55);
        }
        RewardItemSet();
        // "0%" multiplies by 100 and rounds, so 0.456 shows as "46%".
        expPercentage.text = currentExpPercentage.ToString("0%");
        expGauge.fillAmount = currentExpPercentage;
        rank.text = currentRank.ToString();
     
        _beforerewardValue.color = beforeColor;
        _afterRewardValue.color = beforeColor;
        _beforeLevel.color = beforeColor;        
        _afterLevel.color = afterColor;
        _beforeFollowCount.color = beforeColor;
        _afterLevel.text = DataController.Instance.Player.TeamLevel.ToString();
        _afterFollowCount.color = afterColor;
        StopTeamLabel();

        int nextStamina = DataController.Instance.Player.MaxStamina;
        int nextCost = DataController.Instance.Player.MaxTeamCost;
      

        // Stamina takes precedence: if both stamina and cost grew, only the stamina change is
        // shown.
        if (nextStamina > currentStamina)
        {
            _rewardType.text = "스태미나";
            _beforerewardValue.text = currentStamina.ToString();
            _afterRewardValue.text = nextStamina.ToString();

            arrows[1].SetActive(true);
        }
        else if (nextCost > currentCost)
        {
            _rewardType.text = "코스트";
            _beforerewardValue.text = currentCost.ToString();
            _afterRewardValue.text = nextCost.ToString();
            arrows[1].SetActive(true);
        }
        else
        {
            _rewardType.text = string.Empty;
            _beforerewardValue.text = string.Empty;
            _afterRewardValue.text = string.Empty;
            arrows[1].SetActive(false);
        }

        int nextRank = DataController.Instance.Player.TeamLevel;
        int nextExp = DataController.Instance.Player.Experience;
        float nextExpPercentage = DataController.Instance.Player.ExpPercentage;

        TweenFillAmount twnFillAmount= expGauge.GetComponent<TweenFillAmount>();
        TweenLabel twnLabel = expPercentage.GetComponent<TweenLabel>();

        // Both tweens start from the snapshot percentage, so the gauge animates from where it
        // stood before the reward.
        twnFillAmount.from = currentExpPercentage;
        twnLabel.from = currentExpPercentage;

		rank.text = currentRank.ToString();

        // On a level-up, the gauge first fills from the old percentage to full.
        if (currentRank < nextRank)
        {
            twnLabel.to = 1.0f;
            twnLabel.ResetAndBegin();

            twnFillAmount.to = 1.0f;
            twnFillAmount.ResetAndBegin();

            yield return new WaitForSeconds(0f);
            rank.GetComponent<TweenAlpha>().ResetAndBegin();
            _afterRewardValue.GetComponent<TweenAlpha>().ResetAndBegin();
            _afterLevel.GetComponent<TweenAlpha>().ResetAndBegin();
            _afterRewardValue.color = afterColor;

            if (currentFollowCount < DataController.Instance.Player.MaxFollowCount)
            {
                _afterFollowCount.GetComponent<TweenAlpha>().ResetAndBegin();
                _afterFollowCount.color = afterColor;
            }
                

            // The coroutine yields every item the preload returns before it reads the effect from
            // ResourceController.Instance.Effects.
            foreach (object obj in ResourceController.Instance.PreLoadEffect("TeamLevelUpEff_Keep"))
            {
                yield return obj;
            }

            _levelUpEffect = Instantiate(ResourceController.Instance.Effects["TeamLevelUpEff_Keep"]) as GameObject;
            _levelUpEffect.transform.localPosition = new Vector3(0f, 0.28f, 0f);

			// The first full sweep ends on the next level.
			rank.text = (currentRank + 1).ToString();

			yield return new WaitForSeconds(0.2f);

			// Each further level plays a 0-to-1 sweep and advances the rank, 0.2 s apart. From
			// level 5 to 8, the first sweep shows 6, then i = 1 and 2 show 7 and 8.
			for (int i = 1; i < nextRank - currentRank; i++) 
			{
				twnLabel.from = 0f;
				twnLabel.to = 1.0f;
				twnLabel.ResetAndBegin();

				twnFillAmount.from = 0f;
				twnFillAmount.to = 1.0f;
				twnFillAmount.ResetAndBegin();

				rank.text = (currentRank + 1 + i).ToString();
				yield return new WaitForSeconds(0.2f);
			}

            // The last sweep runs from empty to the new percentage. The 2 s wait lets it finish
            // before the coroutine ends.
            twnLabel.from = 0f;
            twnLabel.to = nextExpPercentage;
            twnLabel.ResetAndBegin();

            twnFillAmount.from = 0f;
            twnFillAmount.to = nextExpPercentage;
            twnFillAmount.ResetAndBegin();

            yield return new WaitForSeconds(2f);
        }
        else if (currentExp != DataController.Instance.Player.Experience)
        {
            twnLabel.to = nextExpPercentage;
            twnLabel.ResetAndBegin();

            twnFillAmount.to = nextExpPercentage;
            twnFillAmount.ResetAndBegin();

            yield return new WaitForSeconds(twnLabel.duration);
        }

    }
}
