/*
 * Draws one formation entry in the inventory and handles its click, both switched on the current
 * inventory menu. In the box and deck menus, an entry already in use is dimmed to 0.2 alpha and
 * shows the Use marker. In the sell menu, entries picked in the shared
 * MonsterMenuLogic.Ingredients list are dimmed to 0.5 and show the Select marker. A click in the
 * sell menu toggles that list and then refreshes the inventory, which redraws entries through
 * SetFormation.
 */
using UnityEngine;
using System;

public class FormationBoxFormationObject : BaseFormationObject {
    #region 멤버 변수 [컴포넌트]
	public UILabel textInfo;
	public UISprite currentState;
    #endregion
	
	#region 이벤트 핸들러 [클릭]

	private void OnClick()
	{
		CallWhenClick();
	}
	#endregion
	
	#region override 메서드 [화면 갱신 및 터치 응답]
	/// <summary>
	/// Sets the label, tint and marker, then delegates to the base for every id. Menus not listed
	/// here leave the label, tint and marker as they were.
	/// </summary>
	public override void SetFormation(string formationId)
	{		
		if( !string.IsNullOrEmpty(formationId) )
		{
			switch( InventoryLogic.Instance.CurrentInventoryMenu )
			{
			case InventoryMenu.FormationBox:
				if( DataController.Instance.Player.CheckFormationOnDeck(formationId) )
				{
					textInfo.text = string.Empty;
					thumb.color = new Color(1f,1f,1f,0.2f);
					currentState.spriteName = "MonsterBoxState_Use";
					currentState.enabled = true;
				}
				else
				{
					textInfo.text = string.Empty;
					thumb.color = Color.white;
					currentState.enabled = false;
				}
				break;
			case InventoryMenu.SellFormation:				
				// The deck check comes first, so a formation on a deck shows Use even if it is
				// also in Ingredients.
				if( DataController.Instance.Player.CheckFormationOnDeck(formationId) )
				{
					textInfo.text = string.Empty;
					thumb.color = new Color(1f,1f,1f,0.2f);
					currentState.spriteName = "MonsterBoxState_Use";
					currentState.enabled = true;
				}
				else if( MonsterMenuLogic.Ingredients.Contains(formationId) )
				{
					textInfo.text = string.Empty;
					thumb.color = new Color(1f,1f,1f,0.5f);
					currentState.spriteName = "MonsterBoxState_Select";
					currentState.enabled = true;
				}
				else
				{
					textInfo.text = string.Empty;
					thumb.color = Color.white;
					currentState.enabled = false;
				}
				break;
			case InventoryMenu.SetFormationOnDeck:				
				// Membership is tested with Array.IndexOf on the current deck's Formations; the
				// PVP case does the same on PvpDeck.
				if( Array.IndexOf(DataController.Instance.Player.CurrentDeck.Formations, formationId)  >= 0 )
				{
					textInfo.text = string.Empty;
					thumb.color = new Color(1f,1f,1f,0.2f);
					currentState.spriteName = "MonsterBoxState_Use";
					currentState.enabled = true;
				}
				else
				{
					textInfo.text = string.Empty;
					thumb.color = Color.white;
					currentState.enabled = false;
				}
				break;
			case InventoryMenu.SetFormationOnDeckForPvp:				
				if( Array.IndexOf(DataController.Instance.Player.PvpDeck.Formations, formationId)  >= 0 )
				{
					textInfo.text = string.Empty;
					thumb.color = new Color(1f,1f,1f,0.2f);
					currentState.spriteName = "MonsterBoxState_Use";
					currentState.enabled = true;
				}
				else
				{
					textInfo.text = string.Empty;
					thumb.color = Color.white;
					currentState.enabled = false;
				}
				break;
			}
		}
		else
		{
			// An empty entry gets an empty label and white tint, but the state marker keeps its
			// previous state.
			textInfo.text = string.Empty;
			thumb.color = Color.white;
		}
		
		base.SetFormation(formationId);
	}	
	
	protected override void CallWhenClick()
	{
		// Empty entries ignore clicks in every menu.
		if( string.IsNullOrEmpty( this.Id ) )	
			return;

        Debug.Log(InventoryLogic.Instance.CurrentInventoryMenu);

		switch( InventoryLogic.Instance.CurrentInventoryMenu )
		{
		case InventoryMenu.FormationBox:
			PopUpLogic.Instance.OpenPopUp(PopUpMenu.FormationInfo,  this.Id, string.Empty , new ButtonInfo("Equip", ButtonType.PositiveButton,  () => {
				PopUpLogic.Instance.ClosePopUp();
                MenuLogic.Instance.SetMenu(MainMenu.Monster, 1);
			}), new ButtonInfo("Cancle", ButtonType.NegativeButton, PopUpLogic.Instance.ClosePopUp ) ); 
			break;
		case InventoryMenu.SellFormation:
			// The click sound plays before the checks, so it plays even when the toggle is
			// refused.
			AudioController._instance.Play(AudioClipType.Button, AudioType.Effect, 0f, true, 1.0f);
			if( DataController.Instance.Player.CheckFormationOnDeck(this.Id) )	return;	//덱에 있으면 리턴
			
			if( !MonsterMenuLogic.Ingredients.Contains(this.Id) )
			{
				// Adding stops at 10 selections, while removing is always allowed, so a full list
				// can still shrink.
				if( MonsterMenuLogic.Ingredients.Count >= 10 )	return;
				
				MonsterMenuLogic.Ingredients.Add(this.Id);
			}
			else
			{
				MonsterMenuLogic.Ingredients.Remove(this.Id);
			}
			
			// The refresh lets each entry's SetFormation redraw its Select marker.
			InventoryLogic.Instance.RefreshList();
			break;
		case InventoryMenu.SetFormationOnDeck:				
			// Here Cancel is passed before Equip. Equip writes the formation into the current
			// deck, closes the popup and then switches menus.
			PopUpLogic.Instance.OpenPopUp(PopUpMenu.FormationInfo,  this.Id, string.Empty , new ButtonInfo("Cancle", ButtonType.NegativeButton, PopUpLogic.Instance.ClosePopUp ), new ButtonInfo("Equip", ButtonType.PositiveButton,  () => {
				DataController.Instance.Player.CurrentDeck.SetFormation( this.Id );

				PopUpLogic.Instance.ClosePopUp();
                MenuLogic.Instance.SetMenu(MainMenu.Monster, 1);
			}) );
			break;
		case InventoryMenu.SetFormationOnDeckForPvp:				
			PopUpLogic.Instance.OpenPopUp(PopUpMenu.FormationInfo,  this.Id, string.Empty , new ButtonInfo("Cancle", ButtonType.NegativeButton, PopUpLogic.Instance.ClosePopUp ), new ButtonInfo("Equip", ButtonType.PositiveButton,  () => {
				DataController.Instance.Player.PvpDeck.SetFormation( this.Id );
				PopUpLogic.Instance.ClosePopUp();
				MenuLogic.Instance.SetMenu(MainMenu.Monster, 10);
			}) );
			break;
		}
		
		
	}
	#endregion
}
