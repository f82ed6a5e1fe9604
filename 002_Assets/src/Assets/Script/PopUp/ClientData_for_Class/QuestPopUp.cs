/*
 * Shows one quest's details, rewards and buttons. The quest is picked by parsing
 * PopUpLogic.Instance.Title as a key into DataController.Instance.Quests, and SetUI,
 * OnClickShortCut and OutUI each look it up again this way. SetUI builds the reward thumbnails
 * once, highlights the hint for new quests and plays a delayed clear effect for the others. The
 * second button runs OnClickShortCut, which for stage-clear quests closes the popup and routes to
 * the battle menu at the target act. OutUI removes the effect and then either starts the quest's
 * tutorial or clears DataController's OnWait flag.
 */
using UnityEngine;


/// <summary>
/// 퀘스트 설명 팝업 UI 입니다.
/// </summary>
public class QuestPopUpUI : BasePopUpUI {
    /// <summary>
    /// 퀘스트 번호 UILabel 입니다.
    /// </summary>
    public UILabel index;
    public UILabel title;
    public UILabel content;
    public UILabel requirement;
    public BaseThumbObject thumb;
    public UILabel name;

    public GameObject rewardThumbPrefab;
    public UIGrid rewardsRoot;
    public RewardThumbObject[] rewards;

    public GameObject clearEffect;
    /// <summary>
    /// Instance of clearEffect made by SetClearEffect; it is destroyed before each new one and in
    /// OutUI, so one clone at most stays on the popup.
    /// </summary>
    GameObject _clonedClearEffect;

    public TweenColorRotation _tcr;

    /// <summary>
    /// Button 0 is always labelled from the first button info; button 1 is shown only in the
    /// shortcut case checked in SetUI.
    /// </summary>
    public UISprite[] buttons;

    public override void OnClickSecondButton() {
        OnClickShortCut();
    }

    /// <summary>
    /// 보상 섬네일들을 만듭니다.
    /// </summary>
    void Init() {
        // There are always six slots, so a quest can show six rewards at most.
        rewards = new RewardThumbObject[6];
        for (int i = 0; i < rewards.Length; ++i) {
            rewards[i] = NGUITools.AddChild(rewardsRoot.gameObject, rewardThumbPrefab).GetComponent<RewardThumbObject>();
            rewards[i].gameObject.name = "Reward_" + i;
            rewards[i].transform.localScale = Vector3.one; // 없으면 100 단위로 스케일이 들어간다.
        }
        // Lays out the new thumbnails in the grid before any of them are hidden.
        rewardsRoot.Reposition();
    }

    /// <summary>
    /// 퀘스트 타입에 따라 길잡이 기능을 수행합니다.
    /// 퀘스트 테이블에서 설정을 조절할 수 있습니다.
    /// </summary>
    public void OnClickShortCut() {
        QuestInfo info = DataController.Instance.Quests[PopUpLogic.Instance.Title.ToInt()];
        // The popup is closed before the quest is used below. Requirement types other than
        // StageClear do nothing further.
        PopUpLogic.Instance.ClosePopUp();
        switch(info.QuestClearRequirement) {
            case CommonValue.QuestType.StageClear:
                string actId = info.QuestClearRequirementValue_0.ToString();
                // The act id comes from the requirement value, and Slice(1, 2) picks the act type.
                // Types without a case here, such as Hidden, keep the Normal category.
                var actType = ((ActType)actId.ToInt().Slice(1, 2));
                var actCatgory = ContentsCategory.Normal;
                switch(actType) {
                    case ActType.Normal:    actCatgory = ContentsCategory.Normal;   break;
                    case ActType.Advent:    actCatgory = ContentsCategory.Advent;   break;
                    case ActType.GoAndStop: actCatgory = ContentsCategory.GoAndStop;    break;
                    case ActType.Technical: actCatgory = ContentsCategory.Technical;    break;
                    case ActType.Pvp:       actCatgory = ContentsCategory.Pvp;    break;
                }
                // Builds the act to enter as 1000000, plus the act type times 10000 (zero for
                // Hidden), plus Slice(3, 4) times 100. With a type value of 2 and a Slice(3, 4) of
                // 5, the result is 1000000 + 20000 + 500 = 1020500.
                var autoEnterActId = 1000000 + ((actType == ActType.Hidden ? 0 : (int)actType) * 10000) + (actId.ToInt().Slice(3, 4) * 100);
                // 액트 id 셋팅. 이것으로 스테이지가 결정된다.
                BattleMenuLogic.ActId = autoEnterActId.ToString();
                // Status is read now and captured by the callback below, which opens popup 31 only
                // when the act is not Closed.
                var status = DataController.Instance.GetActInfo(autoEnterActId.ToString()).ActStatus;

                // Clears the previous battle data and helper data before the battle menu is
                // entered.
                DataController.Instance.RecentBattleInfo = null;
                DataController.Instance.HelperInfo = null;              
                MenuLogic.Instance.callAfterSetMenu = () => {
                    // If the battle scene can't be entered, the callback only sets the battle menu
                    // and skips the act selection.
                    if (!SceneController.Instance.CanMoveBattleScene()) {
                        MenuLogic.Instance.SetMenu(MainMenu.Battle);
                        return;
                    }
                    BattleMenuLogic.Instance.SelectActType(actCatgory);
                    // GoAndStop and Pvp only select their category; Normal, Advent and Technical
                    // also open popup 31.
                    switch (actType) {
                        case ActType.Normal:
                        case ActType.Advent:
                        case ActType.Technical:
                            if (status != Status.Closed) {
                                PopUpLogic.Instance.OpenPopUp(31);
                            }
                            break;
                    }
                };
                MenuLogic.Instance.SetMenu(MainMenu.Battle);
                break;            
        }
    }

    /// <summary>
    /// 현재 퀘스트에 대한 UI 설정을 수행합니다.
    /// </summary>
    public override void SetUI() {
        base.SetUI();
        QuestInfo info = DataController.Instance.Quests[PopUpLogic.Instance.Title.ToInt()];
        // Keeps the last three digits of the id, zero-padded: id 1012 gives "Quest 012".
        index.text = "Quest " + (info.Id % 1000).ToString("000");
        title.text = info.Title;
        content.text = info.Description;
        requirement.text = info.Hint;
        thumb.SetThumb(info.NpcIndex);
        name.text = DataController.Instance.Monsters[info.NpcIndex].Name;

        requirement.color = Color.black;
        // New quests get the color tween on the hint. Other quests have the tween off and get the
        // clear effect 0.2 seconds later through Invoke.
        if (info.Status == CommonValue.QuestStatus.New) {
            requirement.GetComponent<TweenColorRotation>().enabled = true;
        } else {
            requirement.GetComponent<TweenColorRotation>().enabled = false;
            Invoke("SetClearEffect", 0.2f);
        }

        // Thumbnails are built on the first SetUI only and are reused afterwards.
        if (rewards == null || rewards.Length == 0) {
            Init();
        }
        // Slots past the quest's reward count are hidden, so a quest with two rewards shows slots
        // 0 and 1.
        for (int i = 0; i < rewards.Length; ++i) {
            if(i >= info.Rewards.Count) {
                rewards[i].gameObject.SetActive(false);
                continue;
            }
            rewards[i].SetRewardThumb(info.Rewards[i]);
            rewards[i].gameObject.SetActive(true);
        }

        // Counts the visible buttons to choose the layout below.
        int buttonCountTemp = 0;
        for (int i = 0; i < buttons.Length; ++i) {
            switch (i) {
                case 0:
                    buttons[i].GetComponentInChildren<UILabel>().text = PopUpLogic.Instance.FirstButtonInfo.ButtonContent;
                    buttons[i].spriteName = PopUpLogic.Instance.FirstButtonInfo.ButtonType.ToString();
                    ++buttonCountTemp;
                    break;
                case 1:
                    // The shortcut button shows only for stage-clear quests that have no tutorial,
                    // and only when a second button info was given.
                    if(info.QuestClearRequirement == CommonValue.QuestType.StageClear && 
                        info.TutorialType == CommonValue.TutorialType.None && 
                        PopUpLogic.Instance.SecondButtonInfo != null) {
                        buttons[i].gameObject.SetActive(true);
                        buttons[i].GetComponentInChildren<UILabel>().text = PopUpLogic.Instance.SecondButtonInfo.ButtonContent;
                        buttons[i].spriteName = PopUpLogic.Instance.SecondButtonInfo.ButtonType.ToString();
                        ++buttonCountTemp;
                    } else {
                        buttons[i].gameObject.SetActive(false);
                    }
                    break;
            }
        }
        // A single button is centred at x 0, and two buttons are placed at x -150 and 150. Any
        // other count leaves the positions as they are.
        switch (buttonCountTemp) {
            case 1: buttons[0].transform.localPosition = new Vector3(0, -430, -55); break;
            case 2:
                buttons[0].transform.localPosition = new Vector3(-150, -430, -55);
                buttons[1].transform.localPosition = new Vector3(150, -430, -55);
                break;
        }

    }

    /// <summary>
    /// 일일 퀘스트용 UI 설정
    /// </summary>
	void SetUIAsDailyQuest() {
	}

    /// <summary>
    /// 기본 퀘스트용 UI 설정 함수입니다.
    /// </summary>
    void SetUIAsMainQuest() {
	}

    /// <summary>
    /// Replaces any earlier effect with a new clone under this popup.
    /// </summary>
    void SetClearEffect() {
        Destroy(_clonedClearEffect);
        _clonedClearEffect = NGUITools.AddChild(gameObject, clearEffect);
        // The effect's render queue follows the sprite on the child named PopUp.
        _clonedClearEffect.GetComponent<RenderQueueModifier>().target = gameObject.transform.FindChild("PopUp").GetComponent<UISprite>();
        // Random.Range with int bounds excludes the upper bound, so x falls between 180 and 199
        // and y between 6 and 25.
        _clonedClearEffect.transform.localPosition = new Vector3(190 + UnityEngine.Random.Range(-10, 10), 16 + UnityEngine.Random.Range(-10, 10), 0);
    }

    /// <summary>
    /// 팝업 UI 종료입니다.
    /// </summary>
    public override void OutUI() {
        // Resets the hint so that the next SetUI starts from black with no tween.
        Destroy(_clonedClearEffect);

        requirement.color = Color.black;
        requirement.GetComponent<TweenColorRotation>().enabled = false;

        base.OutUI();


        // The quest is looked up after base.OutUI. A new quest with a tutorial starts that
        // tutorial and returns without clearing OnWait; every other case sets OnWait to false.
        if (DataController.Instance.Quests[PopUpLogic.Instance.Title.ToInt()].Status == CommonValue.QuestStatus.New) {
            CommonValue.TutorialType tutori = DataController.Instance.Quests[PopUpLogic.Instance.Title.ToInt()].TutorialType;
            if (tutori != CommonValue.TutorialType.None) {
                TutorialController.Instance.StartTutorial(DataController.Instance.Quests[PopUpLogic.Instance.Title.ToInt()].TutorialType);
                return;
            } else {
                DataController.Instance.OnWait = false;
            }
        } else {
            DataController.Instance.OnWait = false;
        }
    }
}
