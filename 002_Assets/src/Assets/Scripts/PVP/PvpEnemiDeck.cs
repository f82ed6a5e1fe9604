/*
 * Reads an opponent's PvP deck from JSON into a leader summary plus one sub record per character,
 * or builds the same leader summary from the local player's current deck. In the JSON path, the
 * leader's rating, reinforcement level and team level are copied from the first deck_info entry,
 * so they repeat the first sub record's values. The player-based constructor reads everything from
 * the DataController singleton and never sets totalWin or pvpSubEnemiDecks, so these stay 0 and
 * null.
 */
using UnityEngine;

/// <summary>
/// pvp의 상대편 덱 
/// </summary>
public class PvpEnemiSubDeck 
{
	public int Index;
	public int level;
	public int rating;
	public int reinforceLevel;

	public PvpEnemiSubDeck(LitJson.JsonData initData)
	{
		Index = initData["character_index"].ToInt();
		level = initData["character_level"].ToInt();
		rating = initData["rating"].ToInt();
		reinforceLevel = initData["reinforce_level"].ToInt();
	}
}
/// <summary>
/// pvp의 상대편 리더 덱
/// </summary>
public class PvpEnemiLeaderDeck 
{
	private int _id;
	public int leaderIndex;
	public int teamLevel;
	public string nickName;
	public int totalAtt;
	public int totalHp;
	public int rating ;
	public int reinforceLevel;
	public int pvpRank;
	public int totalWin;
	public PvpEnemiSubDeck[] pvpSubEnemiDecks;

	#region 프로퍼티 

	public int Id {
		get {
			return _id;
		}
		set {
			_id = value;
		}
	}

	#endregion 

	public PvpEnemiLeaderDeck()
	{
		Id = DataController.Instance.Player.Id.ToInt();
		// Leader index, rating and reinforce level all come from the monster that
		// CurrentDeck.LeaderMonster selects in the player's Monsters collection.
		leaderIndex = DataController.Instance.Player.Monsters[
			    DataController.Instance.Player.CurrentDeck.LeaderMonster].Index;
		nickName = DataController.Instance.Player.Nickname;
		totalAtt = DataController.Instance.Player.CurrentDeck.GetTotalDamage();
		totalHp = DataController.Instance.Player.CurrentDeck.GetTotalHp();
		rating = DataController.Instance.Player.Monsters[
			    DataController.Instance.Player.CurrentDeck.LeaderMonster].Rating;
		reinforceLevel = DataController.Instance.Player.Monsters[
			    DataController.Instance.Player.CurrentDeck.LeaderMonster].ReinforceLevel;
		pvpRank = DataController.Instance.Player.PvpRank;
		teamLevel = DataController.Instance.Player.TeamLevel;
	}

	public PvpEnemiLeaderDeck(LitJson.JsonData initData)
	{
		Id = initData["user_id"].ToInt();
		leaderIndex = initData["leader_character_index"].ToInt();
		nickName = initData["nickname"].ToString();
		totalAtt = initData["att"].ToInt();
		totalHp = initData["hp"].ToInt();
		pvpRank = initData["rank"].ToInt();
		totalWin = initData["victory_cnt"].ToInt();
		// The array matches the deck_info count; if deck_info is empty, the i == 0 branch never
		// runs and rating, reinforceLevel and teamLevel stay 0.
		pvpSubEnemiDecks = new PvpEnemiSubDeck[initData["deck_info"].Count];

		for( int i = 0; i<initData["deck_info"].Count; i++ )
		{
			PvpEnemiSubDeck sub =new PvpEnemiSubDeck(initData["deck_info"][i]);
			if( i == 0 )
			{
				rating = initData["deck_info"][i]["rating"].ToInt();
				reinforceLevel = initData["deck_info"][i]["reinforce_level"].ToInt();
				// teamLevel takes the first entry's character_level, not a separate team level
				// field.
				teamLevel = initData["deck_info"][i]["character_level"].ToInt();
			}
			pvpSubEnemiDecks[i] = sub;
			sub = null;
		}
	}
}
