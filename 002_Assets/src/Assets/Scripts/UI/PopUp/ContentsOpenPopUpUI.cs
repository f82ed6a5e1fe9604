/*
 * Announces a newly unlocked content category, parsing it from PopUpLogic's Title as a number. It
 * shows the category icon, the team level and a localized "unlocked" line, and spawns a
 * celebration effect that is destroyed when disabled. Its first button closes the popup and routes
 * to the battle menu, selecting that category's act type once the menu is set.
 */
using UnityEngine;

public class ContentsOpenPopUpUI : BasePopUpUI
{
	public UISprite contentsIcon;
	public UILabel contentsIconText;
	public UILabel teamLevel;
	public UIAnchor teamLevelLeft;
	public UIAnchor teamLevelRight;
	public UILabel contentsOpen;
	public GameObject celebrateEffect;

	private GameObject _clonedEffect;

	public override void SetUI ()
	{
		base.SetUI ();

		ContentsCategory category = (ContentsCategory)PopUpLogic.Instance.Title.ToInt ();

		// Init Layout
		Vector3 contentsSpritePoistion = new Vector3 (-183, 71, 0);

		string contentsSpriteName = string.Empty;
		// A category missing from this switch leaves the sprite name empty.
		switch (category) {
		case ContentsCategory.Normal:
			contentsSpriteName = "MainEpisode_0";
			break;
		case ContentsCategory.GoAndStop:
			contentsSpriteName = "DoubleOrNothing_1";
			break;
		case ContentsCategory.Advent:
			contentsSpriteName = "Advent_3"; 
			break;
		case ContentsCategory.Pvp:
			contentsSpriteName = "ShowDown_0";
			break;
		case ContentsCategory.Technical:
			contentsSpriteName = "StrategicBattle_2";
			break;
		case ContentsCategory.AutoPlay:
			contentsSpriteName = "Sprite_Activated_00";
			contentsSpritePoistion = new Vector3 (-183, 35, 0);
			break;
		}

		teamLevel.text = DataController.Instance.Player.TeamLevel.ToString ();
		teamLevelLeft.enabled = true;
		teamLevelRight.enabled = true;

		contentsIcon.spriteName = contentsSpriteName;
		contentsIcon.MakePixelPerfect ();
		// Scaling after MakePixelPerfect makes the icon 1.66 times its native sprite size.
		contentsIcon.transform.localScale = Vector3.one * 1.66f;

		// The title key is "TipPopUpTitle" plus the enum name, e.g. TipPopUpTitlePvp.
		contentsOpen.text = string.Format ("[3CFFD9]{0}[-] 해제!", LangaugeController.Instance.GetText ("TipPopUpTitle" + category.ToString ()));
		// The extra icon text appears only for AutoPlay.
		contentsIconText.gameObject.SetActive (category == ContentsCategory.AutoPlay);

		_clonedEffect = Instantiate (celebrateEffect) as GameObject;
	}

	void OnDisable ()
	{
		Destroy (_clonedEffect);
	}

	public override void OnClickFirstButton ()
	{
		// Read before ClosePopUp and captured by the callback below.
		ContentsCategory contentsCategory = (ContentsCategory)PopUpLogic.Instance.Title.ToInt ();

		PopUpLogic.Instance.ClosePopUp ();
		// Runs after the menu is set; if the battle scene can't be entered it only opens the
		// battle menu, and AutoPlay selects the Normal act type.
		MenuLogic.Instance.callAfterSetMenu = () => {
			if (SceneController.Instance.CanMoveBattleScene() == false)
			{
				MenuLogic.Instance.SetMenu(MainMenu.Battle, 0);
			}
			else 
			{
				switch (contentsCategory)
				{
				case ContentsCategory.Normal:
				case ContentsCategory.GoAndStop:
				case ContentsCategory.Advent:
				case ContentsCategory.Pvp:
				case ContentsCategory.Technical:
					BattleMenuLogic.Instance.SelectActType(contentsCategory);
					break;
				case ContentsCategory.AutoPlay:
					BattleMenuLogic.Instance.SelectActType(ContentsCategory.Normal);
					break;
				}
			}
		};

		// When already on the battle main menu, the menu is reset in place instead of reloading
		// the menu scene.
		if (MenuLogic.Instance.CurrentMain == MainMenu.Battle)
		{
			MenuLogic.Instance.SetMenu(MainMenu.Battle);
		}
		else
		{
			SceneController.Instance.LoadMenuScene(new MoveScene(MainMenu.Battle, 0));
		}
	}
}
