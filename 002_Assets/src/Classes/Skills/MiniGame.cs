/*
 * Abstract base for skills that run a timed input phase. StartMiniGame sets the running flag,
 * resets the clock and sets combo to 1, then routes input from the scene's screen block through
 * its UIEventTrigger. While the game runs, Update advances ElapsedTime each frame, can write the
 * remaining time to the battle UI, and calls EndMiniGame when time runs out or no enemy has HP
 * left. EndMiniGame releases the screen block and clears the combo effect and the timer text.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 미니게임
/// </summary>
public abstract class MiniGame : BaseSkill
{
	/// <summary>
	/// Seconds the mini-game may run; a value of zero or less turns off the time limit in Update.
	/// </summary>
	private float _duration = 5.0f;
	private bool _onMiniGame;
	private float _elapsedTime;
    private AttackType _attackType;

    public int combo = 0;
	public bool IsSetTimer { get; set; }

    public AttackType AttackType
    {
        get
        {
            return _attackType;
        }
        set
        {
            _attackType = value;
        }
    }
	public bool OnMiniGame
	{
		get
		{
			return _onMiniGame;
		}
		set
		{
			_onMiniGame = value;
		}
	}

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

	public float Duration
	{
		get
		{
			return _duration;
		}
		set
		{
			_duration = value;
		}
	}

	protected MiniGame()
	{
	}

	#region Overrides of BaseSkill

	public override bool CanDoSkillNow()
	{
		return true;
	}

	public virtual void StartMiniGame(Dictionary<UIEventTrigger.Trigger, List<EventDelegate>> eventDelegates)
	{
		OnMiniGame = true;
		ElapsedTime = 0f;
        // Each start resets combo to 1, not 0.
        combo = 1;

		SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().SetEventTrigger(eventDelegates, true);
		SceneController.Instance.screenBlock.enabled = true;
	}

	public virtual void StartMiniGame(UIEventTrigger.Trigger trigger, EventDelegate eventDelegate = null)
	{
		OnMiniGame = true;
		ElapsedTime = 0f;
        combo = 1;

		SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().SetEventTrigger(trigger, eventDelegate, true);
		SceneController.Instance.screenBlock.enabled = true;
	}

	public virtual void EndMiniGame()
	{
		OnMiniGame = false;

		SceneController.Instance.screenBlock.enabled = false;
		SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().Reset();

		if(BattleLogic.Instance.clonedComboEffect != null)
		{
			Destroy(BattleLogic.Instance.clonedComboEffect.gameObject);
			BattleLogic.Instance.clonedComboEffect = null;
		}

        BattleLogic.Instance.BattleUI.miniGameTimer.text = string.Empty;
	}

	protected virtual void Update()
	{
		if(OnMiniGame)
		{
            if (IsSetTimer)
            {
			    // The text is written before ElapsedTime advances, so it stays positive; with
			    // Duration 5 and 1.23 s elapsed it shows "3.8".
			    BattleLogic.Instance.BattleUI.miniGameTimer.text = (Duration - ElapsedTime).ToString("0.0");
            }
			ElapsedTime += Time.deltaTime;

            // && binds tighter than ||, so the game ends when the time limit is reached (only if
            // Duration > 0), or at any time once no enemy has HP above 0.
            if (ElapsedTime >= Duration && Duration > 0f || BattleLogic.Instance._enemyActors.Count(l => l.CurrentHp > 0) == 0)
            {
                EndMiniGame();
            }
		}
	}

	#endregion
}
