// The game-server stand-in: the menu procs: linking a Facebook (type 1) or Google (type 2) account and choosing between
// two accounts (800-804, SocialNetwork / AuthSignPopupUI / ChangeAccountPopUI), the push switch (810, HomeNetwork) and
// DevelopController's account tools (9998, 9999).
using System;
using Newtonsoft.Json.Linq;

namespace GameServerStandIn
{
	public static partial class Procs
	{
		// SOCIAL_ACCOUNT_REGISTRATION: facebook_account, google_account, type. 0 linked to the caller; 1 already the
		// caller's; 2 another player's (social_info); 3 no account given (a sign-in that did not happen).
		[Proc(800)]
		static JObject SocialAccountRegistration(ProcRequest r)
		{
			int type = r.Int("type");
			string social = r.Str(type == 1 ? "facebook_account" : "google_account");
			if (string.IsNullOrEmpty(social) || (type != 1 && type != 2))
				return Result(3);
			Account owner = r.State.FindBySocial(type, social);
			if (owner == r.Account)
				return Result(1);
			if (owner != null)
				return new JObject { { "result_code", 2 }, { "social_info", owner.SocialInfoJson() } };
			r.Account.SetSocialAccount(type, social);
			return Result(0);
		}

		// SOCIAL_ACCOUNT_SELECT: old_user_id, new_user_id, past_last, social_account, device_id, type. past_last 1: this
		// device plays new_user_id from now on; 2: the social account moves from old_user_id to new_user_id. 1 no such player.
		[Proc(801)]
		static JObject SocialAccountSelect(ProcRequest r)
		{
			Account from = r.State.Find(r.Str("old_user_id"));
			Account to = r.State.Find(r.Str("new_user_id"));
			int type = r.Int("type");
			if (to == null)
				return Result(1);
			if (r.Int("past_last") == 1)
			{
				string device = r.Str("device_id") ?? string.Empty;
				if (from != null && from.DeviceId == device)
					from.DeviceId = string.Empty;
				to.DeviceId = device;
				r.State.ByDevice[device] = to;
				return Result(0);
			}
			if (from == null)
				return Result(1);
			from.SetSocialAccount(type, string.Empty);
			to.SetSocialAccount(type, r.Str("social_account"));
			return Result(0);
		}

		// SOCIAL_ACCOUNT_UNREGISTRATION: type. 0 unlinked; 1 nothing of that type was linked.
		[Proc(802)]
		static JObject SocialAccountUnregistration(ProcRequest r)
		{
			int type = r.Int("type");
			if (string.IsNullOrEmpty(r.Account.SocialAccount(type)))
				return Result(1);
			r.Account.SetSocialAccount(type, string.Empty);
			return Result(0);
		}

		// SOCIAL_ACCOUNT_CHECK (after a Google sign-in at the intro): google_account, deviceid. 0 with social_info (the
		// player of that Google account, or {}) and recent_join_time (when this device's player joined, or "").
		[Proc(803, needsAccount: false)]
		static JObject SocialAccountCheck(ProcRequest r)
		{
			Account owner = r.State.FindBySocial(2, r.Str("google_account"));
			Account device;
			r.State.ByDevice.TryGetValue(r.Str("deviceid") ?? string.Empty, out device);
			return new JObject
			{
				{ "result_code", 0 },
				{ "social_info", owner != null ? owner.SocialInfoJson() : new JObject() },
				{ "recent_join_time", device != null ? Account.Format(device.JoinedAt) : string.Empty },
			};
		}

		// SOCIAL_ACCOUNT_UNREGISTRATION_DELETE_DEVICE_INFO: user_id, type. The player loses the social account and its
		// device, so the device starts a new player. 0 done.
		[Proc(804)]
		static JObject SocialAccountDeleteDevice(ProcRequest r)
		{
			Account a = r.Account;
			a.SetSocialAccount(r.Int("type"), string.Empty);
			Account onDevice;
			if (r.State.ByDevice.TryGetValue(a.DeviceId ?? string.Empty, out onDevice) && onDevice == a)
				r.State.ByDevice.Remove(a.DeviceId);
			a.DeviceId = string.Empty;
			return Result(0);
		}

		// DevelopController.RemoveId: user_id. The player and all its data are gone, so the device starts as a new one.
		// The callback reads nothing.
		[Proc(9999)]
		static JObject DevelopRemoveId(ProcRequest r)
		{
			Account a = r.Account;
			r.State.ById.Remove(a.Id);
			r.State.ByNickname.Remove(a.Nickname);
			Account onDevice;
			if (r.State.ByDevice.TryGetValue(a.DeviceId ?? string.Empty, out onDevice) && onDevice == a)
				r.State.ByDevice.Remove(a.DeviceId);
			return Result(0);
		}

		// DevelopController.ResetId: new_user_id, deviceid. This device plays new_user_id from now on; 1 no such player.
		// The callback reads nothing.
		[Proc(9998, needsAccount: false)]
		static JObject DevelopResetId(ProcRequest r)
		{
			Account to = r.State.Find(r.Str("new_user_id"));
			if (to == null)
				return Result(1);
			string device = r.Str("deviceid") ?? string.Empty;
			Account from;
			if (r.State.ByDevice.TryGetValue(device, out from))
				from.DeviceId = string.Empty;
			to.DeviceId = device;
			r.State.ByDevice[device] = to;
			return Result(0);
		}

		// CONFIGURE_PUSH: is_push 0 or 1. 0 kept (LOGIN's account.is_push); 1 another value.
		[Proc(810)]
		static JObject ConfigurePush(ProcRequest r)
		{
			string push = r.Str("is_push");
			if (push != "0" && push != "1")
				return Result(1);
			r.Account.IsPush = push == "1";
			return Result(0);
		}
	}
}
