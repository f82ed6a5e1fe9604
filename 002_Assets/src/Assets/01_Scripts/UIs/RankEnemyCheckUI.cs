/*
 * Shows the player and a searched ranked opponent side by side: leader model, leader thumb, team
 * level, points, tier, wins and win streak. Player values come from DataController and
 * RankMenuLogic.PlayerRankInfo, and enemy values come from RankMenuLogic.SearchResult. SetUI fills
 * the player side once and then fills the enemy side through UpdateUI. Calling UpdateUI alone
 * therefore refreshes only the opponent, for example after a new search.
 */
using UnityEngine;

public class RankEnemyCheckUI : BaseMenuUI
{
	public MenuActorUI playerLeaderMonster;
	public RankThumbObject playerLeaderThumb;
	public CommonThumbObject[] playerSub;
	public UILabel playerNickname;
	public UILabel playerTeamLevel;
	public UILabel playerPoint;
	public UISprite playerTier;
	public UILabel playerWinCount;
	public UILabel playerStraightWinCount;

	public MenuActorUI enemyLeaderMonster;
	public RankThumbObject enemyLeaderThumb;
	public CommonThumbObject[] enemySub;
	public UILabel enemyNickname;
	public UILabel enemyTeamLevel;
	public UILabel enemyPoint;
	public UISprite enemyTier;
	public UILabel enemyWinCount;
	public UILabel enemyStraightWinCount;
	public UILabel goldForFindAgain;
	public override void SetUI()
	{
		base.SetUI();
		this.SetPlayerInfo();
		UpdateUI();
	}

	public override void UpdateUI()
	{
		this.SetEnemyInfo();
	}

	private void SetPlayerInfo()
	{
		// Leader and Thumb
		this.playerLeaderMonster.InitActorUI(DataController.Instance.Player.Monsters[DataController.Instance.Player.CurrentDeck.LeaderMonster].Index);
		this.playerLeaderMonster.SetAnimation(AnimationType.Idle);
		this.playerLeaderThumb.SetThumb(DataController.Instance.Player.CurrentDeck.LeaderMonster, DataController.Instance.Player.TeamLevel);

		// Info
		this.playerNickname.text = DataController.Instance.Player.Nickname;
		this.playerTeamLevel.text = DataController.Instance.Player.TeamLevel.ToString();
		// N0 adds group separators and drops decimals, so 12345 shows as "12,345P" in an English
		// culture.
		this.playerPoint.text = RankMenuLogic.Instance.PlayerRankInfo["rank_point"].ToInt().ToString("N0") + "P";

		this.playerWinCount.text = RankMenuLogic.Instance.PlayerRankInfo["fight_win"].ToString() + "W";
		this.playerStraightWinCount.text = RankMenuLogic.Instance.PlayerRankInfo["continually_win"].ToString() + "++";

		string _tierSpriteName;
		// Each 100 points is one tier. For example, 250 / 100 = 2 gives Gold, and 400 or more
		// falls to the default, Diamond.
		switch(RankMenuLogic.Instance.PlayerRankInfo["rank_point"].ToInt() / 100)
		{
			case 0 : _tierSpriteName = "Rank_Bronze"; break;
			case 1 : _tierSpriteName = "Rank_Silver"; break;
			case 2 : _tierSpriteName = "Rank_Gold"; break;
			case 3 : _tierSpriteName = "Rank_Platinum"; break;
			default : _tierSpriteName = "Rank_Diamond"; break;
		}

		this.playerTier.spriteName = _tierSpriteName;

		//Sub
		for(int i = 0; i < playerSub.Length; i++)
		{
			// Slot i shows the deck's i-th monster, so the deck needs at least as many entries as
			// playerSub has slots.
			this.playerSub[i].SetThumb(DataController.Instance.Player.CurrentDeck.Monsters[i]);
		}

	}

	private void SetEnemyInfo()
	{
		// Leader and Thumb
		this.enemyLeaderMonster.InitActorUI(RankMenuLogic.Instance.SearchResult["leader_index"].ToInt());
		this.enemyLeaderMonster.SetAnimation(AnimationType.Idle);
		this.enemyLeaderThumb.SetThumb(RankMenuLogic.Instance.SearchResult["leader_index"].ToInt(), RankMenuLogic.Instance.SearchResult["rank_point"].ToInt());

		// Info
		this.enemyNickname.text = RankMenuLogic.Instance.SearchResult["enemy_name"].ToString();
		// Team level, name and win counts are shown as the server's raw text; only the points go
		// through ToInt.
		this.enemyTeamLevel.text = RankMenuLogic.Instance.SearchResult["team_level"].ToString();
		this.enemyPoint.text = RankMenuLogic.Instance.SearchResult["rank_point"].ToInt().ToString("N0") + "P";

		this.enemyWinCount.text = RankMenuLogic.Instance.SearchResult["fight_win"].ToString() + "W";
		this.enemyStraightWinCount.text = RankMenuLogic.Instance.SearchResult["continually_win"].ToString() + "++";

		string _tierSpriteName;
		// Uses the same 100-point bands as the player tier, read from the search result.
		switch(RankMenuLogic.Instance.SearchResult["rank_point"].ToInt() / 100)
		{
			case 0 : _tierSpriteName = "Rank_Bronze"; break;
			case 1 : _tierSpriteName = "Rank_Silver"; break;
			case 2 : _tierSpriteName = "Rank_Gold"; break;
			case 3 : _tierSpriteName = "Rank_Platinum"; break;
			default : _tierSpriteName = "Rank_Diamond"; break;
		}

		this.enemyTier.spriteName = _tierSpriteName;

		// Sub
		this.enemySub[0].SetThumb(RankMenuLogic.Instance.SearchResult["leader_index"].ToInt());

		// 일단 숨겨둠
		for(int i = 1; i < enemySub.Length; i++)
		{
			// Only leader_index is read for the enemy's slots, so slot 0 repeats the leader and
			// each later slot gets -1.
			this.enemySub[i].SetThumb(-1);
		}
	}
}
