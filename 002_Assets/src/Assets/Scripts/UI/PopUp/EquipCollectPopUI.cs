/*
 * Runs the free equipment-piece collection popup. SetUI loads three localized texts, shows the
 * tries left out of five, and enables the collect button only when CanTakeFreeEquipmentPiece is
 * true; Update refreshes the cooldown label every frame. A collect click asks EquipmentNetwork for
 * a random piece, and its callback starts a chain of coroutines and sprite animations. The chain
 * ends in StopAnimation, which closes this popup and opens the item info popup in Mining mode for
 * the piece received.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EquipCollectPopUI : BasePopUpUI 
{	
	public UIButtonMessage _closeButton;
	public UIButtonMessage _collectButton;
	public UILabel _todayCount;
	public UILabel _nextCollectTime;
	public UILabel _equipCollecting;
	public CustomUISpriteAnimation[] _customAnimation;
	public UISprite _pungAnimation;
	public UISprite _lightAnimation;
	
	/// <summary>
	/// Id of the received piece, stored when the animation starts and handed to the info popup at
	/// the end.
	/// </summary>
	private uint _equipIndex;
	public GameObject obj;
	/// <summary>
	/// Localized texts loaded in SetUI; Update and CollecTing read them, so SetUI must run before
	/// they show anything.
	/// </summary>
	string info1;
	string info2;
	string info3;
	
	/// <summary>
	/// The buttons call these methods by name, so renaming OnCloseClick or OnCollectClick
	/// disconnects them.
	/// </summary>
	void Start () 
	{
		_closeButton.target = base.gameObject;
		_closeButton.functionName = "OnCloseClick";
		
		_collectButton.target = base.gameObject;
		_collectButton.functionName = "OnCollectClick";
		
	}
	
	void Update () 
	{
		// Tries left are five minus tries used. While any remain, the label shows the time until
		// EquipPieceCoolTime or the ready text; otherwise it shows info2. A cooldown ending 3 min
		// 20 s after ServerNow shows minutes 3 and seconds 20.
		if(5 - DataController.Instance.Player.FreeEquipmentPieceTriedCount > 0)
		{
			if(DataController.Instance.Player.CanTakeFreeEquipmentPiece() == false)
			{
				_nextCollectTime.text = (DataController.Instance.Player.EquipPieceCoolTime - DataController.Instance.ServerNow ).Minutes+"분 "+(DataController.Instance.Player.EquipPieceCoolTime-DataController.Instance.ServerNow).Seconds+"초";
			}else
			{
				_nextCollectTime.text = info1;
			}
		}else
		{
			_nextCollectTime.text = info2;
		}
	}
	
	/// <summary>
	/// After 0.3 s, hides the close button, collect button and obj, then starts the dots, sound and
	/// light animations together.
	/// </summary>
	IEnumerator StartCollectionAnimation(uint equipIndex)
	{
		yield return new WaitForSeconds(0.3f);
		_closeButton.gameObject.SetActive(false);
		AudioController._instance.Play(AudioClipType.ItemGetSound, AudioType.Effect, 0f, true, 1.0f);
		obj.SetActive(false);
		_equipIndex = equipIndex;
		_collectButton.gameObject.SetActive(false);
		StartCoroutine(CollecTing(true));
		StartCoroutine(YuMiraSound());
		NextAnimation();
	}
	
	private void OnCollectClick()
	{
		// Only the piece index from the result drives the animation; the count is not used.
		EquipmentNetwork.TakeFreeRandomPieces((uint equipIndex, int equipCount) => {
			StartCoroutine(StartCollectionAnimation(equipIndex));
		});
	}
	
	private void NextAnimation()
	{
		_lightAnimation.gameObject.SetActive(true);
		_lightAnimation.GetComponent<CustomUISpriteAnimation>().Play(false, null);
		_customAnimation[0].enabled = false;
		_customAnimation[1].autoPlay = true;
		_customAnimation[1].enabled = true;
		_customAnimation[1].Play(false, null);
		StartCoroutine(PungAnimation());
	}
	
	IEnumerator YuMiraSound()
	{		
		yield return new WaitForSeconds(0.5f);
		int yumiraCount = 0;
		while(yumiraCount < 4)
		{
			AudioController._instance.Play(AudioClipType.UiSub, AudioType.Effect, 0f, true, 1.0f);
			yield return new WaitForSeconds(0.4f);
			yumiraCount ++;
		}
	}
	
	IEnumerator CollecTing(bool isCollect)
	{
		int count = 0;
		while(isCollect)
		{
			yield return new WaitForSeconds(0.4f);
			// count mod 3 cycles 0, 1, 2, giving one, two, then three dots after info3, changing
			// every 0.4 s.
			_equipCollecting.text = info3+(count%3 == 0 ? ". " : (count%3==1 ? ".. ":"... "));
			count++;
		}
	}
	
	IEnumerator PungAnimation()
	{
		// The burst starts 2.2 s after the light; its completion callback leads to StopAnimation.
		yield return new WaitForSeconds(2.2f);
		AudioController._instance.Play(AudioClipType.EquipComposeDDock, AudioType.Effect, 0f, true, 1.0f);
		
		_pungAnimation.gameObject.SetActive(true);
		_pungAnimation.GetComponent<CustomUISpriteAnimation>().Play(false,new System.Action(EquipPieceAnimation));
	}
	
	/// <summary>
	/// Runs 0.7 s after the burst ends; it closes this popup, then sets type and EquipId on the
	/// info popup before opening it.
	/// </summary>
	IEnumerator StopAnimation()
	{
		yield return new WaitForSeconds(0.7f);
		_pungAnimation.gameObject.SetActive(false);
		StartCoroutine(CollecTing(false));
		OnCloseClick();
		PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().type = EquipInfoPopupType.Mining;
		PopUpLogic.Instance.GetSubMenu(PopUpMenu.EquipItemInfo).GetComponent<EquipInfoPopupUI>().EquipId = _equipIndex;
		PopUpLogic.Instance.OpenPopUp(PopUpMenu.EquipItemInfo);
	}
	
	void EquipPieceAnimation()
	{		
		StartCoroutine(StopAnimation());
	}
	
	/// <summary>
	/// Returns the animations to their idle state, with the first one on and the second stopped, so
	/// the next opening starts from that state.
	/// </summary>
	public void OnCloseClick()
	{
		_customAnimation[0].enabled = true;
		_customAnimation[1].autoPlay = false;
		_customAnimation[1].Stop(false);
		_customAnimation[1].enabled = false;
		_pungAnimation.gameObject.SetActive(false);
		_lightAnimation.gameObject.SetActive(false);
		PopUpLogic.Instance.ClosePopUp ();
	}

	public override void SetUI ()
	{
		info1 = LangaugeController.Instance.GetText("EquipCollectInfo_1");
		info2 = LangaugeController.Instance.GetText("EquipCollectInfo_2");
		info3 = LangaugeController.Instance.GetText("EquipCollectInfo_3");
		
		_closeButton.gameObject.SetActive(true);
		
		obj.SetActive(true);
		
		_equipCollecting.text = string.Empty;
		_collectButton.gameObject.SetActive(true);
		// E.g. 2 tries used shows 3.
		_todayCount.text = (5 - DataController.Instance.Player.FreeEquipmentPieceTriedCount).ToString();
		base.SetUI();
		// The collect button is greyed and its message component disabled whenever
		// CanTakeFreeEquipmentPiece is false.
		if(DataController.Instance.Player.CanTakeFreeEquipmentPiece() == false)
		{
			_collectButton.GetComponent<UISprite>().color = Color.gray;
			_collectButton.GetComponentInChildren<UILabel>().color = Color.gray;
			_collectButton.enabled = false;
		}else
		{
			_collectButton.GetComponent<UISprite>().color = Color.white;
			_collectButton.GetComponentInChildren<UILabel>().color = Color.white;
			_collectButton.enabled = true;
		}
	}
}
