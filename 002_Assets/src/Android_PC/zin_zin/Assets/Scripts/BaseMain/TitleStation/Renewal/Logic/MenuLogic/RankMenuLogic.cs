/*
 * Drives the rank screens. The LeaderBoard sub-menu is shown only after the player's rank data has
 * been downloaded into PlayerRankInfo, while EnemyCheck is shown straight away. It also sends the
 * PVP_ENTER request that starts a battle against a chosen enemy.
 */
using UnityEngine;
using System;
using LitJson;

public class RankMenuLogic : BaseMenuLogic {

	//Variables
	public static RankMenuLogic Instance;
	
	//Variables
    LitJson.JsonData _playerRankInfo;
	public LitJson.JsonData PlayerRankInfo { get { return _playerRankInfo; } set { _playerRankInfo = value; } }
    LitJson.JsonData _searchResult;
	public LitJson.JsonData SearchResult { get { return _searchResult; } set { _searchResult = value; } }	
        
    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Sub-menu values other than LeaderBoard and EnemyCheck do nothing. LeaderBoard waits for the
    /// download callback before it is shown.
    /// </summary>
    public override void SetMenu(int subMenu)
    {
        switch ((RankMenu)subMenu)
        {
            case RankMenu.LeaderBoard:
                DownloadPlayerRankInfo();
                break;
            case RankMenu.EnemyCheck:
			    base.SetMenu(subMenu);
                break;
        }        
    }

    public override void BackMenu()
    {
        switch ((RankMenu)MenuLogic.Instance.CurrentSub)
        {
            case RankMenu.LeaderBoard:
                MenuLogic.Instance.SetMenu(MainMenu.Battle, (int)PvpMenu.PvpMain);
                break;
            case RankMenu.EnemyCheck:
                // Goes to the sub-menu whose index is one below the current one; for example, a
                // current index of 1 leads to index 0.
                MenuLogic.Instance.SetMenu(MainMenu.Rank, MenuLogic.Instance.CurrentSub - 1);
                break;
        }
    }	

    /// <summary>
    /// Sends rank_target 1. When the reply arrives, its whole contents node is kept in
    /// PlayerRankInfo before LeaderBoard opens, so the sub-menu has the data as it opens.
    /// </summary>
    public void DownloadPlayerRankInfo()
    {
        WWWForm form = new WWWForm();
        form.AddField("rank_target", 1);

        NetworkController.Instance.RequestToGameServer(Process.PVP_MY_RANK_INFO, form, true, (result) =>
        {
            PlayerRankInfo = result["contents"];

            base.SetMenu((int)RankMenu.LeaderBoard);
        });
    }

    /// <summary>
    /// Both finders go through SearchEnemy with different callbacks: FindEnemy opens EnemyCheck
    /// through MenuLogic, while FindAgainEnemy sends UpdateUI to the EnemyCheck sub-menu.
    /// </summary>
    public void FindEnemy()
    {
        SearchEnemy(() =>
            {
                MenuLogic.Instance.SetMenu(MainMenu.Rank, (int)RankMenu.EnemyCheck);
            });
    }

    public void FindAgainEnemy()
    {
        SearchEnemy(() =>
        {
            subMenus[(int)RankMenu.EnemyCheck].SendMessage("UpdateUI");
        });
    }
	
	public void SearchEnemy(System.Action callback)
    {
    }

    /// <summary>
    /// Sends battle_test 1 along with the enemy id. On result_code 0 one battle point is taken off
    /// locally, because this path reads no new value from the reply, and the Battle scene starts
    /// loading. Every other result_code shows the BP error.
    /// </summary>
    public void EnterPvpBattle(int enemyId)
    {
        DataController.Instance.HelperInfo = null;
        WWWForm form = new WWWForm();
        form.AddField("enemy_id", enemyId);
        form.AddField("battle_test", 1);

        NetworkController.Instance.RequestToGameServer(Process.PVP_ENTER, form, true,
            (result) =>
            {
                if (result["error_code"].ToString() == "0")
                {
                    switch (result["contents"]["result_code"].ToInt())
                    {
                        case 0:
                            DataController.Instance.Player.Bp --;
                            DataController.Instance.CurrentBattleInfo = new BattleInfo(result["contents"]);
                            SceneController.Instance.StartCoroutine("LoadScene", Scene.Battle);
                            break;
                        default:
                            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitlePvpEnterError"), LangaugeController.Instance.GetText("TitlePvpEnterErrorBP"),
                                                                    new ButtonInfo("Confirm", ButtonType.PositiveButton, () => { PopUpLogic.Instance.ClosePopUp(); }),
                                                                    null, null, null);
                            break;
                    }
                }
                else
                {
                    PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("TitleError"), LangaugeController.Instance.GetText("ErrorContent"),
                                                                  new ButtonInfo("Confirm", ButtonType.PositiveButton, () => { PopUpLogic.Instance.ClosePopUp(); SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro); }),
                                                                  null, null, null);
                }
               
            });
    }	

    void OnDestroy()
    {
        Instance = null;
        GameObject.Destroy(this);
    }
}
