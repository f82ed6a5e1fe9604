/*
 * Plays the ingredient monster on the evolution screen. InitActorUI(int) stores the monster index,
 * loads its sprite sheet, texture, aura and spirit layer, and starts the idle loop.
 * MonsterToDropEffect, run as a coroutine, then turns that monster into a drop orb through a chain
 * of effects. Each effect is preloaded by stepping the loader's enumerator before it is
 * instantiated. Reset puts the object back at its curve start with full scale and alpha and shows
 * the texture again.
 */
using System;
using System.Collections;
using UnityEngine;

public class EvolveActorUI : BaseActorUI
{
	private GameObject temp;

	public GameObject soulEffect;

	public CustomUISpriteAnimation bang0;

	public CustomUISpriteAnimation bang1;

	public CustomUISpriteAnimation bang2;

	public CustomUISpriteAnimation bang3;

	public int ingredientMonsterIndex;

	/// <summary>
	/// Reads the start point from the BezierCurve on this object, so that component must be
	/// present.
	/// </summary>
	public void Reset()
	{
		gameObject.transform.localPosition = gameObject.GetComponent<BezierCurve>().from;
		gameObject.transform.localScale = Vector3.one;
		gameObject.GetComponent<UIWidget>().alpha = 1f;
		monsterTextures.gameObject.SetActive(true);
	}

	public IEnumerator MonsterToDropEffect()
	{
		// Each PreLoadEffect step is yielded back to Unity, so the coroutine waits until loading
		// ends before it reads ResourceController.Instance.Effects.
		IEnumerator enumerator = ResourceController.Instance.PreLoadEffect("polymorph_boom").GetEnumerator();
		while (enumerator.MoveNext())
		{
			object current = enumerator.Current;
			yield return current;
		}
		// The burst is placed 0.21 units above the monster in world space and moved to the
		// "Common" layer.
		temp = UnityEngine.Object.Instantiate(ResourceController.Instance.Effects["polymorph_boom"]) as GameObject;
		temp.transform.position = gameObject.transform.position + new Vector3(0f, 0.21f, 0f);
		temp.transform.SetLayersRecursively("Common");
		yield return new WaitForSeconds(0.1f);
		string effectName = "MonsterDrop_0";
		// Rating 1 or 2 picks MonsterDrop_0 and rating 3 picks MonsterDrop_1. Any other rating, 0
		// or 4 and up included, falls to MonsterDrop_2.
		switch (DataController.Instance.Monsters[ingredientMonsterIndex].Rating)
		{
		case 1:
		case 2:
			effectName = "MonsterDrop_0";
			break;
		case 3:
			effectName = "MonsterDrop_1";
			break;
		default:
			effectName = "MonsterDrop_2";
			break;
		}
		// The monster texture is hidden before the drop effect appears, so the effect takes the
		// monster's place.
		monsterTextures.gameObject.SetActive(false);
		IEnumerator dropEffect = ResourceController.Instance.PreLoadEffect(effectName).GetEnumerator();
		while (dropEffect.MoveNext())
		{
			object current2 = dropEffect.Current;
			yield return current2;
		}
		temp = NGUITools.AddChild(gameObject, ResourceController.Instance.Effects[effectName]);
		temp.transform.position = gameObject.transform.position + new Vector3(0f, 0.06f, 0f);
		// The drop effect's render queue is tied to the "Texture" widget found two parents up,
		// which places it in draw order next to that widget.
		temp.GetComponent<RenderQueueModifier>().target = gameObject.transform.parent.parent.FindChild("Texture").GetComponent<UIWidget>();
		temp.transform.SetLayersRecursively("EvolveEffect");
		yield return new WaitForSeconds(0.7f);
		IEnumerator imImpactMini = ResourceController.Instance.PreLoadEffect("impact_mini2").GetEnumerator();
		while (imImpactMini.MoveNext())
		{
			object current3 = imImpactMini.Current;
			yield return current3;
		}
		// The impact is created in world space at z -2 and, unlike the drop effect, is not
		// parented to this object.
		GameObject effect = UnityEngine.Object.Instantiate(ResourceController.Instance.Effects["impact_mini2"], gameObject.transform.position + new Vector3(0f, 0.06f, -2f), Quaternion.identity) as GameObject;
		AudioController._instance.Play(AudioClipType.EvolveDDongLight, AudioType.Effect, 0f, true, 1f);
		yield return new WaitForSeconds(0.3f);
		// temp was reassigned to the drop effect above, so this line removes the drop effect, not
		// the first burst.
		UnityEngine.Object.Destroy(temp);
		yield return new WaitForSeconds(0.52f);
		// The impact is reused as a flying orb. Its curve runs from the monster through fixed mid
		// and end points, and Reset followed by enabling the component starts the flight.
		BezierCurve curveEffect = effect.GetComponent<BezierCurve>();
		curveEffect.from = gameObject.transform.position + new Vector3(0f, 0.06f, 0f);
		curveEffect.mid = new Vector3(0.078125f, -0.296875f, 0f);
		curveEffect.to = new Vector3(-0.378125f, -0.25f, 0f);
		curveEffect.Reset();
		curveEffect.enabled = true;
		yield return new WaitForSeconds(1f);
		UnityEngine.Object.Destroy(effect, 0.1f);
		AudioController._instance.Play(AudioClipType.EvolveCombine, AudioType.Effect, 0f, true, 1f);
		// After the combine sound, the screen layer is tinted white at half alpha and started with
		// the given Init values.
		DataController.Instance.GetComponent<ScreenLayerEffect>().target = new Color(1f, 1f, 1f, 0.5f);
		DataController.Instance.GetComponent<ScreenLayerEffect>().Init(0.01f, 0.04f);
	}

	public override void InitActorUI(bool isActive)
	{
	}

	/// <summary>
	/// Awake is called directly so the base setup runs before the sprite sheet and textures are
	/// loaded.
	/// </summary>
	public void InitActorUI(int monsterIndex)
	{
		ingredientMonsterIndex = monsterIndex;
		Awake();
		LoadSpriteSheet(monsterIndex);
		// An index of 0 or less falls back to texture 0 and aura 0. The spirit layer keeps its
		// previous enabled state in that case.
		if (monsterIndex > 0)
		{
			int spriteIndex = DataController.Instance.Monsters[monsterIndex].SpriteIndex;
			ResourceController.Instance.SetMonsterTexture(monsterTextures, spriteIndex);
			aura.SetAura(DataController.Instance.Monsters[monsterIndex].AuraIndex);
			if (DataController.Instance.Monsters[monsterIndex].SpiritIndex > 0)
			{
				ResourceController.Instance.SetMonsterSpiritTexture(spirit, DataController.Instance.Monsters[monsterIndex].SpiritIndex);
				spirit.enabled = true;
			}
			else
			{
				spirit.enabled = false;
			}
		}
		else
		{
			ResourceController.Instance.SetMonsterTexture(monsterTextures, 0);
			aura.SetAura(0);
		}
		SetAnimation(AnimationType.Idle);
	}

	public override void SetAnimation(AnimationType animationType)
	{
		_currentStatus = animationType;
		// With random start on, the first frame is drawn from 0 up to the sheet length minus one.
		// Otherwise it starts at 0. The monster and spirit layers pick their start frames
		// separately.
		_currentUVIndexForMonster = ((!CurrentSpriteAnimationInfo._isRandomStart) ? 0 : UnityEngine.Random.Range(0, CurrentSpriteAnimationInfo._spriteSheet.Length));
		_uvElapsedTimeForMonster = 0f;
		_currentUVIndexForSpirit = ((!CurrentSpiritSpriteAnimationInfo._isRandomStart) ? 0 : UnityEngine.Random.Range(0, CurrentSpiritSpriteAnimationInfo._spriteSheet.Length));
		_uvElapsedTimeForSpirit = 0f;
		_onAnimationPlay = true;
		// Update runs at once so the first frame shows right away, without waiting for the next
		// engine tick.
		Update();
	}
}
