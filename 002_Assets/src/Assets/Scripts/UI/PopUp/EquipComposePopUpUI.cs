/*
 * Drives the equipment merge popup over the ids in DataController.EquipComposeIds. SetUI fills one
 * box per selected id and enables the merge button only when at least two are chosen. A click
 * sends the ids to EquipmentNetwork.MixEquipments; its callback EquipMixItem locks the popup and
 * starts ComposeAnimation. That coroutine plays effects that converge on the center, reveals the
 * resulting item's icon and stars, and then opens the item info popup in Compose mode. Closing
 * through ClosePopUp or OutUI clears the shared id list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EquipComposePopUpUI : BasePopUpUI 
{
	/// <summary>
	/// Boxes are indexed by each id's position in EquipComposeIds and by the result count, so there
	/// must be at least as many boxes as either.
	/// </summary>
	public List<EquipComposeObject> _equipBoxObects = new List<EquipComposeObject>();
	public UIButtonMessage _composeButton;
	public Transform _center;
	/// <summary>
	/// Effects made for the current merge; cleared when each new result arrives.
	/// </summary>
	private List<GameObject> effects;
	/// <summary>
	/// Drop effect of the latest merge; destroyed before a new one is made.
	/// </summary>
	private GameObject ddongEffect;
	/// <summary>
	/// Count returned with the merge result; sets how many boxes get an impact effect.
	/// </summary>
	private int equipItemCount;
    public UISprite bg1;
	public UISprite _icon;
	public UISprite star;
	public UIButtonMessage _closeButton;
	public BoxCollider collider;
	
	void Awake()
	{
		effects = new List<GameObject>();
	}
	
	void Start () 
	{
		_composeButton.target = base.gameObject;
		_composeButton.functionName = "OnComposeClick";
	}
	
	public override void OutUI ()
	{
		// Clears the shared selection so the next merge starts with no ids chosen.
		DataController.Instance.EquipComposeIds.Clear();
		base.OutUI ();
	}
	
	private void OnComposeClick()
	{
		EquipmentNetwork.MixEquipments(DataController.Instance.EquipComposeIds, EquipMixItem);
	}
	
	public void ClosePopUp()
	{
		DataController.Instance.EquipComposeIds.Clear();
		PopUpLogic.Instance.ClosePopUp();
	}
	
	void EquipMixItem(EquipmentInstance item, int count)
	{
		// Locks the popup for the animation: the collider that SetUI turns off is enabled, close
		// is hidden, and merge is greyed and disabled.
		collider.enabled = true;
		_closeButton.gameObject.SetActive(false);
		_composeButton.GetComponent<UISprite>().color = Color.gray;
		_composeButton.GetComponentInChildren<UILabel>().color = Color.gray;
		_composeButton.enabled = false;
		effects.Clear();
        equipItemCount = count;
        StartCoroutine(ComposeAnimation(item));
	}
	
	private IEnumerator ComposeAnimation(EquipmentInstance item)
	{
		foreach (EquipComposeObject obj in _equipBoxObects)
        {
			obj.Empty();
        }
		
		// Yields each preload step so Effects holds the prefab before Instantiate reads it.
		foreach (object key in ResourceController.Instance.PreLoadEffect("impact_mini2"))
		{
			yield return key;
		}
        for(int i = 0; i < equipItemCount; i++)
		{
			GameObject effect = Instantiate(ResourceController.Instance.Effects["impact_mini2"]) as GameObject;
			effect.transform.parent = _equipBoxObects[i].transform;
			effect.transform.localPosition = new Vector3(4f,0f,0f);
			effects.Add(effect);
		}
		AudioController._instance.Play(AudioClipType.CharacterEnchant, AudioType.Effect, 0f, true, 1.0f);
		yield return new WaitForSeconds(1.0f);
		// Starts effects in reverse order of creation; each one moves from distance 0.34 toward
		// _center.
		for(int i = 0; i < effects.Count; i++)
		{
			MoveAroundTarget target = effects[effects.Count - (i+1)].GetComponent<MoveAroundTarget>();
			target.startDistance = 0.34f;
			target.target = _center;
			target.enabled = true;		
		}
		// Waits 2.15 s for the effects to converge before the main impact.
		yield return new WaitForSeconds(1.55f + 0.6f);
	 	ResourceController.Instance.MakeEffect("impact_main", default(Vector3), null);
	 	if (ddongEffect != null)
        {
            Object.Destroy(ddongEffect);
        }
		foreach(object key in ResourceController.Instance.PreLoadEffect("ItemDropEffect"))
		{
			yield return key;
		}
		ddongEffect = NGUITools.AddChild(base.gameObject,ResourceController.Instance.Effects["ItemDropEffect"]);		
		ddongEffect.transform.localPosition = new Vector3(2f,-62f,0f);
        ddongEffect.transform.SetLayersRecursively(LayerMask.LayerToName(base.gameObject.layer));
        ddongEffect.GetComponent<RenderQueueModifier>().target = bg1;
		yield return new WaitForSeconds(2.0f);
        Object.Destroy(ddongEffect);
        // Unity's Destroy takes effect only after the current frame's update, so the destroyed
        // effect's position can still be read for the reward effect.
        ResourceController.Instance.MakeEffect("Reward_Eff", ddongEffect.transform.localPosition, base.gameObject);
		AudioController._instance.Play(AudioClipType.CharacterEnchantSuccess, AudioType.Effect, 0f, true, 1.0f);
		yield return new WaitForSeconds(0.1f);
		_icon.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.EquipmentThumb);
		// Icon index is padded to three digits, e.g. 7 gives EquipThumb_007; the star sprite name
		// ends with the item's Raiting.
		_icon.spriteName = "EquipThumb_"+ item.IconIndex.ToString("000");
        star.spriteName = "ThumbStar_0_5_" + item.Raiting;
		yield return new WaitForSeconds(1.5f);
		PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().type = EquipInfoPopupType.Compose;
		PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().EquipId = item.Id;
		PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipItemInfo);
		
	}
	
	
	private bool CheckCompose()
	{
		// Merging needs at least two ids; zero or one keeps the button disabled.
		if (DataController.Instance.EquipComposeIds.Count <= 1)
		{
			return false;
		}
		
		return true;
	}
	
	public override void SetUI ()
	{
		
		collider.enabled = false;
		_closeButton.gameObject.SetActive(true);
		_icon.spriteName = string.Empty;
		star.spriteName = string.Empty;
		for(int i = 0; i < _equipBoxObects.Count; i++)
		{
			_equipBoxObects[i].Empty();
		}
		
		// Every box is emptied first, then one is filled per selected id, in list order.
		for(int i = 0; i < DataController.Instance.EquipComposeIds.Count; i++)
		{
			_equipBoxObects[i].SetEquipCompose(DataController.Instance.EquipComposeIds[i]);	
		}

		base.SetUI ();
		if(CheckCompose() == false)
		{
			_composeButton.GetComponent<UISprite>().color = Color.gray;
			_composeButton.GetComponentInChildren<UILabel>().color = Color.gray;
			_composeButton.enabled = false;
		}else
		{
			_composeButton.GetComponent<UISprite>().color = Color.white;
			_composeButton.GetComponentInChildren<UILabel>().color = Color.white;
			_composeButton.enabled = true;
		}
	}
}
