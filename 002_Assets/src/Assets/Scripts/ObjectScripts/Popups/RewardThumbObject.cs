/*
 * Fills one reward icon, made of a thumbnail sprite, a count label, a frame and a star rating,
 * from a monster index, a RewardInfo, a PvpRewardInfo or a fixed equipment piece. Each entry point
 * picks the atlas and sprite name for the thumb, then shows or hides the frame and rating widgets
 * for that kind of reward. Sprite names are built from a prefix plus an index taken from
 * DataController tables, often zero-padded to three digits. Every call overwrites the shared
 * widgets, so a pooled icon can be filled again for a different reward without being reset first.
 */
using UnityEngine;

public class RewardThumbObject : MonoBehaviour
{
    public UISprite thumb;
    public UILabel label;
    public UISprite rating;
    public UISprite thumbCover;

    /// <summary>
    /// Shows a monster as a single unit with its frame. The rating widget stays active but its
    /// sprite name is cleared, so no stars are drawn. Unlike the RewardInfo overload, this method
    /// does not activate the thumb object. Example: ThumbIndex 7 gives "Thumb_007", and the atlas
    /// is chosen from that same index.
    /// </summary>
    public virtual void SetRewardThumb(int monsterIndex)
    {
        label.text = "x1";
        string spriteName = "Thumb_" + DataController.Instance.Monsters[monsterIndex].ThumbIndex.ToString("000");
        thumb.atlas = ResourceController.Instance.GetMonsterThumbAtlas(DataController.Instance.Monsters[monsterIndex].ThumbIndex);
        thumb.spriteName = spriteName;
        thumbCover.spriteName = "ThumbCover_" + DataController.Instance.Monsters[monsterIndex].ThumbCoverIndex.ToString();
        thumbCover.gameObject.SetActive(true);
        rating.gameObject.SetActive(true);
        rating.spriteName = string.Empty;
    }

    public virtual void SetRewardThumb(RewardInfo rewardInfo)
    {
        // Re-enables the thumb first, because the icon may have been hidden by an earlier use. The
        // switch then decides every other widget's state.
        thumb.gameObject.SetActive(true);
        switch (rewardInfo.RewardType)
        {
            case RewardType.Gold:
                // The "N0" format adds group separators with no decimals, so 12345 shows as
                // "x12,345" under a culture that uses commas. The Stamina, Bp and PvpPoint cases
                // below use plain ToString, so they show no separators.
                label.text = "x" + rewardInfo.Value1.ToString("N0");
                string spritenameGold = "Gold_000";
                thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
                thumb.spriteName = spritenameGold;
                thumbCover.gameObject.SetActive(false);
                rating.gameObject.SetActive(false);
                break;
            case RewardType.Experience:
                label.text = "x" + rewardInfo.Value1.ToString("N0");
                string spritenameExperience = "Exp_000";
                thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
                thumb.spriteName = spritenameExperience;
                thumbCover.gameObject.SetActive(false);
                rating.gameObject.SetActive(false);
                break;
			case RewardType.SoulStone:
			case RewardType.MonthlySoulStone:
				label.text = "x" + rewardInfo.Value1.ToString("N0");
				string spritenameSoulStone = "SoulStone_000";
				thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
				thumb.spriteName = spritenameSoulStone;
				thumbCover.gameObject.SetActive(false);
				rating.gameObject.SetActive(false);
				break;
			case RewardType.SoulPoint:
				label.text = "x" + rewardInfo.Value1.ToString("N0");
				string spritenameSoulPoint = "SoulPoint_000";
				thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
				thumb.spriteName = spritenameSoulPoint;
				thumbCover.gameObject.SetActive(false);
				rating.gameObject.SetActive(false);
                break;
            // Value1 indexes the monster table. The rating sprite name combines the frame index,
            // the rating of the monster's last evolution and its current rating. For example,
            // frame 2, last-evolution rating 5 and rating 3 give "ThumbStar_2_5_3".
            case RewardType.Monster:
                label.text = "x1";
                string spriteName = "Thumb_" + DataController.Instance.Monsters[rewardInfo.Value1].ThumbIndex.ToString("000");
                thumb.atlas = ResourceController.Instance.GetMonsterThumbAtlas(DataController.Instance.Monsters[rewardInfo.Value1].ThumbIndex);
                thumb.spriteName = spriteName;
                thumbCover.spriteName = "ThumbCover_" + DataController.Instance.Monsters[rewardInfo.Value1].ThumbCoverIndex.ToString();
				int maxRating = DataController.Instance.Monsters[DataController.Instance.Monsters[rewardInfo.Value1].GetLastEvolveMonsterIndex()].Rating;
				rating.spriteName="ThumbStar_" + DataController.Instance.Monsters[rewardInfo.Value1].ThumbCoverIndex + "_" + maxRating + "_" +DataController.Instance.Monsters[rewardInfo.Value1].Rating;
                thumbCover.gameObject.SetActive(true);
                rating.gameObject.SetActive(true);
                break;
            // For a piece, Value1 is the monster and Value2 is the piece count shown on the label.
            // The thumb uses SpriteIndex instead of ThumbIndex, and the frame uses the
            // "PuzzleCover_" prefix. The stars follow the same scheme as the Monster case.
            case RewardType.MonsterPuzzle:
                label.text = "x" + rewardInfo.Value2;
                string spriteNamePiece= "Thumb_" + DataController.Instance.Monsters[rewardInfo.Value1].SpriteIndex.ToString("000");
                thumb.atlas = ResourceController.Instance.GetMonsterThumbAtlas(DataController.Instance.Monsters[rewardInfo.Value1].SpriteIndex);
			thumb.spriteName = spriteNamePiece;
				thumbCover.gameObject.SetActive(true);
				thumbCover.spriteName = "PuzzleCover_" + DataController.Instance.Monsters[rewardInfo.Value1].ThumbCoverIndex.ToString();
				int maxRatingPuzzle= DataController.Instance.Monsters[DataController.Instance.Monsters[rewardInfo.Value1].GetLastEvolveMonsterIndex()].Rating;
				rating.spriteName="ThumbStar_" + DataController.Instance.Monsters[rewardInfo.Value1].ThumbCoverIndex + "_" + maxRatingPuzzle + "_" +DataController.Instance.Monsters[rewardInfo.Value1].Rating;
                rating.gameObject.SetActive(true);
                break;
            case RewardType.Puzzle:
                // This case sets only the label text and hides the frame and rating. The thumb
                // atlas and sprite are left as the previous call set them.
                label.text = "puzzle";
                thumbCover.gameObject.SetActive(false);
                rating.gameObject.SetActive(false);
                break;
            case RewardType.Formation:
                label.text = "x1";
                string spritenameFormation = "Formation_" + DataController.Instance.Formations[rewardInfo.Value1].SpriteIndex.ToString("000");
                thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Formation);
                thumb.spriteName = spritenameFormation;
                thumbCover.gameObject.SetActive(false);
                rating.gameObject.SetActive(false);
                break;
            // Value1 is cast to GachaType to pick a card sprite. Several coupon types share one
            // sprite, and any type not listed falls back to "Card_002".
            case RewardType.GachaCoupon:
				label.text = "x1";
				string spritenameCoupon;
				switch ((GachaType)rewardInfo.Value1) {
				case GachaType.COUPON:
					spritenameCoupon = "Card_002";
					break;
				case GachaType.COUPON_2_4:
					spritenameCoupon = "Card_2_4";
					break;
				case GachaType.COUPON_3:
					spritenameCoupon = "Card_3";
					break;
				case GachaType.COUPON_3_5:
					spritenameCoupon = "Card_3_5";
					break;
				case GachaType.COUPON_4:
					spritenameCoupon = "Card_4";
					break;
				case GachaType.COUPON_4_5:
					spritenameCoupon = "Card_4_5";
					break;
				case GachaType.COUPON_5:
					spritenameCoupon = "Card_5";
					break;
				case GachaType.EVENT_TS:
					spritenameCoupon = "Card_EventGacha";
					break;
				case GachaType.COUPON_SPECIAL:
					spritenameCoupon = "Card_EventGacha";
					break;
				case GachaType.COUPON_JIN:
					spritenameCoupon = "Card_EventJin";
					break;
				
				case GachaType.COUPON_3_5_2:
					spritenameCoupon = "Card_3_5";
					break;
				case GachaType.COUPON_4_5_2:
					spritenameCoupon = "Card_4_5";
					break;
				case GachaType.EVENT_KEY:
					spritenameCoupon = "Card_Event_1";
					break;
				default:
					spritenameCoupon = "Card_002";
					break;
				}
				thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
                thumb.spriteName = spritenameCoupon;
                thumbCover.gameObject.SetActive(false);
                rating.gameObject.SetActive(false);
                break;
            // Value1 is the first key of the equipment table. The icon is always read from entry 1
            // under that key, whatever the piece is. Value2 is the count, and the frame is fixed
            // to "PuzzleCover_0".
            case RewardType.EquipmentPuzzle:
                label.text = "x" + rewardInfo.Value2;
                string spritenamePuzzle = "EquipThumb_" + DataController.Instance.EquipmentInfos[(uint)rewardInfo.Value1][1].IconIndex.ToString("000");
                thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.EquipmentThumb);
                thumb.spriteName = spritenamePuzzle;
                thumbCover.gameObject.SetActive(true);
                thumbCover.spriteName = "PuzzleCover_0";
                rating.gameObject.SetActive(false);
                break;
            case RewardType.Equipment:
                label.text = "x1";
                // Here Value2 is cast to byte and used as the second key of the equipment table,
                // so the icon matches that specific entry.
                string spritenameEquipment = "EquipThumb_" + DataController.Instance.EquipmentInfos[(uint)rewardInfo.Value1][(byte)rewardInfo.Value2].IconIndex.ToString("000");
                thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.EquipmentThumb);
                thumb.spriteName = spritenameEquipment;
                thumbCover.gameObject.SetActive(false);
                rating.gameObject.SetActive(false);
                break;
            case RewardType.Stamina:
                label.text = "x" + rewardInfo.Value1;
                string spriteNameStamina = "Stamina_000";
                thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
                thumb.spriteName = spriteNameStamina;
                thumbCover.gameObject.SetActive(false);
                rating.gameObject.SetActive(false);
                break;
			case RewardType.Bp:
				label.text = "x" + rewardInfo.Value1;
				string spriteNameBp = "Bp_000";
				thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
				thumb.spriteName = spriteNameBp;
				thumbCover.gameObject.SetActive(false);
				rating.gameObject.SetActive(false);
				break;
            case RewardType.PvpPoint:
                label.text = "x" + rewardInfo.Value1;
                string spriteNamePvpPoint = "PvpPoint_000";
                thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
                thumb.spriteName = spriteNamePvpPoint;
                thumbCover.gameObject.SetActive(false);
                rating.gameObject.SetActive(false);
                break;
            default:
                // An unknown type shows an empty label over the gold sprite, with the frame and
                // rating hidden.
                label.text = string.Empty;
                string spriteNameDefault = "Gold_000";
                thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
                thumb.spriteName = spriteNameDefault;
                thumbCover.gameObject.SetActive(false);
                rating.gameObject.SetActive(false);
                break;
        }
    }

    /// <summary>
    /// Shows an equipment piece icon taken from the fixed table entry [1][1], with a count of one
    /// and the puzzle frame.
    /// </summary>
    public void SetEquipPiece()
    {
        label.text = "x1";
        string spritenamePuzzle = "EquipThumb_" + DataController.Instance.EquipmentInfos[1][1].IconIndex.ToString("000");
        thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.EquipmentThumb);
        thumb.spriteName = spritenamePuzzle;
        thumbCover.gameObject.SetActive(true);
        thumbCover.spriteName = "PuzzleCover_0";
        rating.gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Fills the icon from a PVP reward, using RewardValue as the amount. Types other than
    /// PvpPoint, Gold and the soul stones leave every widget as it was, apart from re-enabling the
    /// thumb.
    /// </summary>
    public void SetPvPreward(PvpRewardInfo info)
    {
        thumb.gameObject.SetActive(true);
        switch (info.RewardType)
        {
            case RewardType.PvpPoint:
                label.text = "x" + info.RewardValue;
                string spriteNamePvpPoint = "PvpPoint_000";
                thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
                thumb.spriteName = spriteNamePvpPoint;
                thumbCover.gameObject.SetActive(false);
                rating.gameObject.SetActive(false);
                break;
            case RewardType.Gold:
                // Gold is shortened by integer division with a unit suffix appended. For example,
                // 25,500 becomes 2 with the ten-thousand suffix, and 2,500 becomes 2 with the
                // thousand suffix. Remainders are dropped.
                if (info.RewardValue >= 10000)
                {
                    int tmp = info.RewardValue / 10000;
                    label.text = "x" + tmp + "만";
                }
                else
                {
                    int tmp = info.RewardValue / 1000;
                    label.text = "x" + tmp + "천";
                }
                string spritenameGold = "Gold_000";
                thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
                thumb.spriteName = spritenameGold;
                thumbCover.gameObject.SetActive(false);
                rating.gameObject.SetActive(false);
                break;
            case RewardType.MonthlySoulStone:
            case RewardType.SoulStone:
                label.text = "x" + info.RewardValue.ToString("N0");
                string spritenameSoulStone = "SoulStone_000";
                thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
                thumb.spriteName = spritenameSoulStone;
                thumbCover.gameObject.SetActive(false);
                rating.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }
}
