/*
 * Fills one PvP ranking row from the entry at a given index in DataController.Instance.PvpRanks.
 * It shows the nickname, the team level, the rank points with "P" appended, the ranking, and a
 * tier sprite chosen from the points.
 */
using UnityEngine;

public class RankBarObject : MonoBehaviour
{
	public UILabel teamLevel;
	public UILabel nickname;
	public UILabel rank;
	public UILabel point;
    public UISprite tier;

    public void SetRankBar(int index)
	{
		nickname.text = DataController.Instance.PvpRanks[index].Nickname;
		teamLevel.text = DataController.Instance.PvpRanks[index].TeamLevel.ToString();
		point.text = DataController.Instance.PvpRanks[index].RankPoint.ToString("N0") + "P";
		rank.text = DataController.Instance.PvpRanks[index].Ranking.ToString("N0");

        var tierSpriteName = "Rank_Bronze";
        // Integer division by 100 picks the tier: 250 points gives 2 and Gold, 399 gives 3 and
        // Platinum, and 400 or more falls to the default, Diamond.
        switch(DataController.Instance.PvpRanks[index].RankPoint / 100)
        {
            case 0:
                tierSpriteName = "Rank_Bronze";
                break;
            case 1:
                tierSpriteName = "Rank_Silver";
                break;
            case 2:
                tierSpriteName = "Rank_Gold";
                break;
            case 3:
                tierSpriteName = "Rank_Platinum";
                break;
            default:
                tierSpriteName = "Rank_Diamond";
                break;
        }

        tier.spriteName = tierSpriteName;
	}
}
