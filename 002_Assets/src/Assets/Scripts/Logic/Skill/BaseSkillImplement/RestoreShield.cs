/*
 * Adds 10000 Shield to up to three randomly chosen living actors on the caster's side. It relies
 * only on the base InitSkill. DoSkill shuffles the side's indices and takes living actors in that
 * order until three are found.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UniLinq;

public class RestoreShield : BaseSkill
{
    public RestoreShield() { }

    public override IEnumerator DoSkill()
    {
        System.Random rnd = new System.Random();
        int count = 3;
        List<BaseActorObject> targets = new List<BaseActorObject>();
        int[] randomIndex;

        // A caster that is neither Player nor Enemy gets no targets, and the coroutine ends
        // without any effect.
        switch (Caster.ActorType)
        {
            case ActorType.Player:
                randomIndex = Enumerable.Range(0, BattleLogic.Instance._playerActors.Count).OrderBy(l => rnd.Next()).ToArray();

                // Stops at three targets or when the shuffled indices run out, so a side with only
                // two living actors yields two targets.
                for (int i = 0; i < randomIndex.Length && targets.Count < count; i++)
                {
                    if (targets.Contains(BattleLogic.Instance._playerActors[randomIndex[i]]))
                        continue;

                    if (BattleLogic.Instance._playerActors[randomIndex[i]].CurrentHp <= 0)
                        continue;

                    targets.Add(BattleLogic.Instance._playerActors[randomIndex[i]]);
                }
                break;

            case ActorType.Enemy:

                randomIndex = Enumerable.Range(0, BattleLogic.Instance._enemyActors.Count).OrderBy(l => rnd.Next()).ToArray();

                for (int i = 0; i < randomIndex.Length && targets.Count < count; i++)
                {
                    if (targets.Contains(BattleLogic.Instance._enemyActors[randomIndex[i]]))
                        continue;

                    if (BattleLogic.Instance._enemyActors[randomIndex[i]].CurrentHp <= 0)
                        continue;

                    targets.Add(BattleLogic.Instance._enemyActors[randomIndex[i]]);
                }
                break;
        }

        targets.ForEach(delegate (BaseActorObject obj)
        {
            Debug.Log(obj.name + " - " + (obj.Shield + 10000) + ":" + obj.Shield);
            obj.Shield += 10000;
        });
        yield return null;
    }
}
