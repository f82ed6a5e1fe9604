/*
 * Shows the level and transcendence progress of the monster in the detail view, and links to the
 * level-up and transcendence screens. UpdateUI reads one of three sources: an owned monster by id,
 * a catalogue entry by Index (shown as level 1 with transcendence 0 and an empty gauge), or a
 * friend's monster. Only the owned case keeps a real monsterIndex; the others store -1, so
 * CanLevelUp fails and the level-up button is tinted dark. Clicks repeat the same checks before
 * switching menus.
 */
using UniLinq;

public class MonsterDetailLevelUpContent : BaseMenuUI
{
    public UILabel level;
    public UILabel maxLevel;
    public UILabel transcendenceLevel;
    public UILabel maxTranscendenceLevel;
    public UISprite expGauge;
    public UIButtonMessage goToTranscendence;
    public UIButtonMessage goToLevelUpButton;

    int monsterIndex = 0;
    void Start()
    {
        goToTranscendence.target = this.gameObject;
        goToTranscendence.functionName = "OnClickGoToTranscendence";
        goToLevelUpButton.target = this.gameObject;
        goToLevelUpButton.functionName = "OnClickGoToLevelUp";
    }

    /// <summary>
    /// True only when the index is not -1 and the player owns at least one monster with that Index.
    /// </summary>
    bool HasMonsterOfIndex(int monsterIndex)
    {
        if (monsterIndex == -1)
        {
            return false;
        }
        int count = DataController.Instance.Player.Monsters.Count(I => I.Value.Index == monsterIndex);
        if (count <= 0)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Requires an owned monster below its MaxLevel that is not the one currently in training.
    /// </summary>
    bool CanLevelUp(int monsterIndex)
    {
        if (monsterIndex == -1)
        {
            return false;
        }
        int count = DataController.Instance.Player.Monsters.Count(I => I.Value.Index == monsterIndex);
        if (count <= 0)
        {
            return false;
        }
        PlayerMonsterInfo monsterInfo = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];
        if (monsterInfo.Level >= monsterInfo.MaxLevel)
        {
            return false;
        }

        if (DataController.Instance.Player.TrainingInfo != null && monsterInfo.Id == DataController.Instance.Player.TrainingInfo.Id)
        {
            return false;
        }

        return true;
    }

    void OnClickGoToLevelUp()
    {
        if (!CanLevelUp(monsterIndex))
        {
            return;
        }
        MonsterDetailLogic.Instance.CloseMonsterDetail();
        PlayerMonsterInfo monsterInfo = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];
        MonsterMenuLogic.BaseMonsterId = monsterInfo.Id;
        MenuLogic.Instance.SetMenu(MainMenu.Monster, (int)MonsterMenu.LevelUp);
    }

    void OnEnable()
    {
        UpdateUI();
    }

    /// <summary>
    /// Transcendence needs an owned monster id and some reinforce type other than None. Ingredients
    /// are cleared and the reinforce menu is preselected on its Transcendence tab.
    /// </summary>
    void OnClickGoToTranscendence()
    {
        if (string.IsNullOrEmpty(MonsterDetailLogic.MonsterId))
            return;

        if (DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId].GetWhichReinforceTypeIsPossible() == ReinforceType.None)
            return;

        MonsterDetailLogic.Instance.CloseMonsterDetail();
        PlayerMonsterInfo monsterInfo = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];
        MonsterMenuLogic.BaseMonsterId = monsterInfo.Id;
        MonsterMenuLogic.Ingredients.Clear();
        MonsterReinforceUI.CurrentSelectValue = ReinforceSelectType.Transcendence;
        MenuLogic.Instance.SetMenu(MainMenu.Monster, (int)MonsterMenu.Reinforce);
    }

    /// <summary>
    /// The three sources are checked in order, so an owned monster id takes priority over a
    /// catalogue Index, which takes priority over a friend monster.
    /// </summary>
    public override void UpdateUI()
    {
        if (!string.IsNullOrEmpty(MonsterDetailLogic.MonsterId))
        {
            var monsterInfo = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];
            monsterIndex = monsterInfo.Index;
            level.text = monsterInfo.Level.ToString();
            maxLevel.text = "/ " + monsterInfo.MaxLevel.ToString();
            transcendenceLevel.text = monsterInfo.TranscedenceLevel.ToString();
            // The maximum transcendence level comes from CommonValue rather than the monster, so
            // every source shows the same cap.
            maxTranscendenceLevel.text = "/ " + CommonValue.MaxTranscendenceLevel.ToString();
            expGauge.fillAmount = monsterInfo.ExpProgress;
        }
        else if (MonsterDetailLogic.Index > 0)
        {
            var monsterInfo = DataController.Instance.Monsters[MonsterDetailLogic.Index];
            monsterIndex = -1;
            level.text = "1";
            maxLevel.text = "/ " + monsterInfo.MaxLevel.ToString();
            transcendenceLevel.text = "0";
            maxTranscendenceLevel.text = "/ " + CommonValue.MaxTranscendenceLevel.ToString();
            expGauge.fillAmount = 0.0f;
        }
        else if (MonsterDetailLogic.FriendMonsterInfo != null)
        {
            var monsterInfo = MonsterDetailLogic.FriendMonsterInfo;
            monsterIndex = -1;
            level.text = monsterInfo.Level.ToString();
            maxLevel.text = "/ " + monsterInfo.MaxLevel.ToString();
            transcendenceLevel.text = monsterInfo.TranscedenceLevel.ToString();
            maxTranscendenceLevel.text = "/ " + CommonValue.MaxTranscendenceLevel.ToString();
            expGauge.fillAmount = monsterInfo.ExpProgress;
        }

        // Button and label tints follow the same tests as the click handlers: white when the
        // action is possible, dark grey otherwise.
        goToLevelUpButton.GetComponent<UISprite>().color = CanLevelUp(monsterIndex) ? UnityEngine.Color.white : new UnityEngine.Color(0.23529412f, 0.23529412f, 0.23529412f);
        goToLevelUpButton.GetComponent<UISprite>().transform.FindChild("Label").GetComponent<UILabel>().color = goToLevelUpButton.GetComponent<UISprite>().color;
        goToTranscendence.GetComponent<UISprite>().color = (!string.IsNullOrEmpty(MonsterDetailLogic.MonsterId) && DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId].GetWhichReinforceTypeIsPossible() != ReinforceType.None) ? UnityEngine.Color.white : new UnityEngine.Color(0.23529412f, 0.23529412f, 0.23529412f);
        goToTranscendence.GetComponent<UISprite>().transform.FindChild("Label").GetComponent<UILabel>().color = goToTranscendence.GetComponent<UISprite>().color;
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
