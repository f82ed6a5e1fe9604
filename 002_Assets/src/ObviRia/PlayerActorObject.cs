/*
 * Runs one player-side battle actor: it builds combat stats from a monster record plus deck
 * relation and formation bonuses, then plays its turns as Unity coroutines. Awake allocates the
 * collections, and InitActor must run before the actor acts; it resets buffs and history, fills HP
 * and sets up the active skill. A turn starts in ReadyForTurn, which either enables action or ends
 * the turn at once. Action then goes through DoAutoPlay or the attack and skill coroutines, whose
 * completed paths end in EndTurn. Leader and helper buffs cast by this actor are re-run in
 * Continue and ended in SetMonsterDie, and HP is recomputed for actors holding enhance-type buffs.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UniLinq;
using System;

public class PlayerActorObject : BaseActorObject
{
	/// <summary>
	/// Cached from the same GameObject in Awake and used by nearly every method, so the component
	/// must be present.
	/// </summary>
	private PlayerActorUI _actorUI;	
	private BaseSkill _leaderSkill;	
	private BaseSkill _activeSkill;

	/// <summary>
	/// True only when an active skill exists and its type is CleanseAndPoison.
	/// </summary>
	public override bool HaveAntiDebuff()
	{
		return ActiveSkill != null && ActiveSkill.SkillType == SkillType.CleanseAndPoison; 
	}

	/// <summary>
	/// Allocates the lists that InitActor later clears, so Awake must run before InitActor.
	/// </summary>
	void Awake()
	{
		hallucinatedMonster = new List<BaseActorObject>();
		AttackHistory = new Dictionary<BaseAttackInfo, int>();
		Buffs = new List<BaseBuff>();

		_actorUI = gameObject.GetComponent<PlayerActorUI>();
		ActorType = global::ActorType.Player;
	}
	
	void Update()
	{
		// Mirrors CurrentHp into testHp every frame before the base update runs.
		testHp = CurrentHp;
		base.Update();
		
		if (CurrentHp < 1) return;
	}

	//파라미터로 어떤 몬스터 정보를 가질것인지 넘겨준다.
	public override void InitActor(MonsterInfo monsterInfo)
	{
		// Clearing history and buffs lets a reused actor start a new battle without the previous
		// battle's state.
		AttackHistory.Clear();

		Buffs.Clear();
		IsHalucination = false;

		// A null record marks an empty slot: the UI is set up as inactive and no stats, skill or
		// turn state are prepared.
		if (monsterInfo == null)
		{
			MonsterInfo = null;
			
			ActorUI.InitActorUI(false);
			
			return;
		}

		MonsterInfo = monsterInfo;
		// 스텟 강화 값 적용

		MonsterInfo.UpdateEnhanceValue();

		EnhanceHpFactor = 1f;
		EnhanceDamageFactor = 1f;

		DamageReduce = 0f;

		bool relationMatch = false;

		if (BattleLogic.Instance.PlayerDeck != null)
		{
			// The slot number is the second underscore-separated piece of the GameObject name, so
			// the name must contain an underscore followed by a number; only slots below 5 get
			// relation bonuses.
			if (gameObject.name.Split('_')[1].ToInt() < 5)
			{
				// For each relation the deck matched that lists this monster's group, every
				// property adds a percentage bonus. For example, BaseDamage 250 with PropertyValue
				// 10 adds floor(250*10/100)=25 to DamageEnhanced, and a ReduceDamage value of 10
				// adds 0.1 to DamageReduce. ReduceCooltime and any other type change nothing.
				for(int i=0, iMax=BattleLogic.Instance.PlayerDeck.MatchedRelations.Count ; i<iMax ; i++)
				{
					// 지금 몬스터가 어떤 관계에 속해있었다면
					if (DataController.Instance.Relations[BattleLogic.Instance.PlayerDeck.MatchedRelations[i]].MonsterIndexes.Contains(MonsterInfo.MonsterGroup))
					{
						relationMatch = true;
						
						foreach(var kvp in DataController.Instance.Relations[BattleLogic.Instance.PlayerDeck.MatchedRelations[i]].Properties)
						{
							switch (kvp.PropertyType)
							{
								case PropertyType.IncreaseDamage:
									MonsterInfo.DamageEnhanced += Mathf.FloorToInt(MonsterInfo.BaseDamage * ((float)kvp.PropertyValue) / 100f);
									break;
								case PropertyType.IncreaseHp:
									MonsterInfo.HpEnhanced += Mathf.FloorToInt(MonsterInfo.BaseHp * ((float)kvp.PropertyValue) / 100f);
									break;
								case PropertyType.ReduceDamage:
									{ 
										DamageReduce += (float)kvp.PropertyValue / 100f;
									}
									break;
								case PropertyType.ReduceCooltime:
								default:
									break;
							}
						}
					}
				}
			}

            // Formation bonuses are summed here and added to the record once, after the loop.
            int damageVGVMonster = 0;
			int hpVGVMonster = 0;
            
			// 포메이션 모슨터 강화
			int positionIndex = BattleLogic.Instance._playerActors.IndexOf(this);
			
			//방어덱이거나 유효하지 않은 포메이션이라면 포메이션 강화는 없다.
			if(positionIndex >= 0 && positionIndex < 5)
			{
				// IndexOf returns -1 for an actor that is not in the list, so only actors in list
				// positions 0 to 4 read a formation id.
				string formationId = BattleLogic.Instance.PlayerDeck.Formations[positionIndex];
				
				if(!string.IsNullOrEmpty(formationId))
				{
					FormationInfo formationInfo = DataController.Instance.Player.Formations[ formationId ];
					
					foreach(var kvp in formationInfo.Properties)
					{
						switch (kvp.PropertyType)
						{
							case PropertyType.IncreaseDamage:
								{
									damageVGVMonster += kvp.GetValue(formationInfo.Level, formationInfo.MaxLevel, monsterInfo.BaseDamage);
								}
								break;
							case PropertyType.IncreaseHp:
								{
									hpVGVMonster += kvp.GetValue(formationInfo.Level, formationInfo.MaxLevel, monsterInfo.BaseHp);
								}
								break;
							case PropertyType.ReduceDamage:
							{
								// GetValue gets 100 as its base here, so its level-scaled result
								// divided by 100 becomes a fraction added to DamageReduce.
								DamageReduce += kvp.GetValue(formationInfo.Level, formationInfo.MaxLevel, 100) / 100f;
							}
							break;
						}
					}
				}
			}
			monsterInfo.DamageEnhanced += damageVGVMonster;
			monsterInfo.HpEnhanced += hpVGVMonster;
		}

		// The relation icon is shown only when some matched relation included this monster;
		// without a deck it stays off.
		if (relationMatch)
			_actorUI.Button.relationIcon.enabled = true;
		else
			_actorUI.Button.relationIcon.enabled = false;

		// EnhanceHpFactor was reset to 1 above, so MaxHp is floor(TotalHp) and the actor starts at
		// full HP, with the UI value in step.
		MaxHp = Mathf.FloorToInt(MonsterInfo.TotalHp * EnhanceHpFactor);
		CurrentHp = MaxHp;
		UIHp = CurrentHp;
		
		AttackCount = 0;
		
		// New attack info objects keep targets from an earlier battle from carrying over.
		_currentAttack = new BasicAttackInfo();
		_currentSkillAttack = new BasicAttackInfo();
		CurrentAtkType = CurrentAttackType.None;
		
		ActorUI.InitActorUI(true);
		
		if (MonsterInfo.ActiveSkill != null)
		{
			InitActiveSkill(MonsterInfo.ActiveSkill);
		}
		else
		{
			// Without an active skill the cooldown text and gauge are blanked.
			_actorUI.Button.skillCooltime.text = string.Empty;
			_actorUI.Button.skillCooltimeGauge.fillAmount = 0f;
		}

		// The actor waits with EnableAction false until ReadyForTurn enables it.
		WaitForNextTurn();
	}

	/// <summary>
	/// Restores an actor that already has a monster: stops its sprite tweens, resets the UI and
	/// position, re-runs OnBuffBegin for leader-skill buffs it cast, then refills HP.
	/// </summary>
	public void Continue()
	{
		if (MonsterInfo == null)
			return;
		
		LeanTween.cancel(ActorUI.monsterTextures.gameObject);
		ActorUI.InitActorUI(true);

		gameObject.transform.localPosition = ActorUI.cachedPosition;
		
		// Buffs are re-run only when this actor holds the leader position, or the helper position
		// with a Friend or Soldier helper.
		if (BattleLogic.Instance._playerActors.IndexOf(this) == BattleLogic.Instance.PlayerLeaderPosition)
		{
			if (MonsterInfo.LeaderSkill != null)
			{
				foreach(var kvp in BattleLogic.Instance._playerActors)
				{
					var haveEnhanceSkill = false; // 강화 스킬이 있을경우에만 update 하기

					// Filters each actor's buffs to leader-skill buffs cast by this actor and runs
					// the callbacks over a copied list. haveEnhanceSkill turns true if any buff is
					// Enhance or SacrificedEnhance, and only then is that actor's HP recomputed.
					kvp.Buffs.Where(l => l.SkillInfo.IsLeaderSkill && l.Caster == this).ToList().ForEach((obj) =>
					{
						haveEnhanceSkill = haveEnhanceSkill
														||
										  obj.skillType == SkillType.Enhance
											||
										  obj.skillType == SkillType.SacrificedEnhance;
						// 소환/교체 버프 계산
						if (obj.OnBuffBegin != null)
						{
							obj.OnBuffBegin(obj);
						}

					});

					if (haveEnhanceSkill)
						kvp.UpdateHpByEnhance();
				}
			}
		}
		else if (BattleLogic.Instance._playerActors.IndexOf(this) == BattleLogic.Instance.HelperPosition)
		{
			if (DataController.Instance.HelperInfo.FriendType == Owner.Friend || DataController.Instance.HelperInfo.FriendType == Owner.Soldier)
			{
				if (MonsterInfo.LeaderSkill != null)
				{
					foreach(var kvp in BattleLogic.Instance._playerActors)
					{
						var haveEnhanceSkill = false; // 강화 스킬이 있을경우에만 update 하기

						kvp.Buffs.Where(l => l.SkillInfo.IsLeaderSkill && l.Caster == this).ToList().ForEach((obj) =>
						{
							haveEnhanceSkill = haveEnhanceSkill
															||
											  obj.skillType == SkillType.Enhance
												||
											  obj.skillType == SkillType.SacrificedEnhance;
							// 소환/교체 버프 계산
							if (obj.OnBuffBegin != null)
							{
								obj.OnBuffBegin(obj);
							}

						});

						if (haveEnhanceSkill)
							kvp.UpdateHpByEnhance();
					}
				}
			}
		}

		// UpdateHp sets CurrentHp back to the new MaxHp, so Continue always leaves this actor at
		// full HP.
		UpdateHp();
	}

	/// <summary>
	/// Recomputes MaxHp and keeps current HP within [0, MaxHp]; for example, CurrentHp 800 with a
	/// new MaxHp of 600 becomes 600. An HP below the new maximum is kept as it is.
	/// </summary>
	public override void UpdateHpByEnhance()
	{
		MaxHp = Mathf.FloorToInt(MonsterInfo.TotalHp * EnhanceHpFactor);
		CurrentHp = Mathf.Clamp(CurrentHp, 0, MaxHp);
		UIHp = CurrentHp;
		
		_actorUI.UpdateUI();
	}

	/// <summary>
	/// Unlike UpdateHpByEnhance, this refills current HP to the recomputed maximum.
	/// </summary>
	public void UpdateHp()
	{
		MaxHp = Mathf.FloorToInt(MonsterInfo.TotalHp * EnhanceHpFactor);

		CurrentHp = MaxHp;
		UIHp = CurrentHp;
		
		_actorUI.UpdateUI();
	}

	public override IEnumerator BeginAttack()
	{
		CurrentAtkType = CurrentAttackType.Normal;

 		CurrentAttack.InitAttackInfo(this);

		// 광탄 처리
		if (Buffs.Count(l => l.SkillInfo.SkillType == SkillType.MassAttack) > 0)
 			CurrentAttack.FindAttackTargets(CommonValue.MaxMonsterCount);
		else 
			CurrentAttack.FindAttackTargets(1);
		
		// Relation points, hallucination attacks and the move animation happen only when a target
		// was found.
		if (CurrentAttack.AttackTargets != null && CurrentAttack.AttackTargets.Count > 0)
		{
			BattleLogic.Instance.AddRelationSkillPoint(_actorType, this, RelationSkillPointType.Attack);

			// 환각 몬스터들의 공격 연출 처리
			for (int i=0 ; i<hallucinatedMonster.Count ; i++)
			{
				// Hallucinated copies attack with staggered delays of 0.4s, 0.8s, 1.2s and so on.
				StartCoroutine(PlayHallucinateAttack(hallucinatedMonster[i], 0.4f * (i + 1)));
			}
			
			yield return StartCoroutine(_actorUI.MoveForAttack());
		}

		// 만약 튜토리얼이 일반공격 튜토리얼이라면 다음 튜토리얼 매칭
		if (TutorialController.Instance.OnTutorial)
		{
			switch (TutorialController.Instance.CurrentTutorial)
			{
				case CommonValue.TutorialType.HowToBasicAttack:
				case CommonValue.TutorialType.HowToTargeting:
					TutorialController.Instance.StartCoroutine(TutorialController.Instance.FindClickTarget());
					break;
			}	
		}

		// Updates death, idle or groggy state after the attack, before the short closing wait.
		CheckStatus();
		
		yield return new WaitForSeconds(0.2f);
	}

	public override IEnumerator BeginAttackForCommon()
	{
		if (!EnableAction) yield break;

		// Takes the current action counter as this actor's order, then advances it;
		// WaitForNextTurn disables further input before the attack plays.
		currentAttackOrder = BattleLogic.Instance.actionCount++;
		WaitForNextTurn();
		yield return StartCoroutine(BeginAttack());
		EndTurn();
	}
	
	IEnumerator BeginSkillForCommon()
	{
		if (!EnableAction) yield break;

		currentAttackOrder = BattleLogic.Instance.actionCount++;

		//비행 몬스터의 공격 막기
		if (ActiveSkill.CanDoSkillNow() == false)
		{
			currentAttackOrder = 0;
			BattleLogic.Instance.actionCount--;
			yield break;
		}
		
		yield return StartCoroutine(BeginSkill());
	}
	
	/// <summary>
	/// Takes no action counter, because DoAutoPlay has already taken one before starting this.
	/// </summary>
	IEnumerator BeginSkillForAuto()
	{
		if (!EnableAction) yield break;
		
		yield return StartCoroutine(BeginSkill());
	}	

	IEnumerator BeginSkill()
	{
		// IsSkillAttack stays true until EndSkill clears it at the very end.
		BattleLogic.Instance.IsSkillAttack = true;
		WaitForNextTurn();
		BattleLogic.Instance.AddRelationSkillPoint(_actorType, this, RelationSkillPointType.Skill);

		//스킬 연출
		yield return StartCoroutine(PlaySkillCutInAnimation(MonsterInfo.CutInIndex, MonsterInfo.ActiveSkill.VoiceIndex));

		//유닛이 앞으로 달려가며
		yield return StartCoroutine(PlayUnitSkillAnimation());

		//스킬 사용하고
		yield return StartCoroutine(ActiveSkill.DoSkill());

		//되돌아오자
		yield return StartCoroutine(EndSkill());
	}

	IEnumerator PlaySkillCutInAnimation(int cutInIndex, int voiceIndex)
	{
		// With a cut-in: wait 0.5s, hide effectRoot, play the cut-in and voice, wait 1s, then show
		// effectRoot again. Without one, only the voice plays, followed by a 0.5s wait.
		if (cutInIndex > 0)
		{
			//애니메이션이 다 끝나면 컷인 연출을 시작한다.
			yield return new WaitForSeconds(0.5f);
			
			BattleLogic.Instance.BattleUI.effectRoot.SetActive(false);
			BattleLogic.Instance.skillCutInEffect.Play(cutInIndex);

			// 스킬 보이스, 유니크 몬스터인경우의 보이스
			if (voiceIndex != 0)
			{
				// The voice index is zero-padded to four digits, so 42 becomes "0042".
				CommonValue.PlayVoiceSound(voiceIndex.ToString("0000"), 0.2f, AudioType.Effect);
			}

			yield return new WaitForSeconds(1f);
			
			BattleLogic.Instance.BattleUI.effectRoot.SetActive(true);
		}
		else
		{
			// 스킬 보이스, 유니크 몬스터인경우의 보이스
			if (voiceIndex != 0)
			{
				CommonValue.PlayVoiceSound(voiceIndex.ToString("0000"), 0.1f, AudioType.Effect);
			}

			yield return new WaitForSeconds(0.5f);
		}
	}

	IEnumerator PlayUnitSkillAnimation()
	{
		switch(ActiveSkill.SkillType)
		{
			// Breath and MultiHit run to a point offset from the first target, so AttackTargets
			// must hold at least one actor here.
			case SkillType.Breath:
				{
					yield return StartCoroutine( _actorUI.MoveForwardForAttack(ActiveSkill.AttackInfo.AttackTargets[0].gameObject.transform.localPosition + new Vector3(-100f, -10f, 0f), MonsterInfo.ActiveSkill.MoveType) );
				}
				break;
			case SkillType.MultiHit:
				{
					yield return StartCoroutine( _actorUI.MoveForwardForAttack(ActiveSkill.AttackInfo.AttackTargets[0].gameObject.transform.localPosition + new Vector3(-100f, -10f, 0f),
																	 AttackMoveType.InFrontOfEnemy, 0) );
				}
				break;
			default:
				// Any other skill type moves relative to the actor's own cached position.
				yield return StartCoroutine( _actorUI.MoveForwardForAttack(_actorUI.cachedPosition, MonsterInfo.ActiveSkill.MoveType) );
				break;				
		}

		// 스킬쓰기 전에 시전 버블 이펙트가 있다면 버블을 띄워준다
		if (ActiveSkill.SkillInfo.CasterBubbleEffectIndex > 0)
		{
			BattleLogic.Instance.MakeBubbleEffect(gameObject, 
												  ActiveSkill.SkillInfo.CasterBubbleEffectIndex, 
												  _actorUI.uiRoot.transform);
		}

		// 스킬 발동 이펙트가 있다면 몬스터 위치에 이펙트를 띄워준다.
		if (ActiveSkill.SkillInfo.CasterSkillActivateEffectIndex > 0)
		{
			BattleLogic.Instance.MakeSkillActivateEffect(gameObject, 
														 ActiveSkill.SkillInfo.CasterSkillActivateEffectIndex, 
														 _actorUI.monsterTextures.transform);
		}
		
		// Breath, MultiHit and Nothing play no separate skill animation.
		switch(ActiveSkill.SkillType)
		{
			case SkillType.Breath:
			case SkillType.MultiHit:
			case SkillType.Nothing:
				// 브레스/멀티히트/아무것도 없을 경우에는 별도의 애니메이션을 실행하지 않는다.
				break;
			default:
				_actorUI.SetAnimation(AnimationType.Skill);
				break;
		}
	}
	
	IEnumerator EndSkill()
	{		
		//해당 스킬에 연출이 있을 경우에만 해당 연출 시간을 기다려준다.
		if (ActiveSkill.SkillType != SkillType.Nothing)
		{
			// Waits out the skill sprite animation unless the skill type is Nothing, which plays
			// none.
			yield return new WaitForSeconds(_actorUI.CurrentSpriteAnimationInfo.TotalAnimationTime);
		}

		yield return StartCoroutine(_actorUI.MoveBackwardForAttack());

		if (MonsterInfo.CutInIndex > 0)
			BattleLogic.Instance.skillCutInEffect.Hide();

		// 만약 튜토리얼이 일반공격 튜토리얼이라면 다음 튜토리얼 매칭
		if (TutorialController.Instance.OnTutorial)
		{
			switch (TutorialController.Instance.CurrentTutorial)
			{
				case CommonValue.TutorialType.HowToActivateSkill_1:
				case CommonValue.TutorialType.HowToActivateSkill_2:
				case CommonValue.TutorialType.HowToActivateSkill_3:
					TutorialController.Instance.StartCoroutine(TutorialController.Instance.FindClickTarget());
					break;
			}	
		}

		_actorUI.Button.skillReady.gameObject.SetActive(false);
		// Resets ElapsedTurn to the level's cooldown; DoAutoPlay only uses the skill when
		// ElapsedTurn is 0.
		ActiveSkill.ElapsedTurn = ActiveSkill.SkillInfo.GetCooltime(MonsterInfo.SkillLevel);
		
		CheckStatus();
		
		yield return new WaitForSeconds(0.2f);
				
		// Cleared only after the closing wait, just before the turn ends.
		BattleLogic.Instance.IsSkillAttack = false;
		EndTurn();
	}

	/// <summary>
	/// After the base class handles the hit, the UI is refreshed and the shake effect starts.
	/// </summary>
	public override void BeAttacked(BaseAttackInfo attackInfo)
	{
		base.BeAttacked(attackInfo);
		
		_actorUI.UpdateUI();		
		BattleLogic.Instance.shakeEffect.Init(0.1f, 0.01f, 100f);
	}	
	
	/// <summary>
	/// Same flow as the parameterless BeginSkill, but PreSkill first prepares the skill with the
	/// given targets.
	/// </summary>
	IEnumerator BeginSkill(List<BaseActorObject> attackTargets)
	{
		CurrentAtkType = CurrentAttackType.Skill;

		// 몬스터가 공격하기 전에 몬스터의 정보를 세팅하고 간다.
		ActiveSkill.PreSkill(attackTargets);

		BattleLogic.Instance.IsSkillAttack = true;
		WaitForNextTurn();

		//스킬 연출
		yield return StartCoroutine(PlaySkillCutInAnimation(MonsterInfo.CutInIndex, MonsterInfo.ActiveSkill.VoiceIndex));

		//유닛이 앞으로 달려가며
		yield return StartCoroutine(PlayUnitSkillAnimation());

		//스킬 사용하고
		yield return StartCoroutine(ActiveSkill.DoSkill(attackTargets));

		//되돌아오자
		yield return StartCoroutine(EndSkill());
	}
	
	/// <summary>
	/// The skill is chosen only when one exists, its ElapsedTurn is 0, and no Polymorph, Charm or
	/// Silence buff is present; otherwise a basic attack runs.
	/// </summary>
	public override void DoAutoPlay()
	{
		// 스킬이 쿨타임이 되지 않았으면 그냥 공격한다.
		if (MonsterInfo.ActiveSkill != null && ActiveSkill.ElapsedTurn == 0)
		{
			if (Buffs.Count(l =>  l.SkillInfo.SkillType == SkillType.Polymorph
								||
								l.SkillInfo.SkillType == SkillType.Charm
								||
								l.SkillInfo.SkillType == SkillType.Silence) == 0)
			{
				
				// The counter is taken here; if the skill cannot run now, it is rolled back and
				// BeginAttackForCommon takes its own.
				currentAttackOrder = BattleLogic.Instance.actionCount++;

				//비행 몬스터의 공격 막기
				if (ActiveSkill.CanDoSkillNow() == true)
				{
					StartCoroutine(BeginSkillForAuto());
				}
				else
				{
					currentAttackOrder = 0;
					BattleLogic.Instance.actionCount--;
					StartCoroutine(BeginAttackForCommon());
				}
			}
			else
			{
				StartCoroutine(BeginAttackForCommon());
			}
		}
		else
		{
			StartCoroutine(BeginAttackForCommon());
		}
	}
	
	public override void ReadyForTurn()
	{
		if (_monsterInfo == null)
			return;
		
		// Remaining turns drop by one and never go below 0; from 2 the turn ends at 1, and from 1
		// the actor acts at 0.
		RemainTurnForNextAction = Mathf.Max(RemainTurnForNextAction - 1, 0);
		IsDefenceMode = false;

		if (RemainTurnForNextAction <= 0)
		{
			// A DelayTurn buff also ends the turn immediately, even when no turns remain.
			if (Buffs.Count(l => l.skillType == SkillType.DelayTurn) == 0)
			{
				EnableAction = true;
				IsPlayingAction = true;
				
				switch (BattleLogic.Instance.CurrentPlayType)
				{
					// Only Manual and Tutorial play types prepare the UI for player input here.
					case PlayType.Manual:
					case PlayType.Tutorial:
						_actorUI.ReadyForTurn();
						break;
				}
			}
			else
			{
				WaitForNextTurn();
				EndTurn();
			}
		}
		else
		{
			WaitForNextTurn();
			EndTurn();
		}
	}
	
	public override void WaitForNextTurn()
	{
		EnableAction = false;
		_actorUI.WaitForNextTurn();
	}
	
	public override void SkilpThisTurn()
	{
		// Defence mode is set before the base call and is cleared again at the start of the next
		// ReadyForTurn.
		IsDefenceMode = true;
		base.SkilpThisTurn();
		
		AudioController._instance.Play(AudioType.GameEffect, BattleLogic.Instance.defenceClip, 0f, true, 1f);

		if (TutorialController.Instance.OnTutorial)
		{
			switch (TutorialController.Instance.CurrentTutorial)
			{
				case CommonValue.TutorialType.HowToSkipTurn:
					TutorialController.Instance.StartCoroutine(TutorialController.Instance.FindClickTarget());
					break;
			}	
		}
	}
	
	public override void SetMonsterDie()
	{
		BattleLogic.Instance.CheckRelatedMonsterIsDie();

		UIHp = 0;
		
		_actorUI.UpdateUI();
		
		// Returns if the Die animation is already playing, so a second call does not end buffs or
		// run Die again.
		if (_actorUI.CurrentStatus == AnimationType.Die)
			return;
		
		if (BattleLogic.Instance._playerActors.IndexOf(this) == BattleLogic.Instance.PlayerLeaderPosition)
		{
			if (MonsterInfo.LeaderSkill != null)
			{
				foreach(var kvp in BattleLogic.Instance._playerActors)
				{
					var haveEnhanceSkill = false; // 강화 스킬이 있을경우에만 update 하기

					kvp.Buffs.Where(l => l.SkillInfo.IsLeaderSkill && l.Caster == this).ToList().ForEach((obj) =>
					{
						haveEnhanceSkill = haveEnhanceSkill
														||
										  obj.skillType == SkillType.Enhance
											||
										  obj.skillType == SkillType.SacrificedEnhance;
						// 소환/교체 버프 계산
						if (obj.OnBuffEnd != null)
						{
							// Ends each leader-skill buff this actor cast through its OnBuffEnd
							// callback.
							obj.OnBuffEnd(obj);
						}

					});

					if (haveEnhanceSkill)
						kvp.UpdateHpByEnhance();
				}
			}
		}
		else if (BattleLogic.Instance._playerActors.IndexOf(this) == BattleLogic.Instance.HelperPosition)
		{
			// Unlike Continue, this check reads the monster record's Owner rather than the helper
			// info.
			if (MonsterInfo.Owner == Owner.Friend || MonsterInfo.Owner == Owner.Soldier)
			{
				if (MonsterInfo.LeaderSkill != null)
				{
					foreach(var kvp in BattleLogic.Instance._playerActors)
					{
						var haveEnhanceSkill = false; // 강화 스킬이 있을경우에만 update 하기

						kvp.Buffs.Where(l => l.SkillInfo.IsLeaderSkill && l.Caster == this).ToList().ForEach((obj) =>
						{
							haveEnhanceSkill = haveEnhanceSkill
															||
											  obj.skillType == SkillType.Enhance
												||
											  obj.skillType == SkillType.SacrificedEnhance;
							// 소환/교체 버프 계산
							if (obj.OnBuffEnd != null)
							{
								obj.OnBuffEnd(obj);
							}

						});

						if (haveEnhanceSkill)
							kvp.UpdateHpByEnhance();
					}
				}
			}
		}
		Die();

		// 죽을 때 모든 환각 몬스터를 제거한다.
		Hallucinate.DestroyAllMonster(this);
	}
	
	void Die()
	{		
		SetAnimation(AnimationType.Die);

		ActorUI.Die();
	}
	
	public override void CheckStatus()
	{
		// HP below 1 kills the actor; a ratio above 0.3 is idle, otherwise groggy. With MaxHp
		// 1000, 301 is idle and 300 is groggy.
		if (CurrentHp < 1)
			SetMonsterDie();
		else if (((float)CurrentHp / (float)MaxHp) > 0.3f)
			SetAnimation(AnimationType.Idle);
		else
			SetAnimation(AnimationType.Groggy);
	}
	
	public override void SetAnimation(AnimationType animationType)
	{
		_actorUI.SetAnimation(animationType);
	}
	
	public override BattleActorUI ActorUI
	{
		get{ return _actorUI; }
	}	
	
	public override BaseSkill ActiveSkill
	{
		get { return _activeSkill; }
		// Writes IsLeaderSkill on the assigned value, so it must not be null.
		set 
		{
			_activeSkill = value;
			_activeSkill.IsLeaderSkill = false;
		}
	}
	
	public override BaseSkill LeaderSkill
	{
		get { return _leaderSkill; }
		// Marks the assigned skill as a leader skill, so the value must not be null.
		set 
		{
			_leaderSkill = value;
			_leaderSkill.IsLeaderSkill = true;
		}
	}

}
