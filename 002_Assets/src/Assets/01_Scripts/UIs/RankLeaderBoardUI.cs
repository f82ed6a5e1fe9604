/*
 * Shows the player's own ranking summary above a scrolling list of rank bars built from
 * DataController.PvpRanks. Awake hooks the list's drag-finished callback. Finishing a drag then
 * asks DataController for the next rank list and redraws the bars once it arrives.
 */
using UnityEngine;

public class RankLeaderBoardUI : BaseMenuUI
{
	public MenuActorUI leaderMonster;
	public UILabel ranking;
	public UILabel point;
	public UILabel winCount;
	public UILabel straightWinCount;
	public UISprite tier;

	public InfiniteListPopulator rankBarsRoot;

	public void CallWhenDragFinished()
	{
		DataController.Instance.GetNextRankList(() =>
            {
                this.UpdateUI();
            });
	}

	public override void UpdateUI()
	{
		// The list is sized to PvpRanks.Count, and each bar is named by its data index, for
		// example "RankBar_12".
		this.rankBarsRoot.CheckAndSetTableView(DataController.Instance.PvpRanks.Count, (item, dataIndex) =>
			{
				item.GetComponent<RankBarObject>().SetRankBar(dataIndex);
				item.gameObject.name = "RankBar_" + dataIndex;
			});
	}

	private void Awake()
	{
		this.rankBarsRoot.callWhenDragFinished = this.CallWhenDragFinished;
	}

	public override void SetUI()
	{
		base.SetUI();

		// Leader
		this.leaderMonster.InitActorUI(DataController.Instance.Player.Monsters[DataController.Instance.Player.CurrentDeck.LeaderMonster].Index);
		this.leaderMonster.SetAnimation(AnimationType.Idle);

		// N0 formats the rank with group separators, so 1500 shows as "1,500".
		this.ranking.text = RankMenuLogic.Instance.PlayerRankInfo["rank"].ToInt().ToString("N0");
		this.point.text = RankMenuLogic.Instance.PlayerRankInfo["rank_point"].ToInt().ToString("N0") + "P";
		
		this.winCount.text = RankMenuLogic.Instance.PlayerRankInfo["fight_win"].ToString() + "W";
		this.straightWinCount.text = RankMenuLogic.Instance.PlayerRankInfo["continually_win"].ToString() + "++";
		
		string _tierSpriteName;
		// Tier bands of 100 points: 0–99 is Bronze, up to 300–399 for Platinum, and 400 or more is
		// Diamond.
		switch(RankMenuLogic.Instance.PlayerRankInfo["rank_point"].ToInt() / 100)
		{
			case 0 : _tierSpriteName = "Rank_Bronze"; break;
			case 1 : _tierSpriteName = "Rank_Silver"; break;
			case 2 : _tierSpriteName = "Rank_Gold"; break;
			case 3 : _tierSpriteName = "Rank_Platinum"; break;
			default : _tierSpriteName = "Rank_Diamond"; break;
		}
		
		this.tier.spriteName = _tierSpriteName;

		this.UpdateUI();
	}
}
