/*
 * Shows the power-up and evolve entry points in the monster detail view and sends the player to
 * the monster reinforce or evolution menu. UpdateUI sets monsterIndex to -1 for non-owned monsters
 * (catalogue or friend), which makes both checks fail. The same checks tint each button and guard
 * its click, so a dark button is still clickable but does nothing.
 */
using System.Collections.Generic;
using UniLinq;
using UnityEngine;

public class MonsterDetailEvolveContent : BaseMenuUI
{
    public UILabel _powerInfo;
    public UILabel _evolveInfo;

    public UIButtonMessage _powerUpButton;
    public UIButtonMessage _evolveButton;

    /// <summary>
    /// Index of the shown monster, or -1 when it is not owned. It keeps its last value if UpdateUI
    /// matches none of its three cases.
    /// </summary>
    int monsterIndex = 0;

    /// <summary>
    /// UIButtonMessage calls these handlers by name, so they must keep these exact names.
    /// </summary>
    void Start()
    {
        _powerUpButton.target = this.gameObject;
        _powerUpButton.functionName = "OnPowerUpClick";
        _evolveButton.target = this.gameObject;
        _evolveButton.functionName = "OnEvolveClick";
    }

    void OnPowerUpClick()
    {
        if (!CheckReinforce(monsterIndex))
        {
            return;
        }
        MonsterDetailLogic.Instance.CloseMonsterDetail();
        PlayerMonsterInfo monsterInfo = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];

        // A monster cannot feed itself, so if it is already queued as an ingredient, the whole
        // ingredient list is cleared.
        if (MonsterMenuLogic.Ingredients.Contains(monsterInfo.Id))
            MonsterMenuLogic.Ingredients.Clear();

        MonsterMenuLogic.BaseMonsterId = monsterInfo.Id;
        MonsterReinforceUI.CurrentSelectValue = ReinforceSelectType.Reinforce;
        MenuLogic.Instance.SetMenu(MainMenu.Monster, (int)MonsterMenu.Reinforce);
    }

    /// <summary>
    /// Allowed only for an owned monster (index not -1 and a monster with that Index exists) whose
    /// reinforce level is below 5 and which is not the one currently in training.
    /// </summary>
    bool CheckReinforce(int monsterIndex)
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
        if (monsterInfo.ReinforceLevel >= 5)
        {
            return false;
        }
        if (DataController.Instance.Player.TrainingInfo != null && monsterInfo.Id == DataController.Instance.Player.TrainingInfo.Id)
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Same ownership and training checks as CheckReinforce, but it requires an evolution target
    /// instead, since EvolveTo of -1 means the monster has none.
    /// </summary>
    bool CheckEvolve(int monsterIndex)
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
        if (monsterInfo.EvolveTo == -1)
        {
            return false;
        }

        if (DataController.Instance.Player.TrainingInfo != null && monsterInfo.Id == DataController.Instance.Player.TrainingInfo.Id)
        {
            return false;
        }

        return true;
    }

    void OnEvolveClick()
    {
        if (!CheckEvolve(monsterIndex))
        {
            return;
        }
        PlayerMonsterInfo monsterInfo = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];

        // Below max level or reinforce level 5, all queued ingredients are dropped. Otherwise the
        // list is kept and only this monster is taken out of it.
        if (monsterInfo.Level < monsterInfo.MaxLevel || monsterInfo.ReinforceLevel < 5)
            MonsterMenuLogic.Ingredients.Clear();
        else if (MonsterMenuLogic.Ingredients.Contains(monsterInfo.Id))
            MonsterMenuLogic.Ingredients.Remove(monsterInfo.Id);

        MonsterDetailLogic.Instance.CloseMonsterDetail();
        MonsterMenuLogic.BaseMonsterId = monsterInfo.Id;
        MenuLogic.Instance.SetMenu(MainMenu.Monster, (int)MonsterMenu.Evolution);
    }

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

    /// <summary>
    /// Picks monsterIndex from the detail source, then tints each button white when its check
    /// passes or dark grey when it fails. The child Label copies the sprite colour.
    /// </summary>
    public override void UpdateUI()
    {
        if (!string.IsNullOrEmpty(MonsterDetailLogic.MonsterId))
        {
            PlayerMonsterInfo monsterInfo = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];
            monsterIndex = monsterInfo.Index;
        }
        else if (MonsterDetailLogic.Index > 0)
        {
            monsterIndex = -1;
        }
        else if (MonsterDetailLogic.FriendMonsterInfo != null)
        {
            monsterIndex = -1;
        }
        _powerInfo.text = LangaugeController.Instance.GetText("PowerUpInfo");
        _evolveInfo.text = LangaugeController.Instance.GetText("EvolveInfo");
        _powerUpButton.GetComponent<UISprite>().color = CheckReinforce(monsterIndex) ? Color.white : new Color(0.23529412f, 0.23529412f, 0.23529412f);
        _powerUpButton.GetComponent<UISprite>().transform.FindChild("Label").GetComponent<UILabel>().color = _powerUpButton.GetComponent<UISprite>().color;
        _evolveButton.GetComponent<UISprite>().color = CheckEvolve(monsterIndex) ? Color.white : new Color(0.23529412f, 0.23529412f, 0.23529412f);
        _evolveButton.GetComponent<UISprite>().transform.FindChild("Label").GetComponent<UILabel>().color = _evolveButton.GetComponent<UISprite>().color;
    }
}
