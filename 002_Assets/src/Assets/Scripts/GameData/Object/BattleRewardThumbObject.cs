/*
 * Shows a battle reward thumbnail that starts hidden behind a drop effect and is revealed later.
 * Each SetRewardThumb overload lets the base fill the thumb, sets the count label, hides the thumb
 * sprite and starts PlayingDdong. PlayingDdong preloads the chosen effect and attaches it as a
 * child. The spawned effect is kept in ddongEffect, which SetThumbOn and EquipSetThumbOn share.
 * SetThumbOn bursts bombEffect, plays a sound after 0.1 s, destroys the drop effect and shows the
 * thumb. Each reveal coroutine acts on whatever ddongEffect holds at that moment.
 */
using UnityEngine;
using System.Collections;

public class BattleRewardThumbObject : RewardThumbObject
{
    /// <summary>
    /// Holds the drop effect spawned by PlayingDdong or EquipSetThumbOn. Both reveal coroutines
    /// destroy it.
    /// </summary>
    GameObject ddongEffect;
    /// <summary>
    /// Prefab that SetThumbOn instantiates at this object's world position. It is neither parented
    /// nor destroyed here.
    /// </summary>
    public GameObject bombEffect;

    public override void SetRewardThumb(int monsterIndex)
    {
        base.SetRewardThumb(monsterIndex);
        // Monster drops show no count.
        label.text = string.Empty;
        this.thumb.gameObject.SetActive(false);

        // Rating picks the effect tier. Ratings 1 and 2 give MonsterDrop_0, 3 gives MonsterDrop_1,
        // and 4 or higher, or any other value such as 0, gives MonsterDrop_2.
        string effectName = "MonsterDrop_0";
        switch (DataController.Instance.Monsters[monsterIndex].Rating)
        {
            case 1:
            case 2:
                effectName = "MonsterDrop_0";
                break;
            case 3:
                effectName = "MonsterDrop_1";
                break;
            case 4:
            case 5:
            case 6:
            default:
                effectName = "MonsterDrop_2";
                break;
        }

        StartCoroutine(PlayingDdong(effectName));
    }

    IEnumerator PlayingDdong(string effectName)
    {
        // Yields every step of the preload, so the effect is present in ResourceController.Effects
        // before the next line reads it.
        foreach (var item in ResourceController.Instance.PreLoadEffect(effectName))
            yield return item;

        ddongEffect = NGUITools.AddChild(this.gameObject, ResourceController.Instance.Effects[effectName]);
        // Moves the effect onto this object's layer so it renders together with the thumbnail.
        ddongEffect.transform.SetLayersRecursively(LayerMask.LayerToName(this.gameObject.layer));
        // The effect prefab must carry a RenderQueueModifier, or GetComponent returns null and
        // setting target throws.
        ddongEffect.GetComponent<RenderQueueModifier>().target = this.gameObject.transform.parent.GetComponent<UISprite>();
    }

    public override void SetRewardThumb(RewardInfo rewardInfo)
    {
        base.SetRewardThumb(rewardInfo);

        // Counts use "N0" digit grouping, so Gold with Value1 12500 shows "x12,500". MonsterPuzzle
        // reads its count from Value2 instead. Reward types not listed leave the label as the base
        // set it.
        switch (rewardInfo.RewardType)
        {
            case RewardType.SoulStone:
                label.text = "x" + rewardInfo.Value1.ToString("N0");
                break;
            case RewardType.Gold:
                label.text = "x" + rewardInfo.Value1.ToString("N0");
                break;
            case RewardType.MonsterPuzzle:
                label.text = "x" + rewardInfo.Value2.ToString("N0");
                break;
            case RewardType.Experience:
            case RewardType.SoulPoint:
            case RewardType.Monster:
            case RewardType.Candy:
            case RewardType.Item:
            case RewardType.Puzzle:
            case RewardType.Formation:
            case RewardType.GachaCoupon:
                label.text = string.Empty;
                break;
        }

        this.thumb.gameObject.SetActive(false);

        // The effect defaults to ItemDropEffect. Only a Monster reward changes it, using the same
        // rating tiers as the int overload with Value1 as the monster index.
        string effectName = "ItemDropEffect";
        switch (rewardInfo.RewardType)
        {
            case RewardType.Monster:
                switch (DataController.Instance.Monsters[rewardInfo.Value1].Rating)
                {
                    case 1:
                    case 2:
                        effectName = "MonsterDrop_0";
                        break;
                    case 3:
                        effectName = "MonsterDrop_1";
                        break;
                    case 4:
                    case 5:
                    case 6:
                    default:
                        effectName = "MonsterDrop_2";
                        break;
                }
                break;
            case RewardType.SoulStone:
            case RewardType.Formation:
            case RewardType.MonsterPuzzle:
                effectName = "ItemDropEffect";
                break;
        }
        StartCoroutine(PlayingDdong(effectName));
    }

    public IEnumerator SetThumbOn()
    {
        var bomb = Instantiate(bombEffect) as GameObject;
        bomb.transform.position = this.gameObject.transform.position;

        // Short pause between the burst and the reveal.
        yield return new WaitForSeconds(0.1f);

        AudioController._instance.Play(AudioClipType.EvolveDDongLight, AudioType.Effect, 0f, true, 1f);

        Destroy(ddongEffect);
        this.thumb.gameObject.SetActive(true);
    }
    /// <summary>
    /// Replaces the drop effect with a fresh ItemDropEffect without showing the thumb. Unlike
    /// PlayingDdong, it sets no render-queue target.
    /// </summary>
    public IEnumerator EquipSetThumbOn()
    {
        Destroy(ddongEffect);
        yield return new WaitForSeconds(0.1f);

        foreach (var item in ResourceController.Instance.PreLoadEffect("ItemDropEffect"))
            yield return item;

        ddongEffect = NGUITools.AddChild(this.gameObject, ResourceController.Instance.Effects["ItemDropEffect"]);
        ddongEffect.transform.SetLayersRecursively(LayerMask.LayerToName(this.gameObject.layer));
    }
}
