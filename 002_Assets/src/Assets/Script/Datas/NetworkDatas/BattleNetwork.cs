/*
 * Fetches the player's recent PvP results from the game server and stores them in the player's
 * data, skipping the request during a one-minute cooldown. The static CooltimeCheck objects hold
 * when the last successful fetch happened. GetPvpHistory asks IsCooltime first; during the
 * cooldown it calls back at once and leaves the stored history as it was. On a server error it
 * opens an error popup whose button loads the intro scene, without calling back. On a result code
 * other than success it calls back without starting the cooldown.
 */
using System;
using UnityEngine;

public class BattleNetwork {

    /// <summary>
    /// 같은 목록을 Cooltime 안에 다시 받지 않게 한다. IsForced 면 (목록이 바뀌었으면) Cooltime 과 상관없이 다시 받는다.
    /// </summary>
    public class CooltimeCheck {
        public bool IsForced { get; set; }
        public DateTime CheckedAt { get; private set; }
        public TimeSpan Cooltime { get; private set; }

        public CooltimeCheck(TimeSpan cooltime) {
            Cooltime = cooltime;
            // MinValue makes the first check never fall in the cooldown.
            CheckedAt = DateTime.MinValue;
        }

        public bool IsCooltime {
            // E.g. checked at 10:00:00 with a one-minute cooldown: at 10:00:30 the gap is 30 s,
            // under 1 min, so the request is skipped.
            get { return !IsForced && DateTime.Now - CheckedAt < Cooltime; }
        }

        public void Checked() {
            CheckedAt = DateTime.Now;
            IsForced = false;
        }
    }

    public static CooltimeCheck PvpHistoryCooltimeCheck = new CooltimeCheck(TimeSpan.FromMinutes(1));
    public static CooltimeCheck PvpRankingCooltimeCheck = new CooltimeCheck(TimeSpan.FromMinutes(1));

    public static void GetPvpHistory(System.Action callback) {
        if (PvpHistoryCooltimeCheck.IsCooltime) {
            if (callback != null) {
                callback();
            }
            return;
        }

        WWWForm form = new WWWForm();

        NetworkController.Instance.RequestToGameServer(Process.PVP_RECENT_RESULT_LIST, form, true, delegate(LitJson.JsonData result) {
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

            // The cooldown restarts and IsForced clears only after a successful response.
            PvpHistoryCooltimeCheck.Checked();

            // Cleared before the refill, so the list holds only this response's entries.
            DataController.Instance.Player.PvpHistoryInfo.Clear();
            for (int i = 0 ; i < result["contents"]["pvp_history"].Count ; i++) {
                DataController.Instance.Player.PvpHistoryInfo.Add(new PvpHistoryInfo(result["contents"]["pvp_history"][i]));
            }

            if (callback != null) {
                callback();
            }
        });
    }
}
