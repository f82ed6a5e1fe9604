/*
 * Shared base for battle skills. It holds the caster (or the list of casters for a relation
 * skill), the level, the SkillInfo, the damage value and the cooldown counter. InitSkill must run
 * first: it sets Caster, Level and SkillInfo before assigning ElapsedTurn, because the ElapsedTurn
 * setter reads all three to update the player's skill button. Subclasses override InitSkill,
 * CanDoSkillNow, PreSkill and DoSkill. BaseSkill is not a MonoBehaviour, so its coroutine and
 * object helpers forward to BattleLogic.Instance and UnityEngine.Object.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public abstract class BaseSkill
{
	private SkillInfo _skillInfo;
	private BaseActorObject _caster;
	private List<BaseActorObject> _casters;
	private BaseAttackInfo _attackInfo;
	private int _level;
	private int _elapsedTurn;

	private bool _isLeaderSkill = false;
	private bool _isRelationSkill = false;

	#region properties

	public List<BaseActorObject> Casters
	{
		get
		{
			return _casters;
		}
		set
		{
			_casters = value;
		}
	}

	/// <summary>
	/// Turns left until the skill is usable again, never below 0.
	/// </summary>
	public int ElapsedTurn
	{
		get
		{
			return _elapsedTurn;
		}
		set
		{
			_elapsedTurn = Mathf.Max(value, 0);
			// Only player skills that are neither leader nor relation skills drive the button UI.
			// The gauge fill is (cooldown − elapsed) / cooldown; for example, a cooldown of 5 with
			// 2 turns left gives 0.6. The ready tween plays when the counter reaches 0, unless a
			// Silence, Polymorph or Charm buff is present.
			if (Caster.ActorType == ActorType.Player && !_isLeaderSkill && !_isRelationSkill) {
				var button = Caster.GetComponent<PlayerActorUI>().Button;
				button.skillCooltime.text = ElapsedTurn.ToString();
				button.skillCooltimeGauge.fillAmount = (float)(SkillInfo.GetCooltime(Level)-ElapsedTurn)/(float)SkillInfo.GetCooltime(Level);
				if(ElapsedTurn<=0 && Caster.Buffs.Count(l=>l.skillType == SkillType.Silence || l.SkillInfo.SkillType == SkillType.Polymorph || l.SkillInfo.SkillType == SkillType.Charm)<=0)
					button.GetComponent<UIPlayTween>().Play(true);
			}
		}
	}

	public bool IsLeaderSkill
	{
		get
		{
			return _isLeaderSkill;
		}
		set
		{
			_isLeaderSkill = value;
		}
	}

	public bool IsRelationSkill
	{
		get
		{
			return _isRelationSkill;
		}
		set
		{
			_isRelationSkill = value;
		}
	}

	public BaseActorObject Caster
	{
		get { return _caster; }
		protected set { _caster = value; }
	}

	public BaseAttackInfo AttackInfo { get { return _attackInfo; } set { _attackInfo = value; } }
	public int Level { get { return _level; } set { _level = value; } }

	public SkillType SkillType { get { return SkillInfo.SkillType; } }
	public SkillInfo SkillInfo { get { return _skillInfo; } protected set { _skillInfo = value; } }
	public int Index { get { return SkillInfo.Index; } }

	public virtual int Value {
		get
		{
			return _value;
		}
		set
		{
			_value = value;
		}
	}

	private int _value;

	#endregion

	public abstract IEnumerator DoSkill();

	public virtual List<BaseActorObject> FilterTarget(List<BaseActorObject> targets) { return null; }
	#region inits, pre skills

	/// <summary>
	/// Caster, Level and SkillInfo have to be assigned before ElapsedTurn, because its setter reads
	/// them. Setting ElapsedTurn to the full cooldown means a newly set up skill starts out
	/// waiting.
	/// </summary>
	public virtual void InitSkill(SkillInfo skillInfo, int level, BaseActorObject caster)
	{
		Caster = caster;
		Level = level;
		this.SkillInfo = skillInfo;
		ElapsedTurn = this.SkillInfo.GetCooltime(level);
		Value = SkillInfo.GetValue(Level);

		if (Caster.ActorType != ActorType.Player)
			return;

		// Takes the slot number from the part of the GameObject name after the first underscore. A
		// name without an underscore throws. Slot 5, or a slot with an empty formation key, keeps
		// the base Value.
		var index = Caster.gameObject.name.Split('_')[1].ToInt();
		if (index == 5)
			return;
		var franchise = DataController.Instance.Player.CurrentDeck.Formations[index];
		if (string.IsNullOrEmpty(franchise))
			return;

		// For Breath and RestoreHp, Value is only recalculated when the caster's formation has a
		// matching Increase property. Otherwise the method returns with the base Value.
		if (SkillType == SkillType.Breath)
		{
			var fran = DataController.Instance.Player.Formations[franchise];
			if (fran.Properties.Count(l => l.PropertyType == PropertyType.IncreaseBreath) == 0)
				return;
			var value = 100;
			for (var i = 0; i < fran.Properties.Count; i++) {
				if (fran.Properties[i].PropertyType != PropertyType.IncreaseBreath)
					continue;
			}
			Value = Mathf.FloorToInt(SkillInfo.GetValue(Level) * value / 100f);
		} else if (SkillType == SkillType.RestoreHp) {
			var fran = DataController.Instance.Player.Formations[franchise];
			if (fran.Properties.Count(l => l.PropertyType == PropertyType.IncreaseRestoreHp) == 0)
				return;
			var value = 100;
			for (var i = 0; i < fran.Properties.Count; i++) {
				if (fran.Properties[i].PropertyType != PropertyType.IncreaseRestoreHp)
					continue;
			}
			Value = Mathf.FloorToInt(SkillInfo.GetValue(Level) * value / 100f);
		}
	}

	protected virtual void PreSkill() { }
    public virtual void PreSkill(List<BaseActorObject> targets) { }

	#endregion

	#region checkers

	#region run skill

	public virtual bool CanDoSkillNow() { return true; }
	/// <summary>
	/// Valid only when at least one caster exists, and every caster has MonsterInfo and more than 0
	/// HP.
	/// </summary>
	public bool CanDoRelationSkillNow() 
	{
		if (Casters == null || Casters.Count == 0)
			return false;

		for (var i = 0; i < Casters.Count; i++) {
			if (Casters[i].MonsterInfo == null)
				return false;
			if (Casters[i].CurrentHp <= 0)
				return false;
			
		}
		return true;
	}
	#endregion

	#endregion
	

	public virtual List<BaseActorObject> FindTargets(List<BaseActorObject> checkTargets)
	{
		return null;
	}

	public virtual IEnumerator DoSkill(List<BaseActorObject> targets)
	{
		yield return null;
	}

	#region actions

	/// <summary>
	/// Coroutines run on BattleLogic.Instance, so they keep going as long as that object is active.
	/// </summary>
	protected Coroutine StartCoroutine(IEnumerator action)
	{
		return BattleLogic.Instance.StartCoroutine(action);
	}

	protected UnityEngine.Object Instantiate(GameObject pref)
	{
		return UnityEngine.Object.Instantiate(pref);
	}

	protected void Destroy(UnityEngine.Object obj)
	{
		UnityEngine.Object.Destroy(obj);
	}

	#endregion

	/// <summary>
	/// Breath, MultiHit and Nothing skip the caster animation here. After DoSkill finishes, each
	/// caster runs CheckStatus.
	/// </summary>
	public virtual IEnumerator DoRelationActiveSkill()
	{
		switch (SkillInfo.SkillType)
		{
			case SkillType.Breath:
			case SkillType.MultiHit:
			case SkillType.Nothing:
				break;
			default:
				for (int i = 0; i < Casters.Count; i++)
				{
					Casters[i].SetAnimation(AnimationType.Skill);
				}
				break;
		}
		
		yield return StartCoroutine(DoSkill());

		for (int i = 0; i < Casters.Count; i++)
		{
			Casters[i].CheckStatus();
		}
	}

	/// <summary>
	/// Stores the group and sets up the skill as if the first caster had cast it. An empty list
	/// throws.
	/// </summary>
	public virtual void InitSkill(SkillInfo skillInfo, int level, List<BaseActorObject> casters)
	{
		Casters = casters;
		InitSkill(skillInfo, level, casters[0]);
	}
}
