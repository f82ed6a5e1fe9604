/*
 * Shows the leader skill name for a player's monster found by ID, or for a helper's leader
 * monster. The label is empty when any link in that chain is missing.
 */
using UnityEngine;

/// <summary>
/// 리더 몬스터의 리더 스킬 이름 상자.
/// </summary>
public class LeaderSkillBoxObject : MonoBehaviour
{
    public UILabel leaderSkillName;

    public void SetLeaderSkillBox(string monsterId)
    {
        // A null or empty ID counts as no monster.
        SetLeaderSkill(string.IsNullOrEmpty(monsterId) ? null : DataController.Instance.Player.Monsters[monsterId]);
    }

    public void SetLeaderSkillBox(FollowInfo helper)
    {
        SetLeaderSkill(helper == null ? null : helper.LeaderMonster);
    }

    void SetLeaderSkill(MonsterInfo monster)
    {
        SkillInfo leaderSkill = monster == null ? null : monster.LeaderSkill;
        leaderSkillName.text = leaderSkill == null ? string.Empty : leaderSkill.Name;
    }
}
