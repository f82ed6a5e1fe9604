// The game-server stand-in: the menu state (the Facebook and Google accounts linked to a player, the time a player
// joined) and the social_info shape that SocialNetwork and AuthSignPopupUI read.
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public partial class ServerState
	{
		// The player whose Facebook (type 1) or Google (type 2) account this is, or null.
		public Account FindBySocial(int type, string socialAccount)
		{
			if (string.IsNullOrEmpty(socialAccount))
				return null;
			return ById.Values.FirstOrDefault(a => a.SocialAccount(type) == socialAccount);
		}
	}

	public partial class Account
	{
		public string FacebookAccount = string.Empty;
		public string GoogleAccount = string.Empty;
		public DateTime JoinedAt = DateTime.Now;

		public string SocialAccount(int type)
		{
			return type == 1 ? FacebookAccount : GoogleAccount;
		}

		public void SetSocialAccount(int type, string socialAccount)
		{
			if (type == 1)
				FacebookAccount = socialAccount ?? string.Empty;
			else
				GoogleAccount = socialAccount ?? string.Empty;
		}

		// social_info: user_id, nickname, account_level, character_index (the leader's).
		public JObject SocialInfoJson()
		{
			return new JObject { { "user_id", Id }, { "nickname", Nickname }, { "account_level", TeamLevel }, { "character_index", Leader.Index } };
		}
	}
}
