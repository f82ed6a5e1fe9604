/*
 * Shows the defeat popup. SetUI draws the current deck's monsters in a groggy pose and the soul
 * stone count. Start routes three buttons to handlers, and each handler closes the popup before
 * BattleLogic abandons, records a PvP loss or continues the battle.
 */
using System.Text;
using UnityEngine;

public class CommonLosePopUpUI : BasePopUpUI
{
    public MenuActorUI[] actors;
    public UILabel howManyHaveSoulStone;
    public UILabel soulStoneValue;

    public UIButtonMessage _tranningButton;
    public UIButtonMessage _continueButton;
    public UIButtonMessage _leaveButton;

    void Start()
    {
        // The button calls its target method by name, so these strings must match the handler
        // method names exactly.
        _tranningButton.target = this.gameObject;
        _tranningButton.functionName = "OnTranningClick";

        _continueButton.target = this.gameObject;
        _continueButton.functionName = "OnContinueClick";

        _leaveButton.target = this.gameObject;
        _leaveButton.functionName = "OnLeaveClick";
    }

    void OnTranningClick()
    {
        Debug.Log("OnTranningClick");

        // The scene move is stored before closing, including in PvP, where HandlePvpResult runs
        // instead of CommonAbandon.
        var moveScene = new MoveScene(MainMenu.Monster, 0);
        DataController.Instance.MoveScene = moveScene;

        PopUpLogic.Instance.ClosePopUp();
        switch (BattleLogic.Instance.ActType)
        {
            default:
                BattleLogic.Instance.CommonAbandon();
                break;
            case ActType.Pvp:
                BattleLogic.Instance.HandlePvpResult(false);
                break;
        }
    }

    void OnLeaveClick()
    {
        PopUpLogic.Instance.ClosePopUp();

        // Only non-PvP battles store a move to the Battle menu here. PvP only reports the loss.
        MoveScene moveScene;
        switch (BattleLogic.Instance.ActType)
        {
            default:
                moveScene = new MoveScene(MainMenu.Battle, 0);
                DataController.Instance.MoveScene = moveScene;
                BattleLogic.Instance.CommonAbandon();
                break;
            case ActType.Pvp:
                BattleLogic.Instance.HandlePvpResult(false);
                break;
        }
    }

	void OnContinueClick()
	{
        Debug.Log("OnContinueClick");
        PopUpLogic.Instance.ClosePopUp();
        BattleLogic.Instance.Continue();
	}

    public override void SetUI()
    {
        base.SetUI();

        // Assumes actors has at least as many entries as the deck has monster slots.
        for (int i = 0; i < DataController.Instance.Player.CurrentDeck.Monsters.Length; ++i)
        {
            var monsterUniqueCode = DataController.Instance.Player.CurrentDeck.Monsters[i];
            if (string.IsNullOrEmpty(monsterUniqueCode))
            {
                actors[i].gameObject.SetActive(false);
            }
            else
            {
                StringBuilder sb = new StringBuilder();
                // Set inside the loop, so if every deck slot is empty the label keeps its earlier
                // text.
                soulStoneValue.text = sb.AppendFormat(LangaugeController.Instance.GetText("CommonLoseSoulStoneValue"), DataController.Instance.Player.SoulStone).ToString();

                actors[i].gameObject.SetActive(true);
                actors[i].InitActorUI(DataController.Instance.Player.Monsters[monsterUniqueCode].Index);
                actors[i].SetAnimation(AnimationType.Groggy);
            }
        }
    }

    public override void OnClickFirstButton()
    {
        // Random.Range with ints excludes the upper bound, so any index of battleBGM can be
        // picked.
        AudioController._instance.Play(AudioType.Bgm, SceneController.Instance.battleBGM[Random.Range(0, SceneController.Instance.battleBGM.Length)],
            0, true, 0.5f);
        base.OnClickFirstButton();
    }
}
