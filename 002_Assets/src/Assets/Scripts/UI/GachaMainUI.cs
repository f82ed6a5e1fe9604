/*
 * Draw menu screen showing the player's currencies, the draws each can afford, a cooldown for the
 * free soul point draw and a countdown for the event draw. SetUI loads the two banner textures
 * once, runs the base setup, then fills the count labels through UpdateUI. Update then refreshes
 * the free-draw and event labels about once a second from DataController's player state and server
 * time. The IsEventGachaOpen setter controls the not-available overlay and the event label.
 */
using System;
using UnityEngine;

public class GachaMainUI : BaseMenuUI
{
	public UILabel maximumSoulPointGacha;
	public UILabel maximumPremiumGacha;
	public UILabel maximumEventGacha;
	public UILabel freeGachaInfo;
	public UILabel eventGachaTimer;

	public UILabel soulFreeTime;
	public UILabel soulTimeInfo;
	public UILabel maximumGoldGacha;
	public UITexture eventBannerTexture;
	public UITexture premiumTexture;
	public GameObject notAvailableEventGacha;

	/// <summary>
	/// Seconds gathered since the last refresh in Update. It is reset to 0 after each refresh and
	/// set to 1 in SetUI, so the first frame refreshes at once.
	/// </summary>
	public float OneSecondCheck
	{
		get;
		internal set;
	}

	/// <summary>
	/// Ten-minute wait between free soul point draws, counted from RecentUpdateAt.
	/// </summary>
	static TimeSpan STAMINA_REGEN_TIME = new TimeSpan ( 0, 10, 0 );

	bool _isEventGachaOpen = false;

	public bool IsEventGachaOpen
	{
		get
		{
			return _isEventGachaOpen;
		}
		set
		{
			_isEventGachaOpen = value;

			eventGachaTimer.text = string.Empty;
			// The overlay shows while the event is closed. When it is open the label stays empty
			// until Update writes the countdown.
			notAvailableEventGacha.SetActive ( !_isEventGachaOpen );

			eventGachaTimer.text = IsEventGachaOpen ? (string.Empty) : LangaugeController.Instance.GetText( LangaugeData.NotAvailableEventGacha );
		}
	}

	public override void SetUI ( )
	{
		OneSecondCheck = 1.0f;

		// Textures are built only when missing, so reopening the menu reuses them. The event
		// banner name ends in the player's current banner index.
		if(eventBannerTexture.mainTexture == null)
			eventBannerTexture.mainTexture = ResourceController.Instance.MakeEtcTexture( string.Concat ( "event_banner_", DataController.Instance.Player.GetEventGachaBannerIndex ( ) ) );

		if(premiumTexture.mainTexture == null)
			premiumTexture.mainTexture = ResourceController.Instance.MakeEtcTexture( "premium_banner" );

		base.SetUI ( );

		UpdateUI ( );
	}

	// Update is called once per frame
	void Update ( )
	{
		OneSecondCheck += Time.smoothDeltaTime;
		if ( OneSecondCheck < 1f )
		{
			return;
		}
		OneSecondCheck = 0;

		if ( DataController.Instance.Player.FreeSoulPointGacha.IsDoneToday )
		{
			soulFreeTime.color = new Color ( 1.0f, 216f / 255f, 0, 1 );
			soulFreeTime.text = "뽑기완료";
			soulTimeInfo.text = "무료 횟수 0/5";
			soulFreeTime.GetComponent<TweenAlpha> ( ).enabled = true;
		}
		else
		{
			// Example: a last free draw 3 min 20 s ago gives 10:00 - 3:20 = 6:40, shown as "06:40"
			// with the blink tween off. Zero or less means a free draw is ready.
			TimeSpan leftTime = STAMINA_REGEN_TIME - ( DataController.Instance.ServerNow - DataController.Instance.Player.FreeSoulPointGacha.RecentUpdateAt );

			if ( leftTime <= TimeSpan.Zero )
			{
				soulFreeTime.color = new Color ( 1.0f, 216f / 255f, 0, 1 );
				soulTimeInfo.text = "무료 횟수" + ( ( 5 - DataController.Instance.Player.FreeSoulPointGacha.CurrentProgress ) ) + "/" + DataController.Instance.Player.FreeSoulPointGacha.MaxEnable;
				soulFreeTime.text = "무료";
				soulFreeTime.GetComponent<TweenAlpha> ( ).enabled = true;
			}
			else
			{
				soulFreeTime.color = new Color ( 1.0f, 216f / 255f, 0, 1 );
				soulTimeInfo.text = "무료 횟수" + ( ( 5 - DataController.Instance.Player.FreeSoulPointGacha.CurrentProgress ) ) + "/" + DataController.Instance.Player.FreeSoulPointGacha.MaxEnable;
				soulFreeTime.text = string.Format ( "{0:D2}:{1:D2}", leftTime.Minutes, leftTime.Seconds );
				soulFreeTime.GetComponent<TweenAlpha> ( ).enabled = false;
			}
		}

		// The setter resets the timer label, so it is assigned only when the open state changes.
		if ( IsEventGachaOpen != DataController.Instance.Player.IsEventGachaOpen ( ) )
		{
			IsEventGachaOpen = DataController.Instance.Player.IsEventGachaOpen ( );
		}

		if ( IsEventGachaOpen )
		{
			// Example: 90061 seconds left gives 1 day, 1 hour, 1 minute and 1 second for the
			// localized format.
			var leftTime = TimeSpan.FromSeconds ( DataController.Instance.Player.GetLeftSecondsToEventGachaClose ( ) );
			eventGachaTimer.text = string.Format ( LangaugeController.Instance.GetText ( LangaugeData.EventGachaTimer ), leftTime.Days, leftTime.Hours, leftTime.Minutes, leftTime.Seconds );
		}
	}

	public override void UpdateUI ( )
	{
		IsEventGachaOpen = DataController.Instance.Player.IsEventGachaOpen ( );

		maximumSoulPointGacha.text = "보유:" + DataController.Instance.Player.SoulPoint.ToString("N0");
		// Shows the whole draws the player can afford. For example, 250 soul stones at 100 per
		// draw gives 2. The event count uses the premium price too.
		maximumPremiumGacha.text = string.Format ( LangaugeController.Instance.GetText( LangaugeData.GachaMaximumCount ), Mathf.FloorToInt ( DataController.Instance.Player.SoulStone / CommonValue.SoulStoneForPremiumGacha ) );
		maximumEventGacha.text = string.Format ( LangaugeController.Instance.GetText( LangaugeData.GachaMaximumCount ), Mathf.FloorToInt ( DataController.Instance.Player.SoulStone / CommonValue.SoulStoneForPremiumGacha ) );
		maximumGoldGacha.text = string.Format ( LangaugeController.Instance.GetText( LangaugeData.GachaMaximumCount ), Mathf.FloorToInt ( DataController.Instance.Player.Gold / CommonValue.GoldOneGacha ) );
	}
}
