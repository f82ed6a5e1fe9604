/*
 * Drives a player monster's battle button by binding the button's click, press, long-press and
 * swipe callbacks to handlers on this class. Each handler checks the shared BattleLogic state
 * (whose turn it is, the play type, whether a skill attack is running) before it starts an attack,
 * a skill or a turn skip on the actor. InitButton must run before InitActorUI or UpdateUI, because
 * both read _button. ReadyForTurn and WaitForNextTurn switch the button between its normal look
 * and the lowered, greyed look that OnPressButton also uses while the button is held.
 */
using System;
using UnityEngine;
using System.Linq;

public class PlayerActorUI : BattleActorUI
{
	private PlayerActorButton _button;
	public PlayerActorButton Button
	{
		get { return _button; }
		// Assigning a button overwrites all five of its input callbacks with this instance's
		// handlers, so a button assigned to a second actor answers only to the last one assigned.
		private set
		{
			_button = value;
			_button.onClickButton = this.OnClickButton;
			_button.onPressButton = this.OnPressButton;
			_button.onLongPressButton = this.OnLongPressButton;
			_button.onSwipeUpButton = this.OnSwipeUpButton;
			_button.onSwipeDownButton = this.OnSwipeDownButton;
		}
	}

	public override void Die()
	{
		base.Die();
		Button.dieEffect.SetActive(true);
		Button.dieEffect.GetComponentInChildren<CustomUISpriteAnimation>().Play(false);
	}

	public override void UpdateUI()
	{
		// The text clamps the shown HP to the range 0..MaxHp; for example, UIHp -5 with MaxHp 100
		// reads "0/100" and gives a gauge fill of 0.
		_button.hp.text = Mathf.Clamp(_actor.UIHp, 0, _actor.MaxHp) + "/" + _actor.MaxHp;
		_button.hpGauge.fillAmount = Mathf.Clamp01((float)_actor.UIHp / (float)_actor.MaxHp);		
		_button.Attacked();
	}
	
	public override void InitActorUI(bool isActive)
	{
        monsterTextures.gameObject.SetActive(true);
        uiRoot.SetActive(true);
		if (isActive == false)
		{
			// An inactive slot hides itself and passes null to the button's SetButton.
			this.gameObject.SetActive(false);
			_button.SetButton(null);
		}
		else
		{
			LoadSpriteSheet(_actor.MonsterInfo.Index);
			UpdateUI();
			this.gameObject.SetActive(true);
			monsterTextures.transform.localPosition = Vector3.zero;
			ResourceController.Instance.SetMonsterTexture(monsterTextures, _actor.SpriteIndex);
			moveType = _actor.MonsterInfo.AttackMoveType;
			if (_actor.MonsterInfo.SpiritIndex > 0) {
				ResourceController.Instance.SetMonsterSpiritTexture(spirit, _actor.MonsterInfo.SpiritIndex);
				spirit.enabled = true;
			} else {
				spirit.enabled = false;
			}
			uiRoot.SetActive(true);
			SetAnimation(AnimationType.Idle);
			aura.SetAura(_actor.MonsterInfo.AuraIndex);
                        // The slot number is the second underscore-separated part of the object
                        // name, so a name like X_3 picks PlayerDeck.Formations[3]. Slots 5 and
                        // above get no formation call, and a missing deck passes null.
                        if (gameObject.name.Split('_')[1].ToInt() < 5)
                        {
                            _button.formation.SetFormation(BattleLogic.Instance.PlayerDeck != null ? BattleLogic.Instance.PlayerDeck.Formations[gameObject.name.Split('_')[1].ToInt()] : null);
                        }
			_button.SetButton(_actor.MonsterInfo);
			// The skill-ready marker is hidden when there is no active skill or when its
			// ElapsedTurn is above 0; otherwise this method leaves it as it is.
			if (_actor.ActiveSkill != null)
			{
				if (_actor.ActiveSkill.ElapsedTurn > 0)
				{
					_button.skillReady.gameObject.SetActive(false);
				}
			}
			else
			{
				_button.skillReady.gameObject.SetActive(false);
			}
		}
	}

	public void InitButton(PlayerActorButton button)
	{
		Button = button;
	}

	public override void ReadyForTurn()
	{
		_button.GetComponent<UISprite> ().color = Color.white;
		_button.transform.localPosition = _button.CachedPosition;
		
		_button.buttonAura.spriteName = "ActorButtonAura";
		_button.buttonCover.enabled = false;
		_button.buttonCover.color = Color.white;
		
		// Starting a turn also hides the battle-wide skip-turn and skill indicators.
		BattleLogic.Instance.skipTurnIndicator.SetActive(false);
		BattleLogic.Instance.skillIndicator.SetActive(false);
		
		_button.readyEffect.Play(false);
	}
	
	public override void WaitForNextTurn()
	{		
		// The button drops by the same 11 units that OnPressButton applies while held, and it gets
		// the highlighted aura and a grey cover.
		_button.transform.localPosition = _button.CachedPosition + new Vector3(0, -11, 0);
		
		_button.buttonAura.spriteName = "ActorButtonAura_h";
		
		_button.buttonCover.enabled = true;
		_button.buttonCover.color = new Color(0.5f, 0.5f, 0.5f);		
	}

	protected override void Update()
	{
		// Without monster data, the base per-frame update is skipped entirely.
		if (_actor.MonsterInfo == null)
			return;
		base.Update();
	}

	private void OnClickButton()
	{
		// The detail view is cleared before any gating, so a tap clears it even outside the
		// player's turn.
		if (BattleLogic.Instance.DetailTarget.Contains(_actor))
		{
			BattleLogic.Instance.DetailTarget.Remove(_actor);
		}

		if (BattleLogic.Instance.WhoHasTurn != ActorType.Player)
			return;
		
		if (_actor.EnableAction == false)
			return;
		
		switch (BattleLogic.Instance.CurrentPlayType)
		{
		case PlayType.Manual:
			break;
		case PlayType.Tutorial:
				// In tutorial mode, taps are ignored while the popup index is 0 or higher.
				if (PopUpLogic.Instance.CurrentPopUpIndex >= 0) return;
			break;
		default:
			return;
		}
		
		if (BattleLogic.Instance.IsSkillAttack)
			return;
		
		AudioController._instance.Play(AudioClipType.Button, AudioType.Effect);
		// The attack runs as a coroutine on the actor, not on this UI object.
		_actor.StartCoroutine(_actor.BeginAttackForCommon());
	}
	
	private void OnLongPressButton()
	{
		if (_actor.MonsterInfo == null) return;
		if (_actor.CurrentHp <= 0) return;
		if (_actor.MonsterInfo.ActiveSkill == null)
			return;

		// A long press on a living actor that has an active skill puts the actor at the front of
		// DetailTarget; a later click, or a release in OnPressButton, removes it.
		if (BattleLogic.Instance.DetailTarget.Contains(_actor) == false)
		{
			BattleLogic.Instance.DetailTarget.Insert(0, _actor);
		}

		if (BattleLogic.Instance.WhoHasTurn != ActorType.Player)
			return;

		if (_actor.EnableAction == false)
			return;
		
		switch (BattleLogic.Instance.CurrentPlayType)
		{
		case PlayType.Manual:
		case PlayType.Tutorial:
			break;
		default:
			return;
		}

		if (BattleLogic.Instance.IsSkillAttack)
			return;
	}
	
	private void OnPressButton(bool isDown)
	{
		if (!isDown && BattleLogic.Instance.DetailTarget.Contains(_actor))
		{
			BattleLogic.Instance.DetailTarget.Remove(_actor);
		}

		if (BattleLogic.Instance.WhoHasTurn != ActorType.Player)
			return;
		
		if (_actor.MonsterInfo == null)
			return;
		
		if (_actor.EnableAction == false)
			return;
		
		switch (BattleLogic.Instance.CurrentPlayType)
		{
		case PlayType.Manual:
		case PlayType.Tutorial:
			break;
		default:
			return;
		}		
		
		if (BattleLogic.Instance.IsSkillAttack)
			return;
		
		if (isDown)
		{
			_button.buttonEffect.Play(false);
		}
		
		// The -11 offset is multiplied by 1 while held and by 0 on release, which puts the button
		// back at CachedPosition.
		_button.transform.localPosition = _button.CachedPosition + new Vector3(0, -11, 0) * (isDown ? 1 : 0);
		
		_button.buttonAura.spriteName = isDown ? "ActorButtonAura_h" : "ActorButtonAura";
		
		_button.buttonCover.enabled = isDown;
		
		if (isDown)
			return;
	}

	private void OnSwipeUpButton()
	{
		if (BattleLogic.Instance.WhoHasTurn != ActorType.Player)
			return;

		if (_actor.MonsterInfo == null)
			return;

		if (_actor.MonsterInfo.ActiveSkill == null) 
			return;
		if (_actor.ActiveSkill.ElapsedTurn > 0) 
			return;
		if (_actor.EnableAction == false)
			return;

		switch (BattleLogic.Instance.CurrentPlayType)
		{
		case PlayType.Manual:
			break;
		case PlayType.Tutorial:
			if (PopUpLogic.Instance.CurrentPopUpIndex >= 0) return;
			// During an active tutorial, only the three skill-activation steps let the swipe
			// through.
			if (TutorialController.Instance.OnTutorial == true)
			{
				switch (TutorialController.Instance.CurrentTutorial)
				{
				case CommonValue.TutorialType.HowToActivateSkill_1:
				case CommonValue.TutorialType.HowToActivateSkill_2:
				case CommonValue.TutorialType.HowToActivateSkill_3:
					break;
				default:
					return;
				}
			}
			break;
		default:
			return;
		}

		if (BattleLogic.Instance.IsSkillAttack)
			return;
		// A Polymorph, Silence or Charm buff blocks the skill. Polymorph is read from the buff's
		// SkillInfo, while the other two are read from its skillType field.
		if (_actor.Buffs.Count(l =>
		    	{
			return l.SkillInfo.SkillType == SkillType.Polymorph ||
				l.skillType == SkillType.Silence || 
				l.skillType == SkillType.Charm;
		}) > 0)
			return;
		// The coroutine is started by name, so this string must match the actor's method name
		// exactly.
		_actor.StartCoroutine("BeginSkillForCommon");
		AudioController._instance.Play(AudioClipType.BattleSkill, AudioType.Effect);
	}
	
	private void OnSwipeDownButton()
	{
		if (BattleLogic.Instance.WhoHasTurn != ActorType.Player)
			return;
		if (_actor.MonsterInfo == null)
			return;
		switch (BattleLogic.Instance.CurrentPlayType)
		{
		case PlayType.Manual:
			break;
		case PlayType.Tutorial:
			// In tutorial mode, the swipe-down skip works only in the HowToSkipTurn step and only
			// while the popup index is below 0.
			switch (TutorialController.Instance.CurrentTutorial)
			{
			case CommonValue.TutorialType.HowToSkipTurn:
				if (PopUpLogic.Instance.CurrentPopUpIndex >= 0) return;
				break;
			default:
				return;
			}				
			break;
		default:
			return;
		}		

		if (BattleLogic.Instance.IsSkillAttack)
			return;
		_actor.SkilpThisTurn();
	}
}
