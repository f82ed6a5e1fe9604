/*
 * One opponent entry in the PVP list. Set stores the opponent's info and shows the name, rank and
 * total attack and HP. Both buttons open the enemy deck popup for that stored opponent.
 */
using UnityEngine;

public class PvpEnmeyDeckObject : MonoBehaviour
{
	public PvpThumbObject _enemyThumbObject;
	public UILabel _enemyTeamName;
	public UILabel _enemyRank;
	public UILabel _enemyTotalAtk;
	public UILabel _enemyTotalHp;

	public UIButtonMessage _challengeButton;
	public UIButtonMessage _ememyInfoButton;

    public EnemyPlayerInfo _leaderDeckInfo;

	private void Start ()
	{
		// Both buttons send their message to this object by method name, so these strings must
		// match the method names.
		this._challengeButton.target = base.gameObject;
		this._challengeButton.functionName = "OnChallengClick";
		this._ememyInfoButton.target = base.gameObject;
		this._ememyInfoButton.functionName = "OnEnemyInfoClick";
	}

	private void OnChallengClick ()
	{
		// Challenge acts exactly like the info button and opens the deck popup.
		this.OnEnemyInfoClick ();
	}

	private void OnEnemyInfoClick ()
	{
		// If the deck popup is already open, it is refilled and redrawn in place; otherwise it is
		// filled first and then opened.
		if (PopUpLogic.Instance.CurrentPopUpIndex == (int)PopUpMenu.PvpEnemyDeck) {
            PopUpLogic.Instance.GetSubMenu (PopUpMenu.PvpEnemyDeck).GetComponent<PvpEnemyDeckPopUI> ().Set (this._leaderDeckInfo);
            PopUpLogic.Instance.GetSubMenu (PopUpMenu.PvpEnemyDeck).GetComponent<PvpEnemyDeckPopUI> ().UpdateUI ();
		} else {
            PopUpLogic.Instance.GetSubMenu (PopUpMenu.PvpEnemyDeck).GetComponent<PvpEnemyDeckPopUI> ().Set (this._leaderDeckInfo);
			PopUpLogic.Instance.OpenPopUp (PopUpMenu.PvpEnemyDeck);
		}
	}

    public void Set(EnemyPlayerInfo deck)
    {
        // Kept for the buttons, which read it later.
        this._leaderDeckInfo = deck;
        this._enemyThumbObject.SetThumb(deck);
        this._enemyTeamName.text = deck.Nickname;
        this._enemyRank.text = deck.PvpRank.ToString("N0");
        this._enemyTotalAtk.text = deck.PvpDeck.GetTotalDamage().ToString("N0");
        this._enemyTotalHp.text = deck.PvpDeck.GetTotalHp().ToString("N0");
    }
}
