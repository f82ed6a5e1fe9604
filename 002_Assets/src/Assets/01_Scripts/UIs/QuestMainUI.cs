/*
 * Lists the player's quests for the current view and offers buttons into Google Play Games quests,
 * leaderboard and achievements. When the player is signed in, each button shows its screen
 * directly. Otherwise it starts authentication and subscribes a handler that shows the screen once
 * and then unsubscribes itself.
 */
using UnityEngine;
using System.Collections.Generic;
using static CommonValue;
using System.Linq;

public class QuestMainUI : BaseMenuUI
{
	public QuestViewType _currentView;
	public UISprite _googlePopup;
	public InfiniteListPopulator[] questsRoot;
	public UIPlayTween _googlePlayTween;

	private bool _isPlayGameService = false;

	public override void UpdateUI()
	{
		// True when any quest is New, OnDoing or HaveReward. In that case the list jumps back to
		// the top after it is filled.
		bool isQuestChanged = DataController.Instance.Quests.Count(l => l.Value.Status == QuestStatus.New || l.Value.Status == QuestStatus.OnDoing || l.Value.Status == QuestStatus.HaveReward) > 0;
		List<QuestInfo> quests = DataController.Instance.Quests.Values.Where(l => l.Status != QuestStatus.Closed).ToList();
		// OrderBy on the bool puts non-Clear quests first, because false sorts before true. Each
		// group is then ordered by status value, highest first.
		quests = quests.OrderBy(l => l.Status == QuestStatus.Clear).ThenByDescending(I => I.Status).ToList();

		this.questsRoot[(int)this._currentView].CheckAndSetTableView(quests.Count, (item, dataIndex) =>
			{
				// dataIndex indexes the sorted list, so the row order follows the sort above.
				item.GetComponent<QuestBarObject>().SetMainQuestBar(quests.ElementAt(dataIndex).Id);
			});
		
		if(isQuestChanged)
		{
			this.questsRoot[(int)this._currentView].JumpToTop();
		}
	}

	public override void SetUI()
	{
		base.SetUI();
		UpdateUI();
	}
	
	public void OnQuestTypeChage()
	{
	}

	public void GoogleQuestButton()
	{
		if(PlayGameServices.isSignedIn())
		{
			PlayGameServices.showQuestList();

		}
		else
		{
			PlayGameServices.authenticate();
			// QuestAuth removes this handler itself, so it fires for one successful sign-in.
			GPGManager.authenticationSucceededEvent += QuestAuth;
		}
	}
	
	public void GoogleLeaderBoardButton()
	{
		if(PlayGameServices.isSignedIn())
		{
			PlayGameServices.showLeaderboard("LEADERBOARD_ID_PLACEHOLDER", GPGLeaderboardTimeScope.AllTime);
		}
		else
		{
			PlayGameServices.authenticate();
			GPGManager.authenticationSucceededEvent += LeaderBoardAuth;
		}
	}

	public void GoogleAchiveButton()
	{
		if(PlayGameServices.isSignedIn())
		{
			PlayGameServices.showAchievements();
			
		}
		else
		{
			PlayGameServices.authenticate();
			GPGManager.authenticationSucceededEvent += AchiveGoogleAuth;
		}
	}
	
	void QuestAuth(string param)
	{
		PlayGameServices.showQuestList();
		GPGManager.authenticationSucceededEvent -= QuestAuth;
	}

	void LeaderBoardAuth(string param)
	{
		PlayGameServices.showLeaderboard("LEADERBOARD_ID_PLACEHOLDER", GPGLeaderboardTimeScope.AllTime);
		GPGManager.authenticationSucceededEvent -= LeaderBoardAuth;
	}

	void AchiveGoogleAuth(string param)
	{
		PlayGameServices.showAchievements();
		GPGManager.authenticationSucceededEvent -= AchiveGoogleAuth;
	}
	
	public void AchiveButtonClick()
	{
		
	}
}
