/*
 * Shows a gacha result slot. The thumbnail stays hidden while a rating-based drop effect plays as
 * a child of the slot. SetThumbOn later plays a reward effect, removes the drop effect and reveals
 * the thumbnail. Each effect is preloaded through ResourceController's enumerator before it is
 * cloned, and disabling the object destroys any drop effect still attached.
 */
using UnityEngine;
using System.Collections;

public class GachaThumbObject : BaseThumbObject {

    GameObject clonedDdongEffect;

    //소환결과를 셋팅한다.
	public void SetThumb(RewardInfo rewardInfo)
	{
        string effect = "MonsterDrop_0";
		string final;
        int _rating;
		
		switch( rewardInfo.RewardType )
		{
            case RewardType.Monster:
                base.SetThumb(rewardInfo.Value1);
                textInfo.text = string.Empty;

                _rating = DataController.Instance.Monsters[rewardInfo.Value1].Rating;
                switch (_rating)
                {
                    case 1: case 2:
                        effect = "MonsterDrop_0";
                        break;
                    case 3:
                        effect = "MonsterDrop_1";
                        break;
                    default:
                        effect = "MonsterDrop_2";
                        break;
                }
			    break;
		    case RewardType.MonsterPuzzle:
                textInfo.text = "x" + rewardInfo.Value2;
                final = "Thumb_" + DataController.Instance.Monsters[rewardInfo.Value1].SpriteIndex.ToString("000");
                thumb.atlas = ResourceController.Instance.GetMonsterThumbAtlas( DataController.Instance.Monsters[rewardInfo.Value1].SpriteIndex );
                thumb.spriteName = final;
                int maxRating = DataController.Instance.Monsters[ DataController.Instance.Monsters[rewardInfo.Value1].GetLastEvolveMonsterIndex() ].Rating;
                // The star sprite joins the cover index, the rating of the last evolution and the
                // current rating; cover 2, max 5 and rating 3 give ThumbStar_2_5_3.
                star.spriteName = "ThumbStar_" + DataController.Instance.Monsters[rewardInfo.Value1].ThumbCoverIndex + '_' + maxRating + '_' + DataController.Instance.Monsters[rewardInfo.Value1].Rating;
                levelIcon.gameObject.SetActive(false);
                typeIcon.gameObject.SetActive(false);
                transcendenceIcon.gameObject.SetActive(false);
                reinforceLevel.text = string.Empty;
                thumbCover.spriteName = "PuzzleCover_"+DataController.Instance.Monsters[rewardInfo.Value1].ThumbCoverIndex;
                thumbCover.gameObject.SetActive(true);
                effect = "ItemDropEffect";
			    break;
		}
		
		thumb.transform.parent.gameObject.SetActive(false);		
		// The coroutine runs on ResourceController, so its lifetime follows that component rather
		// than this object, unlike the int overload's own StartCoroutine.
		ResourceController.Instance.StartCoroutine(PlayingEffect(effect));
	}

    IEnumerator PlayingEffect(string effectName)
    {
        // Stepping through the preload enumerator one yield at a time means the effect is in
        // Effects before it is cloned.
        foreach (object o in ResourceController.Instance.PreLoadEffect(effectName))
            yield return o;

        clonedDdongEffect = NGUITools.AddChild(gameObject, ResourceController.Instance.Effects[effectName]);
        clonedDdongEffect.transform.SetLayersRecursively(LayerMask.LayerToName(gameObject.layer));
        // The effect's render order is tied to the parent's UISprite, which needs the prefab to
        // carry a RenderQueueModifier and the parent to have a UISprite.
        clonedDdongEffect.GetComponent<RenderQueueModifier>().target = gameObject.transform.parent.GetComponent<UISprite>();
    }
	
	public override void SetThumb(int monsterIndex)
	{
		base.SetThumb(monsterIndex);	
		thumb.transform.parent.gameObject.SetActive(false);
        string effect = "MonsterDrop_0";
        switch (DataController.Instance.Monsters[monsterIndex].Rating)
        {
            case 1:
            case 2:
                effect = "MonsterDrop_0";
                break;
            case 3:
                effect = "MonsterDrop_1";
                break;
            default:
                effect = "MonsterDrop_2";
                break;
        }
        StartCoroutine(PlayingEffect(effect));
	}

    void OnDisable()
    {
        if (clonedDdongEffect != null)
            Destroy(clonedDdongEffect);
    }

    /// <summary>
    /// Run after a SetThumb call. The reward effect is placed at the slot's world position as a
    /// separate object; after 0.1 s the drop effect is destroyed and the thumbnail is shown.
    /// </summary>
    public IEnumerator SetThumbOn()
    {
        foreach (object o in ResourceController.Instance.PreLoadEffect("Reward_Eff"))
            yield return o;
        
        (Instantiate(ResourceController.Instance.Effects["Reward_Eff"]) as GameObject).transform.position = gameObject.transform.position;
        yield return new WaitForSeconds(0.1f);
        Destroy(clonedDdongEffect);
        thumb.transform.parent.gameObject.SetActive(true);
	}
}
