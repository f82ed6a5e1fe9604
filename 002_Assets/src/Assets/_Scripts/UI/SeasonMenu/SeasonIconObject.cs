/*
 * Shows one season icon. Season 0 is drawn in full color with no lock, and every other index is
 * grayed with the lock shown. PlayOpenAnimation and Close swap between the open sprite with its
 * title and the plain icon, and both act only when seasonIndex is zero or below.
 */
using UnityEngine;

public class SeasonIconObject : MonoBehaviour {

	public int seasonIndex;
	public UISprite seasonIcon;
	public UISprite seasonTitle;
	public GameObject lockIcon;
	

	void Awake()
	{
		seasonIcon.spriteName = "SeasonIcon_" + seasonIndex;
		seasonIcon.MakePixelPerfect();

		seasonTitle.gameObject.SetActive(false);

		if (seasonIndex == 0)
		{
			seasonIcon.color = Color.white;
			lockIcon.SetActive(false);
		}
		else
		{
			seasonIcon.color = new Color32(127, 127, 127, 255);
			lockIcon.SetActive(true);
		}
	}

	public void PlayOpenAnimation()
	{
		if (seasonIndex > 0)
		{
			return;
		}

		seasonIcon.spriteName = "season_open_icon";
		seasonTitle.gameObject.SetActive(true);
		seasonIcon.MakePixelPerfect();
	}

	public void Close()
	{
		if (seasonIndex > 0)
		{
			return;
		}

		seasonIcon.spriteName = "SeasonIcon_" + seasonIndex;
		seasonTitle.gameObject.SetActive(false);
		seasonIcon.MakePixelPerfect();
	}

}
