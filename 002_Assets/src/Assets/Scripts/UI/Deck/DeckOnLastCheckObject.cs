/*
 * Read-only preview of a saved deck before battle. It takes the deck by index from the player's
 * decks, shows each filled slot's actor with its attack order and relation icon, and hides empty
 * slots. Position 5 shows the chosen helper's leader monster. The player's and the helper's leader
 * skill boxes are filled at the end.
 */
using UnityEngine;
using System.Linq;
public class DeckOnLastCheckObject : MonoBehaviour
{
    public DeckActorUI[] monsters;
    public Transform[] positions;
    private int _deckIndex;
    public Transform monstersRoot;
    public LeaderSkillBoxObject playerLeaderSkill;
    public LeaderSkillBoxObject helperLeaderSkill;

    void Awake()
    {
        monsters = new DeckActorUI[6];
    }

    public void SetDeck(int deckIndex)
    {
        _deckIndex = deckIndex;

        DeckInfo deckInfo = DataController.Instance.Player.Decks[_deckIndex];
        deckInfo.GetMatchedRelationInfos();
        for (int i = 0; i < deckInfo.Monsters.Length; i++)
        {
            monsters[i].relationIcon.SetActive(false);
            monsters[i].attackOrder.text = (deckInfo.AttackOrder[i] + 1).ToString();
            // An actor is rebuilt when its slot holds a different monster index or when it has no
            // textures; a filled slot already showing the right index is reused.
            if ((!string.IsNullOrEmpty(deckInfo.Monsters[i]) &&
                monsters[i].actorIndex != DataController.Instance.Player.Monsters[deckInfo.Monsters[i]].Index) ||
                monsters[i].monsterTextures.Equals(null))
            {
                monsters[i].InitActorUI(string.IsNullOrEmpty(deckInfo.Monsters[i]) ? 0 : DataController.Instance.Player.Monsters[deckInfo.Monsters[i]].Index);
                monsters[i].SetAnimation(AnimationType.Idle);
            }

            if (!string.IsNullOrEmpty(deckInfo.Monsters[i]))
            {
                for (int j = 0; j < deckInfo.MatchedRelations.Count; j++)
                {
                    if (DataController.Instance.Relations[deckInfo.MatchedRelations[j]].MonsterIndexes.Contains(DataController.Instance.Player.Monsters[deckInfo.Monsters[i]].MonsterGroup))
                    {
                        monsters[i].relationIcon.SetActive(true);
                        break;
                    }
                }
            }
            else
            {
                // Empty slots are hidden here, rather than drawn with index 0 as in DeckObject.
                monsters[i].gameObject.SetActive(false);
            }
        }

        // With no helper chosen, position 5 is hidden. Otherwise its actor is rebuilt only if it
        // shows another monster, then shown idle with the AttackOrder[5] label.
        if (DataController.Instance.HelperInfo != null)
        {
            if (monsters[5].actorIndex != DataController.Instance.HelperInfo.LeaderMonster.Index)
                monsters[5].InitActorUI(DataController.Instance.HelperInfo.LeaderMonster.Index);
            monsters[5].gameObject.SetActive(true);
            monsters[5].attackOrder.text = (deckInfo.AttackOrder[5] + 1).ToString();
            monsters[5].SetAnimation(AnimationType.Idle);
        }
        else
            monsters[5].gameObject.SetActive(false);

        playerLeaderSkill.SetLeaderSkillBox(deckInfo.LeaderMonster);
        // The helper box receives HelperInfo as it is, including when it is null.
        helperLeaderSkill.SetLeaderSkillBox(DataController.Instance.HelperInfo);
    }
}
