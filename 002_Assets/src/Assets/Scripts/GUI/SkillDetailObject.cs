/*
 * Shows a skill's name, explanation, level and cooldown for a given actor, and moves one of two
 * shared battle indicators onto that actor's button. The indicators are the skill indicator and
 * the skip-turn indicator, both owned by BattleLogic.Instance. SetSkillDetail is the single entry
 * point: calling it with isSet false hides the panel and resets state, and calling it with isSet
 * true fills the labels and picks an indicator. CurrentStatus remembers which indicator is
 * showing, so that repeated calls for the same state only reposition the indicator and do not
 * restart it.
 */
using System;
using System.Linq;
using UnityEngine;

public class SkillDetailObject : MonoBehaviour
{
    public UILabel name;
    public UILabel explanation;
    public UILabel skillLevel;
    public UILabel skillTurn;

    /// <summary>
    /// Actor whose indicator is currently placed; compared in SetSkillDetail so a repeat call for
    /// the same actor only refreshes the labels.
    /// </summary>
    private BaseActorObject _targetActor;
    private SkillStatus _currentStatus;
    #region properties

    public SkillStatus CurrentStatus
    {
        get { return _currentStatus; }
        set { _currentStatus = value; }
    }

    public BaseActorObject TargetActor
    {
        get { return _targetActor; }
        set { _targetActor = value; }
    }

    #endregion

    /// <summary>
    /// Starting at NotAvailable means that an early hide call skips ClearEffect and the reset.
    /// </summary>
    void Awake()
    {
        CurrentStatus = SkillStatus.NotAvailable;

    }

    /// <summary>
    /// Hides whichever shared indicator is active and clears its particles, so that old particles
    /// do not appear when it is next shown.
    /// </summary>
    void ClearEffect()
    {
        if (BattleLogic.Instance.skillIndicator.activeInHierarchy)
        {
            BattleLogic.Instance.skillIndicator.SetActive(false);
            BattleLogic.Instance.skillIndicator.GetComponentsInChildren<ParticleEmitter>().ToList().ForEach(obj => obj.ClearParticles());
        }

        if (BattleLogic.Instance.skipTurnIndicator.activeInHierarchy)
        {
            BattleLogic.Instance.skipTurnIndicator.SetActive(false);
            BattleLogic.Instance.skipTurnIndicator.GetComponentsInChildren<ParticleEmitter>().ToList().ForEach(obj => obj.ClearParticles());
        }
    }

    /// <summary>
    /// In the listed tutorial steps, while a tutorial is running, this returns before touching
    /// anything, so the panel and indicators stay as the tutorial left them. Other tutorial steps
    /// fall through to the normal path.
    /// </summary>
    public void SetSkillDetail(BaseActorObject target, bool isSet)
    {
        if (BattleLogic.Instance.CurrentPlayType == PlayType.Tutorial)
        {
            switch (TutorialController.Instance.CurrentTutorial)
            {
                case CommonValue.TutorialType.HowToSkipTurn:
                case CommonValue.TutorialType.HowToActivateSkill_1:
                case CommonValue.TutorialType.HowToActivateSkill_2:
                case CommonValue.TutorialType.HowToActivateSkill_3:
                    if (TutorialController.Instance.OnTutorial)
                    {
                        return;
                    }
                    break;
                default:
                    if (!isSet)
                    {
                        gameObject.SetActive(isSet);
                    }
                    break;
            }
        }

        gameObject.SetActive(isSet);

        // Hiding resets the target and status only if an indicator was in use. Otherwise the call
        // just deactivates the panel.
        if (!isSet)
        {
            if (CurrentStatus != SkillStatus.NotAvailable)
            {
                ClearEffect();
                TargetActor = null;
                CurrentStatus = SkillStatus.NotAvailable;
            }

            return;
        }

        var member = target.MonsterInfo;

        name.text = member.ActiveSkill.Name;
        explanation.text = member.ActiveSkill.GetExplanation(member.SkillLevel);
        skillLevel.text = member.SkillLevel.ToString();
        skillTurn.text = member.ActiveSkill.GetCooltime(member.SkillLevel).ToString();

        // Same actor as last time: the labels were refreshed above, and the indicator is left as
        // it is.
        if (TargetActor == target)
        {
            return;
        }

        // && binds tighter than ||, so the middle clause means "neither Battle nor Tutorial". When
        // any clause holds, the effects are cleared but TargetActor is not updated, so a later
        // call for the same actor will evaluate again.
        if (BattleLogic.Instance.WhoHasTurn != ActorType.Player ||
            BattleLogic.Instance.CurrentPlayType != PlayType.Battle &&
            BattleLogic.Instance.CurrentPlayType != PlayType.Tutorial ||
            !target.EnableAction || BattleLogic.Instance.IsSkillAttack)
        {
            ClearEffect();
            return;
        }

        TargetActor = target;

        // Ready means no Silence, Charm or Polymorph buff, an active skill present, and a cooldown
        // counter at 0. Any other case shows the skip-turn indicator instead.
        if (TargetActor.Buffs.Count(l => l.skillType == SkillType.Silence || l.skillType == SkillType.Charm || l.skillType == SkillType.Polymorph) == 0
            && TargetActor.MonsterInfo.ActiveSkill != null && TargetActor.ActiveSkill.ElapsedTurn <= 0)
        {
            BattleLogic.Instance.skillIndicator.transform.position = TargetActor.GetComponent<PlayerActorUI>().Button.skillIndicatorPosition.position;
            // The indicator is moved on every call, but it is only reactivated, cleared of
            // particles and swapped with the other indicator when the status actually changes.
            if (CurrentStatus != SkillStatus.OnReady)
            {
                BattleLogic.Instance.skillIndicator.SetActive(true);
                BattleLogic.Instance.skillIndicator.GetComponentsInChildren<ParticleEmitter>().ToList().ForEach(obj => obj.ClearParticles());
                BattleLogic.Instance.skipTurnIndicator.SetActive(false);
                CurrentStatus = SkillStatus.OnReady;
            }
        }
        else
        {
            BattleLogic.Instance.skipTurnIndicator.transform.position = TargetActor.GetComponent<PlayerActorUI>().Button.skillIndicatorPosition.position;
            if (CurrentStatus != SkillStatus.OnCooldown)
            {
                BattleLogic.Instance.skipTurnIndicator.SetActive(true);
                BattleLogic.Instance.skipTurnIndicator.GetComponentsInChildren<ParticleEmitter>().ToList().ForEach(obj => obj.ClearParticles());
                BattleLogic.Instance.skillIndicator.SetActive(false);
                CurrentStatus = SkillStatus.OnCooldown;
            }
        }
    }


    public enum SkillStatus
    {
        NotAvailable = 0,
        OnCooldown = 1,
        OnReady = 2
    }
}
