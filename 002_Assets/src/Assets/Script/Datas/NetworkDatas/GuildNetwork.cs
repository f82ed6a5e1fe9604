/*
 * Wraps each guild action as a request to the game server and, on success, copies the outcome into
 * the client-side guild objects the caller passes in or into DataController.Instance.Player. Every
 * method builds a WWWForm and passes it to NetworkController.Instance.RequestToGameServer with a
 * Process code. All of its work happens inside the response delegate, so callers learn of
 * completion only through the callback. Responses are checked in two stages: a nonzero error_code
 * is treated as fatal, while a contents.result_code other than SUCCESS is a refusal that each
 * method handles in its own way. Several methods edit the same GuildInfo dictionaries, so the
 * member list filled by GetGuildMember is the one that AcceptJoin and KickGuildMember change and
 * that AssignMaster reads.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Static helpers with no fields. All state lives in the GuildInfo, GuildMemberInfo and
/// DataController objects that each response writes to.
/// </summary>
public class GuildNetwork {

    /// <summary>
    /// Replaces guildInfo.GuildMembers with the server's member_info array, keyed by member Id, and
    /// sets CurrentMemberCount from the size of the resulting dictionary. The callback runs both on
    /// success and on a refused result_code, so the callback alone does not tell the caller which
    /// one happened.
    /// </summary>
    public static void GetGuildMember(GuildInfo guildInfo, System.Action callback) {
        WWWForm form = new WWWForm();
        form.AddField("guild_id", guildInfo.GuildId);

        NetworkController.Instance.RequestToGameServer(Process.GUILD_GET_MEMBER_LIST, form, true, delegate(LitJson.JsonData result) {
            // error_code is compared as a string, and any value other than "0" is fatal. The
            // popup's only button closes it and loads the FakeIntro scene, and the callback is not
            // invoked on this path. The same handling appears in every method below.
            if (result["error_code"].ToString() != "0") {
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate () {
                    PopUpLogic.Instance.ClosePopUp();
                    SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                }));
                return;
            }

            // A refusal is separate from an error: the member list is left untouched and the
            // callback still fires.
            Result resultCode = (Result)result["contents"]["result_code"].ToInt();
            if (resultCode != Result.SUCCESS) {
		        if (callback != null) {
			        callback();
		        }
		        return;
	        }

            GuildMemberInfo newMeber;
	        // The list is cleared just before refilling, so members missing from the new response
	        // drop out. A refused request returns before this point, so the old list survives.
	        guildInfo.GuildMembers.Clear();
	        for (int i = 0 ; i < result["contents"]["member_info"].Count ; i++) {
	        	newMeber = new GuildMemberInfo(result["contents"]["member_info"][i]);
	        	// For duplicate Ids, the first entry wins. Example: member_info with Ids 4, 9 and
	        	// 4 leaves two entries, so CurrentMemberCount becomes 2, not 3.
	        	if(!guildInfo.GuildMembers.ContainsKey(newMeber.Id))
	        	    guildInfo.GuildMembers.Add(newMeber.Id, newMeber);
	        	newMeber = null;
	        }
	        guildInfo.CurrentMemberCount = guildInfo.GuildMembers.Count;

	        if (callback != null) {
	            callback();
	        }
        });
    }

    /// <summary>
    /// Approves a pending applicant. Only target_id is posted; guildInfo is used just for the local
    /// update after SUCCESS. On SUCCESS the applicant is removed from PlayersWhoSentJoinRequest and
    /// added to GuildMembers with Normal grade.
    /// </summary>
    public static void AcceptJoin(GuildInfo guildInfo, GuildMemberInfo guildMember, System.Action callback) {
        WWWForm form = new WWWForm();
        form.AddField("target_id", guildMember.Id);

        NetworkController.Instance.RequestToGameServer(Process.GUILD_ACCEPT_JOIN, form, true, delegate(LitJson.JsonData result) {
            if (result["error_code"].ToString() != "0") {
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate () {
                    PopUpLogic.Instance.ClosePopUp();
                    SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                }));
                return;
            }

            Result resultCode = (Result)result["contents"]["result_code"].ToInt();
            if (resultCode != Result.SUCCESS) {
		        if (callback != null) {
			        callback();
		        }
		        return;
	        }
	        
	        // The ContainsKey guard makes removal a no-op when the applicant was never loaded into
	        // the request list, for example when GetListWhoSentJoinRequest was not called first.
	        if(guildInfo.PlayersWhoSentJoinRequest.ContainsKey(guildMember.Id))
	            guildInfo.PlayersWhoSentJoinRequest.Remove(guildMember.Id); 
	        
	        // The passed GuildMemberInfo object itself is changed and stored, so anything else
	        // holding that reference also sees the Normal grade.
	        guildMember.Grade = GuildGrade.Normal;
	        // If an entry with the same Id already exists, it is kept and the passed object is not
	        // inserted.
	        if(!guildInfo.GuildMembers.ContainsKey(guildMember.Id))
		        guildInfo.GuildMembers.Add(guildMember.Id, guildMember);

	        if (callback != null) {
	            callback();
	        }
        });
    }

    /// <summary>
    /// Declines an applicant. On SUCCESS only the local request list changes; GuildMembers is not
    /// touched. On a refusal the callback fires with nothing changed.
    /// </summary>
    public static void RejectJoin(GuildInfo guildInfo, GuildMemberInfo guildMember, System.Action callback) {
        WWWForm form = new WWWForm();
        form.AddField("target_id", guildMember.Id);

        NetworkController.Instance.RequestToGameServer(Process.GUILD_REFUSE_JOIN, form, true, delegate(LitJson.JsonData result) {
            if (result["error_code"].ToString() != "0") {
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate () {
                    PopUpLogic.Instance.ClosePopUp();
                    SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                }));
                return;
            }

            Result resultCode = (Result)result["contents"]["result_code"].ToInt();
            if (resultCode != Result.SUCCESS) {
		        if (callback != null) {
			        callback();
		        }
		        return;
	        }
	        
	        if(guildInfo.PlayersWhoSentJoinRequest.ContainsKey(guildMember.Id))
	            guildInfo.PlayersWhoSentJoinRequest.Remove(guildMember.Id); 

	        if (callback != null) {
	            callback();
	        }
        });
    }

    /// <summary>
    /// Hands the master role to guildMember. This method takes the player's own PlayerGuildInfo,
    /// and after SUCCESS it rewrites that object's Grade and GuildMaster as well as two member
    /// grades.
    /// </summary>
    public static void AssignMaster(PlayerGuildInfo guildInfo, GuildMemberInfo guildMember, System.Action callback) {
        WWWForm form = new WWWForm();
        form.AddField("target_id", guildMember.Id);

        NetworkController.Instance.RequestToGameServer(Process.GUILD_CHANGE_MASTER, form, true, delegate(LitJson.JsonData result) {
            if (result["error_code"].ToString() != "0") {
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate () {
                    PopUpLogic.Instance.ClosePopUp();
                    SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                }));
                return;
            }

            Result resultCode = (Result)result["contents"]["result_code"].ToInt();
            if (resultCode != Result.SUCCESS) {
		        if (callback != null) {
			        callback();
		        }
		        return;
	        }
	        
	        // The dictionary indexer requires the local player's Id to already be a key in
	        // GuildMembers, for instance after GetGuildMember. Otherwise it throws
	        // KeyNotFoundException inside the response delegate, and the lines after it, including
	        // the callback, do not run.
	        guildInfo.GuildMembers[DataController.Instance.Player.Id].Grade = GuildGrade.Normal;
	        guildInfo.Grade = GuildGrade.Manager;
	        guildMember.Grade = GuildGrade.Master;
	        // GuildMaster now points at the same object whose Grade was just set to Master.
	        guildInfo.GuildMaster = guildMember;

	        if (callback != null) {
	            callback();
	        }
        });
    }

    /// <summary>
    /// Posts the target and the new grade, converted to the enum's integer value. guildInfo is not
    /// read or written. Only guildMember.Grade changes, and only after SUCCESS, so a refusal leaves
    /// the local grade as it was.
    /// </summary>
    public static void AssignManager(GuildInfo guildInfo, GuildMemberInfo guildMember, GuildGrade grade, System.Action callback) {
        WWWForm form = new WWWForm();
        form.AddField("target_id", guildMember.Id);
        form.AddField("grade", (int)grade);

        NetworkController.Instance.RequestToGameServer(Process.GUILD_CHAGNE_GRADE, form, true, delegate(LitJson.JsonData result) {
            if (result["error_code"].ToString() != "0") {
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate () {
                    PopUpLogic.Instance.ClosePopUp();
                    SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                }));
                return;
            }

            Result resultCode = (Result)result["contents"]["result_code"].ToInt();
            if (resultCode != Result.SUCCESS) {
		        if (callback != null) {
			        callback();
		        }
		        return;
	        }
	        
	        guildMember.Grade = grade;

	        if (callback != null) {
	            callback();
	        }
        });
    }

    /// <summary>
    /// Removes a member by Id once the server confirms the kick. The guarded Remove has no effect
    /// if the member is already absent from the local dictionary. A refusal changes nothing and
    /// still calls back.
    /// </summary>
    public static void KickGuildMember(GuildInfo guildInfo, GuildMemberInfo guildMember, System.Action callback) {
        WWWForm form = new WWWForm();
        form.AddField("target_id", guildMember.Id);

        NetworkController.Instance.RequestToGameServer(Process.GUILD_FORCED_QUIT, form, true, delegate(LitJson.JsonData result) {
            if (result["error_code"].ToString() != "0") {
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate () {
                    PopUpLogic.Instance.ClosePopUp();
                    SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                }));
                return;
            }

            Result resultCode = (Result)result["contents"]["result_code"].ToInt();
            if (resultCode != Result.SUCCESS) {
		        if (callback != null) {
			        callback();
		        }
		        return;
	        }

	        if(guildInfo.GuildMembers.ContainsKey(guildMember.Id))
		        guildInfo.GuildMembers.Remove(guildMember.Id);

	        if (callback != null) {
	            callback();
	        }
        });
    }

    /// <summary>
    /// Adds pending applicants from req_list into PlayersWhoSentJoinRequest. Unlike GetGuildMember,
    /// it does not clear the dictionary first, so new entries merge with the ones already there.
    /// </summary>
    public static void GetListWhoSentJoinRequest(GuildInfo guildInfo, System.Action callback) {
        WWWForm form = new WWWForm();
        form.AddField("guild_id", guildInfo.GuildId);

        NetworkController.Instance.RequestToGameServer(Process.GUILD_GET_REQ_JOIN_LIST, form, true, delegate(LitJson.JsonData result) {
            if (result["error_code"].ToString() != "0") {
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate () {
                    PopUpLogic.Instance.ClosePopUp();
                    SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                }));
                return;
            }

            Result resultCode = (Result)result["contents"]["result_code"].ToInt();
            if (resultCode != Result.SUCCESS) {
		        if (callback != null) {
			        callback();
		        }
		        return;
	        }
	        
	        GuildMemberInfo newMeber;
            for (int i = 0 ; i < result["contents"]["req_list"].Count ; i++) {
                newMeber = new GuildMemberInfo(result["contents"]["req_list"][i]);
                // Example: if the dictionary already holds Id 5 and req_list has Ids 5 and 7, the
                // existing object for 5 stays and only 7 is added.
                if(!guildInfo.PlayersWhoSentJoinRequest.ContainsKey(newMeber.Id))
        	        guildInfo.PlayersWhoSentJoinRequest.Add(newMeber.Id, newMeber);
        	    newMeber = null;
            }

	        if (callback != null) {
	            callback();
	        }
        });
    }

    /// <summary>
    /// Posts guildInfo.GuildNotice as the notice field, so the caller sets GuildNotice before
    /// calling. The callback fires only on SUCCESS; a refused result_code returns without calling
    /// back.
    /// </summary>
    public static void SetGuildExplanation(GuildInfo guildInfo, System.Action callback) {
        WWWForm form = new WWWForm();
        form.AddField("notice", guildInfo.GuildNotice);

        NetworkController.Instance.RequestToGameServer(Process.GUILD_CHANGE_NOTICE, form, true, delegate(LitJson.JsonData result) {
            if (result["error_code"].ToString() != "0") {
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate () {
                    PopUpLogic.Instance.ClosePopUp();
                    SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                }));
                return;
            }

            Result resultCode = (Result)result["contents"]["result_code"].ToInt();
            if (resultCode != Result.SUCCESS) {
		        return;
	        }
	        
	        if (callback != null) {
	            callback();
	        }
        });
    }

    /// <summary>
    /// Posts the guild options. is_hide is always sent as 0, IsFreeToJoin becomes is_direct 1 or 0,
    /// and ConceptValue is sent as concept. Nothing local is written on success; the caller's
    /// guildInfo already holds the values sent.
    /// </summary>
    public static void SetGuildInfo(GuildInfo guildInfo, System.Action callback) {
        WWWForm form = new WWWForm();
        form.AddField("is_hide", 0);
        form.AddField("is_direct", (guildInfo.IsFreeToJoin) ? (1) : (0));
        form.AddField("concept", guildInfo.ConceptValue);

        NetworkController.Instance.RequestToGameServer(Process.GUILD_CHANGE_OPTION, form, true, delegate(LitJson.JsonData result) {
            if (result["error_code"].ToString() != "0") {
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate () {
                    PopUpLogic.Instance.ClosePopUp();
                    SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                }));
                return;
            }

            Result resultCode = (Result)result["contents"]["result_code"].ToInt();
            if (resultCode != Result.SUCCESS) {
		        // On refusal, whichever popup is open is closed and the callback is not invoked.
		        PopUpLogic.Instance.ClosePopUp();
		        return;
	        }
	        
	        if (callback != null) {
	            callback();
	        }
        });
    }

    /// <summary>
    /// Creates a guild from the PlayerGuildInfo the caller filled in and, on success, installs it
    /// as the player's guild. The callback receives null on a refused result_code and the
    /// response's contents object on success, so callers check for null to detect a refusal.
    /// </summary>
    public static void CreateNewGuild(PlayerGuildInfo guildInfo, System.Action<LitJson.JsonData> callback) {
        WWWForm form = new WWWForm();
        form.AddField("name", guildInfo.GuildName);
        form.AddField("is_direct", (guildInfo.IsFreeToJoin) ? (1) : (0));
        form.AddField("concept", guildInfo.ConceptValue);
        form.AddField("explanation", guildInfo.GuildNotice);

        NetworkController.Instance.RequestToGameServer(Process.GUILD_CREATE_NEW, form, true, delegate(LitJson.JsonData result) {
            if (result["error_code"].ToString() != "0") {
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate () {
                    PopUpLogic.Instance.ClosePopUp();
                    SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                }));
                return;
            }

            Result resultCode = (Result)result["contents"]["result_code"].ToInt();
            if (resultCode != Result.SUCCESS) {
		        if (callback != null) {
			        callback(null);
		        }
		        return;
	        }
	        
	        // The server-assigned guild_id replaces whatever GuildId the caller set, and the
	        // creator's grade becomes Master.
	        guildInfo.GuildId = result["contents"]["guild_id"].ToInt();
	        guildInfo.Grade = GuildGrade.Master;
	        // GuildNotice is replaced with the localized Welcome text, whatever explanation was
	        // posted.
	        guildInfo.GuildNotice = LangaugeController.Instance.GetText("Welcome");

            DataController.Instance.Player.MyGuild = guildInfo;
            
        	// Gold is taken from the server's response, not computed on the client.
        	DataController.Instance.Player.Gold = result["contents"]["gold"].ToInt();
        	// Runs only after MyGuild is set. StartCoroutine with a string starts the coroutine
        	// method named GuildChatLogin on ChatController.
        	ChatController.Instance.StartCoroutine("GuildChatLogin");

	        if (callback != null) {
	            callback(result["contents"]);
	        }
        });
    }

    /// <summary>
    /// Sends a join request for guildInfo's guild. On SUCCESS, MyGuild is replaced only when the
    /// response carries a non-null guild_info; otherwise the callback still fires and the player's
    /// guild is left unchanged.
    /// </summary>
    public static void JoinGuild(GuildInfo guildInfo, System.Action callback) {
        WWWForm form = new WWWForm();
        form.AddField("guild_id", guildInfo.GuildId);

        NetworkController.Instance.RequestToGameServer(Process.GUILD_REQ_JOIN, form, true, delegate(LitJson.JsonData result) {
            if (result["error_code"].ToString() != "0") {
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate () {
                    PopUpLogic.Instance.ClosePopUp();
                    SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                }));
                return;
            }

            Result resultCode = (Result)result["contents"]["result_code"].ToInt();
            if (resultCode != Result.SUCCESS) {
		        // A refusal closes the open popup and skips the callback.
		        PopUpLogic.Instance.ClosePopUp();
		        return;
	        }

            if(result["contents"]["guild_info"] != null) {
                // The player's guild view is built from the server's guild_info together with the
                // passed guildInfo, and then guild chat login starts, as in CreateNewGuild.
                DataController.Instance.Player.MyGuild = new PlayerGuildInfo(result["contents"]["guild_info"], guildInfo);
                ChatController.Instance.StartCoroutine("GuildChatLogin");
            }

	        if (callback != null) {
	            callback();
	        }
        });
    }

    /// <summary>
    /// Looks up a guild by the given name. On SUCCESS the callback gets a new GuildInfo parsed from
    /// guild_info. On a refusal the open popup is closed and the callback is not invoked.
    /// </summary>
    public static void FindGuild(string guildName, System.Action<GuildInfo> callback) {
        WWWForm form = new WWWForm();
        form.AddField("name", guildName);

        NetworkController.Instance.RequestToGameServer(Process.GUILD_FIND_BY_NAME, form, true, delegate(LitJson.JsonData result) {
            if (result["error_code"].ToString() != "0") {
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate () {
                    PopUpLogic.Instance.ClosePopUp();
                    SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                }));
                return;
            }
            
            Result resultCode = (Result)result["contents"]["result_code"].ToInt();
            if (resultCode != Result.SUCCESS) {
		        PopUpLogic.Instance.ClosePopUp();
		        return;
	        }
	        
	        GuildInfo guild = new GuildInfo(result["contents"]["guild_info"]);

	        if (callback != null) {
	            callback(guild);
	        }
        });
    }

    /// <summary>
    /// Fetches the recommended guild list with an empty form. The callback gets null on a refusal
    /// and a list, possibly empty, on success, so null and zero guilds mean different things to the
    /// caller.
    /// </summary>
    public static void GetGuildList(System.Action<List<GuildInfo>> callback) {
        WWWForm form = new WWWForm();

        NetworkController.Instance.RequestToGameServer(Process.GUILD_GET_RECOMMEND_LIST, form, true, delegate(LitJson.JsonData result) {
            if (result["error_code"].ToString() != "0") {
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate () {
                    PopUpLogic.Instance.ClosePopUp();
                    SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                }));
                return;
            }
            
            Result resultCode = (Result)result["contents"]["result_code"].ToInt();
            if (resultCode != Result.SUCCESS) {
		        if (callback != null) {
			        callback(null);
		        }
		        return;
	        }

	        List<GuildInfo> clanList = new List<GuildInfo>();
	        // Each guild_list element becomes its own GuildInfo, in the order the server sent
	        // them.
	        for(int i = 0 ; i < result["contents"]["guild_list"].Count ; i++) {
		        clanList.Add(new GuildInfo(result["contents"]["guild_list"][i]));
	        }

	        if (callback != null) {
	            callback(clanList);
	        }
        });
    }

    /// <summary>
    /// Leaves the current guild. On SUCCESS, guild chat is closed first and then MyGuild is set to
    /// null. On a refusal neither happens, but the callback still fires.
    /// </summary>
    public static void QuitGuild(System.Action callback) {
        WWWForm form = new WWWForm();

        NetworkController.Instance.RequestToGameServer(Process.GUILD_QUIT, form, true, delegate(LitJson.JsonData result) {
            if (result["error_code"].ToString() != "0") {
                PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"), new ButtonInfo("Confirm", ButtonType.PositiveButton, delegate () {
                    PopUpLogic.Instance.ClosePopUp();
                    SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
                }));
                return;
            }

            Result resultCode = (Result)result["contents"]["result_code"].ToInt();
            if (resultCode != Result.SUCCESS) {
		        if (callback != null) {
			        callback();
		        }
		        return;
	        }
	        
	        ChatController.Instance.CloseGuildChat();
	        DataController.Instance.Player.MyGuild = null;
	        
	        if (callback != null) {
	            callback();
	        }
        });
    }
}
