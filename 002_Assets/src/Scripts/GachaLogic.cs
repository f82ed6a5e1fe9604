/*
 * Plays the reveal animation for a list of rewards. PlayNormal or PlayRare shows the root, picks
 * an atlas and starts PlayFirst, which stages the gate and then allows a tap; TouchDoor runs
 * PlayOpenGate, which flashes the screen, swaps the door for the black hole and calls MakeResult.
 * A single monster reward goes through PlayGachaResult and EndGachaAnimation (drop effect, then
 * stars); any other list goes straight to EndGacha. EndGacha destroys spawned effects, fades the
 * screen layer, releases the screen block and OnWait, runs callAfterGachaAnimation and hides the
 * root. The _canTouch and _canSkip flags decide which input is accepted at each stage.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class GachaLogic : MonoBehaviour
{
	/// <summary>
	/// When no instance exists, the getter loads the root prefab from Resources, instantiates it
	/// and keeps its GachaLogic; the setter lets OnDestroy clear the reference.
	/// </summary>
	public static GachaLogic Instance
	{
		get
		{
			if (_instance == null)
			{
				_instance = (Instantiate(Resources.Load("Prefab/Menu/GachaRootPrefab") as GameObject) as GameObject).GetComponent<GachaLogic>();
			}
			return _instance;
		}
		set { _instance = value; }
	}

	public GameObject root;

	public UISprite[] specialSprites;
	public GachaDoll dollManager;

	public UIAtlas normalAtlas;
	public UIAtlas rareAtlas;

	public UISprite gateImg;
	public UISprite floorImg;

	public Animation doorAnim;

	public GameObject gateRareEffect;

	public CustomUISpriteAnimation fogEffect;
	public CustomUISpriteAnimation fingerEffect;
	public CustomUISpriteAnimation gateOpenEffect;

	public UISprite flashBg;

	public GameObject blackHole;

	public GameObject doorObj;

	private UIAtlas usingAtlas;

	private TweenPosition gateTween;

	private bool _canTouch;

	private bool _canSkip;

	private List<RewardInfo> _targetList;

	private bool _isRare;
	private static GachaLogic _instance;

	private GameObject soulObj;

	public MenuActorUI monster;

	private List<GameObject> _gachaEffect;

	void Awake()
	{
		gateTween = gateImg.GetComponent<TweenPosition>();
		fogEffect.Stop(false);
		Hide();
	}

	void OnDestroy()
	{
		if (Instance != null && Instance.Equals(this))
		{
			Instance = null;
		}
	}

	/// <summary>
	/// Shifts every widget under this object, including this object's own widget, by the same
	/// offset, so the root reaches the requested depth and relative order is kept: root at 10 and
	/// depth 50 gives an offset of 40, so a child at 12 becomes 52.
	/// </summary>
	public void SetDepth(int depth)
	{
		int diff = depth - GetComponent<UIWidget>().depth;

		foreach (UIWidget widget in GetComponentsInChildren<UIWidget>())
		{
			widget.depth = widget.depth + diff;
		}
	}

	public void PlayNormal(List<RewardInfo> targetList)
	{
		NGUITools.SetActive(root, true);

		usingAtlas = normalAtlas;

		_isRare = false;

		// Started by name so that TouchDoor can stop it with StopCoroutine("PlayFirst").
		StartCoroutine("PlayFirst", targetList);
	}

	public void PlayRare(List<RewardInfo> targetList)
	{
		NGUITools.SetActive(root, true);

		usingAtlas = rareAtlas;

		_isRare = true;

		StartCoroutine("PlayFirst", targetList);
	}

	/// <summary>
	/// An empty list clears the callback and ends at once. A single monster reward gets a callback
	/// that opens its detail view; any other list gets a callback that opens the multi-result popup
	/// with a deep copy of the list.
	/// </summary>
	IEnumerator PlayFirst(List<RewardInfo> targetList)
	{
		if (targetList.Count == 0)
		{
			callAfterGachaAnimation = null;
			StartCoroutine(EndGacha());
			yield break;
		}

		_targetList = targetList;

		AudioController._instance.Play(AudioClipType.GachaDoorShow, AudioType.Effect);

		if (_targetList.Count == 1 && _targetList[0].RewardType == RewardType.Monster)
		{
			monster.InitActorUI(_targetList[0].Value1);

			callAfterGachaAnimation = delegate()
			{
				if (_targetList[0].RewardType == RewardType.Monster)
				{
					MonsterDetailLogic.MonsterId = _targetList[0].Id;

					MonsterDetailLogic.Instance.OpenMonsterDetail();
				}
			};
		}
		else
		{

			callAfterGachaAnimation = delegate()
			{
				PopUpLogic.Instance.GetSubMenu(PopUpMenu.MultiGachaResult).GetComponent<MultiGachaPopUpUI>().GachaIndex = 0;
				PopUpLogic.Instance.GetSubMenu(PopUpMenu.MultiGachaResult).GetComponent<MultiGachaPopUpUI>().monsterIds = targetList.DeepCopy();
				PopUpLogic.Instance.OpenPopUp(PopUpMenu.MultiGachaResult);
			};
		}

		monster.gameObject.SetActive(false);

		_canSkip = false;
		_canTouch = false;

		flashBg.alpha = 0;

		gateOpenEffect.Stop(true);

		NGUITools.SetActive(gateTween.gameObject, false);

		NGUITools.SetActive(gateRareEffect, _isRare);

		fingerEffect.Stop(false);

		// The floor is drawn above the gate while the gate tweens in, and is moved below it at 191
		// once the door animation has started.
		floorImg.depth = gateImg.depth + 21;

		for (int i = 0; i < specialSprites.Length; i++)
		{
			specialSprites[i].atlas = usingAtlas;
		}

		dollManager.Play(usingAtlas);

		yield return new WaitForSeconds(0.3f);

		fogEffect.Play();

		NGUITools.SetActive(gateTween.gameObject, true);
		NGUITools.SetActive(doorObj, true);
		NGUITools.SetActive(blackHole, false);

		gateTween.ResetAndBegin();

		yield return new WaitForSeconds(0.1f);

		doorAnim.Play();

		yield return new WaitForSeconds(0.2f);

		floorImg.depth = gateImg.depth - 5;

		yield return new WaitForSeconds(1f);

		// Touch is enabled about 1.6 s after start (0.3 + 0.1 + 0.2 + 1), and the finger hint
		// follows 0.5 s later.
		_canTouch = true;

		yield return new WaitForSeconds(0.5f);

		fingerEffect.Play();
	}

	/// <summary>
	/// Clearing _canTouch ignores repeated taps. Stopping PlayFirst keeps the finger hint from
	/// starting if the tap lands in the last 0.5 s.
	/// </summary>
	public void TouchDoor()
	{
		if (!_canTouch)
		{
			return;
		}

		_canTouch = false;

		StopCoroutine("PlayFirst");

		AudioController._instance.Play(AudioClipType.GachaDoorKnock, AudioType.Effect);

		StartCoroutine(PlayOpenGate());
	}

	IEnumerator PlayOpenGate()
	{
		dollManager.PlayEyeEffect();

		fingerEffect.Stop(false);

		yield return new WaitForSeconds(0.8f);

		AudioController._instance.Play(AudioClipType.GachaDoorReady, AudioType.Effect);

		gateOpenEffect.Play();

		yield return new WaitForSeconds(0.4f);

		AudioController._instance.Play(AudioClipType.GachaDoorOpen, AudioType.Effect);

		// Waits until the flash is fully opaque over 0.8 s, so the door swap below happens behind
		// it.
		yield return StartCoroutine(PlayingAlpha(flashBg, 1, 0.8f));

		yield return new WaitForSeconds(0.5f);

		gateOpenEffect.Stop(true);

		NGUITools.SetActive(doorObj, false);
		NGUITools.SetActive(blackHole, true);

		// For a single monster the flash fades out without being awaited, and the result starts
		// 0.2 s later. For other lists the flash stays opaque into EndGacha.
		if (_targetList.Count == 1 && _targetList[0].RewardType == RewardType.Monster)
		{
			StartCoroutine(PlayingAlpha(flashBg, 0, 0.8f));

			yield return new WaitForSeconds(0.2f);
		}

		MakeResult();

		// Effects from an earlier run are destroyed here, after MakeResult has started the result
		// coroutines. The fresh list is only filled later, in EndGachaAnimation.
		if (_gachaEffect != null && _gachaEffect.Count > 0)
		{
			foreach (var effect in _gachaEffect)
			{
				Destroy(effect);
			}
		}

		_gachaEffect = new List<GameObject>();
	}

	/// <summary>
	/// Stops every coroutine on this component, including the running result or star sequence, and
	/// goes straight to EndGacha.
	/// </summary>
	void Skip()
	{
		if (!_canSkip)
		{
			return;
		}

		_canSkip = false;

		Destroy(soulObj);

		StopAllCoroutines();

		StartCoroutine("EndGacha");
	}

	void MakeResult()
	{
		if (_targetList.Count == 1 && _targetList[0].RewardType == RewardType.Monster)
		{
			StartCoroutine("PlayGachaResult");
		}
		else
		{
			StartCoroutine("EndGacha");
		}
	}

	/// <summary>
	/// Computes a per-second rate from the current alpha and steps it by smoothDeltaTime each
	/// frame, then snaps to the target. Fading 0 to 1 over 0.8 s gives 1.25 per second, so a 0.02 s
	/// frame adds 0.025.
	/// </summary>
	IEnumerator PlayingAlpha(UIWidget widget, float toAlpha, float time)
	{
		float add = (toAlpha - widget.alpha) / time;

		while (time > 0)
		{
			yield return null;

			float dt = Time.smoothDeltaTime;

			time -= dt;

			widget.alpha += add * dt;
		}

		widget.alpha = toAlpha;
	}

	void Hide()
	{
		_canTouch = false;
		_canSkip = false;

		NGUITools.SetActive(root, false);
	}

	public IEnumerator PlayGachaResult()
	{
		AudioController._instance.Play(AudioClipType.GachaShowCharacter, AudioType.Effect);

		string effectName = "MonsterDrop_0";

		// A rating of 1–2 picks MonsterDrop_0, 3 picks MonsterDrop_1, and any other rating picks
		// MonsterDrop_2.
		switch (DataController.Instance.Monsters[_targetList[0].Value1].Rating)
		{
			case 1:
			case 2:
				effectName = "MonsterDrop_0";
				break;
			case 3:
				effectName = "MonsterDrop_1";
				break;
			case 4:
			case 5:
			case 6:
			default :
				effectName = "MonsterDrop_2";
				break;

		}

		// The preload enumerator is stepped through here, so the effect is in
		// ResourceController.Effects before AddChild reads it.
		foreach (var c in ResourceController.Instance.PreLoadEffect(effectName))
		{
			yield return c;
		}

		soulObj = NGUITools.AddChild(root, ResourceController.Instance.Effects[effectName]);

		soulObj.transform.position = new Vector3(0, -0.64f, -10);

		soulObj.transform.SetLayersRecursively("Common");

		yield return new WaitForSeconds(1.2f);
		ResourceController.Instance.MakeEffect("impact_mini", new Vector3(0, -0.6f, -10), null);

		switch (DataController.Instance.Monsters[_targetList[0].Value1].Rating)
		{
			case 3:
				AudioController._instance.Play(AudioClipType.GachaRare, AudioType.Effect);
				break;
			case 4:
				AudioController._instance.Play(AudioClipType.GachaEpik, AudioType.Effect);
				break;
			case 5:
				AudioController._instance.Play(AudioClipType.GachaLegend, AudioType.Effect);
				break;
			default :
				AudioController._instance.Play(AudioClipType.GachaShowCharacter, AudioType.Effect);
				break;
		}
		yield return new WaitForSeconds(0.16f);

		Destroy(soulObj);
		ResourceController.Instance.MakeEffect("impact_mini_pop", new Vector3(0, -0.6f, -10), null);


		yield return new WaitForSeconds(0.1f);

		// This is the only place _canSkip is set, so a tap can skip only during a single monster
		// reveal, from here until Hide.
		_canSkip = true;

		yield return new WaitForSeconds(0.1f);

		StartCoroutine("EndGachaAnimation");
	}

	public IEnumerator EndGachaAnimation()
	{
		DataController.Instance.GetComponent<ScreenLayerEffect>().target = new Color(1, 1, 1, 0.8f);
		DataController.Instance.GetComponent<ScreenLayerEffect>().Init(0.01f, 0.04f);

		yield return new WaitForSeconds(0.04f);

		monster.gameObject.SetActive(true);

		yield return new WaitForSeconds(0.18f);

		// Clamps the star count into 1..6: a rating of 3 gives 3 stars, a rating of 0 or less
		// gives 1, and 9 gives 6. The result effect index is the star count minus one.
		int howManyStar = Mathf.Clamp(DataController.Instance.Monsters[_targetList[0].Value1].Rating - 1, 0, 5) + 1;

		string effectName = "GachaResultEffect_" + (howManyStar - 1);

		string starName = DataController.Instance.Monsters[_targetList[0].Value1].ThumbCoverIndex == 0 ? "StarEffect_0" : "StarEffect_jin";

		foreach (var c in ResourceController.Instance.PreLoadEffect(effectName))
		{
			yield return c;
		}

		foreach (var c in ResourceController.Instance.PreLoadEffect(starName))
		{
			yield return c;
		}

		_gachaEffect.Add(Instantiate(ResourceController.Instance.Effects[effectName]) as GameObject);

		yield return new WaitForSeconds(0.06f);

		// Centres the row on x = 0. With 3 stars, w = 0.34, so the stars sit at -0.17, 0 and 0.17.
		float gap = 0.17f;

		float w = (howManyStar - 1) * gap;

		float x = -w / 2;

		float y = 0.1f;

		for (int i = 0; i < howManyStar; i++)
		{
			GameObject star = Instantiate(ResourceController.Instance.Effects[starName]) as GameObject;

			star.transform.position = new Vector3(x + gap * i, y, -10);

			_gachaEffect.Add(star);

			yield return new WaitForSeconds(0.11f);
		}

		// Subtracts the time spent placing stars so the sequence lasts about 4.94 s for any star
		// count: 3 stars take 0.33 s, then 4.61 s more.
		yield return new WaitForSeconds(4.94f - 0.11f * howManyStar);

		StartCoroutine(EndGacha());
	}

	/// <summary>
	/// Stops only the star sequence, not PlayGachaResult, and then ends the run.
	/// </summary>
	public void StopAnimation()
	{
		StopCoroutine("EndGachaAnimation");
		StartCoroutine(EndGacha());
	}

	/// <summary>
	/// The order matters: effects are destroyed, the screen fades, and 0.11 s later input is
	/// released and the callback runs, all before Hide deactivates the root.
	/// </summary>
	public IEnumerator EndGacha()
	{
		if (_gachaEffect != null)
		{
			foreach (var effect in _gachaEffect)
			{
				Destroy(effect);
			}

			_gachaEffect.Clear();
		}

		DataController.Instance.GetComponent<ScreenLayerEffect>().target = Color.white;
		DataController.Instance.GetComponent<ScreenLayerEffect>().Init(0.1f, 0.32f);

		yield return new WaitForSeconds(0.11f);

		SceneController.Instance.screenBlock.enabled = false;

		DataController.Instance.OnWait = false;

		if (callAfterGachaAnimation != null)
		{
			callAfterGachaAnimation();	
		}


		Hide();
	}
	
	/// <summary>
	/// Assigned by PlayFirst on each run, and cleared for an empty list.
	/// </summary>
	public Action callAfterGachaAnimation;

	void Update()
	{
		if (_canSkip && IsTouch())
		{
			Skip();
		}
	}

	/// <summary>
	/// True on a left-button press this frame, or when any touch is in its Began phase.
	/// </summary>
	bool IsTouch()
	{
		if (Input.GetMouseButtonDown(0))
		{
			return true;
		}

		if (Input.touchCount > 0)
		{
			foreach (Touch touch in Input.touches)
			{
				if (touch.phase == TouchPhase.Began)
				{
					return true;
				}
			}
		}

		return false;
	}
}
