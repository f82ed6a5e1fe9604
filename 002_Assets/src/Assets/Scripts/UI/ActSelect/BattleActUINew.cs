/*
 * Drives the battle act selection menu. It picks the acts for the current
 * BattleMenuLogic.ActCategory, places and fills the act bars, swaps the background map textures
 * and scrolls toward the furthest reachable act. SetUI runs the base setup and then UpdateUI,
 * which does all of this in one pass on each call. In the Normal category a season carousel is
 * also shown; Awake registers its centering callback, which opens the centered season icon and
 * closes the rest. The act list built early in UpdateUI feeds both the bar filling and the final
 * scroll step, so a bar index and an act index always point to the same act.
 */
using System;
using System.Linq;
using UnityEngine;
using System.Collections.Generic;

public class BattleActUINew : BaseMenuUI
{
	public GameObject seasonRoot;
	public UIScrollView seasonScrollview;
	public UICenterOnChild seasonCenterOnChild;
	public List<SeasonIconObject> seasonIcons;
	public UISprite leftArrow;
	public UISprite rightArrow;
	
    public ActBarObjectNew[] actBars;
    public GameObject arrow;
    public UITexture[] actMaps;
    public UICenterOnChild uiCenterOnChild;
	
    public float x;
    public float y;
	
	public Vector3[] commonActIconPositions;
	public Vector3[] adventActIconPositions;
	public Vector3[] dailyActIconPositions;
	public UIButtonMessage infoButton;
	public UIDragScrollView dragArea;

	/// <summary>
	/// Registers the callback before any centering can finish, so each completed snap of the season
	/// carousel reaches OnDragFinished.
	/// </summary>
	void Awake()
	{
		seasonCenterOnChild.onFinished = OnDragFinished;
	}
	
	/// <summary>
	/// Maps the centered GameObject back to its position in seasonIcons. If the object is not in
	/// the list, IndexOf gives -1, and RearrangeSeasonIcon then closes every icon.
	/// </summary>
	void OnDragFinished()
	{
		var a = seasonCenterOnChild.centeredObject;
		var i = seasonIcons.IndexOf(a.GetComponent<SeasonIconObject>());
		RearrangeSeasonIcon(i);
	}
	
	/// <summary>
	/// The left arrow shows only when a season lies before the centered one, and the right arrow
	/// only when one lies after it. With three icons and index 2, the right arrow hides because 2 +
	/// 1 &lt; 3 is false.
	/// </summary>
	void RearrangeSeasonIcon(int centeredObjectIndex)
	{
		leftArrow.gameObject.SetActive(centeredObjectIndex > 0);
		rightArrow.gameObject.SetActive(centeredObjectIndex + 1 < seasonIcons.Count);
		
		for(int i = 0; i < seasonIcons.Count; i++)
		{
			if(i == centeredObjectIndex)
			{
				seasonIcons[i].PlayOpenAnimation();	
			}
			else
			{
				seasonIcons[i].Close();
			}
		}
	}
	
	public void InfoClick()
	{
		Debug.Log("InfoClick");
		
		PopUpLogic.Instance.OpenPopUp(PopUpMenu.AdventPolicy);
	}

    public override void SetUI()
    {
        base.SetUI();
        UpdateUI();
    }

    /// <summary>
    /// The info button starts hidden on every call and is turned back on only for DailyDungeon.
    /// </summary>
    public override void UpdateUI()
    {		
		infoButton.gameObject.SetActive(false);
		
        List<ActInfo> acts = null;
		
        if(BattleMenuLogic.ActCategory == ContentsCategory.Normal)
        {
			seasonRoot.SetActive(true);
			// Resets the season carousel to its first icon each time the Normal menu is rebuilt.
			seasonCenterOnChild.RecenterAt(0);
		}	
		else
		{
			seasonRoot.SetActive(false);
		}
		
		switch (BattleMenuLogic.ActCategory)
		{
		case ContentsCategory.Normal:
				// Leaves the tutorial act out of the Normal list, so bar i shows the i-th
				// non-tutorial act.
				acts = DataController.Instance.GetActInfos(ActType.Normal).Where(l=>l.Id != CommonValue.TutorialActId).ToList();
				break;
		case ContentsCategory.GoAndStop:
				acts = DataController.Instance.GetActInfos(ActType.Guerrilla);
				break;
		case ContentsCategory.Advent:
				acts = DataController.Instance.GetActInfos(ActType.Advent);
				break;
		case ContentsCategory.Technical:
				acts = DataController.Instance.GetActInfos(ActType.Technical).ToList();
				if(acts.Count == 0)
				{
					acts.AddRange(DataController.Instance.GetActInfos(ActType.Technical).Take(1));
				}
				break;
		case ContentsCategory.Pvp:
				acts = new List<ActInfo>();
				var pacts = DataController.Instance.GetActInfos(ActType.Pvp);
				for(int i = 0; i < pacts.Count; ++i)
				{
					acts.Add(pacts[i]);
				}
				break;
		case ContentsCategory.DailyDungeon:
				infoButton.gameObject.SetActive(true);
				// Joins the daily dungeon acts by stage type in a fixed order, and that order
				// decides which bar each one lands on.
				acts = new List<ActInfo>(DataController.Instance.GetActInfos(ActType.STAGE_TOTEM_POLE));
				acts.AddRange(DataController.Instance.GetActInfos(ActType.STAGE_AMULET));
				acts.AddRange(DataController.Instance.GetActInfos(ActType.STAGE_WOODEN_DOLL));
				acts.AddRange(DataController.Instance.GetActInfos(ActType.STAGE_SEED));
				acts.AddRange(DataController.Instance.GetActInfos(ActType.STAGE_SOUL_STONE));
				acts.AddRange(DataController.Instance.GetActInfos(ActType.STAGE_BISCUIT));
				acts.AddRange(DataController.Instance.GetActInfos(ActType.STAGE_BOSS));
				break;
		}
		Debug.LogWarning("ActInfos : " + acts.Count);

        // Every bar is handled, and bars past the end of acts get SetActInfo(null). Advent and
        // DailyDungeon move only the bars that have an entry in their position arrays. The other
        // categories index commonActIconPositions by the bar index.
        for (int i = 0; i < actBars.Length; i++)
        {		
			switch (BattleMenuLogic.ActCategory)
			{	
			case ContentsCategory.Advent: 
					if(i < adventActIconPositions.Length) actBars[i].transform.localPosition = adventActIconPositions[i];
					if (i < acts.Count)
					{
						actBars[i].SetActInfo(acts[i].Id);
					}
					else
					{
						actBars[i].SetActInfo(null);
					}
					break;
			case ContentsCategory.DailyDungeon:
					if(i < dailyActIconPositions.Length) actBars[i].transform.localPosition = dailyActIconPositions[i];
					if (i < acts.Count)
					{
						actBars[i].SetActInfo(acts[i].Id);
					}
					else
					{
						actBars[i].SetActInfo(null);
					}
					break;
			default:
					actBars[i].transform.localPosition = commonActIconPositions[i];
					if (i < acts.Count)
					{
						actBars[i].SetActInfo(acts[i].Id);
					}
					else
					{
						actBars[i].SetActInfo(null);
					}
					break;			
			}
        }

        switch (BattleMenuLogic.ActCategory)
        {
            case ContentsCategory.Normal:
				actMaps[0].transform.localPosition = new Vector3(-1024, 0, 0);					
				string path;
				for(int i = 0; i < actMaps.Length; ++i)
				{
					path = "ActMapBase_0_" + i;
					var bg = ResourceController.Instance.GetActMap(path);
					// Reassigns the texture and resizes it only when it changed, so repeated
					// UpdateUI calls skip MakePixelPerfect for unchanged maps.
					if(actMaps[i].mainTexture == null || !actMaps[i].mainTexture.Equals(bg))
					{
						actMaps[i].mainTexture = bg;
						actMaps[i].MakePixelPerfect();
					}
					actMaps[0].gameObject.SetActive(true);
					actMaps[1].gameObject.SetActive(true);
				}
				break;
            case ContentsCategory.Technical:
				actMaps[0].transform.localPosition = new Vector3(-1024, 0, 0);					
				
				for(int i = 0; i < actMaps.Length; ++i)
				{
					path = "ActMapBase_1_" + i;
					var bg = ResourceController.Instance.GetActMap(path);
					if(actMaps[i].mainTexture == null || !actMaps[i].mainTexture.Equals(bg))
					{
						actMaps[i].mainTexture = bg;
						actMaps[i].MakePixelPerfect();
					}
					actMaps[0].gameObject.SetActive(true);
					actMaps[1].gameObject.SetActive(true);
				}
				break;
				
			case ContentsCategory.Advent:
				actMaps[0].transform.localPosition = new Vector3(-1024, 0, 0);					
				path = "ActMapBase_2_0";
					var bg2 = ResourceController.Instance.GetActMap(path);
					if(actMaps[0].mainTexture == null || !actMaps[0].mainTexture.Equals(bg2))
					{
						actMaps[0].mainTexture = bg2;
						actMaps[0].MakePixelPerfect();
						actMaps[0].gameObject.SetActive(true);
					}
					// Advent uses a single map, so the second map is hidden.
					actMaps[1].gameObject.SetActive(false);
				break;
				
			case ContentsCategory.DailyDungeon:
				actMaps[0].transform.localPosition = new Vector3(-980, 0, 0);					
				path = "ActMapBase_3_0";
					var bg3 = ResourceController.Instance.GetActMap(path);
					if(actMaps[0].mainTexture == null || !actMaps[0].mainTexture.Equals(bg3))
					{
						actMaps[0].mainTexture = bg3;
						actMaps[0].MakePixelPerfect();
						actMaps[0].gameObject.SetActive(true);
					}
					// DailyDungeon also uses a single map, so the second map is hidden here too.
					actMaps[1].gameObject.SetActive(false);
				break;
		}

        // Picks the last act that is not closed and whose level requirement the team meets. The
        // result is -1 when none qualifies, and the else branch below then hides the arrow.
        int index = acts.FindLastIndex(l => l.ActStatus != Status.Closed && l.LevelRequirement <= DataController.Instance.Player.TeamLevel);

        // During a tutorial the scroll position is left as it is and the arrow is hidden.
        if (!TutorialController.Instance.OnTutorial && index >= 0)
        {
			switch(BattleMenuLogic.ActCategory)
			{
			case ContentsCategory.Advent:
					uiCenterOnChild.GetComponent<UIScrollView>().SetDragAmount(0 , 0, false);
					uiCenterOnChild.enabled = false;
					arrow.SetActive(false);
					break;
			case ContentsCategory.DailyDungeon:
					uiCenterOnChild.GetComponent<UIScrollView>().SetDragAmount(0 , 0, false);
					uiCenterOnChild.Recenter();
					uiCenterOnChild.enabled = true;
					arrow.SetActive(false);
					break;
			default:
					// Turns the target bar's local x into a normalized drag amount. Mathf.Lerp
					// clamps its factor, so the result stays within 0..1. For x = 579, (579 + 85)
					// / 1328 = 0.5, which scrolls halfway. Center-on-child is disabled so it does
					// not pull the view away from this position.
					uiCenterOnChild.GetComponent<UIScrollView>().SetDragAmount(Mathf.Lerp(0, 1, (actBars[index].transform.localPosition.x + 85f)/1328f), 0 , false);
					uiCenterOnChild.enabled = false;
					// Reparents the arrow under the chosen bar so that it follows that bar.
					arrow.transform.parent = actBars[index].transform;
					arrow.SetActive(true);
					break;
			}
        }
        else
        {
            arrow.SetActive(false);
        }
    }
}
