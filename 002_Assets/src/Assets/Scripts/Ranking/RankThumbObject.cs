/*
 * Monster thumbnail with a tier frame. One SetThumb overload picks the big and mini cover sprites
 * from rank points. SetVipCover shows or hides the mini cover from a VIP grade. An empty monster
 * id falls back to the base SetThumb with index -999.
 */
using UnityEngine;

public class RankThumbObject : BaseThumbObject
{
	public UISprite typeCover;

	public void SetThumb (int index, int rankPoint)
	{
		base.SetThumb (index);
		string coverName = "Thumb_Bronze";
		// Tier is rankPoint / 100, truncated toward zero: 250 gives 2 (Gold), -50 gives 0
		// (Bronze), and 400 or more, or -100 and below, gives Diamond.
		switch (rankPoint / 100) {
		case 0:
			coverName = "Thumb_Bronze";
			break;
		case 1:
			coverName = "Thumb_Silver";
			break;
		case 2:
			coverName = "Thumb_Gold";
			break;
		case 3:
			coverName = "Thumb_Platinum";
			break;
        default:
            coverName = "Thumb_Diamond";
            break;
		}
		// The same tier name is used twice, with "_Big" for the main cover and "_Mini" for the
		// type cover.
		this.thumbCover.spriteName = coverName + "_Big";
		this.typeCover.spriteName = coverName + "_Mini";
	}

    public void SetVipCover(int vipGrade)
    {
        string coverName = string.Empty;
        // Hidden by default. Grades 10-11 Bronze, 8-9 Silver, 4-7 Gold, 2-3 Platinum and 1 Diamond
        // show it; 12-14 and all other grades keep it hidden.
        this.typeCover.gameObject.SetActive(false);
        if ((vipGrade <= 14) && (vipGrade >= 12))
        {
            this.typeCover.gameObject.SetActive(false);
        }
        else if ((vipGrade <= 11) && (vipGrade >= 10))
        {
            this.typeCover.gameObject.SetActive(true);
            this.typeCover.spriteName = "Thumb_Bronze_Big";
        }
        else if ((vipGrade <= 9) && (vipGrade >= 8))
        {
            this.typeCover.gameObject.SetActive(true);
            this.typeCover.spriteName = "Thumb_Silver_Big";
        }
        else if ((vipGrade <= 7) && (vipGrade >= 4))
        {
            this.typeCover.gameObject.SetActive(true);
            this.typeCover.spriteName = "Thumb_Gold_Big";
        }
        else if ((vipGrade <= 3) && (vipGrade >= 2))
        {
            this.typeCover.gameObject.SetActive(true);
            this.typeCover.spriteName = "Thumb_Platinum_Big";
        }
        else if (vipGrade == 1)
        {
            this.typeCover.gameObject.SetActive(true);
            this.typeCover.spriteName = "Thumb_Diamond_Big";
        }
        else
        {
            this.typeCover.gameObject.SetActive(false);
        }
    }


	public void SetThumb (string monsterId, int rankPoint)
	{
		base.SetThumb (monsterId);
	}

	public override void SetThumb (string monsterId)
	{
		// A null or empty id gets the base index overload with -999 instead of a player lookup.
		if (!string.IsNullOrEmpty (monsterId)) {
			MonsterInfo monsterInfo = DataController.Instance.Player.Monsters [monsterId];
			base.SetThumb (monsterId);
		} else {
			base.SetThumb (-999);
		}
	}
}
