/*
 * Shows a countdown popup with the gold earned so far and the gold offered by the next battles. It
 * presses the first button by itself once WaitSeconds have passed. Either button or the timeout
 * sets IsTimeOver, which blocks any further button handling until SetUI starts a new countdown.
 */
using UnityEngine;
using System.Collections.Generic;
using UniLinq;

public class GoAndStopPopUpUI : BasePopUpUI
{
	public UILabel gold;
	public UILabel expectedGold;
    public UILabel round;
	public static float WaitSeconds = 5f;
	private float _elapsedTime;
    private bool _isTimeOver;
    public float OneSecondCheck { get; internal set; }
	public UILabel goAndStopTimer;

    public float ElapsedTime
    {
        get
        {
            return _elapsedTime;
        }

        set
        {
            _elapsedTime = value;
        }
    }

    public bool IsTimeOver
    {
        get
        {
            return _isTimeOver;
        }

        set
        {
            _isTimeOver = value;
        }
    }

    void Update()
    {
        // SetUI sets OneSecondCheck to 1, so this gate is already open on the first frame after
        // it.
        OneSecondCheck += Time.smoothDeltaTime;
        if (OneSecondCheck < 1)
            return;

        if (IsTimeOver)
            return;

        // The label is written before the frame time is added and shows the rounded seconds left,
        // e.g. 5 - 2.4 = 2.6 shows "3".
        goAndStopTimer.text = string.Format(LangaugeController.Instance.GetText("GoAndStopTimer"), (WaitSeconds - ElapsedTime).ToString("0"));
	    ElapsedTime += Time.smoothDeltaTime;
		if (ElapsedTime > WaitSeconds) {
            IsTimeOver = true;
            // Calls the base handler directly, because this class's override would return at once
            // now that IsTimeOver is true.
            base.OnClickFirstButton();
		}
    }

	public override void OnClickFirstButton()
	{
        if (IsTimeOver)
            return;

        IsTimeOver = true;
        base.OnClickFirstButton();
	}

    public override void OnClickSecondButton()
    {
        if (IsTimeOver)
            return;

        IsTimeOver = true;
        base.OnClickSecondButton();
    }

    public override void SetUI()
    {
        base.SetUI();
		ElapsedTime = 0F;
        IsTimeOver = false;
        OneSecondCheck = 1.0f;

        goAndStopTimer.text = string.Format(LangaugeController.Instance.GetText("GoAndStopTimer"),5);

        round.text = (DataController.Instance.CurrentBattleInfo.CurrentBattleIndex + 1).ToString();
        List<RewardInfo> rewardInfos = BattleLogic.Instance.RewardInfos;
        int getGold = 0;
        rewardInfos.ForEach((obj) => {
            switch (obj.RewardType)
            {
                case RewardType.Gold:
                    getGold += obj.Value1;
                    break;
                default:
                    break;
            }
        });
        gold.text = getGold.ToString("N0");
        int nextGold = 0;
        DataController.Instance.CurrentBattleInfo.NextBattleInfos.ForEach((obj) =>
        {
            // Adds only the Value1 of Gold rewards across every next battle, e.g. two battles with
            // 100 and 250 gold show "350".
            nextGold += obj.RewardInfos.Where(l => l.RewardType == RewardType.Gold).Sum(l => l.Value1);
        });
        expectedGold.text = nextGold.ToString("N0");
    }
}
