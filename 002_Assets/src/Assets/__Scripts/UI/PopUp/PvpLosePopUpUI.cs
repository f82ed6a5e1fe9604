/*
 * Shows the PvP defeat result: the player's PvP deck monsters in a groggy pose and the fixed
 * battle point reward, then reports the loss. Both buttons close the pop-up, store a MoveScene
 * target and load the Menu scene. One button aims at the monster menu, the other at the PvP menu.
 */
using UnityEngine;

public class PvpLosePopUpUI : BasePopUpUI {

    public MenuActorUI[] actors;

    public UILabel battlePoint;

    public UIButtonMessage _tranningButton;
    public UIButtonMessage _leaveButton;

    void Start() {
        _tranningButton.target = gameObject;
        _tranningButton.functionName = "OnTranningClick";

        _leaveButton.target = gameObject;
        _leaveButton.functionName = "OnLeaveClick";
    }

    void OnTranningClick() {
        PopUpLogic.Instance.ClosePopUp();

        DataController.Instance.MoveScene = new MoveScene(MainMenu.Monster);
        // MoveScene is set first so that it is already in place when LoadScene runs.
        SceneController.Instance.SendMessage("LoadScene", Scene.Menu);
    }

    void OnLeaveClick() {
        PopUpLogic.Instance.ClosePopUp();

        DataController.Instance.MoveScene = new MoveScene(MainMenu.Pvp);
        SceneController.Instance.SendMessage("LoadScene", Scene.Menu);
    }

    public override void SetUI() {
        base.SetUI();

        // actors is indexed by deck slot, so it needs as many entries as Monsters. A null or empty
        // key hides that actor; otherwise the key looks up the owned monster, whose Index sets up
        // the actor.
        for (int i = 0; i < DataController.Instance.Player.PvpDeck.Monsters.Length; ++i) {
            string key = DataController.Instance.Player.PvpDeck.Monsters[i];

            if (string.IsNullOrEmpty(key)) {
                actors[i].gameObject.SetActive(false);
            }
            else {
                actors[i].gameObject.SetActive(true);
                actors[i].InitActorUI(DataController.Instance.Player.Monsters[key].Index);
                actors[i].SetAnimation(AnimationType.Groggy);
            }
        }

        battlePoint.text = CommonValue.PvpLoseBattlePointReward.ToString();

        // 패배든 승리든 업데이트
        BattleLogic.Instance.HandlePvpResult(false);
    }
}
