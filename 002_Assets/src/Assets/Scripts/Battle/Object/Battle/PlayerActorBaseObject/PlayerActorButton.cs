/*
 * A battle UI button for one party slot that turns touch input into click, press, long-press and
 * swipe callbacks and animates the slot's HP gauge. OnPress sets a real-time deadline
 * GESTURE_CHECK_TIME ahead. Update marks a long press once that deadline passes while held and
 * stores the pointer position then. A later release compares the pointer height with that stored
 * position to pick a swipe up or down. The public OnPress/OnRelease/OnSwipe entry points consult
 * TutorialController to filter which callbacks fire during a tutorial. The delegates are invoked
 * without null checks, so each needs a handler before input arrives.
 */
using UnityEngine;
using System;

public class PlayerActorButton : MonoBehaviour
{
	public BaseThumbObject thumb;
	public BaseFormationObject formation;
	public CustomUISpriteAnimation buttonEffect;
	public CustomUISpriteAnimation readyEffect;
	public	LeaderButtonEffect leaderSkillEffect;

	public 	UISprite baseImg;
	public 	UISprite relationIcon;
	public	UISprite skillReady;

	public GameObject dieEffect;

	public	UISprite		hpGauge;
	public	TweenColor	hpTweenColor;
	public	TweenAlpha	hpTweenAlpha;
	UISprite		hpColor;
	UISprite		hpAlpha;
	public	UILabel		hp;

	public	UISprite		skillCooltimeGauge;
	public	UILabel		skillCooltime;

	public	UISprite		buttonAura;

	public	UISprite buttonCover;

	/// <summary>
	/// Awake stores the local position raised by 11 units. SetButton moves a filled slot there and
	/// an empty slot back down 11, so an empty slot sits at the scene's original position.
	/// </summary>
	private	Vector3			_cachedPosition;
	private	Vector3			_currentTouchPosition;
	/// <summary>
	/// Real-time deadline for a press: a release before it counts as a click, and Update fires the
	/// long press after it.
	/// </summary>
	private	float			_gestureTime;
	public	bool			_isDown;
	
	public	bool			_isLongDown;

	public	Transform			skillIndicatorPosition;

	/// <summary>
	/// These are static fields, not constants, so changing one affects every button.
	/// </summary>
	public  static float	GESTURE_CHECK_TIME							= 0.17f;
	public  static float	SWIPEUP_GESTURE_DETECT_DISTANCE			= 70.0f;
	public  static float	SWIPEDOWN_GESTURE_DETECT_DISTANCE			= 40.0f;

	public	Action				onClickButton;
	public	Action<bool>		onPressButton;
	public	Action				onLongPressButton;
	public	Action				onSwipeUpButton;
	public	Action				onSwipeDownButton;

	public	KeyCode		keycode;

	public	bool			_isSkillAttack;

	/// <summary>
	/// Last fill amount Attacked has seen; it starts at 0, so the first call with any positive fill
	/// takes the rising-HP branch.
	/// </summary>
	private	float			_cachedHp;
	
	
	private	ShakeEffect		_shakeEffect;
	public	 ShakeEffect	shakeEffect {
		get {
			if (_shakeEffect == null)
			{
				_shakeEffect = GetComponent<ShakeEffect>();
			}
			
			return _shakeEffect;	
		}	
	}

	void Awake()
	{
		_cachedPosition 		= gameObject.transform.localPosition + new Vector3(0, 11, 0);
		_cachedHp				= 0;
		
		hpColor			= hpTweenColor.GetComponent<UISprite>();
		hpAlpha			= hpTweenAlpha.GetComponent<UISprite>();
		
		HideColorHp();
		HideAlphaHp();
		leaderSkillEffect.Init();
	}

	void Update() {
		if (IsDown == false)
		{
			return;	
		}
		
		if (_isLongDown)
		{
			return;	
		}
		
		// Example: a press at 10.00 sets the deadline to 10.17. The first Update after 10.17 while
		// still held sets _isLongDown and fires once; the check above then stops it from
		// repeating.
		if (RealTime.time > _gestureTime)
		{
			_isLongDown = true;

			// The swipe start is captured when the long press begins, not at press-down.
			_currentTouchPosition = Input.mousePosition;
			
			onLongPressButton();
			return;				
		}
	}


	public void OnSwipeUpButton()
	{
		// The pressed state is ended before the swipe is reported.
		onPressButton(false);

		// During a tutorial only the skill-activation steps let a swipe through; other steps
		// swallow it.
		if(TutorialController.Instance.OnTutorial)
		{
			switch(TutorialController.Instance.CurrentTutorial)
			{
				case CommonValue.TutorialType.HowToActivateSkill_1 :
				case CommonValue.TutorialType.HowToActivateSkill_2 :
				case CommonValue.TutorialType.HowToActivateSkill_3 :
					onSwipeUpButton();
				break;
			}
		}
		else
		{
			onSwipeUpButton();
		}
	}
	
	public void OnSwipeDownButton()
	{
		onPressButton(false);

		if(TutorialController.Instance.OnTutorial)
		{
			switch(TutorialController.Instance.CurrentTutorial)
			{
				case CommonValue.TutorialType.HowToSkipTurn :
					onSwipeDownButton();
				break;
			}
		}
		else
		{
			onSwipeDownButton();
		}
	}
	
	public void OnPressButton()
	{
		// Outside a tutorial this does nothing. In the skip and skill steps it enters the full
		// gesture timing in OnPress.
		if(TutorialController.Instance.OnTutorial)
		{
			switch(TutorialController.Instance.CurrentTutorial)
			{
				case CommonValue.TutorialType.HowToBasicAttack :
				case CommonValue.TutorialType.HowToTargeting :
					onPressButton(true);
					break;
				case CommonValue.TutorialType.HowToSkipTurn :
				case CommonValue.TutorialType.HowToActivateSkill_1 :
				case CommonValue.TutorialType.HowToActivateSkill_2 :
				case CommonValue.TutorialType.HowToActivateSkill_3 :
					OnPress(true);
					break;
			}			
		}
	}

	public void OnReleaseButton()
	{	
		if(TutorialController.Instance.OnTutorial)
		{
			switch(TutorialController.Instance.CurrentTutorial)
			{
				case CommonValue.TutorialType.HowToBasicAttack :
				case CommonValue.TutorialType.HowToTargeting :
					onClickButton();
					break;
				case CommonValue.TutorialType.HowToSkipTurn :
				case CommonValue.TutorialType.HowToActivateSkill_1 :
				case CommonValue.TutorialType.HowToActivateSkill_2 :
				case CommonValue.TutorialType.HowToActivateSkill_3 :
					IsDown = false;
					onPressButton(false);
					break;
			}			
		}
	}
	
	protected virtual void OnPress(bool isDown)
	{
		// In the first tutorial stage, the basic-attack and targeting steps skip gesture timing:
		// press-down reports a press and release reports a click straight away.
		if(DataController.Instance.CurrentBattleInfo.StageId == CommonValue.FirstTutorialStageId)
		{
			switch(TutorialController.Instance.CurrentTutorial)
			{
				case CommonValue.TutorialType.HowToBasicAttack :
				case CommonValue.TutorialType.HowToTargeting :
					if(isDown)
						onPressButton(true);
					else
						onClickButton();
					return;
			}
		}
		
		IsDown = isDown;
		
		_isLongDown = false;
		
		if (IsDown)
		{
			_gestureTime = RealTime.time + GESTURE_CHECK_TIME;
			
			onPressButton(true);
		}
		else
		{
			// A release within the deadline is a click, however far the pointer moved.
			if (RealTime.time <= _gestureTime)
			{
			 	// click
				onClickButton();
				return;
			}
			else
			{
				onPressButton(false);
				
				// Example: long press at y=300, release at y=380 gives +80 > 70, a swipe up.
				// Release at y=255 gives -45 < -40, a swipe down. Anything from 260 to 370 only
				// ends the press.
				if (Input.mousePosition.y - _currentTouchPosition.y > SWIPEUP_GESTURE_DETECT_DISTANCE)
				{
					onSwipeUpButton();
				}
				else if (Input.mousePosition.y - _currentTouchPosition.y < -SWIPEDOWN_GESTURE_DETECT_DISTANCE)
				{
					onSwipeDownButton();
				}
			}
		}
	}

	public void HideColorHp()
	{
		NGUITools.SetActive(hpTweenColor.gameObject, false);
	}

	public void HideAlphaHp()
	{
		NGUITools.SetActive(hpTweenAlpha.gameObject, false);
	}
	
	public void Attacked()
	{
		// An unchanged fill plays nothing.
		if (_cachedHp == hpGauge.fillAmount)
		{
			return;	
		}
		
		// HP rose: the fading overlay is drawn above the gauge at the new fill.
		if (_cachedHp < hpGauge.fillAmount)
		{
			NGUITools.SetActive(hpTweenAlpha.gameObject, true);
			
			hpAlpha.depth = hpGauge.depth + 1;
			hpAlpha.fillAmount = hpGauge.fillAmount;
			
		    hpTweenAlpha.ResetAndBegin();
			
			_cachedHp = hpGauge.fillAmount;
		}
		else
		{
			// HP fell: the button shakes. The overlay sits beneath the gauge at the old fill, so
			// the lost part shows behind the shorter bar while it fades, and the color tween plays
			// too.
			shakeEffect.Init(0.1f, 0.01f, 150);
			
			NGUITools.SetActive(hpTweenAlpha.gameObject, true);
			
			hpAlpha.depth = hpGauge.depth - 1;
			hpAlpha.fillAmount = _cachedHp;
			
		    hpTweenAlpha.ResetAndBegin();
			
			NGUITools.SetActive(hpTweenColor.gameObject, true);
			hpTweenColor.ResetAndBegin();
			_cachedHp = hpGauge.fillAmount;
		}
	}

	public void SetButton(MonsterInfo monsterInfo)
	{
		if (monsterInfo != null)
		{
			gameObject.transform.localPosition = _cachedPosition;
			baseImg.color = Color.white;

			// Example: a Light monster gets "ActorButtonHpGauge_3".
			hpGauge.spriteName = "ActorButtonHpGauge_" + AttributeToInt(monsterInfo.MainAttribute).ToString();
			
			thumb.SetThumb(monsterInfo);
			
			buttonAura.spriteName = "ActorButtonAura";
			
			NGUITools.SetActiveChildren (gameObject, true);
		}
		else
		{	
			// Empty slot: the button returns to its Awake-time position, is greyed, and its
			// children are hidden.
			gameObject.transform.localPosition = _cachedPosition + new Vector3(0, -11, 0);
			baseImg.color = new Color(160.0f / 255, 160.0f / 255, 160.0f / 255);
			
			buttonAura.spriteName = "ActorButtonAura_h";
			
			skillReady.gameObject.SetActive(false);
			NGUITools.SetActiveChildren (gameObject, false);
		}

		leaderSkillEffect.Hide();
		dieEffect.SetActive(false);
	}
	
	/// <summary>
	/// Red, Blue and Green return their enum values, Light 3 and Dark 4; any other attribute
	/// returns 0.
	/// </summary>
	public int AttributeToInt(MonsterAttribute attribute)
	{
		switch (attribute)
		{
		case MonsterAttribute.Red:
		case MonsterAttribute.Blue:
		case MonsterAttribute.Green:
			return (int)attribute;
			
		case MonsterAttribute.Light:
			return 3;
			
		case MonsterAttribute.Dark:
			return 4;
		}
		
		return 0;
	}
	
	public float GestureTime {
		get {
			return _gestureTime;
		}
		set {
			_gestureTime = value;
		}
	}
	
	public Vector3 CurrentTouchPosition {
		get {
			return _currentTouchPosition;
		}
		set {
			_currentTouchPosition = value;
		}
	}
	
	public bool IsDown {
		get {
			return _isDown;
		}
		set {
			_isDown=  value;
		}
	}
	
	public Vector3 CachedPosition {
		get {
		 	return _cachedPosition;
		}
	}
}
