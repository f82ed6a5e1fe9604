/*
 * Describes one reward as a type plus two integer values and an optional id, and applies server
 * reward payloads to the player. The static methods parse LitJson objects and change the shared
 * DataController player data directly. The mail, quest and stage-clear helpers each loop over an
 * array and feed every element to GetReward, while GetGachaResult handles a single draw and
 * returns a RewardInfo for display. Gacha monsters rated 5 or higher also go through
 * SendChatMessage, which broadcasts to chat and reports an achievement.
 */
using System.Collections.Generic;
using LitJson;
using System;
using UnityEngine;
public class RewardInfo
{
    RewardType _type;
    /// <summary>
    /// reward_type에서 values_1 값으로 돌려주게됨.
    /// ex_monster는 index -> 그 몬스터의 번호,
    /// 캔디는 - > 캔디번호
    /// 몬스터 퍼즐 ->  타입 1~4
    /// 경험치 퍼즐 ->  1~4
    /// </summary>
    int _value1;
    /// <summary>
    /// reward_type에서 values_2 값으로 돌려주게됨.
    /// ex_monster는 level,
    /// 캔디는 - > 캔디 경험치
    /// 몬스터 퍼즐 -> 몇개 줬는지 (1~4)
    /// 경험치 퍼즐 -> 몇개 줬는지 (1~4)
    /// 장비조각 - > 조각이 몇개인지
    /// </summary>
    int _value2;
    /// <summary>
    /// Set only by the four-argument constructor or the public setter, so rewards built with three
    /// arguments have a null Id.
    /// </summary>
    string _id;
    public RewardInfo(RewardType type, int value1, int value2)
    {
        _type = type;
        _value1 = value1;
        _value2 = value2;
    }
    public RewardInfo(RewardType type, int value1, int value2, string id)
    {
        _type = type;
        _value1 = value1;
        _value2 = value2;
        Id = id;
    }
    public int Value1
    {
        get
        {
            return _value1;
        }
    }
    public int Value2
    {
        get
        {
            return _value2;
        }
    }
    public string Id
    {
        get
        {
            return _id;
        }
        set
        {
            _id = value;
        }
    }
    public RewardType RewardType
    {
        get
        {
            return _type;
        }
    }


    /// <summary>
    /// Applies one reward object to DataController's player data, choosing the branch from the
    /// reward_type integer cast to RewardType. Currency-like cases add reward_value_1, object cases
    /// build a new instance from new_id and the two values, and a type with no case changes
    /// nothing.
    /// </summary>
    public static void GetReward(JsonData reward)
    {
        RewardType test = (RewardType)reward["reward_type"].ToInt();
        switch (test)
        {
            case RewardType.Gold:
                DataController.Instance.Player.Gold += reward["reward_value_1"].ToInt();
                break;
            case RewardType.Experience:
                // Experience, percentage and team level are overwritten rather than added, so the
                // payload must carry the player's new totals, not a delta.
                DataController.Instance.Player.Experience = reward["experience"].ToInt();
                // Parsing with the invariant culture keeps a value such as 0.5 readable on devices
                // whose locale uses a decimal comma.
                DataController.Instance.Player.ExpPercentage = float.Parse(reward["team_level_percent"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
                DataController.Instance.Player.TeamLevel = reward["team_level"].ToInt();
                break;
            case RewardType.SoulStone:
            case RewardType.MonthlySoulStone:
                DataController.Instance.Player.SoulStone += reward["reward_value_1"].ToInt();
                break;
            case RewardType.SoulPoint:
                DataController.Instance.Player.SoulPoint += reward["reward_value_1"].ToInt();
                break;
            case RewardType.Monster:
                PlayerMonsterInfo playerMonsterInfo = new PlayerMonsterInfo(Owner.Player,
                    reward["new_id"].ToString(),
                    reward["reward_value_1"].ToInt(),
                    reward["reward_value_2"].ToInt(),
                    reward["reinforced_level"].ToInt());

                // GetCount++ is a post-increment: if the monster's counter was 3, this instance
                // records 3 and the shared counter becomes 4.
                playerMonsterInfo.CountWhenAdded = DataController.Instance.Monsters[playerMonsterInfo.Index].GetCount++;
                DataController.Instance.Player.AddMonster(playerMonsterInfo);
                // Rating 5 or higher reports CollectFiveRateChar directly here; the gacha paths
                // reach the same report through SendChatMessage instead.
                if (playerMonsterInfo.Rating >= 5)
                {
                    PlayGameServiceController._instance.UpdateAchiveMent(AchiveType.CollectFiveRateChar);
                }
                PlayGameServiceController._instance.UpdateAchiveMent(AchiveType.CollectEveryChar);
                playerMonsterInfo = null;
                break;
            case RewardType.Candy:
                CandyInfo candyInfo = new CandyInfo(reward["new_id"].ToString(), reward["reward_value_1"].ToInt());
                DataController.Instance.Player.Candies.Add(candyInfo.Id, candyInfo);
                candyInfo = null;
                break;
            case RewardType.Item:
                ItemInfo itemInfo = new ItemInfo(reward["new_id"].ToString(), reward["reward_value_1"].ToInt());
                DataController.Instance.Player.Items.Add(itemInfo.Id, itemInfo);
                itemInfo = null;
                break;
            case RewardType.Puzzle:
                // A puzzle not yet owned is first created with six zeroed pieces, so the increment
                // below always finds an entry.
                if (DataController.Instance.Player.Puzzles.ContainsKey(reward["reward_value_1"].ToInt()) == false)
                {
                    PuzzleInfo puzzleInfo = new PuzzleInfo(reward["reward_value_1"].ToInt(), new int[6], 0);
                    DataController.Instance.Player.Puzzles.Add(puzzleInfo.Index, puzzleInfo);
                    puzzleInfo = null;
                }
                // reward_value_2 picks which piece to count; for a puzzle created just above it
                // must be 0 to 5, or the array index throws.
                DataController.Instance.Player.Puzzles[reward["reward_value_1"].ToInt()].Pieces[reward["reward_value_2"].ToInt()]++;
                break;
            case RewardType.Formation:
                FormationInfo formationInfo = new FormationInfo(reward["new_id"].ToString(), reward["reward_value_1"].ToInt(), reward["reward_value_2"].ToInt());
                DataController.Instance.Player.Formations.Add(formationInfo.Id, formationInfo);
                formationInfo = null;
                break;
            case RewardType.MonsterPuzzle:
                // Unlike Puzzle, no entry is created here, so the player must already hold an
                // entry for reward_value_1.
                DataController.Instance.Player.MonsterPuzzles[reward["reward_value_1"].ToInt()].HowManyHave += reward["reward_value_2"].ToInt();
                break;
            case RewardType.Stamina:
                DataController.Instance.Player.CurrentStamina += reward["reward_value_1"].ToInt();
                break;
            case RewardType.Bp:
                // The sum is clamped to 0..MaxBp: with Bp 8, MaxBp 10 and a reward of 5 the result
                // is 10, and a reward of -20 gives 0.
                DataController.Instance.Player.Bp = Mathf.Clamp(DataController.Instance.Player.Bp + reward["reward_value_1"].ToInt(),
                                                                                0, DataController.Instance.Player.MaxBp);
                break;
            case RewardType.GachaCoupon:
                // Coupon payloads use product_type, product_id, product_index and product_value
                // rather than the reward_value keys, the same shape GetGachaResult reads.
                RewardType couponType = (RewardType)reward["product_type"].ToInt();
                RewardInfo rewardInfo = null;
                switch (couponType)
                {
                    case RewardType.Monster:
                        string monsterId = reward["product_id"].ToString();
                        int monsterIndex = reward["product_index"].ToInt();
                        int grade = reward["product_value"].ToInt();
                        // Coupon monsters always start at reinforced level 1, whereas the plain
                        // Monster case reads reinforced_level from the payload.
                        PlayerMonsterInfo playerMonsterInfo2 = new PlayerMonsterInfo(Owner.Player, monsterId, monsterIndex, grade, 1);
                        playerMonsterInfo2.CountWhenAdded = DataController.Instance.Monsters[playerMonsterInfo2.Index].GetCount++;
                        DataController.Instance.Player.AddMonster(playerMonsterInfo2);
                        rewardInfo = new RewardInfo(RewardType.Monster, monsterIndex, 0, monsterId);
                        if (playerMonsterInfo2.Rating >= 5)
                        {
                            SendChatMessage(playerMonsterInfo2.Index);
                        }
                        PlayGameServiceController._instance.UpdateAchiveMent(AchiveType.CollectEveryChar);
                        break;
                    case RewardType.MonsterPuzzle:
                        DataController.Instance.Player.AddMonsterPuzzle(reward["product_index"].ToInt(), reward["product_value"].ToInt());
                        rewardInfo = new RewardInfo(RewardType.MonsterPuzzle, reward["product_index"].ToInt(), reward["product_value"].ToInt());
                        break;
                }
                // If product_type is neither Monster nor MonsterPuzzle, rewardInfo stays null and
                // PlayRare receives a one-element list holding null.
                List<RewardInfo> rewardInfos = new List<RewardInfo>();
                rewardInfos.Add(rewardInfo);
                GachaLogic.Instance.PlayRare(rewardInfos);
                break;
            case RewardType.EquipmentPuzzle:
                DataController.Instance.Player.AddEquipmentPieces(reward["reward_value_1"].ToUInt(), reward["reward_value_2"].ToInt());
                break;
            case RewardType.Equipment:
                // The template is found by reward_value_1 as an unsigned id, then by
                // reward_value_2 narrowed to a byte, and wrapped with new_id as the instance id.
                EquipmentInstance equipmentInfo = new EquipmentInstance(reward["new_id"].ToUInt(), DataController.Instance.EquipmentInfos[reward["reward_value_1"].ToUInt()][reward["reward_value_2"].ToByte()]);
                DataController.Instance.Player.AddEquipmentItem(equipmentInfo);
                equipmentInfo = null;
                break;
            case RewardType.PvpPoint:
                DataController.Instance.Player.PvpPoint += reward["reward_value_1"].ToInt();
                break;
        }
    }
    /// <summary>
    /// Rewards are applied one by one in array order; an element that throws stops the loop,
    /// leaving the earlier rewards already applied.
    /// </summary>
    public static void GetMailReward(JsonData rewards)
    {
        for (int i = 0; i < rewards.Count; i++)
        {
            RewardInfo.GetReward(rewards[i]);
        }
    }
    /// <summary>
    /// Same loop as GetMailReward; the payload is expected to be a JSON array of reward objects.
    /// </summary>
    public static void GetQuestRewards(JsonData rewards)
    {
        for (int i = 0; i < rewards.Count; i++)
        {
            RewardInfo.GetReward(rewards[i]);
        }
    }
    /// <summary>
    /// Stage-clear entries wrap each reward object under a reward key, so the loop unwraps it
    /// before calling GetReward.
    /// </summary>
    public static void GetStageClearRewards(JsonData rewards)
    {
        for (int i = 0; i < rewards.Count; i++)
        {
            RewardInfo.GetReward(rewards[i]["reward"]);
        }
    }
    /// <summary>
    /// Adds one gacha draw to the player and returns a RewardInfo describing it for display;
    /// product types other than Monster and MonsterPuzzle add nothing and return null.
    /// </summary>
    public static RewardInfo GetGachaResult(JsonData result)
    {
        RewardType productType = (RewardType)result["product_type"].ToInt();
        RewardInfo rewardInfo = null;
        switch (productType)
        {
            case RewardType.Monster:
                string monsterId = result["product_id"].ToString();
                int monsterIndex = result["product_index"].ToInt();
                int grade = result["product_value"].ToInt();
                PlayerMonsterInfo playerMonsterInfo2 = new PlayerMonsterInfo(Owner.Player, monsterId, monsterIndex, grade, 1);
                playerMonsterInfo2.CountWhenAdded = DataController.Instance.Monsters[playerMonsterInfo2.Index].GetCount++;
                DataController.Instance.Player.AddMonster(playerMonsterInfo2);
                // Value2 is 0 for monsters and the id is the new instance's id, while the
                // MonsterPuzzle result carries the amount in Value2.
                rewardInfo = new RewardInfo(RewardType.Monster, monsterIndex, 0, monsterId);
                if (playerMonsterInfo2.Rating >= 5)
                {
                    SendChatMessage(playerMonsterInfo2.Index);
                }
                PlayGameServiceController._instance.UpdateAchiveMent(AchiveType.CollectEveryChar);
                break;
            case RewardType.MonsterPuzzle:
                DataController.Instance.Player.AddMonsterPuzzle(result["product_index"].ToInt(), result["product_value"].ToInt());
                rewardInfo = new RewardInfo(RewardType.MonsterPuzzle, result["product_index"].ToInt(), result["product_value"].ToInt());
                break;
        }
        return rewardInfo;
    }
    /// <summary>
    /// Emits a message event whose body is messageType gacha plus a datas object with nickname,
    /// character_index and user_id, the index sent as a string, then reports CollectFiveRateChar.
    /// </summary>
    public static void SendChatMessage(int index)
    {
        Dictionary<string, string> data = new Dictionary<string, string>();
        data.Add("nickname", DataController.Instance.Player.Nickname);
        data.Add("character_index", index.ToString());
        data.Add("user_id", DataController.Instance.Player.Id);
        var m = new JSONObject();
        m.AddField("messageType", "gacha");
        var d = new JSONObject(data);
        m.AddField("datas", d);
        ChatController.Instance.Emit("message", m);
        PlayGameServiceController._instance.UpdateAchiveMent(AchiveType.CollectFiveRateChar);
    }
}
