/*
 * Plays the monster evolution cutscene. Enabling the object stops the background music and runs a
 * coroutine chain: InitEvolutionEffectUI, then SetImoticon, then StartEffect, which also launches
 * PlayImoticonAnimation and PlayGachaResultEffect. The caller fills baseMonsterIndex,
 * baseMonsterId, ingredientIndexes and evolveMonsterIndex before enabling, and every step reads
 * them. The shared _onWait flag lets OnClickScreen cut the emoticon phase short. StartEffect ends
 * by opening the monster detail screen and disabling the object; OnDisable then restores the music
 * and frees textures of shown monsters for which Player.HaveThisIndex returns false.
 */
using UnityEngine;
using System.Collections;
using System.Linq;
using System;

public class MonsterEvolveLogic : MonoBehaviour
{
	private static MonsterEvolveLogic _instance;
	/// <summary>
	/// On first read, the getter instantiates monsterEvolveRootPrefab from MonsterMenuLogic and
	/// caches its component; the setter replaces or clears that cached reference.
	/// </summary>
	public static MonsterEvolveLogic Instance
	{
		get
		{
			if(_instance == null)
			{
				_instance = (Instantiate(MonsterMenuLogic.Instance.monsterEvolveRootPrefab) as GameObject).GetComponent<MonsterEvolveLogic>();
			}

			return _instance;
		}

		set
		{
			_instance = value;
		}
	}
	
	public int baseMonsterIndex;
	public string baseMonsterId;
	/// <summary>
	/// Count decides how many ingredient slots are shown and how many emoticons animate, so it must
	/// not exceed ingredients.Length or imoticons.Length.
	/// </summary>
	public System.Collections.Generic.List<int> ingredientIndexes;
	public int evolveMonsterIndex;
	public MenuActorUI baseMonster;
	public EvolveActorUI[] ingredients;
	public GameObject imoticonRoot;
	public CustomUISpriteAnimation[] imoticons;
	public UITexture background;
	
	void OnEnable()
	{
		AudioController._instance.Stop(AudioType.Bgm);
		StartCoroutine("InitEvolutionEffectUI");
	}
	
	void OnDestroy()
	{
		background.mainTexture = null;
	}
	
	void OnDisable()
	{
		AudioController._instance.Play(AudioType.Bgm, SceneController.Instance.mainBGM, 0, true);
		
		// The base slot is marked empty with -1 and its textures destroyed only when HaveThisIndex
		// fails and its sprite differs from the evolved monster's; with matching sprites the
		// textures stay.
		if(DataController.Instance.Player.HaveThisIndex(baseMonster.actorIndex) == false)
		{
			if(DataController.Instance.Monsters[baseMonster.actorIndex].SpriteIndex != DataController.Instance.Monsters[evolveMonsterIndex].SpriteIndex)
			{
				baseMonster.actorIndex = -1;
				DestroyImmediate(baseMonster.monsterTextures.mainTexture);
				DestroyImmediate(baseMonster.spirit.mainTexture);
			}
		}

		for(int i = 0; i < ingredients.Length; i++)
		{
			if(ingredients[i].actorIndex != -1)
			{
				if(DataController.Instance.Player.HaveThisIndex(ingredients[i].actorIndex) == false)
				{
					// An ingredient's textures are released when the base slot was cleared above,
					// or when its sprite differs from the evolved monster's, so this loop depends
					// on the base check running first.
					if(baseMonster.actorIndex == -1 || (DataController.Instance.Monsters[ingredientIndexes[i]].SpriteIndex != DataController.Instance.Monsters[evolveMonsterIndex].SpriteIndex))
					{
						ingredients[i].actorIndex = -1;
						DestroyImmediate(ingredients[i].monsterTextures.mainTexture);
						DestroyImmediate(ingredients[i].spirit.mainTexture);
					}
				}
			}
		}
	}
	
	public IEnumerator InitEvolutionEffectUI()
	{
		// The background is built only while empty, so repeated enables reuse it; OnDestroy drops
		// the reference.
		if(background.mainTexture == null)
		{
			background.mainTexture = ResourceController.Instance.MakeBattleBackgroundTexture(9);
		}
		
		// The panel stays invisible during the 0.5 s white fade on DataController's
		// ScreenLayerEffect and becomes visible after the wait below.
		gameObject.GetComponent<UIPanel>().alpha = 0;
		DataController.Instance.GetComponent<ScreenLayerEffect>().target = Color.white;
		DataController.Instance.GetComponent<ScreenLayerEffect>().Init(0.5f, 1.0f);
		
		baseMonster.InitActorUI(baseMonsterIndex);
		baseMonster.SetAnimation(AnimationType.Idle);
		baseMonster.transform.localPosition = new Vector3(-242f, -260, 0f);

		for(int i = 0; i < ingredients.Length; i++)
		{
			if(i < ingredientIndexes.Count)
			{
				ingredients[i].gameObject.SetActive(true);
				ingredients[i].InitActorUI(ingredientIndexes[i]);
				ingredients[i].SetAnimation(AnimationType.Idle);
			}
			else
			{
				ingredients[i].gameObject.SetActive(false);
			}
		}

		for(int i = 0; i < ingredients.Length; i++)
		{
			if(i < ingredientIndexes.Count)
			{
				ingredients[i].Reset();
			}
		}
		
		yield return new WaitForSeconds(0.5f);
		
		gameObject.GetComponent<UIPanel>().alpha = 1;
		StartCoroutine(SetImoticon());
	}
	
	public IEnumerator SetImoticon()
	{
		// The loop ends when OnClickScreen clears _onWait or after about 5 seconds of summed
		// smoothDeltaTime; then the emoticon coroutine is stopped by name and StartEffect begins.
		_onWait = true;
		
		imoticonRoot.SetActive(true);
		
		StartCoroutine("PlayImoticonAnimation");
		float time = 0f;
		do
		{
			time += Time.smoothDeltaTime;
			yield return null;
		}while(_onWait == true && time < 5.0f);
		
		
		StopCoroutine("PlayImoticonAnimation");
		imoticonRoot.SetActive(false);
		
		StartCoroutine("StartEffect");
	}
	
	public IEnumerator PlayImoticonAnimation()
	{
		for( int i = 0; i < imoticons.Length; i++)
		{
			imoticons[i].gameObject.SetActive(false);
		}

		System.Random rnd = new System.Random();
		// values is a random permutation of 0..Count-1; with Count 3 it could be [2,0,1], so each
		// of the first Count emoticons pops once in shuffled order, 0.3 s apart.
		var values = Enumerable.Range(0, ingredientIndexes.Count).OrderBy(l => rnd.Next()).ToArray();
		
		for(int i = 0; i < ingredientIndexes.Count; i++)
		{
			yield return new WaitForSeconds(0.3f);
			AudioController._instance.Play(AudioClipType.EvolveBubble, AudioType.Effect, 0, true);
			
			imoticons[values[i]].gameObject.SetActive(true);
			imoticons[values[i]].Play();
		}
		yield return new WaitForSeconds(0.7f);
		
		// After the shuffled pops, index 5 is shown on its own, then the others hide one by one
		// 0.1 s apart.
		imoticons[5].gameObject.SetActive(true);
		imoticons[5].Play();
		yield return new WaitForSeconds(0.3f);
		
		for(int i = 0; i < ingredientIndexes.Count; i++)
		{
			yield return new WaitForSeconds(0.1f);
			imoticons[values[i]].gameObject.SetActive(false);
		}
		
		// This loop reshuffles each round and never ends by itself; only SetImoticon's
		// StopCoroutine by name stops it, which works because it was started with a string.
		while(true)
		{
			values = Enumerable.Range(0, ingredientIndexes.Count).OrderBy(l => rnd.Next()).ToArray();
			for(int i = 0; i < ingredientIndexes.Count; i++)
			{
				yield return new WaitForSeconds(0.3f);
				AudioController._instance.Play(AudioClipType.EvolveBubble, AudioType.Effect, 0, true);
				
				imoticons[values[i]].gameObject.SetActive(true);
				imoticons[values[i]].Play();
			}
			yield return new WaitForSeconds(1.0f);
			
			for(int i = 0; i < ingredientIndexes.Count; i++)
			{
				yield return new WaitForSeconds(0.1f);
				imoticons[values[i]].gameObject.SetActive(false);
			}
		}
	}

	IEnumerator PlayGachaResultEffect()
	{
		BaseMonsterInfo mon = DataController.Instance.Monsters[evolveMonsterIndex];

		// Rating is clamped to 1..6 stars: rating 1 or lower gives 1, 4 gives 4, 9 gives 6. The
		// effect suffix is stars minus one, so 4 stars load GachaResultEffect_3.
		int howManyStar = Mathf.Clamp(mon.Rating - 1, 0, 5) + 1; // 1성 = 0 // 2 = 1,// 6 = 5
		string effectName = "GachaResultEffect_" + (howManyStar - 1);
		// ThumbCoverIndex 0 picks StarEffect_0, 2 picks StarEffect_kai, and any other value picks
		// StarEffect_jin.
		string starName = mon.ThumbCoverIndex == 0 ?"StarEffect_0" : "StarEffect_jin" ;
		Debug.Log("mon.ThumbCoverIndex " + mon.ThumbCoverIndex);
		if (mon.ThumbCoverIndex == 2 )
		{
			starName = "StarEffect_kai";
		}
		
		// Both preload enumerators are fully yielded through, so the Effects lookups below happen
		// only after loading has finished.
		foreach (var r in ResourceController.Instance.PreLoadEffect(effectName))
		{
			yield return r;
		}
		
		foreach (var r in ResourceController.Instance.PreLoadEffect(starName))
		{
			yield return r;
		}

		var effect = Instantiate(ResourceController.Instance.Effects[effectName]) as GameObject;
		
		yield return new WaitForSeconds(0.06f);

		// Stars are centred on x=0 with 0.17 spacing: 3 stars give w=0.34 and x=-0.17, so
		// positions -0.17, 0 and 0.17. Each star is parented to the result effect, 0.11 s after
		// the previous one.
		var gap = 0.17f;
		var w = (howManyStar - 1) * gap;
		var x = -w / 2;
		var y = 0.1f;
		for( var i = 0; i < howManyStar; ++i)
		{
			var star = Instantiate(ResourceController.Instance.Effects[starName]) as GameObject;
			star.transform.position = new Vector3(x + (gap * i), y, -10f);
			star.transform.parent = effect.transform;
			yield return new WaitForSeconds(0.11f);	
		}		
	}
	
	public IEnumerator StartEffect()
	{
		// Each active ingredient starts its drop effect 0.2 s after the previous one; the drops
		// run alongside this coroutine.
		for(int i = 0; i < ingredients.Length; i++)
		{
			if( i < ingredientIndexes.Count)
			{
				StartCoroutine(ingredients[i].MonsterToDropEffect());
				AudioController._instance.Play(AudioClipType.EvolveDDong, AudioType.Effect, 0, true);
				yield return new WaitForSeconds(0.2f);
			}
		}
		yield return new WaitForSeconds(2.3f);
		
		AudioController._instance.Play(AudioClipType.EvolveEnd, AudioType.GameEffect, 0, true);
		gameObject.GetComponent<ScreenLayerEffect>().target = Color.white;
		gameObject.GetComponent<ScreenLayerEffect>().Init(0.4f, 1.0f);
		
		yield return new WaitForSeconds(0.4f);
		
		// The white flash covers the swap: the base slot is recentred and re-initialised as the
		// evolved monster while the screen is white.
		baseMonster.transform.localPosition = new Vector3(0f, -350f, 0f);
		baseMonster.InitActorUI(evolveMonsterIndex);
		
		yield return new WaitForSeconds(1f);
		
		StartCoroutine(PlayGachaResultEffect() );
		yield return new WaitForSeconds(0.2f);
		
		// Ratings 3, 4 and 5 each get their own sting; any other rating plays the generic reveal
		// sound.
		switch(DataController.Instance.Monsters[evolveMonsterIndex].Rating)
		{
		case 3:
			AudioController._instance.Play(AudioClipType.GachaRare, AudioType.Effect, 0, true);
			break;
		case 4:
			AudioController._instance.Play(AudioClipType.GachaEpik, AudioType.Effect, 0, true);
			break;
		case 5:
			AudioController._instance.Play(AudioClipType.GachaLegend, AudioType.Effect, 0, true);
			break;
		default:
			AudioController._instance.Play(AudioClipType.GachaShowCharacter, AudioType.Effect, 0, true);
			break;
		}
		
		gameObject.GetComponent<ScreenLayerEffect>().target = Color.white;
		gameObject.GetComponent<ScreenLayerEffect>().Init(0.01f, 0.04f);
		yield return new WaitForSeconds(4.7f);
		
		DataController.Instance.GetComponent<ScreenLayerEffect>().target = Color.white;
		DataController.Instance.GetComponent<ScreenLayerEffect>().Init(0.1f, 0.32f);
		
		yield return new WaitForSeconds(0.11f);
		
		// MonsterId must be set before OpenMonsterDetail. Its callback warns when the current
		// deck's team cost exceeds the maximum and offers either ShopNetwork's add-cost popup or a
		// return to the monster menu.
		MonsterDetailLogic.MonsterId = baseMonsterId;
		MonsterDetailLogic.Instance.OpenMonsterDetail(0, new Action(()=>{
			if(DataController.Instance.Player.CurrentDeck.SumTeamCost > DataController.Instance.Player.MaxTeamCost)
			{
				PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("FailEnterBattle"), LangaugeController.Instance.GetText("FailNeedTeamCostDontPlayBattle"),
				                              new ButtonInfo("Extend", ButtonType.PositiveButton, () =>
			                              {
					ShopNetwork.OpenAddTeamCostPopUp();
				}), new ButtonInfo("Deck", ButtonType.NeutralButton, () =>
				                   {
					PopUpLogic.Instance.ClosePopUp();
					MenuLogic.Instance.SetMenu(MainMenu.Monster, 1);
				}), null, null, null);
			}
		}));
		// Clearing OnWait undoes the flag that OnClickScreen set. Disabling the object triggers
		// OnDisable's cleanup and music restore.
		MenuLogic.Instance.SetMenu(MainMenu.Inventory, 8);
		DataController.Instance.OnWait = false;
		gameObject.SetActive(false);
		yield return null;
	}
	
	bool _onWait;
	public void OnClickScreen()
	{
		// Setting the global OnWait here lasts until StartEffect clears it at the end, and
		// clearing _onWait ends SetImoticon's wait early.
		DataController.Instance.OnWait = true;
		_onWait = false;
	}
}
