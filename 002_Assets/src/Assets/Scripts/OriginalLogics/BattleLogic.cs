using UnityEngine;
using System;
using System.Collections.Generic;
using System.Collections;
using LitJson;

#if UNITY_WINRT && !UNITY_EDITOR
using UniLinq;
#else
using System.Linq;
#endif
using System.Text;

public class BattleLogic : BaseScene
{
	private TimeSpan MaxPvpPlayTime = new TimeSpan(0, 5, 0);

	public GameObject[] baseAttackEffects;
	public GameObject speechEffect;
	public int actionCount;
	private DeckInfo _playerDeck;

	public DeckInfo PlayerDeck
	{
		get { return _playerDeck; }
		set { _playerDeck = value; }
	}

	public GameObject clonedPrefab;

	public GameObject damageEffect;
	public GameObject buffIconEffect;

	public Dictionary<string, GameObject> EffectPrefabs { get; set; }
	public AudioClip defenceClip;

	private int _playerLeaderPosition;
	private int _enemyLeaderPosition;
	public int PlayerStackCount { get; set; }
	public int EnemyStackCount { get; set; }

	public int PlayerLeaderPosition
	{
		get
		{
			return _playerLeaderPosition;
		}
		set
		{
			_playerLeaderPosition = Mathf.Clamp(value, 0, 4);
		}
	}

	public int EnemyLeaderPosition
	{
		get
		{
			return _enemyLeaderPosition;
		}
		set
		{
			_enemyLeaderPosition = Mathf.Clamp(value, 0, 4);
		}
	}

	private int[] _playerAttackOrder;
	private int[] _enemyAttackOrder;

	public int[] EnemyAttackOrder
	{
		get { return _enemyAttackOrder; }
		set { _enemyAttackOrder = value; }
	}

	public int[] PlayerAttackOrder
	{
		get { return _playerAttackOrder; }
		set { _playerAttackOrder = value; }
	}

	public int HelperPosition
	{
		get
		{
			return 5;
		}
	}

	public static BattleLogic Instance;

	private float _startAt;

	public float StartAt
	{
		get { return _startAt; }
		set { _startAt = value; }
	}

	private TimeSpan _remainTime;

	public TimeSpan RemainTime
	{
		get { return _remainTime; }
		set
		{
			_remainTime = value;

			if (!IsRunOutTime && RemainTime <= TimeSpan.Zero)
			{
				IsRunOutTime = true;
			}
		}
	}

	private bool _isRunOutTime;

	public bool IsRunOutTime
	{
		get { return _isRunOutTime; }
		set { _isRunOutTime = value; }
	}

	private bool _cachedIsRunOutTime;

	public bool CachedIsRunOutTime
	{
		get { return _cachedIsRunOutTime; }
		set { _cachedIsRunOutTime = value; }
	}

	private void InitPvpTimer()
	{
		IsRunOutTime = false;
		CachedIsRunOutTime = false;

		StartAt = Time.realtimeSinceStartup;
	}

	public void CheckRelatedMonsterIsDie()
	{
		if (PlayerRelationSkillPoint < MaxPlayerRelationSkillPoint)
		{
			_battleUI.relationSkillBox.Close();
			return;
		}

		var skill = _playerRelationActiveSkill;
		var relation = _playerRelationInfo;

		if (skill == null)
		{
			return;
		}

		if (skill.CanDoRelationSkillNow())
		{
			_battleUI.relationSkillBox.Open();
		}
		else
		{
			_battleUI.relationSkillBox.Close();
		}
	}

	public void BeginRelationSkill()
	{
		if (CurrentPlayType == PlayType.AutoForPvp)
		{
			return;
		}

		if (CurrentPlayType == PlayType.AutoForCommon)
		{
			return;
		}

		if (!CanRelationSkill(ActorType.Player))
		{
			return;
		}

		BeginRelationSkill(ActorType.Player);
	}

	public bool CanRelationSkill(ActorType actorType)
	{
		if (_whoHasTurn != actorType)
		{
			return false;
		}

		var skillPoint = actorType == ActorType.Player ? PlayerRelationSkillPoint : EnemyRelationSkillPoint;
		var maxSkillPoint = actorType == ActorType.Player ? MaxPlayerRelationSkillPoint : MaxEnemyRelationSkillPoint;

		if (skillPoint < maxSkillPoint)
		{
			return false;
		}

		var skill = actorType == ActorType.Player ? (_playerRelationActiveSkill) : (_enemyRelationActiveSkill);
		var relation = actorType == ActorType.Player ? (_playerRelationInfo) : (_enemyRelationInfo);

		if (skill == null)
		{
			return false;
		}

		if (!skill.CanDoRelationSkillNow())
		{
			return false;
		}

		var actors = actorType == ActorType.Player ? (_playerActors) : (_enemyActors);
		if (actors.Count(l => l.EnableAction) == 0)
		{
			return false;
		}

		for (int i = 0; i < skill.Casters.Count; i++)
		{
			if (skill.Casters[i].ActorUI.CurrentStatus != AnimationType.Idle &&
				skill.Casters[i].ActorUI.CurrentStatus != AnimationType.Groggy)
			{
				return false;
			}
		}

		if (IsSkillAttack)
		{
			return false;
		}

		if (!skill.CanDoSkillNow())
		{
			return false;
		}

		return true;
	}

	public void BeginRelationSkill(ActorType actorType)
	{
		var skillPoint = actorType == ActorType.Player ? PlayerRelationSkillPoint : EnemyRelationSkillPoint;
		var maxSkillPoint = actorType == ActorType.Player ? MaxPlayerRelationSkillPoint : MaxEnemyRelationSkillPoint;

		var skill = actorType == ActorType.Player ? (_playerRelationActiveSkill) : (_enemyRelationActiveSkill);
		var relation = actorType == ActorType.Player ? (_playerRelationInfo) : (_enemyRelationInfo);

		switch (actorType)
		{
			case ActorType.Player:
				{
					PlayerRelationSkillPoint = 0;
					_battleUI.relationSkillPointGauge.fillAmount = (float)PlayerRelationSkillPoint / MaxPlayerRelationSkillPoint;
					_battleUI.relationSkillBox.Close();
				}
				break;
			case ActorType.Enemy:
				{
					EnemyRelationSkillPoint = 0;
				}
				break;
		}

		StartCoroutine(DoRelationSkill(relation, skill));
	}

	private IEnumerator DoRelationSkill(RelationInfo targetRelation, BaseSkill targetSkill)
	{
		SceneController.Instance.screenBlock.enabled = true;

		SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().Reset();

		IsSkillAttack = true;

		while (targetSkill.Casters.Count(l =>
			l.ActorUI.CurrentStatus == AnimationType.Idle || l.ActorUI.CurrentStatus == AnimationType.Groggy) != targetSkill.Casters.Count)
		{
			yield return null;
		}

		if (targetRelation.ActiveSkillInfo.CutInEffectIndex > 0)
		{
			var effectName = "RelationSkillCutInEffect_" + (targetRelation.ActiveSkillInfo.CutInEffectIndex).ToString("000");

			if (!ResourceController.Instance.Effects.ContainsKey(effectName))
			{
				foreach (var r in ResourceController.Instance.PreLoadEffect(effectName))
				{
					yield return r;
				}
			}

			var go = Instantiate(ResourceController.Instance.Effects[effectName]) as GameObject;

			var component = go.GetComponent<RelationSkillCutInEffect>();

			yield return new WaitForSeconds(component.duration);
		};

		yield return StartCoroutine(targetSkill.DoRelationActiveSkill());

		SceneController.Instance.screenBlock.enabled = false;

		IsSkillAttack = false;

		EndTurn();
	}

	public void AddRelationSkillPoint(ActorType actorType, int getPoint)
	{
		switch (actorType)
		{
			case ActorType.Player:
				{
					var preSkillPoint = PlayerRelationSkillPoint;

					PlayerRelationSkillPoint += getPoint;

					if (preSkillPoint < MaxPlayerRelationSkillPoint &&
						PlayerRelationSkillPoint >= MaxPlayerRelationSkillPoint)
					{
						CheckRelatedMonsterIsDie();
					}

					_battleUI.relationSkillPointGauge.fillAmount =
						(float)PlayerRelationSkillPoint / MaxPlayerRelationSkillPoint;
				}
				break;

			case ActorType.Enemy:
				{
					Debug.LogWarning(EnemyRelationSkillPoint);
					EnemyRelationSkillPoint += getPoint;
				}
				break;
		}
	}

	bool CheckHaveRelation(ActorType actorType, BaseActorObject actor)
	{
		if (actor.MonsterInfo == null)
		{
			return false;
		}

		if (actor.CurrentHp <= 0)
		{
			return false;
		}

		switch (actorType)
		{
			case ActorType.Player:
				{
					return _playerRelationActiveSkill.Casters.Contains(actor);
				}

			case ActorType.Enemy:
				{
					return false;
				}
		}

		return false;
	}

	public void AddRelationSkillPoint(ActorType actorType, BaseActorObject actor, RelationSkillPointType skillPointType)
	{
		switch (actorType)
		{
			case ActorType.Player:
				{
					if (_playerRelationActiveSkill == null)
					{
						return;
					}
				}
				break;

			case ActorType.Enemy:
				{
					if (_enemyRelationActiveSkill == null)
					{
						return;
					}
				}
				break;
		}

		if (!CheckHaveRelation(actorType, actor))
		{
			return;
		}

		int addPoint = 0;
		switch (skillPointType)
		{
			case RelationSkillPointType.Attack:
				addPoint = 1;
				break;
			case RelationSkillPointType.CriticalAttack:
				addPoint = 2;
				break;
			case RelationSkillPointType.AttackDodge:
				addPoint = 2;
				break;
			case RelationSkillPointType.Attacked:
				addPoint = 2;
				break;
			case RelationSkillPointType.Skill:
				addPoint = 4;
				break;
			case RelationSkillPointType.Skilled:
				addPoint = 2;
				break;
		}

		AddRelationSkillPoint(actorType, addPoint);
	}

	public void InitRelationActiveSkill(ActorType actorType, RelationInfo relationInfo, List<BaseActorObject> relationMemebers)
	{
		if (relationInfo.ActiveSkillInfo == null)
		{
			return;
		}

		if (relationInfo.ActiveSkillInfo.SkillInfo == null)
		{
			return;
		}

		var activeSkill = AddRelationActiveSkill(relationInfo.ActiveSkillInfo.SkillInfo);

		activeSkill.IsRelationSkill = true;
		activeSkill.InitSkill(relationInfo.ActiveSkillInfo.SkillInfo, 1, relationMemebers);

		int decreaseRequire = Mathf.FloorToInt(RelationInfo.GetRelativeSkillValue(relationMemebers) * 10f);

		switch (actorType)
		{
			case ActorType.Player:
				{
					_playerRelationActiveSkill = activeSkill;
					_playerRelationInfo = relationInfo;
					_playerRelationActiveSkillAttack = new BasicAttackInfo();
					_playerRelationActiveSkillAttack = _playerRelationActiveSkill.AttackInfo;

					MaxPlayerRelationSkillPoint = Mathf.Max(relationInfo.ActiveSkillInfo.SkillPointRequirement - decreaseRequire, 30);
				}
				break;
			case ActorType.Enemy:
				{
					_enemyRelationActiveSkill = activeSkill;
					_enemyRelationInfo = relationInfo;
					_enemyRelationActiveSkillAttack = new BasicAttackInfo();
					_enemyRelationActiveSkillAttack = _enemyRelationActiveSkill.AttackInfo;

					MaxEnemyRelationSkillPoint = Mathf.Max(relationInfo.ActiveSkillInfo.SkillPointRequirement - decreaseRequire, 30);
				}
				break;
		}
	}

	public BaseSkill AddRelationActiveSkill(SkillInfo skillInfo)
	{
		SkillType skillType = skillInfo.SkillType;

		BaseSkill activeSkill = null;

		switch (skillType)
		{
			case SkillType.Breath:
				activeSkill = new Breath();
				activeSkill.AttackInfo = new BreathAttackInfo();
				break;

			case SkillType.MiniGame:
				switch (skillInfo.Index.Slice(3))
				{
					case 000:
						activeSkill = new TouchAttack();
						break;
					case 002:
						activeSkill = new DiceAttack();
						break;
					default:
						activeSkill = new DiceAttack();
						break;
				}
				activeSkill.AttackInfo = new MiniGameAttackInfo();
				break;

			case SkillType.MultiHit:
				activeSkill = new MultiHit();
				break;

			case SkillType.ReduceDamage:
				activeSkill = new ReduceDamage();
				break;

			case SkillType.ReduceBreath:
				activeSkill = new ReduceBreath();
				break;

			case SkillType.RestoreHp:
				activeSkill = new RestoreHp();
				break;

			case SkillType.AbsorbAttack:
				activeSkill = new AbsorbAttack();
				break;

			case SkillType.RestoreHpAndAntiPoison:
				activeSkill = new RestoreHpAndAntiPoison();
				break;

			case SkillType.MassAttack:
				activeSkill = new MassAttack();
				break;

			case SkillType.Enhance:
				activeSkill = new Enhance();
				break;

			case SkillType.EnhanceCriticalSystem:
				activeSkill = new EnhanceCriticalSystem();
				break;

			case SkillType.BubbleRoulette:
				activeSkill = new BubbleRoulette();
				break;

			case SkillType.SacrificedEnhance:
				activeSkill = new SacrificedEnhance();
				break;

			case SkillType.EnhanceByAttackOrder:
				activeSkill = new EnhanceByAttackOrder();
				break;

			case SkillType.Fury:
				activeSkill = new Fury();
				break;

			case SkillType.DelayTurn:
				activeSkill = new DelayTurn();
				break;

			case SkillType.Polymorph:
				activeSkill = new Polymorph();
				break;

			case SkillType.ReduceDefence:
				activeSkill = new ReduceDefence();
				break;

			case SkillType.Poison:
				activeSkill = new Poison();
				break;

			case SkillType.DragAggro:
				activeSkill = new DragAggro();
				break;

			case SkillType.Charm:
				activeSkill = new Charm();
				break;

			case SkillType.Silence:
				activeSkill = new Silence();
				break;

			case SkillType.ReduceAttack:
				activeSkill = new ReduceAttack();
				break;

			case SkillType.Suicide:
				activeSkill = new Suicide();
				break;

			case SkillType.ResetCooltime:
				activeSkill = new ResetCooltime();
				break;

			case SkillType.Revive:
				activeSkill = new Revive();
				break;

			case SkillType.Survive:
				activeSkill = new Survive();
				break;

			case SkillType.Cleanse:
				activeSkill = new Cleanse();
				break;

			case SkillType.ImmuneDebuff:
				activeSkill = new ImmuneDebuff();
				break;

			case SkillType.ImmuneAttack:
				activeSkill = new ImmuneAttack();
				break;

			case SkillType.ReturnDamage:
				activeSkill = new ReturnDamage();
				break;

			case SkillType.CleanseAndPoison:
				activeSkill = new CleanseAndPoison();
				break;

			case SkillType.None:
			default:
				activeSkill = new Nothing();
				break;
		}

		return activeSkill;
	}

	private int _playerRelationSkillPoint;

	public int PlayerRelationSkillPoint
	{
		get
		{
			return _playerRelationSkillPoint;
		}
		set
		{
			_playerRelationSkillPoint = Mathf.Clamp(value, 0, MaxPlayerRelationSkillPoint);
		}
	}

	private int _maxPlayerRelationSkillPoint;

	public int MaxPlayerRelationSkillPoint
	{
		get
		{
			return _maxPlayerRelationSkillPoint;
		}
		set
		{
			_maxPlayerRelationSkillPoint = value;
		}
	}

	private int _enemyRelationSkillPoint;

	public int EnemyRelationSkillPoint
	{
		get
		{
			return _enemyRelationSkillPoint;
		}
		set
		{
			_enemyRelationSkillPoint = Mathf.Clamp(value, 0, MaxEnemyRelationSkillPoint);
		}
	}

	private int _maxEnemyRelationSkillPoint;
	private BaseSkill _playerRelationActiveSkill;
	private RelationInfo _playerRelationInfo;
	private BaseAttackInfo _playerRelationActiveSkillAttack;

	public int MaxEnemyRelationSkillPoint
	{
		get
		{
			return _maxEnemyRelationSkillPoint;
		}
		set
		{
			_maxEnemyRelationSkillPoint = value;
		}
	}

	private BaseSkill _enemyRelationActiveSkill;
	private RelationInfo _enemyRelationInfo;
	private BaseAttackInfo _enemyRelationActiveSkillAttack;

	public int CountOnMonsterDieSkill { get; internal set; }
	private PvpTurnInfo _currentPvpTrunInfo;

	public PvpTurnInfo CurrentPvpTrunInfo
	{
		get { return _currentPvpTrunInfo; }
		set { _currentPvpTrunInfo = value; }
	}

	private float _waitUntilThisTime;

	public float WaitUntilThisTime
	{
		get { return _waitUntilThisTime; }
		set
		{
			_waitUntilThisTime = Mathf.Max(_waitUntilThisTime, value);
		}
	}

	public bool _isSkillAttack;

	public bool IsSkillAttack
	{
		get { return _isSkillAttack; }
		set { _isSkillAttack = value; }
	}

	public float autoAttackRate;
	public float _elapsedTime;
	public Action update;

	public PlayType CurrentPlayType
	{
		get { return _currentPlayType; }
		set
		{
			_currentPlayType = value;
			autoButton.SetAutoButton(CurrentPlayType);
		}
	}

	private List<ClonedActorObject> _clonedActors;

	public List<ClonedActorObject> ClonedActors
	{
		get { return _clonedActors; }
		set { _clonedActors = value; }
	}

	public ClonedActorObject GetClonedActorObject()
	{
		for (int i = 0; i < ClonedActors.Count; i++)
		{
			if (ClonedActors[i].gameObject.activeInHierarchy)
			{
				continue;
			}

			return ClonedActors[i];
		}

		return MakeClonedActorObject();
	}

	private ClonedActorObject MakeClonedActorObject()
	{
		var actorObject = (NGUITools.AddChild(actorPanel.gameObject, clonedPrefab)).GetComponent<ClonedActorObject>();

		ClonedActors.Add(actorObject);

		return actorObject;
	}

	private List<DamageLabel> _damageLabels;

	public List<DamageLabel> DamageLabels
	{
		get { return _damageLabels; }
		set { _damageLabels = value; }
	}

	private DamageLabel MakeDamageLabel()
	{
		var damageEffectGo = NGUITools.AddChild(actorPanelEffect, damageEffect).GetComponent<DamageLabel>();
		damageEffectGo.uiLabel.fontSize = 50;
		DamageLabels.Add(damageEffectGo);
		return damageEffectGo;
	}

	public DamageLabel GetDamageLabel()
	{
		for (int i = 0; i < DamageLabels.Count; i++)
		{
			if (DamageLabels[i].gameObject.activeInHierarchy)
			{
				continue;
			}

			DamageLabels[i].uiLabel.fontSize = 50;

			return DamageLabels[i];
		}

		return MakeDamageLabel();
	}

	private List<SpeechBalloon> _speechBalloons;

	public IEnumerator PlaySpeechBalloon(BaseActorObject actor, string text, float delayTime = 0f)
	{
		yield return new WaitForSeconds(delayTime);

		SpeechBalloon speechBalloon = null;

		var depth = 3800 + actor.ActorUI.monsterTextures.depth;

		for (int i = 0; i < _speechBalloons.Count; i++)
		{
			if (_speechBalloons[i].target == actor)
			{
				_speechBalloons[i].Hide();
			}

			if (!_speechBalloons[i].IsPlaying)
			{
				speechBalloon = _speechBalloons[i];

				break;
			}

			depth += 3;
		}

		if (speechBalloon == null)
		{
			speechBalloon = (NGUITools.AddChild(
				actorPanelEffect, speechEffect)).GetComponent<SpeechBalloon>();

			_speechBalloons.Add(speechBalloon);
		}

		speechBalloon.SetSpeech(text, depth, actor);
	}

	private Dictionary<int, List<BasicAttackEffect>> _basicAttackEffects;

	public void PlayBasicAttackEffect(BaseAttackInfo attackInfo, BaseActorObject target, int attackIndex)
	{
		if (!_basicAttackEffects.ContainsKey(attackIndex))
		{
			_basicAttackEffects.Add(attackIndex, new List<BasicAttackEffect>());
		}

		var basicAttackEffects = _basicAttackEffects[attackIndex];

		BasicAttackEffect basicAttackEffect = null;

		for (int i = 0; i < basicAttackEffects.Count; i++)
		{
			if (!basicAttackEffects[i].IsPlaying)
			{
				basicAttackEffect = basicAttackEffects[i];

				break;
			}
		}

		if (basicAttackEffect == null)
		{
			basicAttackEffect = MakeBasicAttackEffect(attackIndex);
		}

		basicAttackEffect.AttackInfo = attackInfo;
		basicAttackEffect.Defender = target;

		basicAttackEffect.Play();
	}

	private BasicAttackEffect MakeBasicAttackEffect(int attackIndex)
	{
		if (!_basicAttackEffects.ContainsKey(attackIndex))
		{
			_basicAttackEffects.Add(attackIndex,
				new List<BasicAttackEffect>());
		}

		var basicAttackEffect =
			(NGUITools.AddChild(actorPanelEffect,
				baseAttackEffects[Mathf.Clamp(attackIndex - 1, 0, baseAttackEffects.Length - 1)]))
				.GetComponent<BasicAttackEffect>();

		_basicAttackEffects[attackIndex].Add(basicAttackEffect);

		return basicAttackEffect;
	}

	private void OnEnable()
	{
		battleCover.gameObject.SetActive(true);
	}

	private void OnDisable()
	{
		battleCover.gameObject.SetActive(true);
	}

	private void Awake()
	{
		Instance = this;

		_battleUI = gameObject.GetComponent<BattleUI>();

		labelEffect.Init();

		DetailTarget = new List<BaseActorObject>();
		DamageLabels = new List<DamageLabel>();
		ClonedActors = new List<ClonedActorObject>();
		_speechBalloons = new List<SpeechBalloon>();
		_basicAttackEffects = new Dictionary<int, List<BasicAttackEffect>>();
		EffectPrefabs = new Dictionary<string, GameObject>();
	}

	private void OnDestroy()
	{
		switch (CurrentPlayType)
		{
			case PlayType.Manual:
				PlayerPrefs.SetInt("auto", 0);
				break;

			case PlayType.AutoForCommon:
				PlayerPrefs.SetInt("auto", 1);
				break;
		}

		Instance = null;

		_battleUI.background.mainTexture = null;
	}

	private void Start()
	{
		for (int i = 0; i < _playerActors.Count; i++)
		{
			_playerActors[i].ActorUI.cachedPosition = actorPanel.playerActorPositions[i].localPosition;
			_playerActors[i].ActorUI.SendMessage("InitButton", _playerActorButtons[i]);
			_playerActors[i].Position = i;
		}

		for (int i = 0; i < _enemyActors.Count; i++)
		{
			_enemyActors[i].ActorUI.cachedPosition = actorPanel.enemyActorPositions[i].localPosition;
			_enemyActors[i].Position = i;
		}

		StartCoroutine(InitScene());
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			if (PopUpLogic.Instance._currentPopUp == (int)PopUpMenu.None)
			{
				Pause();
			}
			else if (PopUpLogic.Instance._currentPopUp == (int)PopUpMenu.CommonPause)
			{
				PopUpLogic.Instance.GetSubMenu(PopUpMenu.CommonPause).GetComponent<CommonPausePopUpUI>().OnClickFirstButton();
			}
		}

		if (DetailTarget.Count > 0)
		{
			skillDetailObject.SetSkillDetail(DetailTarget.First(), true);
		}
		else
		{
			skillDetailObject.SetSkillDetail(null, false);
		}

		_prevDetailTargetCount = DetailTarget.Count;

		if (update != null)
		{
			update();
		}
	}

	private void UpdateAim()
	{
		if (AimedTarget == null)
		{
			if (aim.activeSelf)
			{
				aim.SetActive(false);
			}
		}
		else
		{
			if (!aim.activeSelf)
			{
				aim.SetActive(true);
			}

			aim.transform.localPosition = _aimedTarget.transform.localPosition + new Vector3(0f, 128f, -10f);
		}
	}

	private void UpdateForPvpServer()
	{
		UpdateAim();

		if (_whoHasTurn == ActorType.System)
		{
			return;
		}

		if (TotalTurnCount < 1)
		{
			return;
		}

		if (IsSkillAttack)
		{
			return;
		}

		_elapsedTime += Time.deltaTime;

		if (_elapsedTime < autoAttackRate)
		{
			return;
		}

		_elapsedTime = 0f;

		DoPvpPlay();
	}

	private void UpdateForPvpClient()
	{
		if (IsRunOutTime)
		{
			if (!CachedIsRunOutTime)
			{
				CachedIsRunOutTime = true;
				StartCoroutine(Lose());
			}

			return;
		}

		RemainTime = TimeSpan.FromSeconds(
			Mathf.RoundToInt((float)(MaxPvpPlayTime.TotalSeconds - (Time.realtimeSinceStartup - StartAt))));

		BattleUI.round.text = RemainTime.ToString();

		UpdateAim();

		if (CurrentPlayType != PlayType.AutoForPvp)
		{
			return;
		}

		if (IsSkillAttack)
		{
			return;
		}

		_elapsedTime += Time.smoothDeltaTime;

		if (_elapsedTime < autoAttackRate)
		{
			return;
		}

		_elapsedTime = 0f;

		switch (_whoHasTurn)
		{
			case ActorType.Player:
				{
					if (IsAllEnemyDead())
					{
						return;
					}

					if (CanRelationSkill(ActorType.Player))
					{
						BeginRelationSkill(ActorType.Player);
						return;
					}

					DoNextAutoPlay(_playerActors, PlayerAttackOrder);
				}
				break;

			case ActorType.Enemy:
				{
					if (CanRelationSkill(ActorType.Enemy))
					{
						Debug.LogWarning("BeginRelationSkill");
						BeginRelationSkill(ActorType.Enemy);
						return;
					}

					DoNextAutoPlay(_enemyActors, EnemyAttackOrder);
				}
				break;
		}
	}

	private void UpdateForCommonBattle()
	{
		UpdateAim();

		if (IsSkillAttack)
		{
			return;
		}

		if (_whoHasTurn == ActorType.Player)
		{
			if (CurrentPlayType != PlayType.AutoForCommon)
			{
				return;
			}

			_elapsedTime += Time.smoothDeltaTime;

			if (_elapsedTime < autoAttackRate)
			{
				return;
			}

			_elapsedTime = 0f;

			if (IsAllEnemyDead())
			{
				return;
			}

			if (CanRelationSkill(ActorType.Player))
			{
				BeginRelationSkill(ActorType.Player);
				return;
			}

			DoNextAutoPlay(_playerActors, PlayerAttackOrder);
		}
		else if (_whoHasTurn == ActorType.Enemy)
		{
			_elapsedTime += Time.deltaTime;

			if (_elapsedTime < autoAttackRate)
			{
				return;
			}

			_elapsedTime = 0f;

			DoNextAutoPlay(_enemyActors, EnemyAttackOrder);
		}
	}

	private bool IsAllEnemyDead()
	{
		for (int i = 0; i < _enemyActors.Count; i++)
		{
			if (_enemyActors[i].MonsterInfo != null && _enemyActors[i].CurrentHp > 0)
			{
				return false;
			}
		}

		return true;
	}

	private void DoNextAutoPlay(List<BaseActorObject> actors, int[] attackOrder)
	{
		for (int i = 0; i < actors.Count; i++)
		{
			var index = Array.IndexOf(attackOrder, i);

			if (index < 0)
			{
				continue;
			}

			if (actors[index].MonsterInfo == null)
			{
				continue;
			}

			if (actors[index].CurrentHp <= 0)
			{
				continue;
			}

			if (!actors[index].EnableAction)
			{
				continue;
			}

			actors[index].DoAutoPlay();
			return;
		}
	}

	[HideInInspector] public ActorContainer actorPanel;

	[HideInInspector]
	public GameObject battleUIRoot,
		foregroundPanel,
		backgroundPanel,
		actorPanelEffect;

	[HideInInspector] public ShakeEffect shakeEffect;
	[HideInInspector] public BulletEffect bulletEffect;

	[HideInInspector] public SkillCutInEffect skillCutInEffect;

	private BattleUI _battleUI;

	public ActorType _whoHasTurn;

	public PlayType _currentPlayType;

	private ActType _actType;

	public ActorType WhoHasTurn
	{
		get { return _whoHasTurn; }
		set { _whoHasTurn = value; }
	}

	public ActType ActType
	{
		get
		{
			return _actType;
		}
		set
		{
			_actType = value;
		}
	}

	private BaseActorObject _aimedTarget;

	private List<BaseActorObject> _detailTarget;
	private int _prevDetailTargetCount;

	public List<BaseActorObject> DetailTarget
	{
		get
		{
			return _detailTarget;
		}
		set
		{
			_detailTarget = value;
		}
	}

	public BattleUI BattleUI
	{
		get { return _battleUI; }
	}

	public CameraFollowEffect actorCamera;

	public Camera uiCamera;

	public GameObject aim;
	public GameObject skillIndicator;
	public GameObject skipTurnIndicator;

	[HideInInspector]
	public UISprite battleCover;

	public GameObject tempEffect;

	public BossUI bossUI;
	public LabelEffect labelEffect;

	public List<BaseActorObject> _playerActors;

	public List<BaseActorObject> _enemyActors;

	public List<PlayerActorButton> _playerActorButtons;

	public BaseActorObject AimedTarget
	{
		get
		{
			if (_aimedTarget != null && _aimedTarget.CurrentHp > 0)
			{
				return _aimedTarget;
			}
			else
			{
				_aimedTarget = null;

				return null;
			}
		}
		set
		{
			_aimedTarget = (value != AimedTarget) ? (value) : null;

			if (AimedTarget == null)
			{
				return;
			}

			aim.GetComponent<PlaySound>().Play();
			this.bossUI.SetBossUI(AimedTarget, AimedTarget.CurrentHp, AimedTarget.CurrentHp);
		}
	}

	public SkillDetailObject skillDetailObject;

	public AutoButton autoButton;
	public GameObject skipButton;
	public GameObject dropItem;

	public int _dropItemCount;

	public int DropItemCount
	{
		get { return _dropItemCount; }
		set
		{
			_dropItemCount = value;
			_battleUI.item.text = DropItemCount.ToString("N0");
		}
	}

	public int _totalTurnCount;

	public int TotalTurnCount
	{
		get { return _totalTurnCount; }
		set
		{
			_totalTurnCount = value;
			_battleUI.gold.text = TotalTurnCount.ToString("N0");
		}
	}

	private float _recentAttackTime;

	public float RecentAttackTime
	{
		get { return _recentAttackTime; }
		set { _recentAttackTime = value; }
	}

	private float _recentInfrontAttackTime;

	public float RecentInfrontAttackTime
	{
		get { return _recentInfrontAttackTime; }
		set { _recentInfrontAttackTime = value; }
	}

	public Combo clonedComboEffect;

	public void SetCombo(int combo)
	{
		ResourceController.Instance.MakeEffect(
			"ComboHitEffect",
			new Vector3(-180f + combo.ToString().Length * 36f + 20f, 420f, -50f),
			battleUIRoot);

		if (clonedComboEffect == null)
		{
			clonedComboEffect = NGUITools.AddChild(battleUIRoot, ResourceController.Instance.Effects["ComboEffect"]).GetComponent<Combo>();

			clonedComboEffect.transform.localPosition = new Vector3(-180f, 420f, 0f);
		}

		clonedComboEffect.damage = combo++;
		clonedComboEffect.Play();
	}

	public float rountStartAt;

	public int _roundTurnCount;

	private int _goldReward;

	public int GoldReward
	{
		get { return _goldReward; }
		set { _goldReward = value; }
	}

	private List<RewardInfo> _rewardInfos;

	public List<RewardInfo> RewardInfos
	{
		get { return _rewardInfos; }
		set { _rewardInfos = value; }
	}

	public bool onCriticalSystem;

	public void DoPvpPlay()
	{
		try
		{
			if (CurrentPvpTrunInfo == null)
			{
				CurrentPvpTrunInfo = DataController.Instance.CurrentBattleInfo.GetPvpTurnInfo(TotalTurnCount);
			}
			else if (CurrentPvpTrunInfo.Turn != TotalTurnCount)
			{
				CurrentPvpTrunInfo = DataController.Instance.CurrentBattleInfo.GetPvpTurnInfo(TotalTurnCount);
			}

			if (CurrentPvpTrunInfo.IsLastAction)
			{
				CurrentPvpTrunInfo.ActionIndex = 0;
			}

			switch (WhoHasTurn)
			{
				case ActorType.Player:
					{
						var actionInfo = CurrentPvpTrunInfo.NextPlayerActionInfo;

						if (actionInfo == null)
						{
							return;
						}

						if (!_playerActors[actionInfo.Caster].EnableAction)
						{
							return;
						}

						_playerActors[actionInfo.Caster].DoAutoPlay(actionInfo);

						CurrentPvpTrunInfo.ActionIndex += 1;
					}
					break;
				case ActorType.Enemy:
					{
						var actionInfo = CurrentPvpTrunInfo.NextEnemyActionInfo;

						if (actionInfo == null)
						{
							return;
						}

						if (!_enemyActors[actionInfo.Caster].EnableAction)
						{
							return;
						}

						_enemyActors[actionInfo.Caster].DoAutoPlay(actionInfo);

						CurrentPvpTrunInfo.ActionIndex += 1;
					}
					break;
			}
		}

		catch (Exception)
		{
			PopUpLogic.Instance.OpenPopUp(
				PopUpMenu.NormalMessage,
				"Error",
				"ERROR is occurred",
				new ButtonInfo(
					"Confirm",
					ButtonType.PositiveButton,
					() =>
					{
						PopUpLogic.Instance.ClosePopUp();

						DataController.Instance.MoveScene =
							new MoveScene(MainMenu.Pvp, 0);

						SceneController.Instance.SendMessage("LoadScene", Scene.Menu);
					}
				)
			);
		}
	}

	public void SetAutoPlay()
	{
		switch (CurrentPlayType)
		{
			case PlayType.Manual:
				{
					CurrentPlayType = PlayType.AutoForCommon;

					if (WhoHasTurn != ActorType.Player)
					{
						return;
					}

					for (int i = 0; i < _playerActors.Count; i++)
					{
						if (_playerActors[i].MonsterInfo == null)
						{
							continue;
						}

						if (_playerActors[i].CurrentHp <= 0)
						{
							continue;
						}

						if (!_playerActors[i].EnableAction)
						{
							continue;
						}

						_playerActors[i].ActorUI.WaitForNextTurn();
					}
				}
				break;

			case PlayType.AutoForCommon:
				{
					CurrentPlayType = PlayType.Manual;

					if (WhoHasTurn != ActorType.Player)
					{
						return;
					}

					for (int i = 0; i < _playerActors.Count; i++)
					{
						if (_playerActors[i].MonsterInfo == null)
						{
							continue;
						}

						if (_playerActors[i].CurrentHp <= 0)
						{
							continue;
						}

						if (!_playerActors[i].EnableAction)
						{
							continue;
						}

						_playerActors[i].ReadyForTurn();
					}
				}
				break;
		}
	}

	public void ClickAllDefence()
	{
		if (_whoHasTurn != ActorType.Player)
		{
			return;
		}

		if (CurrentPlayType != PlayType.Manual)
		{
			return;
		}

		LeanTween.scale(
			skipButton,
			new Vector3(0.9f, 0.9f, 1f),
			0.1f)
			.setLoopPingPong(1);

		for (int i = 0; i < _playerActors.Count; i++)
		{
			if (_playerActors[i].MonsterInfo == null)
			{
				continue;
			}

			if (_playerActors[i].CurrentHp <= 0)
			{
				continue;
			}

			if (!_playerActors[i].EnableAction)
			{
				continue;
			}

			_playerActors[i].SkilpThisTurn();
		}
	}

	public override IEnumerator InitScene()
	{
		PlayerStackCount = 6;
		EnemyStackCount = 6;

		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		UICamera.mainCamera.GetComponent<UICamera>().allowMultiTouch = true;

		DestroyImmediate(dropItem);

		AimedTarget = null;
		bossUI.gameObject.SetActive(false);
		actorCamera.Reset();

		int stageIndex = DataController.Instance.CurrentBattleInfo.StageId.ToInt() % 100 - 1;

		DropItemCount = 0;

		ActType =
			(ActType)
			DataController.Instance.CurrentBattleInfo.ActId.ToInt().Slice(1, 2);

		_battleUI.miniGameTimer.text = string.Empty;

		_battleUI.relationSkillPointGauge.fillAmount = 0f;
		_battleUI.relationSkillBox.Close();

		_battleUI.background.mainTexture
			= ResourceController.Instance.MakeBattleBackgroundTexture(
				DataController.Instance.CurrentBattleInfo.Background);

		var preLoadEffects = new List<string>();

		preLoadEffects.Add("StatusEffect_001");
		preLoadEffects.Add("SkillActivateEffect_007");
		preLoadEffects.Add("ComboEffect");
		preLoadEffects.Add("ItemDropEffect");
		preLoadEffects.Add("GoldDropEffect_0");
		preLoadEffects.Add("GoldDropEffect_1");
		preLoadEffects.Add("MonsterDrop_0");
		preLoadEffects.Add("MonsterDrop_1");
		preLoadEffects.Add("MonsterDrop_2");

		yield return StartCoroutine(ResourceController.Instance.PreLoadEffects(preLoadEffects));

		int environmentEffectId = (DataController.Instance.GetActInfo(DataController.Instance.CurrentBattleInfo.ActId)
			.Stages[stageIndex].EnvionmentEffectId);

		_battleUI.environmentEffects = environmentEffectId > 0
										? DataController.Instance.EnvironmentEffects.ContainsKey(environmentEffectId)
											? DataController.Instance.EnvironmentEffects[environmentEffectId]
											: null
										: null;

		_battleUI.SetEnvironmentEffects();

		RewardInfos = new List<RewardInfo>();
		GoldReward = 0;

		PlayerDeck = null;

		if (DataController.Instance.CurrentBattleInfo.ActId == CommonValue.TutorialActId)
		{
			CurrentPlayType = PlayType.Tutorial;
			skipButton.SetActive(false);
			DataController.Instance.OnWait = false;
			_battleUI.menuButton.SetActive(false);
			autoButton.gameObject.SetActive(false);

			this.update = UpdateForCommonBattle;

			if (DataController.Instance.CurrentBattleInfo.StageId == CommonValue.FirstTutorialStageId)
			{
				PlayerLeaderPosition = 0;

				PlayerAttackOrder = new[] { 0, 1, 2, 3, 4, 5 };
			}

			else
			{
				PlayerDeck =
					DataController.Instance.Player.PvpDeck;

				PlayerDeck.GetMatchedRelationInfos();

				PlayerLeaderPosition = PlayerDeck.LeaderPosition;
				PlayerAttackOrder = PlayerDeck.AttackOrder;
			}
		}

		else if (DataController.Instance.CurrentBattleInfo.ActId == CommonValue.PvpActId)
		{
			CurrentPlayType = PlayType.AutoForPvp;
			InitPvpTimer();
			skipButton.SetActive(false);
			_battleUI.menuButton.SetActive(true);
			autoButton.gameObject.SetActive(true);

			autoButton.lockIcon.gameObject.SetActive(false);
			autoButton.GetComponent<BoxCollider>().enabled = false;

			this.update = UpdateForPvpClient;

			PlayerDeck =
				DataController.Instance.Player.PvpDeck;

			PlayerDeck.GetMatchedRelationInfos();

			PlayerLeaderPosition = PlayerDeck.LeaderPosition;
			PlayerAttackOrder = PlayerDeck.AttackOrder;
		}

		else
		{
			_battleUI.menuButton.SetActive(true);
			autoButton.gameObject.SetActive(true);
			skipButton.SetActive(true);

			if (DataController.Instance.Player.TeamLevel < CommonValue.MinimumTeamLevelForAutoPlay)
			{
				CurrentPlayType = PlayType.Manual;

				autoButton.lockIcon.gameObject.SetActive(true);
				autoButton.GetComponent<BoxCollider>().enabled = false;
			}

			else
			{
				if (PlayerPrefs.HasKey("auto"))
				{
					CurrentPlayType =
						(PlayerPrefs.GetInt("auto") == 1) ?
						PlayType.AutoForCommon :
						PlayType.Manual;
				}
				else
				{
					CurrentPlayType = PlayType.Manual;
				}

				autoButton.lockIcon.gameObject.SetActive(false);
				autoButton.GetComponent<BoxCollider>().enabled = true;
			}

			this.update = UpdateForCommonBattle;

			PlayerDeck =
				DataController.Instance.Player.CurrentDeck;

			PlayerDeck.GetMatchedRelationInfos();

			PlayerLeaderPosition = PlayerDeck.LeaderPosition;
			PlayerAttackOrder = PlayerDeck.AttackOrder;
		}

		EnemyLeaderPosition =
			DataController.Instance.CurrentBattleInfo.LeaderPosition;
		EnemyAttackOrder =
			DataController.Instance.CurrentBattleInfo.AttackOrder;

		yield return null;

		if (PlayerDeck != null)
		{
			for (int i = 0; i < PlayerDeck.Monsters.Length; i++)
			{
				_playerActors[i].InitActor(
					!string.IsNullOrEmpty(PlayerDeck.Monsters[i]) ?
						DataController.Instance.Player.Monsters[PlayerDeck.Monsters[i]] :
						null);
			}

			_playerActors[HelperPosition].InitActor(
				DataController.Instance.HelperInfo != null ?
					DataController.Instance.HelperInfo.LeaderMonster :
					null);

			if (_playerActors[PlayerLeaderPosition].MonsterInfo.LeaderSkill != null)
			{
				_playerActors[PlayerLeaderPosition].InitLeaderSkill(
					_playerActors[PlayerLeaderPosition].MonsterInfo.LeaderSkill);

				yield return StartCoroutine(_playerActors[PlayerLeaderPosition].LeaderSkill.DoSkill());
			}

			if (_playerActors[HelperPosition].MonsterInfo != null)
			{
				if (DataController.Instance.HelperInfo.FriendType == Owner.Friend
					|| DataController.Instance.HelperInfo.FriendType == Owner.Soldier)
				{
					if (_playerActors[HelperPosition].MonsterInfo.LeaderSkill != null)
					{
						_playerActors[HelperPosition].InitLeaderSkill(
							_playerActors[HelperPosition].MonsterInfo.LeaderSkill);

						yield return StartCoroutine(_playerActors[HelperPosition].LeaderSkill.DoSkill());
					}
				}
			}

			if (PlayerDeck.MatchedRelations.Count > 0)
			{
				var relationMembers = new List<BaseActorObject>();

				RelationInfo matchedRelation = null;

				for (int i = 0; i < PlayerDeck.MatchedRelations.Count; i++)
				{
					if (DataController.Instance.Relations[PlayerDeck.MatchedRelations[i]].ActiveSkillInfo == null)
					{
						continue;
					}

					if (DataController.Instance.Relations[PlayerDeck.MatchedRelations[i]].ActiveSkillInfo.SkillInfo == null)
					{
						continue;
					}

					if (matchedRelation == null)
					{
						matchedRelation =
							DataController.Instance.Relations[PlayerDeck.MatchedRelations[i]];
					}
					else
					{
						if (matchedRelation.ActiveSkillInfo.Priority <=
							DataController.Instance.Relations[PlayerDeck.MatchedRelations[i]].ActiveSkillInfo.Priority)
						{
							continue;
						}

						matchedRelation =
							DataController.Instance.Relations[PlayerDeck.MatchedRelations[i]];
					}
				}

				if (matchedRelation != null)
				{
					for (int j = 0; j < 5; j++)
					{
						if (_playerActors[j].MonsterInfo == null)
						{
							continue;
						}

						if (matchedRelation.MonsterIndexes.Contains(
								_playerActors[j].MonsterInfo.MonsterGroup))
						{
							relationMembers.Add(_playerActors[j]);
						}
					}

					InitRelationActiveSkill(
						ActorType.Player,
						matchedRelation,
						relationMembers);
				}
			}
		}

		else
		{
			for (int i = 0; i < _playerActors.Count; i++)
			{
				var temp = new MonsterInfo();

				switch (i)
				{
					case 0:
						temp.InitMonsterInfo(
							Owner.Soldier,
							03,
							72000,
							1,
							0,
							"000000000000000000000000000000000000");
						break;
					case 1:
						temp.InitMonsterInfo(
							Owner.Soldier,
							06,
							72000,
							1,
							0,
							"000000000000000000000000000000000000");
						break;
					case 2:
						temp.InitMonsterInfo(
							Owner.Soldier,
							12,
							00000,
							1,
							0,
							"000000000000000000000000000000000000");
						break;
					case 3:
						temp.InitMonsterInfo(
							Owner.Soldier,
							31,
							96000,
							1,
							0,
							"000000000000000000000000000000000000");
						break;
					case 4:
						temp.InitMonsterInfo(
							Owner.Soldier,
							18,
							00000,
							1,
							0,
							"000000000000000000000000000000000000");
						break;

					case 5:
						temp.InitMonsterInfo(
							Owner.Soldier,
							47,
							00000,
							1,
							0,
							"000000000000000000000000000000000000");
						break;
				}

				_playerActors[i].InitActor(temp);
			}

			if (_playerActors[PlayerLeaderPosition].MonsterInfo.LeaderSkill != null)
			{
				_playerActors[PlayerLeaderPosition].InitLeaderSkill(_playerActors[PlayerLeaderPosition].MonsterInfo.LeaderSkill);

				yield return StartCoroutine(_playerActors[PlayerLeaderPosition].LeaderSkill.DoSkill());
			}

			if (_playerActors[HelperPosition].MonsterInfo != null)
			{
				if (_playerActors[HelperPosition].MonsterInfo.LeaderSkill != null)
				{
					_playerActors[HelperPosition].InitLeaderSkill(_playerActors[HelperPosition].MonsterInfo.LeaderSkill);

					yield return StartCoroutine(_playerActors[HelperPosition].LeaderSkill.DoSkill());
				}
			}
		}

		skillCutInEffect.Init();

		yield return null;

		for (int i = 0; i < _playerActors.Count; i++)
		{
			if (_playerActors[i].MonsterInfo != null)
			{
				MakeDamageLabel().Hide();

				MakeBasicAttackEffect(
					_playerActors[i].MonsterInfo.AttackEffectIndex).Hide();

				var cutIndex = _playerActors[i].MonsterInfo.CutInIndex;

				if (cutIndex > 0)
				{
					skillCutInEffect.PreLoadImage(cutIndex);
				}
			}

			_playerActors[i].WaitForNextTurn();
			yield return null;
		}

		for (int i = 0; i < _playerActors.Count; i++)
		{
			if (_playerActors[i].MonsterInfo == null)
			{
				continue;
			}

			_playerActors[i].SendMessage("UpdateHp");
		}

		_whoHasTurn = ActorType.System;

		TotalTurnCount = 0;

		yield return new WaitForSeconds(1f);

		StartCoroutine(SceneController.Instance.OutSceneLoading(0f));

		SceneController.Instance.screenBlock.GetComponent<UIEventTrigger>().Reset();

		SceneController.Instance.screenBlock.enabled = false;

		yield return new WaitForSeconds(0.2f);

		StartCoroutine("MoveNextBattle");
	}

	private IEnumerator MoveNextBattle()
	{
		AimedTarget = null;

		while (_enemyActors.Count(l =>
			   l.CurrentHp == 0 && l.ActorUI.CurrentStatus == AnimationType.Die
			   && l.ActorUI._onAnimationPlay) > 0)
		{
			yield return null;
		}

		while (IsSkillAttack)
		{
			yield return null;
		}

		while (Time.realtimeSinceStartup < WaitUntilThisTime)
		{
			yield return null;
		}

		if (Time.realtimeSinceStartup < _recentAttackTime + 1.5f)
		{
			yield return new WaitForSeconds(1.5f + _recentAttackTime - Time.realtimeSinceStartup);
		}

		if (dropItem != null)
		{
			dropItem.SendMessage("GetItem");
			BattleLogic.Instance.DropItemCount++;
			DestroyImmediate(dropItem);

			yield return new WaitForSeconds(2f);
		}

		DataController.Instance.CurrentBattleInfo.CurrentBattleIndex++;
		actorCamera.Reset();

		if (DataController.Instance.CurrentBattleInfo.CurrentBattleIndex > 0)
		{
			PlayerActorOut();
			yield return new WaitForSeconds(0.3f);
		}

		yield return null;

		if (CurrentPlayType == PlayType.AutoForPvp)
		{
			_battleUI.nextBattle.Play(true);

			labelEffect.SetLabelEffect("PVP BATTLE ");
			_battleUI.round.text = "PVP";

			yield return new WaitForSeconds(0.2f);
		}

		else if (DataController.Instance.CurrentBattleInfo.CurrentBattleIndex <
			DataController.Instance.CurrentBattleInfo.LastBattleIndex)
		{
			if (DataController.Instance.CurrentBattleInfo.CurrentBattleIndex == 0)
			{
				AudioController._instance.Play(
					AudioType.Bgm,
					SceneController.Instance.battleBGM[UnityEngine.Random.Range(0, SceneController.Instance.battleBGM.Length)],
					0,
					true,
					0.5f);
			}
			_battleUI.nextBattle.Play(true);

			var builder = new StringBuilder();

			builder.Append("ROUND ");
			builder.Append((DataController.Instance.CurrentBattleInfo.CurrentBattleIndex + 1).ToString("00"));
			builder.Append("/");
			builder.Append((DataController.Instance.CurrentBattleInfo.LastBattleIndex + 1).ToString("00"));

			labelEffect.SetLabelEffect(builder.ToString());

			_battleUI.round.text = "ROUND " +
								   (DataController.Instance.CurrentBattleInfo.CurrentBattleIndex + 1).ToString();

			yield return new WaitForSeconds(0.2f);
		}

		else
		{
			_battleUI.nextBattle.Play(true);

			AudioController._instance.Play(
				AudioType.Bgm,
				SceneController.Instance.bossBGM[UnityEngine.Random.Range(0, SceneController.Instance.bossBGM.Length)],
				0,
				true,
				0.5f);

			labelEffect.SetLabelEffect("BOSS BATTLE");
			_battleUI.round.text = "BOSS";

			yield return new WaitForSeconds(0.2f);
		}

		battleCover.gameObject.SetActive(false);

		for (int i = 0; i < _enemyActors.Count; i++)
		{
			_enemyActors[i].InitActor(null);
		}

		yield return Resources.UnloadUnusedAssets();
		GC.Collect();

		for (int i = 0; i < DataController.Instance.CurrentBattleInfo.CurrentBattleInfos.Count; i++)
		{
			_enemyActors[DataController.Instance.CurrentBattleInfo.CurrentBattleInfos[i].Position]
				.InitActor(DataController.Instance.CurrentBattleInfo.CurrentBattleInfos[i]);
		}

		if (CurrentPlayType == PlayType.AutoForPvp)
		{
			if (_enemyActors[EnemyLeaderPosition].MonsterInfo != null
				&& _enemyActors[EnemyLeaderPosition].MonsterInfo.LeaderSkill != null)
			{
				_enemyActors[EnemyLeaderPosition].InitLeaderSkill(_enemyActors[EnemyLeaderPosition].MonsterInfo.LeaderSkill);

				yield return StartCoroutine(_enemyActors[EnemyLeaderPosition].LeaderSkill.DoSkill());
			}
		}

		else
		{
			for (int i = 0; i < _enemyActors.Count; i++)
			{
				if (_enemyActors[i].MonsterInfo == null)
				{
					continue;
				}

				_enemyActors[i].SendMessage("UpdateHp");
			}
		}

		for (int i = 0; i < _playerActors.Count; i++)
		{
			LeanTween.cancel(_playerActors[i].gameObject);
			_playerActors[i].transform.localPosition = new Vector3(-1000f, 50f, 0);
		}

		for (int i = 0; i < _enemyActors.Count; i++)
		{
			LeanTween.cancel(_enemyActors[i].gameObject);
			_enemyActors[i].transform.localPosition = new Vector3(1000f, 150f, 0);
		}

		if (ActType != ActType.GoAndStop && DataController.Instance.CurrentBattleInfo.CurrentBattleIndex > 0)
		{
			var url = "Server.php";

			var wwwForm = new WWWForm();
			wwwForm.AddField("proc", 51);
			wwwForm.AddField("user_id", DataController.Instance.Player.Id);
			wwwForm.AddField("progress_turn", TotalTurnCount);
			wwwForm.AddField("alive_all", _playerActors.Count(l => l.MonsterInfo != null && !(l.CurrentHp > 0)) == 0 ? 1 : 0);
			wwwForm.AddField("stage_round", DataController.Instance.CurrentBattleInfo.CurrentBattleIndex);
			wwwForm.AddField("type", 1);

			NetworkController.Instance.SendToGameServer(url, wwwForm);
		}

		yield return new WaitForSeconds(0.5f);

		if (CurrentPlayType == PlayType.AutoForPvp)
		{
			ResourceController.Instance.MakeEffect("BossBattleEffect", default(Vector3));

			bossUI.SetBossUI(
				_enemyActors[0],
				_enemyActors[0].CurrentHp,
				_enemyActors[0].CurrentHp);
		}

		StartCoroutine(MoveActorsIn());

		yield return new WaitForSeconds(0.6f);

		rountStartAt = RealTime.time;

		_roundTurnCount = 0;
		_whoHasTurn = ActorType.System;

		for (int i = 0; i < _enemyActors.Count; i++)
		{
			if (_enemyActors[i].MonsterInfo == null)
			{
				continue;
			}

			if (_enemyActors[i].CurrentHp <= 0)
			{
				continue;
			}

			// Battle Pattern

			var preemptiveAttackSkillInfos = _enemyActors[i].MonsterInfo.Patterns.Where(
				l =>
					l.Patterns.Count(m => m.Type == PatternType.PreemptiveAttack) > 0).ToList();

			for (int k = 0; k < preemptiveAttackSkillInfos.Count; k++)
			{
				StartCoroutine(
					PlaySpeechBalloon(
						_enemyActors[i],
						preemptiveAttackSkillInfos[k].SpeechAtActivated,
						0));

				if (!preemptiveAttackSkillInfos[k].ActiveSkill
						.CanDoSkillNow())
				{
					continue;
				}

				if (preemptiveAttackSkillInfos[k].XmlDialogId > 0)
				{
					yield return new WaitForSeconds(0.4f);

					CutInDialogController.Instance.
										 StartDialog(
											 DialogDataType.Xml,
											 preemptiveAttackSkillInfos[k].
																		  XmlDialogId);
				}

				while (CutInDialogController.Instance.onDialog)
				{
					yield return null;
				}

				if (preemptiveAttackSkillInfos[k].VoiceIndex != 0)
				{
					string idString = preemptiveAttackSkillInfos[k].VoiceIndex.ToString("0000");

					CommonValue.PlayVoiceSound(idString, 0.1f, AudioType.Effect);
				}

				yield return new WaitForSeconds(0.2f);

				switch (preemptiveAttackSkillInfos[k].ActiveSkill.SkillType)
				{
					case SkillType.Breath:
						yield return StartCoroutine(
							_enemyActors[i].
								ActorUI.
								MoveForwardForAttack(
									( preemptiveAttackSkillInfos[k].
										ActiveSkill.AttackInfo.
										AttackTargets[0]).gameObject.
														 transform.
														 localPosition + new Vector3(-100f, -10f, 0f),
									preemptiveAttackSkillInfos[k].
									ActiveSkill.SkillInfo.MoveType));

						yield return null;
						yield return null;
						break;

					default:
						yield return StartCoroutine(
							_enemyActors[i].
								ActorUI.
								MoveForwardForAttack(
									_enemyActors[i].ActorUI
																		  .cachedPosition,
									preemptiveAttackSkillInfos[k].ActiveSkill.
																  SkillInfo.
																  MoveType));

						yield return null;
						yield return null;
						break;
				}

				if (preemptiveAttackSkillInfos[k].ActiveSkill.SkillInfo.CasterBubbleEffectIndex > 0)
				{
					MakeBubbleEffect(
						_enemyActors[i].gameObject,
						preemptiveAttackSkillInfos[k].ActiveSkill.SkillInfo.CasterBubbleEffectIndex,
						_enemyActors[i].ActorUI.uiRoot.transform);
				}

				if (preemptiveAttackSkillInfos[k].ActiveSkill.SkillInfo.CasterSkillActivateEffectIndex > 0)
				{
					MakeSkillActivateEffect(
						_enemyActors[i].gameObject,
						preemptiveAttackSkillInfos[k].ActiveSkill.SkillInfo.CasterSkillActivateEffectIndex,
						_enemyActors[i].ActorUI.monsterTextures.transform);
				}

				switch (preemptiveAttackSkillInfos[k].ActiveSkill.SkillType)
				{
					case SkillType.Breath:
					case SkillType.MultiHit:
					case SkillType.Nothing:
						break;

					default:
						_enemyActors[i].ActorUI.SetAnimation(
							AnimationType.Skill);
						break;
				}

				yield return
					StartCoroutine(
						preemptiveAttackSkillInfos[k].
							ActiveSkill.DoSkill());

				if (preemptiveAttackSkillInfos[k].
						ActiveSkill.SkillType !=
					SkillType.Nothing)
				{
					yield return
						new WaitForSeconds(_enemyActors[i].ActorUI.CurrentSpriteAnimationInfo.TotalAnimationTime);
				}

				yield return StartCoroutine(_enemyActors[i].ActorUI.MoveBackwardForAttack());
			}

			_enemyActors[i].CheckStatus();
		}

		if (EndCheck())
		{
			yield break;
		}

		SetTurn(ActorType.Player);

		yield break;
	}

	private IEnumerator MoveActorsIn()
	{
		for (int i = 0; i < _playerActors.Count; i++)
		{
			if (_playerActors[i].MonsterInfo == null)
			{
				continue;
			}

			if (_playerActors[i].CurrentHp <= 0)
			{
				continue;
			}

			StartCoroutine(MoveActorIn(_playerActors[i]));
		}

		for (int i = 0; i < _enemyActors.Count; i++)
		{
			if (_enemyActors[i].MonsterInfo == null)
			{
				continue;
			}

			if (_enemyActors[i].CurrentHp <= 0)
			{
				continue;
			}

			StartCoroutine(MoveActorIn(_enemyActors[i]));
		}

		while (_playerActors.Count(l =>
			   l.MonsterInfo != null && l.CurrentHp > 0 && l.ActorUI.CurrentStatus == AnimationType.Intro) > 0 ||
			   _enemyActors.Count(l =>
			   l.MonsterInfo != null && l.CurrentHp > 0 && l.ActorUI.CurrentStatus == AnimationType.Intro) > 0)
		{
			yield return null;
		}

		yield return new WaitForSeconds(0.4f);
	}

	public void MakeBubbleEffect(GameObject parent, int bubbleIndex, Transform target)
	{
		var key = "BubbleEffect_" + bubbleIndex.ToString("000");

		StartCoroutine(
			PlayBubbleOrSkillEffect(parent, key, target));
	}

	public void MakeSkillActivateEffect(GameObject parent, int effectIndex, Transform target)
	{
		var key = "SkillActivateEffect_" + effectIndex.ToString("000");

		StartCoroutine(
			PlayBubbleOrSkillEffect(parent, key, target));
	}

	private IEnumerator PlayBubbleOrSkillEffect(GameObject parent, string key, Transform target)
	{
		foreach (var r in ResourceController.Instance.PreLoadEffect(key))
		{
			yield return r;
		}

		(
			NGUITools.AddChild(parent,
				ResourceController.Instance.Effects[key])).
			GetComponent
				<BaseSkillEffect>().
			target = target;
	}

	private void PlayerActorOut()
	{
		for (int j = 0; j < _playerActors.Count; j++)
		{
			if (_playerActors[j].MonsterInfo == null)
			{
				continue;
			}

			if (_playerActors[j].CurrentHp <= 0)
			{
				continue;
			}

			_playerActors[j].ActorUI.moveTo =
				new Vector3(1000, 150, 0);

			_playerActors[j].ActorUI.IntroAnimation();
		}
	}

	private IEnumerator MoveActorIn(BaseActorObject target)
	{
		target.ActorUI.moveTo = target.ActorUI.cachedPosition;

		target.ActorUI.IntroAnimation();

		float waitTime = 0f;

		switch (target.MonsterInfo.MonsterSpriteSheetIndex)
		{
			case 0:
			case 1:
				waitTime = 0.8f;
				break;

			case 2:
			case 3:
				waitTime = target.ActorUI.DurationForMove;
				break;
		}

		yield return new WaitForSeconds(waitTime);

		target.CheckStatus();
	}

	public void SetTurn(ActorType target)
	{
		actionCount = 0;

		_whoHasTurn = target;

		_elapsedTime = autoAttackRate;

		switch (target)
		{
			case ActorType.Player:
				{
					TotalTurnCount++;
					_roundTurnCount++;

					if (DataController.Instance.CurrentBattleInfo.StageId ==
						CommonValue.FirstTutorialStageId)
					{
						StartCoroutine(OpenBattleTutorialPopUp());
					}

					else
					{
						for (int i = 0; i < _playerActors.Count; i++)
						{
							if (i > 5)
							{
								continue;
							}

							if (_playerActors[i].MonsterInfo == null)
							{
								continue;
							}

							if (_playerActors[i].CurrentHp <= 0)
							{
								continue;
							}

							_playerActors[i].ReadyForTurn();
						}

						for (int i = 0; i < _enemyActors.Count; i++)
						{
							var index = Array.IndexOf(EnemyAttackOrder, i);

							if (index < 0)
							{
								continue;
							}

							if (_enemyActors[index].MonsterInfo == null)
							{
								continue;
							}

							if (_enemyActors[index].CurrentHp <= 0)
							{
								continue;
							}

							(_enemyActors[index] as EnemyActorObject).CheckEnemyNextAttackIsSkill();
						}
					}
				}
				break;
			case ActorType.Enemy:
				{
					for (int i = 0; i < _enemyActors.Count; i++)
					{
						int index = Array.IndexOf(EnemyAttackOrder, i);

						if (index < 0)
						{
							continue;
						}

						if (_enemyActors[index].MonsterInfo == null)
						{
							continue;
						}

						if (_enemyActors[index].CurrentHp <= 0)
						{
							continue;
						}

						_enemyActors[index].ReadyForTurn();
					}
				}
				break;
		}
	}

	public bool IsAnyActorPlaying(List<BaseActorObject> actorList)
	{
		for (int i = 0; i < actorList.Count; i++)
		{
			if (actorList[i].MonsterInfo == null)
			{
				continue;
			}

			if (actorList[i].CurrentHp <= 0)
			{
				continue;
			}

			if (!actorList[i].ActorUI._onAnimationPlay)
			{
				continue;
			}

			switch (actorList[i].ActorUI.CurrentStatus)
			{
				case AnimationType.Intro:
				case AnimationType.MoveForward:
				case AnimationType.MoveBackWard:
				case AnimationType.Attack:
				case AnimationType.Attacked:
				case AnimationType.Skill:
				case AnimationType.Die:
				case AnimationType.Dodge:
					return true;
			}
		}
		return false;
	}

	public void EndTurn()
	{
		if (_whoHasTurn == ActorType.System)
		{
			return;
		}

		ActorType preActorType = _whoHasTurn;

		if (EndCheck())
		{
			if (preActorType == ActorType.Player)
			{
				for (int i = 0; i < _playerActors.Count; i++)
				{
					var actor = _playerActors[i];

					if (actor.MonsterInfo == null)
					{
						continue;
					}

					if (actor.CurrentHp <= 0)
					{
						continue;
					}

					if (actor.ActiveSkill != null && actor.ActiveSkill.ElapsedTurn > 0)
					{
						actor.ActiveSkill.ElapsedTurn--;
					}

					for (int j = actor.Buffs.Count - 1; j >= 0; j--)
					{
						if (actor.Buffs[j].skillType != SkillType.Poison)
						{
							actor.Buffs[j].NextTurn();
						}
					}
				}
			}

			return;
		}

		bool possibleToCallPlayingEndTurn = true;

		if (preActorType == ActorType.Player)
		{
			for (int i = 0; i < _playerActors.Count; i++)
			{
				if (_playerActors[i].MonsterInfo == null)
				{
					continue;
				}

				if (_playerActors[i].CurrentHp <= 0)
				{
					continue;
				}

				if (_playerActors[i].IsPlayingAction)
				{
					possibleToCallPlayingEndTurn = false;
					break;
				}
			}
		}

		else if (preActorType == ActorType.Enemy)
		{
			for (int i = 0; i < _enemyActors.Count; i++)
			{
				if (_enemyActors[i].MonsterInfo == null)
				{
					continue;
				}

				if (_enemyActors[i].CurrentHp <= 0)
				{
					continue;
				}

				if (_enemyActors[i].IsPlayingAction)
				{
					possibleToCallPlayingEndTurn = false;
					break;
				}
			}
		}

		if (possibleToCallPlayingEndTurn)
		{
			StartCoroutine(PlayingEndTurn());
		}
	}

	private IEnumerator PlayingEndTurn()
	{
		var previousTurn = _whoHasTurn;

		_whoHasTurn = ActorType.System;

		var next = previousTurn == ActorType.Player ? ActorType.Enemy : ActorType.Player;

		List<BaseActorObject> buffCheckList, posionCheckList;

		if (previousTurn == ActorType.Player)
		{
			buffCheckList = _playerActors;
			posionCheckList = _enemyActors;
		}

		else
		{
			buffCheckList = _enemyActors;
			posionCheckList = _playerActors;
		}

		for (int i = buffCheckList.Count - 1; i >= 0; i--)
		{
			var actor = buffCheckList[i];

			if (actor.MonsterInfo == null)
			{
				continue;
			}

			if (actor.CurrentHp <= 0)
			{
				continue;
			}

			if (previousTurn == ActorType.Player || CurrentPlayType == PlayType.AutoForPvp)
			{
				if (actor.ActiveSkill != null && actor.ActiveSkill.ElapsedTurn > 0)
				{
					actor.ActiveSkill.ElapsedTurn--;
				}
			}

			for (int j = actor.Buffs.Count - 1; j >= 0; j--)
			{
				if (actor.Buffs[j].skillType != SkillType.Poison)
				{
					actor.Buffs[j].NextTurn();
				}

				if (actor.MonsterInfo == null || actor.CurrentHp <= 0)
				{
					break;
				}
			}
		}

		for (int i = posionCheckList.Count - 1; i >= 0; i--)
		{
			var actor = posionCheckList[i];

			if (actor.MonsterInfo == null)
			{
				continue;
			}

			if (actor.CurrentHp <= 0)
			{
				continue;
			}

			for (int j = actor.Buffs.Count - 1; j >= 0; j--)
			{
				if (actor.Buffs[j].skillType == SkillType.Poison)
				{
					actor.Buffs[j].NextTurn();
				}

				if (actor.MonsterInfo == null || actor.CurrentHp <= 0)
				{
					break;
				}
			}
		}

		yield return new WaitForSeconds(0.2f);

		while (IsAnyActorPlaying(_enemyActors) || IsAnyActorPlaying(_playerActors))
		{
			yield return null;
		}

		while (Time.realtimeSinceStartup < WaitUntilThisTime)
		{
			yield return null;
		}

		if (!EndCheck())
		{
			SetTurn(next);
		}
	}

	private bool EndCheck()
	{
		if (_enemyActors.Count(l => l.MonsterInfo != null &&
								  (l.CurrentHp > 0 || !l.MonsterInfo.IsLast) &&
								  l.Position < 6) == 0)
		{
			_whoHasTurn = ActorType.System;

			for (int i = 0; i < _playerActors.Count; i++)
			{
				_playerActors[i].WaitForNextTurn();
			}

			if (
				DataController.Instance.CurrentBattleInfo.CurrentBattleIndex <
				DataController.Instance.CurrentBattleInfo.LastBattleIndex)
			{
				if (ActType != ActType.GoAndStop)
				{
					StartCoroutine(MoveNextBattle());
				}

				else
				{
					StartCoroutine(GoOrStop());
				}
			}

			else
			{
				StartCoroutine(Victory());
			}

			return true;
		}

		if (_playerActors.Count(l =>
			l.MonsterInfo != null && l.CurrentHp > 0 && l.Position < 6) == 0)
		{
			_whoHasTurn = ActorType.System;

			for (int i = 0; i < _playerActors.Count; i++)
			{
				_playerActors[i].WaitForNextTurn();
			}

			StartCoroutine(Lose());

			return true;
		}

		return false;
	}

	private IEnumerator OpenBattleTutorialPopUp()
	{
		switch (DataController.Instance.CurrentBattleInfo.CurrentBattleIndex)
		{
			case 0:
				switch (TotalTurnCount)
				{
					case 1:
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.TutorialTalk, "0", "0", new ButtonInfo(
						string.Empty, ButtonType.NegativeButton,
						() =>
						{
							PopUpLogic.Instance.OpenPopUp(PopUpMenu.TutorialBattle,
						"0");
						}));
						break;
					case 2:

						PopUpLogic.Instance.OpenPopUp(PopUpMenu.TutorialTalk, "1", "2", new ButtonInfo(
						string.Empty, ButtonType.NegativeButton,
						() =>
						{
							PopUpLogic.Instance.OpenPopUp(PopUpMenu.TutorialBattle,
						"1");
						}));
						break;
				}
				break;
			case 1:
				switch (_roundTurnCount)
				{
					case 1:

						PopUpLogic.Instance.OpenPopUp(PopUpMenu.TutorialTalk, "0", "4", new ButtonInfo(
									string.Empty, ButtonType.NegativeButton,
									() =>
									{
										PopUpLogic.Instance.OpenPopUp(PopUpMenu.TutorialTalk, "2", "8", new ButtonInfo(
									string.Empty, ButtonType.NegativeButton,
									() =>
									{
										PopUpLogic.Instance.OpenPopUp(PopUpMenu.TutorialBattle,
										"2");
									}));

									}));
						break;
				}
				break;
			case 2:
				switch (_roundTurnCount)
				{
					case 1:

						PopUpLogic.Instance.OpenPopUp(PopUpMenu.TutorialTalk, "3", "6", new ButtonInfo(
						string.Empty, ButtonType.NegativeButton,
						() =>
						{
							PopUpLogic.Instance.OpenPopUp(PopUpMenu.TutorialBattle,
					"3");
						}));
						break;
				}
				break;
		}

		yield return null;

		for (int i = 0; i < _playerActors.Count; i++)
		{
			if (_playerActors[i].MonsterInfo == null)
			{
				continue;
			}

			if (_playerActors[i].CurrentHp <= 0)
			{
				continue;
			}

			_playerActors[i].ReadyForTurn();
		}

		int[] checkOrder = { 1, 0, 3, 2, 5, 4 };

		for (int i = 0; i < _enemyActors.Count; i++)
		{
			if (_enemyActors[checkOrder[i]].MonsterInfo == null)
			{
				continue;
			}

			if (_enemyActors[checkOrder[i]].CurrentHp <= 0)
			{
				continue;
			}

			(_enemyActors[checkOrder[i]] as EnemyActorObject).CheckEnemyNextAttackIsSkill();
		}
	}

	private IEnumerator Victory()
	{
		CachedIsRunOutTime = true;

		do
		{
			yield return null;
		} while (IsSkillAttack);

		do
		{
			yield return null;
		} while (bulletEffect.OnEffect);

		if (Time.realtimeSinceStartup < _recentAttackTime + 1.5f)
		{
			yield return new WaitForSeconds(1.5f + _recentAttackTime - Time.realtimeSinceStartup);
		}

		if (dropItem != null)
		{
			dropItem.SendMessage("GetItem");
			DestroyImmediate(dropItem);
			yield return new WaitForSeconds(2f);
		}

		if (DataController.Instance.CurrentBattleInfo.ActId != CommonValue.TutorialActId)
		{
			AudioController._instance.MuteMainBgm(true);

			if (ActType == ActType.Pvp)
			{
				ResourceController.Instance.MakeEffect("StageClearEffectForPvp");

				yield return new WaitForSeconds(3f);

				HandlePvpResult(true);
			}

			else
			{
				ResourceController.Instance.MakeEffect("StageClearEffectForCommon");

				yield return new WaitForSeconds(3f);

				CommonVictory();
			}
		}

		else
		{
			CommonAbandon();
		}
	}

	private IEnumerator Lose()
	{
		CachedIsRunOutTime = true;

		if (Time.realtimeSinceStartup < _recentAttackTime + 1.5f)
		{
			yield return new WaitForSeconds(1.5f + _recentAttackTime - Time.realtimeSinceStartup);
		}

		if (DataController.Instance.CurrentBattleInfo.ActId != CommonValue.TutorialActId)
		{
			AudioController._instance.MuteMainBgm(true);

			ResourceController.Instance.MakeEffect("GameOverEffect");

			yield return new WaitForSeconds(4.0f);

			switch (ActType)
			{
				case ActType.STAGE_BOSS:
					TapjoyContoroller.TrackEvent(
						TapjoyEventCategoryType.BATTLE,
						TapjoyEventSubCategoryType.DAILYDUNGEON_RAINBOW,
						"FAIL");
					break;
				case ActType.STAGE_WOODEN_DOLL:
					TapjoyContoroller.TrackEvent(
						TapjoyEventCategoryType.BATTLE,
						TapjoyEventSubCategoryType.DAILYDUNGEON_TRAIN,
						"FAIL");
					break;
				case ActType.STAGE_AMULET:
					TapjoyContoroller.TrackEvent(
						TapjoyEventCategoryType.BATTLE,
						TapjoyEventSubCategoryType.DAILYDUNGEON_AMULET,
						"FAIL");
					break;
				case ActType.STAGE_TOTEM_POLE:
					TapjoyContoroller.TrackEvent(
						TapjoyEventCategoryType.BATTLE,
						TapjoyEventSubCategoryType.DAILYDUNGEON_TOTEM,
						"FAIL");
					break;
				case ActType.STAGE_BISCUIT:
					TapjoyContoroller.TrackEvent(
						TapjoyEventCategoryType.BATTLE,
						TapjoyEventSubCategoryType.DAILYDUNGEON_BISCUT,
						"FAIL");
					break;
				case ActType.STAGE_SOUL_STONE:
					TapjoyContoroller.TrackEvent(
						TapjoyEventCategoryType.BATTLE,
						TapjoyEventSubCategoryType.DAILYDUNGEON_NEEDSOULSTONE,
						"FAIL");
					break;
				case ActType.STAGE_SEED:
					TapjoyContoroller.TrackEvent(
						TapjoyEventCategoryType.BATTLE,
						TapjoyEventSubCategoryType.DAILYDUNGEON_SEED,
						"FAIL");
					break;
			}

			if (ActType != ActType.Pvp)
			{
				OpenContinuePopUp();
			}

			else
			{
				OpenPvpLosePopUp();
			}
		}

		else
		{
			CommonAbandon();
		}
	}

	public void OpenPvpLosePopUp()
	{
		PopUpLogic.Instance.OpenPopUp(
			PopUpMenu.PvpLose,
			LangaugeController.Instance.GetText("PVPDefeat"),
			LangaugeController.Instance.GetText("ContentPVPDefeat"),
			new ButtonInfo("Confirm", ButtonType.PositiveButton,
				() =>
				{
					HandlePvpResult(false);
				}));
	}

	public void OpenContinuePopUp()
	{
		PopUpLogic.Instance.OpenPopUp(PopUpMenu.StageContinue);
	}

	public void HandlePvpResult(bool isVictory)
	{
		var www = new WWWForm();

		www.AddField("enemy_id", DataController.Instance.CurrentBattleInfo.EnemyId);
		www.AddField("is_victory", isVictory ? 1 : 0);

		NetworkController.Instance.RequestToGameServer(Process.PVP_RESULT_CLI, www, true,
			result =>
			{
				if (result["error_code"].ToString() == "0")
				{
					DataController.Instance.Player.PvpHistoryInfo.Clear();

					if (BattleNetwork.PvpHistoryCooltimeCheck != null)
					{
						BattleNetwork.PvpHistoryCooltimeCheck.IsForced = true;
					}

					if (BattleNetwork.PvpRankingCooltimeCheck != null)
					{
						BattleNetwork.PvpRankingCooltimeCheck.IsForced = true;
					}

					if (DataController.Instance.Player.PvpRank == 0)
					{
						CommonValue.PvpLastRank = result["contents"]["myrank"].ToInt();
					}

					isVictory = result["contents"]["is_victory"].ToInt() == 1;
					CommonValue.IsPvpWin = isVictory;

					if (isVictory)
					{
						DataController.Instance.Player.PvpPoint += CommonValue.PvpVictoryBattlePointReward;
						TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.BATTLE, TapjoyEventSubCategoryType.CLEAR_PVP, 0);

						PopUpLogic.Instance.OpenPopUp(
							PopUpMenu.PvpResult,
							LangaugeController.Instance.GetText("TitlePvpWin"),
							LangaugeController.Instance.GetText("ContentPvpWin"),
							new ButtonInfo("Confirm", ButtonType.PositiveButton,
								() =>
								{
									PopUpLogic.Instance.ClosePopUp();

									DataController.Instance.MoveScene =
											new MoveScene(MainMenu.Pvp, 0);

									SceneController.Instance.SendMessage("LoadScene", Scene.Menu);
								}));
					}

					else
					{
						DataController.Instance.Player.PvpPoint += CommonValue.PvpLoseBattlePointReward;
					}
				}

				else
				{
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"),
										 LangaugeController.Instance.GetText("ErrorContent"),
										 new ButtonInfo("Confirm", ButtonType.PositiveButton,
											 () =>
											 {
												 PopUpLogic.Instance.ClosePopUp();
												 SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
											 }));
				}
			});
	}

	public void CommonAbandon()
	{
		var www = new WWWForm();

		www.AddField("stage_round", DataController.Instance.CurrentBattleInfo.CurrentBattleIndex);

		NetworkController.Instance.RequestToGameServer(Process.STAGE_LOSE, www, true,
			result =>
			{
				if (result["error_code"].ToString() == "0")
				{
					if (DataController.Instance.CurrentBattleInfo.StageId == CommonValue.FirstTutorialStageId)
					{
						TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.BATTLE, TapjoyEventSubCategoryType.TUTORIAL, "WinJegalTek", null, 0);
						DataController.Instance.NextDialogIds.Enqueue((165));
					}
					else if (DataController.Instance.CurrentBattleInfo.StageId == CommonValue.SecondTutorialStageId)
					{
						TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.BATTLE, TapjoyEventSubCategoryType.TUTORIAL, "LoseR", null, 0);
					}
					DataController.Instance.OnReenter = false;
					DataController.Instance.OnMoveToNext = false;

					SceneController.Instance.SendMessage("LoadScene", Scene.Menu);
				}

				else
				{
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"),
									 LangaugeController.Instance.GetText("ErrorContent"),
									 new ButtonInfo("Confirm", ButtonType.PositiveButton,
										 () =>
										 {
											 PopUpLogic.Instance.ClosePopUp();
											 SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
										 }));
				}
			});
	}

	public IEnumerator GoOrStop()
	{
		while (_playerActors.Count(
			   l => l.ActorUI.CurrentStatus == AnimationType.Die && l.ActorUI._onAnimationPlay) > 0)
		{
			yield return null;
		}

		if (Time.realtimeSinceStartup < _recentAttackTime + 1.5f)
		{
			yield return new WaitForSeconds(1.5f + _recentAttackTime - Time.realtimeSinceStartup);
		}

		PopUpLogic.Instance.OpenPopUp(PopUpMenu.GoOrStop,
								"Go And Stop", "Do you wannna build a snowman?",
									new ButtonInfo("Go", ButtonType.PositiveButton, Go),
									new ButtonInfo("Stop", ButtonType.NegativeButton, Stop));
	}

	public void Go()
	{
		var url = "Server.php";

		var wwwForm = new WWWForm();
		wwwForm.AddField("proc", 51);
		wwwForm.AddField("user_id", DataController.Instance.Player.Id);
		wwwForm.AddField("progress_turn", TotalTurnCount);
		wwwForm.AddField("alive_all", _playerActors.Count(l => l.MonsterInfo != null && !(l.CurrentHp > 0)) == 0 ? 1 : 0);
		wwwForm.AddField("stage_round", DataController.Instance.CurrentBattleInfo.CurrentBattleIndex);
		wwwForm.AddField("type", 2);

		NetworkController.Instance.SendToGameServer(url, wwwForm);

		PopUpLogic.Instance.ClosePopUp();

		StartCoroutine(MoveNextBattle());
	}

	public void Stop()
	{
		var wwwForm = new WWWForm();
		wwwForm.AddField("progress_turn", TotalTurnCount);
		wwwForm.AddField("alive_all", _playerActors.Count(l => l.MonsterInfo != null && !(l.CurrentHp > 0)) == 0 ? 1 : 0);
		wwwForm.AddField("stage_round", DataController.Instance.CurrentBattleInfo.CurrentBattleIndex);
		wwwForm.AddField("type", 3);

		NetworkController.Instance.RequestToGameServer(Process.STAGE_CLEAR, wwwForm, true,
			result =>
			{
				if (result["error_code"].ToString() == "0")
				{
					switch (result["contents"]["result_code"].ToInt())
					{
						case 0:
						case 1:

							var actId = result["contents"]["stage_rewards"]["act_id"].ToString();

							var index =
								result["contents"]["stage_rewards"]["stage_id"].
									ToInt() % 100 - 1;

							TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.BATTLE, TapjoyEventSubCategoryType.CLEAR_GOSTOP, DataController.Instance.CurrentBattleInfo.CurrentBattleIndex.ToString());

							DataController.Instance.UpdateClearQuest(
								result["contents"]["completed_quests"]);

							DataController.Instance.UpdateOpenQuest(result["contents"]["opened_quests"]);

							var isFastClear = false;

							DataController.Instance.GetActInfo(actId).
											Stages[index].StageStatus =
								Status.Clear;

							if (result["contents"]["stage_grade"].ToInt() >
								DataController.Instance.GetActInfo(actId).
												Stages[index].Grades)
							{
								isFastClear = true;

								DataController.Instance.GetActInfo(actId).
												Stages[index].Grades =
									result["contents"]["stage_grade"].ToInt();
							}

							for (int i = 0;
								 i < result["contents"]["open_stage"].Count;
								 i++)
							{
								actId =
									result["contents"]["open_stage"][i]["act_id"].
										ToString();

								index =
									result["contents"]["open_stage"][i]["stage_id"].
										ToInt() % 100 - 1;

								if (
									DataController.Instance.GetActInfo(actId).
												ActStatus == Status.Closed)
								{
									DataController.Instance.GetActInfo(actId).ActStatus =
										Status.New;
								}

								DataController.Instance.GetActInfo(actId).
												Stages[index].StageStatus =
									Status.New;
							}

							DataController.Instance.GetActInfo(actId).
											UpdateStatus();

							var earnGold =
								result["contents"]["stage_rewards"]["get_gold"].ToInt();

							DataController.Instance.Player.Gold += earnGold;

							DataController.Instance.Player.Experience =
								result["contents"]["stage_rewards"]["team_experience"].ToInt();

							DataController.Instance.Player.ExpPercentage =
								float.Parse(
									result["contents"]["stage_rewards"]["team_level_percent"].ToString(), System.Globalization.CultureInfo.InvariantCulture);

							DataController.Instance.Player.TeamLevel =
								result["contents"]["stage_rewards"]["team_level"].ToInt();

							RewardInfo.GetStageClearRewards(
								result["contents"]["stage_rewards"]["rounds"]);

							var getItemInfo =
								new List<RewardInfo>();

							for (int i = 0;
								 i < result["contents"]["stage_rewards"]["rounds"].Count;
								 i++)
							{
								switch ((RewardType)result["contents"]["stage_rewards"]["rounds"]
									   [i]["reward"]["reward_type"].ToInt())
								{
									case RewardType.Gold:
										earnGold +=
											result["contents"]["stage_rewards"]["rounds"]
											[i]["reward"]["reward_value_1"].ToInt();
										break;

									case RewardType.Monster:
									case RewardType.Candy:
									case RewardType.Item:
									case RewardType.Puzzle:
									case RewardType.Formation:
										getItemInfo.Add(
											new RewardInfo(
												(RewardType)
												result["contents"]["stage_rewards"]["rounds"]
												[i]["reward"]["reward_type"].ToInt(),
												result["contents"]["stage_rewards"]["rounds"]
												[i]["reward"]["reward_value_1"].ToInt(), 1));
										break;

									case RewardType.MonsterPuzzle:
										getItemInfo.Add(
											new RewardInfo(
												(RewardType)result["contents"]
																[
																	"stage_rewards"
																]["rounds"][i]["reward"]
																["reward_type"].ToInt(),
												result["contents"]["stage_rewards"]["rounds"]
												[i]["reward"]["reward_value_1"].ToInt(),
												result["contents"]["stage_rewards"]["rounds"]
												[i]["reward"]["reward_value_2"].ToInt()));
										break;
								}
							}

							StringBuilder stringBuilder = new StringBuilder();
							string target = LangaugeController.Instance.GetText("GoStopContent2");

							PopUpLogic.Instance.OpenPopUp(
								PopUpMenu.NormalMessage,
								LangaugeController.Instance.GetText("GoStopContent1"),
								stringBuilder.AppendFormat(target,
								 DataController.Instance.CurrentBattleInfo.CurrentBattleIndex,
									earnGold).ToString(),
								new ButtonInfo("Confirm", ButtonType.PositiveButton,
									() =>
									{
										PopUpLogic.Instance.ClosePopUp();

										SceneController.Instance.SendMessage("LoadScene",
																Scene.Menu);
									}));

							break;

						case 2:
							PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"),
												LangaugeController.Instance.GetText("ErrorContent"),
												new ButtonInfo("Confirm", ButtonType.PositiveButton,
													() =>
													{
														PopUpLogic.Instance.ClosePopUp();
														SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
													}));
							break;
					}
				}

				else
				{
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"),
										 LangaugeController.Instance.GetText("ErrorContent"),
										 new ButtonInfo("Confirm", ButtonType.PositiveButton,
											 () =>
											 {
												 PopUpLogic.Instance.ClosePopUp();
												 SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
											 }));
				}
			});
	}

	public void Pause()
	{
		if (DataController.Instance.CurrentBattleInfo.ActId == CommonValue.TutorialActId)
		{
			return;
		}

		if (WhoHasTurn != ActorType.Player && CurrentPlayType != PlayType.AutoForPvp)
		{
			return;
		}

		Time.timeScale = 0f;

		PopUpLogic.Instance.OpenPopUp(PopUpMenu.CommonPause, "Pause", "Pause",
			new ButtonInfo("Back", ButtonType.PositiveButton,
							() =>
							{
								Time.timeScale = 1f;
								PopUpLogic.Instance.ClosePopUp();
							}),
			new ButtonInfo("Abandon", ButtonType.NegativeButton,
							() =>
							{
								Time.timeScale = 1f;
								PopUpLogic.Instance.ClosePopUp();

								switch (ActType)
								{
									case ActType.Pvp:
										AbandonPvp();
										break;

									default:
										SceneController.Instance.SendMessage("LoadScene",
											Scene.Menu);
										break;
								}
							}));
	}

	public void AbandonPvp()
	{
		var www = new WWWForm();
		www.AddField("enemy_id", DataController.Instance.EnemyLeaderDeck.UserId);

		NetworkController.Instance.RequestToGameServer(Process.PVP_UNCHECK_NOW_FIGHT, www, true,
			result =>
			{
				SceneController.Instance.SendMessage("LoadScene", Scene.Menu);
			});
	}

	public void CommonVictory()
	{
		var www = new WWWForm();
		www.AddField("progress_turn", TotalTurnCount);
		www.AddField("alive_all", _playerActors.Count(l => l.MonsterInfo != null && !(l.CurrentHp > 0)) == 0 ? 1 : 0);
		www.AddField("stage_round", DataController.Instance.CurrentBattleInfo.CurrentBattleIndex);
		www.AddField("type", 0);

		NetworkController.Instance.RequestToGameServer(Process.STAGE_CLEAR, www, true,
			result =>
			{
				if (result["error_code"].ToString() == "0")
				{
					switch (result["contents"]["result_code"].ToInt())
					{
						case 0:

							DataController.Instance.RecentBattleInfo = result["contents"];

							var actInfo =
								DataController.Instance.GetActInfo(
									result["contents"]["stage_rewards"]["act_id"].ToString());

							StageInfo stageInfo =
								actInfo.
										Stages.Where(
											I =>
											I.StageId == result["contents"]["stage_rewards"]
											["stage_id"].ToString()).First();

							DailyQuestInfo.UpdateDailyQuestInfo(result["contents"][
									"quest_daily"]);

							switch (actInfo.ActType)
							{
								case ActType.Advent:
									TapjoyContoroller.TrackEvent(
										TapjoyEventCategoryType.BATTLE,
										TapjoyEventSubCategoryType.CLEAR_ADVENT);
									break;
								case ActType.Technical:
									TapjoyContoroller.TrackEvent(
										TapjoyEventCategoryType.BATTLE,
										TapjoyEventSubCategoryType.CLEAR_TECHINICAL);
									break;
								case ActType.STAGE_BOSS:
									TapjoyContoroller.TrackEvent(
										TapjoyEventCategoryType.BATTLE,
										TapjoyEventSubCategoryType.DAILYDUNGEON_RAINBOW,
										"CLEAR");
									break;
								case ActType.STAGE_WOODEN_DOLL:
									TapjoyContoroller.TrackEvent(
										TapjoyEventCategoryType.BATTLE,
										TapjoyEventSubCategoryType.DAILYDUNGEON_TRAIN,
										"CLEAR");
									break;
								case ActType.STAGE_AMULET:
									TapjoyContoroller.TrackEvent(
										TapjoyEventCategoryType.BATTLE,
										TapjoyEventSubCategoryType.DAILYDUNGEON_AMULET,
										"CLEAR");
									break;
								case ActType.STAGE_TOTEM_POLE:
									TapjoyContoroller.TrackEvent(
										TapjoyEventCategoryType.BATTLE,
										TapjoyEventSubCategoryType.DAILYDUNGEON_TOTEM,
										"CLEAR");
									break;
								case ActType.STAGE_BISCUIT:
									TapjoyContoroller.TrackEvent(
										TapjoyEventCategoryType.BATTLE,
										TapjoyEventSubCategoryType.DAILYDUNGEON_BISCUT,
										"CLEAR");
									break;
								case ActType.STAGE_SOUL_STONE:
									TapjoyContoroller.TrackEvent(
										TapjoyEventCategoryType.BATTLE,
										TapjoyEventSubCategoryType.DAILYDUNGEON_NEEDSOULSTONE,
										"CLEAR");
									break;
								case ActType.STAGE_SEED:
									TapjoyContoroller.TrackEvent(
										TapjoyEventCategoryType.BATTLE,
										TapjoyEventSubCategoryType.DAILYDUNGEON_SEED,
										"CLEAR");
									break;
							}
							PlayGameServiceController._instance.UpdateAchiveMent(
								AchiveType.ClearStage);

							PopUpLogic.Instance.OpenPopUp(PopUpMenu.StageClear,
													new ButtonInfo("Confirm", ButtonType.PositiveButton,
														() =>
														{

														}));
							break;

						default:
							PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage,
												LangaugeController.Instance.GetText("StageClearFail"),
												LangaugeController.Instance.GetText("StageClearFail"),
												new ButtonInfo("Confirm", ButtonType.NegativeButton,
													() =>
													{
														SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
													}));
							break;
					}
				}

				else
				{
					PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, LangaugeController.Instance.GetText("TitleError"),
								 LangaugeController.Instance.GetText("ErrorContent"),
								 new ButtonInfo("Confirm", ButtonType.PositiveButton,
									 () =>
									 {
										 PopUpLogic.Instance.ClosePopUp();
										 SceneController.Instance.SendMessage("LoadScene", Scene.FakeIntro);
									 }));
				}
			});
	}

	public void Continue()
	{
		if (DataController.Instance.Player.SoulStone < CommonValue.SoulStoneForContinue)
		{
			PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage,
				LangaugeController.Instance.GetText("ContinueFail"),
				LangaugeController.Instance.GetText("ContinueFailNotenoughSoulStone"),
					new ButtonInfo("Buy", ButtonType.PositiveButton,
					() =>
					{
						PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop, new ButtonInfo(LangaugeController.Instance.GetText("Close"),
							ButtonType.PositiveButton, () =>
							{
								PopUpLogic.Instance.ClosePopUp();
								OpenContinuePopUp();
							}));
					}),
					new ButtonInfo("Cancle", ButtonType.NegativeButton,
					() =>
					{
						PopUpLogic.Instance.ClosePopUp();
						OpenContinuePopUp();
					}));
			return;
		}

		var www = new WWWForm();
		www.AddField("stage_round", DataController.Instance.CurrentBattleInfo.CurrentBattleIndex);

		NetworkController.Instance.RequestToGameServer(Process.STAGE_CONTINUE, www, true,
								  result =>
								  {
									  if (result["error_code"].ToString() == "0")
									  {
										  switch (result["contents"]["result_code"].ToInt())
										  {
											  case 0:
												  DataController.Instance.Player.SoulStone -=
													  CommonValue.SoulStoneForContinue;

												  for (int i = 0; i < _playerActors.Count; i++)
												  {
													  if (_playerActors[i].MonsterInfo == null)
													  {
														  continue;
													  }

													  AudioController._instance.Play(
															  AudioType.Bgm,
															  SceneController.Instance.battleBGM[UnityEngine.Random.Range(0, SceneController.Instance.battleBGM.Length)],
															  0,
															  true,
															  1);

													  _playerActors[i].GetComponent<PlayerActorObject>().Continue();
												  }

												  CheckRelatedMonsterIsDie();

												  SetTurn(ActorType.Player);
												  break;

											  case 1:
												  PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage,
																		   LangaugeController.Instance.GetText("ContinueStageFail"),
																		   LangaugeController.Instance.GetText("ContinueFailNotenoughSoulStone"),
																			   new ButtonInfo("Buy", ButtonType.PositiveButton,
																				   () =>
																				   {
																					   PopUpLogic.Instance.OpenPopUp(PopUpMenu.SoulStoneShop, new ButtonInfo(LangaugeController.Instance.GetText("Close"),
							ButtonType.PositiveButton, () =>
							{
								OpenContinuePopUp();
							}));
																				   }),
																				   new ButtonInfo("Cancle", ButtonType.NegativeButton,
																				   () =>
																				   {
																					   OpenContinuePopUp();
																				   }));
												  break;
										  }
									  }
									  else
									  {
										  PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, "Internal Error", "Internal Error",
											  new ButtonInfo("Confirm", ButtonType.PositiveButton,
												  () =>
												  {
													  PopUpLogic.Instance.ClosePopUp();
													  SceneController.Instance.SendMessage("LoadScene", Scene.Menu);
												  }));
									  }
								  });
	}
}
