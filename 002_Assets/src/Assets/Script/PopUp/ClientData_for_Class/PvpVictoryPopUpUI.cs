/*
 * Fills the PvP victory popup. SetUI shows the player's PvP deck monsters in idle pose, the fixed
 * battle point reward and both deck thumbnails, then schedules SwitchRankInfo 3.15 seconds later
 * through Invoke. OutUI clears DataController's enemy leader deck, which both SetUI and
 * SwitchRankInfo read.
 */
using UnityEngine;

public class PvpVictoryPopUpUI : BasePopUpUI {

    public UILabel battlePoint;
    public MenuActorUI[] actors;
    public PvpRankingEnemyThumbObject myDeck;
    public PvpRankingEnemyThumbObject enemyDeck;


    public override void SetUI() {
        base.SetUI();

        string deck;
        // Slot i of actors mirrors slot i of the deck, and an empty id hides that actor, so actors
        // needs at least as many entries as the deck.
        for (int i = 0; i < DataController.Instance.Player.PvpDeck.Monsters.Length; ++i) {
            deck = DataController.Instance.Player.PvpDeck.Monsters[i];
            if (string.IsNullOrEmpty(deck)) {
                actors[i].gameObject.SetActive(false);
            } else {
                actors[i].gameObject.SetActive(true);
                actors[i].InitActorUI(DataController.Instance.Player.Monsters[deck].Index);
                actors[i].SetAnimation(AnimationType.Idle);
            }
        }
        battlePoint.text = CommonValue.PvpVictoryBattlePointReward.ToString();

        myDeck.Set();
        enemyDeck.Set(DataController.Instance.EnemyLeaderDeck);

        Invoke("SwitchRankInfo", 3.15F);
    }

    public void SwitchRankInfo(){
        // Exchanges the shown ranks: the player's thumbnail gets the beaten enemy's rank and the
        // enemy's thumbnail gets the player's rank. A player rank of 0 is shown as
        // CommonValue.PvpLastRank.
        myDeck._rank.text = DataController.Instance.EnemyLeaderDeck.PvpRank.ToString();
        if (DataController.Instance.Player.PvpRank == 0) {
            enemyDeck._rank.text = CommonValue.PvpLastRank.ToString();            
        } else {
            enemyDeck._rank.text = DataController.Instance.Player.PvpRank.ToString();
        }

        CommonValue.IsPvpWin = true;
    }

    public override void OutUI() {
        DataController.Instance.EnemyLeaderDeck = null;

        base.OutUI();
    }
}
