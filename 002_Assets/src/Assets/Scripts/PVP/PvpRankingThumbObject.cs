/*
 * Base for PVP ranking rows. It shows team level, nickname, rank and a leader thumbnail, and each
 * Set overload takes these from a different source. OnClick is an empty hook for subclasses.
 */
using UnityEngine;

public class PvpRankingThumbObject : MonoBehaviour
{
    public BaseThumbObject _icon;
    public UILabel _teamLevel;
    public UILabel _nickName;
    public UILabel _rank;

    public UIButtonMessage _button;

    public virtual void OnClick()
    {
    }

    /// <summary>
    /// Shows the given list index as the rank instead of the deck's stored rank.
    /// </summary>
    public virtual void Set(EnemyPlayerInfo deck, int index)
    {
        this._teamLevel.text = deck.TeamLevel.ToString();
        this._nickName.text = deck.Nickname.ToString();
        this._rank.text = index.ToString();
        this._icon.SetThumb(deck);
    }

    public virtual void Set(EnemyPlayerInfo deck)
    {
        this._teamLevel.text = deck.TeamLevel.ToString();
        this._nickName.text = deck.Nickname.ToString();
        // Rank 0 means unranked: the "RankLabel" child is hidden and a fixed placeholder text is
        // shown instead of a number.
        base.transform.Find("RankLabel").gameObject.SetActive(deck.PvpRank != 0);
        this._rank.text = ((deck.PvpRank != 0) ? deck.PvpRank.ToString() : "순위없음");
        this._icon.SetThumb(deck);
    }

    /// <summary>
    /// Same layout, filled from the local player's data and the leader of the player's PVP deck.
    /// </summary>
    public virtual void Set()
    {
        this._teamLevel.text = DataController.Instance.Player.TeamLevel.ToString();
        this._nickName.text = DataController.Instance.Player.Nickname.ToString();
        base.transform.Find("RankLabel").gameObject.SetActive(DataController.Instance.Player.PvpRank != 0);
        this._rank.text = ((DataController.Instance.Player.PvpRank != 0) ? DataController.Instance.Player.PvpRank.ToString() : "순위없음");
        this._icon.SetThumb(DataController.Instance.Player.PvpDeck.LeaderMonster);
    }
}
