/*
 * Runs a timed tap-to-attack mini game. While OnMiniGame stays true, each frame calls the base
 * MiniGame Update. In manual and tutorial play, taps on living opposing actors become
 * single-target attacks; in other play types, attacks fire automatically at a fixed interval.
 * InitSkill must run first to set the attack type, turn on the timer and choose which collider tag
 * counts as an enemy. Both modes reset ElapsedTime and combo and enable the screen block before
 * looping. TouchEvent stops attacking once combo passes the shared maximum.
 */
using System.Collections;
using UnityEngine;

public class TouchAttack : MiniGame
{
    private string _targetTag;
    private float _autoAttackRate;

    public TouchAttack()
    {
    }

    #region Properties
    public float AutoAttackRate
    {
        get { return _autoAttackRate; }
        set {
            _autoAttackRate = value;
        }
    }
    #endregion

    #region Methods
    public override void InitSkill(SkillInfo skillInfo, int skillLevel, BaseActorObject owner)
    {
        base.InitSkill(skillInfo, skillLevel, owner);

        AttackType = (AttackType)skillInfo.Index.Slice(4, 5);

        IsSetTimer = true;

        // Only colliders tagged for the side opposite the caster are accepted; any other actor
        // type leaves the tag null, so no tap matches.
        switch (Caster.ActorType)
        {
            case ActorType.Player:
                _targetTag = "EnemyActor";
                break;
            case ActorType.Enemy:
                _targetTag = "PlayerActor";
                break;
        }

        // Seconds between automatic attacks when play is neither manual nor tutorial.
        _autoAttackRate = 0.3f;
    }

    public override IEnumerator DoSkill(System.Collections.Generic.List<BaseActorObject> targets)
    {
        // Preloads the hit effect before either mode starts.
        foreach (object r in ResourceController.Instance.PreLoadEffect("SkillEffect_1100"))
            yield return r;
        switch (BattleLogic.Instance.CurrentPlayType)
        {
            case PlayType.Manual:
            case PlayType.Tutorial:
                {
                    foreach (var r in ResourceController.Instance.PreLoadEffect("TouchAttackTutorialEffect"))
                    {
                        yield return r;
                    }
                    var effect = NGUITools.AddChild(BattleLogic.Instance.battleUIRoot, ResourceController.Instance.Effects["TouchAttackTutorialEffect"]);
                    // Fixed local position of the tutorial hint under the battle UI root; the hint
                    // is destroyed once the loop ends.
                    effect.transform.localPosition = new Vector3(265f, 130f, 0f);

                    OnMiniGame = true;
                    ElapsedTime = 0f;
                    combo = 1;

                    SceneController.Instance.screenBlock.enabled = true;
                    do
                    {
                        base.Update();

                        // A mouse press takes priority, so touches are only scanned on frames
                        // without one. Every touch that began this frame triggers its own
                        // TouchEvent, so two fingers can attack twice in one frame.
                        if (Input.GetMouseButtonDown(0))
                        {
                            TouchEvent(Input.mousePosition);
                        }
                        else
                        {
                            foreach (var r in Input.touches)
                            {
                                if (r.phase == TouchPhase.Began)
                                {
                                    TouchEvent(r.position);
                                }
                            }
                        }

                        yield return null;
                    } while (OnMiniGame);

                    Destroy(effect);
                }
                break;
            default:
                {
                    OnMiniGame = true;
                    ElapsedTime = 0f;
                    combo = 1;
                    SceneController.Instance.screenBlock.enabled = true;

                    // Starting the counter at the rate makes the first frame attack at once.
                    // Afterwards the counter resets to 0, dropping any overshoot, so with 0.3 s an
                    // attack fires about every 0.3 s of smoothed frame time.
                    float autoAttackCheck = AutoAttackRate;
                    do
                    {
                        base.Update();

                        autoAttackCheck += Time.smoothDeltaTime;
                        if (autoAttackCheck >= AutoAttackRate)
                        {
                            AttackInfo.InitAttackInfo(Caster, this);
                            AttackInfo.FindAttackTargets(1);
                            // DoAttack is called only when FindAttackTargets left a non-empty
                            // target list; the counter resets either way.
                            if (AttackInfo.AttackTargets != null &&
                                AttackInfo.AttackTargets.Count > 0)
                            {
                                AttackInfo.DoAttack();
                            }

                            autoAttackCheck = 0f;
                        }

                        yield return null;
                    } while (OnMiniGame);
                }
                break;
        }
    }
    
    public override IEnumerator DoSkill()
    {
        // The list argument is never read by DoSkill(targets), so null is passed.
        yield return StartCoroutine(DoSkill(null));
    }

    public void TouchEvent(Vector2 pos)
    {
        if (combo > CommonValue.MaximumMiniGameCombo) return;
        // The mask includes every layer except Common, so the ray passes through Common objects to
        // actors behind them.
        var layerMask = 1 << LayerMask.NameToLayer("Common");
        layerMask = ~layerMask;
        RaycastHit hit;
        Ray ray = UICamera.currentCamera.ScreenPointToRay(pos);
        if (Physics.Raycast(ray, out hit, float.PositiveInfinity, layerMask)) 
        {
            if (hit.collider.tag != _targetTag) return;
            // Dead actors under the tap are ignored; a live hit becomes the only attack target.
            if (hit.collider.GetComponent<BaseActorObject>().CurrentHp <= 0) return;
            AttackInfo.InitAttackInfo(Caster, this);
            AttackInfo.SetAttackTargets(new System.Collections.Generic.List<BaseActorObject>() { hit.collider.GetComponent<BaseActorObject>() });
            AttackInfo.DoAttack();
        }
    }
    #endregion
}
