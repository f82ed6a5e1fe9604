/*
 * Runs a dice-rolling mini-game and turns the roll into a series of hits. DoSkill(targets) spawns
 * the dice under the battle UI and rolls two six-sided dice. It waits until the dice controller
 * calls FinishRolling, then shows the result, fades it out and hands over to DoDiceAttack. The hit
 * count is the product of the two dice, with one target found per hit, and a double scales every
 * hit by 1.5.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DiceAttack : MiniGame
{

    DiceControler clonedDiceAttack;
    int[] spots;
    bool isWaiting;

    public DiceAttack()
    {
    }

    public override void InitSkill(SkillInfo skillInfo, int skillLevel, BaseActorObject owner)
    {
        base.InitSkill(skillInfo, skillLevel, owner);
        IsSetTimer = false;
        AttackType = (AttackType)skillInfo.Index.Slice(4, 5);
        Duration = 10f;
        isWaiting = false;
    }

    public override IEnumerator DoSkill(List<BaseActorObject> targets)
    {
        foreach (object r in ResourceController.Instance.PreLoadEffect("DiceAttack"))
            yield return r;

        clonedDiceAttack = NGUITools.AddChild(BattleLogic.Instance.battleUIRoot, ResourceController.Instance.Effects["DiceAttack"]).GetComponent<DiceControler>();
        StartMiniGame(UIEventTrigger.Trigger.OnClick);
        yield return new WaitForSeconds(0.5f);

        // Random.Range with ints excludes the upper bound, so each die is 1–6.
        spots = new int[] { Random.Range(1, 7), Random.Range(1, 7) };
        isWaiting = true;
        clonedDiceAttack.HitAction = HitSound;
        clonedDiceAttack.Play(spots[0], spots[1], FinishRolling);
        AudioController._instance.Play(AudioClipType.DimeFly, AudioType.Effect, 0f, true, 1f);
        // isWaiting is cleared only by FinishRolling, the callback handed to Play, so the
        // coroutine stays here until the dice stop.
        while (isWaiting)
            yield return null;

        foreach (object r in ResourceController.Instance.PreLoadEffect("DiceResult"))
            yield return r;
        DiceResult resultEffect = NGUITools.AddChild(BattleLogic.Instance.battleUIRoot, ResourceController.Instance.Effects["DiceResult"]).GetComponent<DiceResult>();
        resultEffect.Play(spots[0], spots[1]);

        while (resultEffect.IsPlaying)
            yield return null;

        // Result이펙트 사라짐.
        LeanTween.scale(resultEffect.numObj.gameObject, new Vector3(10f, 10f, 1f), 0.2f);
        LeanTween.value(resultEffect.numObj.gameObject, (float v) =>
        {
            resultEffect.numObj.alpha = v;
        }, 1f, 0f, 0.2f).setEase(LeanTweenType.easeOutCubic).setOnComplete(delegate
        {
            Destroy(resultEffect.gameObject);
        });

        // The dice are destroyed without waiting for the 0.2s fade; the result effect is destroyed
        // when its tween completes.
        Destroy(clonedDiceAttack.gameObject);
        clonedDiceAttack = null;
        yield return StartCoroutine(DoDiceAttack());
    }

    public void HitSound()
    {
        AudioController._instance.Play(AudioClipType.DimeDrop, AudioType.Effect, 0f, true, 1f);
    }

    void FinishRolling()
    {
        isWaiting = false;
    }

    public override IEnumerator DoSkill()
    {
        // DoSkill(targets) never reads its list; targets are found per hit.
        yield return StartCoroutine(DoSkill(null));
    }

    IEnumerator DoDiceAttack()
    {
        bool isDouble = spots[0] == spots[1];
        MiniGameAttackInfo atkInfo = (MiniGameAttackInfo)AttackInfo;
        foreach (object r in ResourceController.Instance.PreLoadEffect("SkillEffect_1100"))
            yield return r;
        // E.g. 3 and 3 give 9 hits at scale 1.5, while 2 and 5 give 10 hits at scale 1. The same
        // AttackInfo is re-initialised for every hit, and a hit that finds no target is skipped
        // without the 0.08s pause.
        for (int i = 0; i < spots[0] * spots[1]; ++i)
        {
            atkInfo.InitAttackInfo(Caster, this);
            atkInfo.AttackScale = isDouble ? 1.5f : 1f;
            atkInfo.FindAttackTargets(1);
            atkInfo.AttackIndex = i;
            if (atkInfo.AttackTargets != null && atkInfo.AttackTargets.Count > 0)
            {
                atkInfo.DoAttack();
                yield return new WaitForSeconds(0.08f);
            }
        }
        EndMiniGame();
    }
}
