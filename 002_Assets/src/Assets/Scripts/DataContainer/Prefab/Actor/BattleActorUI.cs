/*
 * Base UI for a battle actor. Awake finds the BaseActorObject on the same GameObject, and the
 * class drives hit feedback, death and attack movement. MoveForAttack and CloneMoveForAttack move
 * forward, play Attack, and call DoAttack at the first timing-sheet entry. They then wait out the
 * animation and run MoveBackwardForAttack. The backward step reads moveType and moveTo as the
 * forward step left them, so both must belong to the same attack. Subclasses supply ReadyForTurn
 * and may override UpdateUI.
 */
using UnityEngine;
using System.Collections;

public abstract class BattleActorUI : BaseActorUI
{
	/// <summary>
	/// This is set in Awake, and every animation method reads HP, side and current attack from it.
	/// </summary>
	protected BaseActorObject _actor;

	public GameObject uiRoot;
	public Transform[] children;
    public UISprite hpGaugeBg;

	private ColorBlinkEffect _colorBlinkEffect;
	public ColorBlinkEffect ColorBlinkEffect
	{
		get
		{
			// The effect components are fetched on first use and then cached.
			if(_colorBlinkEffect == null)
			{
				_colorBlinkEffect = GetComponent<ColorBlinkEffect>();
			}
			return _colorBlinkEffect;
		}
	}

	private ShakeEffect _shakeEffect;
	public ShakeEffect ShakeEffect
	{
		get
		{
			if(_shakeEffect == null)
			{
				_shakeEffect = GetComponent<ShakeEffect>();
			}
			return _shakeEffect;
		}
	}

    public UISprite hpGauge;
    public UILabel index;

    public abstract void ReadyForTurn();

    public override void Awake()
	{
		base.Awake();
		_actor = gameObject.GetComponent<BaseActorObject>();
	}

	public virtual void UpdateUI()
	{
	}

	//===============================
	//===============================
	//===============================
	// #animation

	public void Attacked() // call from actor object
	{
        // Invoke finds PlayAttacked by name after 0.12 s, so the method must keep that name.
        Invoke("PlayAttacked", 0.12f);
    }

    void PlayAttacked()
    {
        // The sprite is pushed 40 units against its facing, using the sign of the x scale, then
        // blinks red. It shakes only while the actor is alive.
        monsterTextures.transform.localPosition = new Vector3(-40f * monsterTextures.transform.localScale.x, 0, 0);
        ColorBlinkEffect.Init(0.3f, 0.03f, Color.red);
        if (_actor.CurrentHp > 0)
        {
            ShakeEffect.Init(0.15f, 0.01f, 200f);
        }
    }

    public virtual void Die()
	{
        uiRoot.SetActive(false);
        LeanTween.moveLocal(monsterTextures.gameObject, new Vector3(-1280 * monsterTextures.transform.localScale.x, 720, 0f), 0.3f).setEase(LeanTweenType.easeInQuad).setDelay(0.05f);
        // Walking the list backwards keeps the remaining indexes valid if DestroyBuff removes
        // entries. Leader-skill buffs are kept.
        for(int i = _actor.Buffs.Count - 1; i >= 0; --i) 
        {
            if (!_actor.Buffs[i].SkillInfo.IsLeaderSkill) 
            {
                _actor.Buffs[i].DestroyBuff();
            }
        }
	}

    /// <summary>
    /// The clone stands 90 to 109 units beside the first target and 2 to 15 units lower. An even
    /// index puts it on the far side, where it is flipped to face back.
    /// </summary>
    public IEnumerator CloneMoveForAttack(int index)
    {
        // This needs at least one target, and ClonedActorObject.BeginAttack only calls it when the
        // list is non-empty.
        var pos = _actor.CurrentAttack.AttackTargets[0].gameObject.transform.localPosition;
        var invert = false;
        var y = UnityEngine.Random.Range(-15, -1);
        var x = UnityEngine.Random.Range(90, 110);
        if (index % 2 == 0)
        {
            pos += _actor.ActorType == ActorType.Player ? new Vector3(x, y, 0) : new Vector3(-x, y, 0);
            invert = true;
        }
        else
        {
            pos += _actor.ActorType == ActorType.Player ? new Vector3(-x, y, 0) : new Vector3(x, y, 0);
        }

        yield return StartCoroutine(MoveForwardForAttack(pos, _actor.MonsterInfo.AttackMoveType));

        if (invert)
        {
            monsterTextures.transform.localScale = _actor.ActorType == ActorType.Player ? new Vector3(-1, 1, 1) : Vector3.one;
        }
        SetAnimation(AnimationType.Attack);
        // The first timing-sheet entry is when the blow lands. With no entry or a zero time,
        // DoAttack is not called here and the whole animation is waited.
        var attackTime = CurrentSpriteAnimationInfo._sendMessageTimingSheet.Length > 0 ? CurrentSpriteAnimationInfo._sendMessageTimingSheet[0] : 0f;
        if (attackTime > 0.0f)
        {
            yield return new WaitForSeconds(attackTime);
            _actor.DoAttack();
        }
        yield return new WaitForSeconds(CurrentSpriteAnimationInfo.TotalAnimationTime - attackTime);
        yield return StartCoroutine("MoveBackwardForAttack");
    }

    public override IEnumerator MoveForAttack()
    {
        // The actor stands 100 units before the first target, on its own side, and 10 units lower.
        yield return StartCoroutine(MoveForwardForAttack(_actor.CurrentAttack.AttackTargets[0].gameObject.transform.localPosition + (_actor.ActorType == ActorType.Player ? new Vector3(-100, -10, 0) : new Vector3(100, -10, 0)),
                                                         _actor.MonsterInfo.AttackMoveType));
        SetAnimation(AnimationType.Attack);
        var attackTime = CurrentSpriteAnimationInfo._sendMessageTimingSheet.Length > 0 ? CurrentSpriteAnimationInfo._sendMessageTimingSheet[0] : 0f;
        if (attackTime > 0.0f)
        {
            yield return new WaitForSeconds(attackTime);
            _actor.DoAttack();
        }
        yield return new WaitForSeconds(CurrentSpriteAnimationInfo.TotalAnimationTime - attackTime);
        yield return StartCoroutine("MoveBackwardForAttack");
    }

    public override IEnumerator MoveForwardForAttack(Vector3 target, AttackMoveType targetMoveType)
    {
        // The default focus time is the move duration plus the length of animation entry 5, minus
        // 0.15 s.
        yield return StartCoroutine(MoveForwardForAttack(target, targetMoveType, DurationForMove + spriteAnimationInfos[5].TotalAnimationTime - 0.15f));
    }

    public override IEnumerator MoveForwardForAttack(Vector3 target, AttackMoveType targetMoveType, float focusTime)
    {
        if(_actor.CurrentHp <= 0)
        {
            yield break;
        }

        moveType = targetMoveType;
		FocusTime = focusTime;

        moveTo = target;
        // Only InFrontOfEnemy uses the given target. InPlace keeps the current position, so no
        // movement happens.
        switch (targetMoveType)
        {
            case AttackMoveType.InFrontOfEnemy:
                break;
            case AttackMoveType.AtCenter:
                moveTo = new Vector3(0, 150, 0);
                break;
            case AttackMoveType.InPlace:
                moveTo = transform.localPosition;
                break;
            case AttackMoveType.HorrizontalWithEnemy:
                moveTo = _actor.ActorType == ActorType.Player ? new Vector3(-180, 170, 0) : new Vector3(180, -56, 0);
                break;
        }
        
        if(moveTo != transform.localPosition)
        {
            SetAnimation(AnimationType.MoveForward);
            uiRoot.SetActive(false);
            // The camera follows and zooms only for a non-hallucinated player actor moving in
            // front of an enemy.
            if (_actor.ActorType == ActorType.Player && !_actor.IsHalucination && moveType == AttackMoveType.InFrontOfEnemy && !ReferenceEquals(_actor.CurrentAttack, null))
            {
                BattleLogic.Instance.actorCamera.StartFollowing(transform, FocusTime, 0.12f);
                BattleLogic.Instance.actorCamera.ZoomIn(0.12f);
            }

            float movingTime = DurationForMove;
            // Looping animations tween over the whole move time. Others jump after 0.12 s and wait
            // out the rest.
            if (CurrentSpriteAnimationInfo._isLoop)
            {
                LeanTween.moveLocal(gameObject, moveTo, movingTime).setEase(LeanTweenType.easeInQuad);
            }
            else
            {
                yield return new WaitForSeconds(0.12f);
                movingTime -= 0.12f;
                transform.localPosition = moveTo;
            }
            
            if(movingTime > 0.0f)
            {
                yield return new WaitForSeconds(movingTime);
            }
        }
    }

    public override IEnumerator MoveBackwardForAttack()
    {
        if(_actor.CurrentHp <= 0)
        {
            yield break;
        }

        switch (moveType)
        {
            case AttackMoveType.InFrontOfEnemy:
            case AttackMoveType.AtCenter:
            case AttackMoveType.HorrizontalWithEnemy:
                moveTo = cachedPosition;
                // If the actor is already home, the UI and default facing are restored at once.
                if (moveTo == gameObject.transform.localPosition)
                {
                    uiRoot.SetActive(true);
                    monsterTextures.transform.localScale = _actor.ActorType == ActorType.Player ? Vector3.one : new Vector3(-1f, 1f, 1f);
                    yield break;
                }
                
                SetAnimation(AnimationType.MoveBackWard);
                float movingTime = DurationForMove;
                // A looping walk faces home and tweens, waiting all but the last 0.15 s. Otherwise
                // the actor jumps after 0.15 s. The remainder is waited after the camera zooms
                // out.
                if (CurrentSpriteAnimationInfo._isLoop)
                {
                    monsterTextures.transform.localScale = _actor.ActorType == ActorType.Player ? new Vector3(-1f, 1f, 1f) : Vector3.one;
                    LeanTween.moveLocal(gameObject, moveTo, movingTime).setEase(LeanTweenType.easeInQuad);
                    yield return new WaitForSeconds(movingTime - 0.15f);
                    movingTime = 0.15f;
                }
                else
                {
                    yield return new WaitForSeconds(0.15f);
                    transform.localPosition = moveTo;
                    movingTime -= 0.15f;
                }

                if (_actor.ActorType == ActorType.Player && !_actor.IsHalucination && moveType == AttackMoveType.InFrontOfEnemy && !ReferenceEquals(_actor.CurrentAttack, null))
                {
                    BattleLogic.Instance.actorCamera.ZoomOut();
                }
                    
                if(movingTime > 0.0f)
                {
                    yield return new WaitForSeconds(movingTime);
                }
                break;
            case AttackMoveType.InPlace:
                break;
            default:
                break;
        }

        uiRoot.SetActive(true);
        // By default player sprites are unflipped and enemy sprites are mirrored on x.
        monsterTextures.transform.localScale = _actor.ActorType == ActorType.Player ? Vector3.one : new Vector3(-1f, 1f, 1f);
	}

	public void ResetPosition()
	{
        // This snaps back without a tween and leaves uiRoot as it is.
        transform.localPosition = cachedPosition;
        monsterTextures.transform.localScale = _actor.ActorType == ActorType.Player ? Vector3.one : new Vector3(-1f, 1f, 1f);
    }
}
