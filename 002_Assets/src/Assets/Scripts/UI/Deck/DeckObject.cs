/*
 * Draws one editable deck as a row of slot thumbnails plus actor models. Index i of slots and
 * monsters matches index i of the deck's Monsters, Formations and AttackOrder arrays. SetDeck
 * first refreshes enhance values for every filled slot, then updates each slot's thumbnail, actor,
 * formation, leader icons and relation icon, reusing an actor that already shows the right
 * monster. Actor index 5 is an extra position drawn with index 0, and the leader skill box is set
 * last.
 */
using System.Linq;
using UnityEngine;


public class DeckObject : MonoBehaviour
{

    public DeckThumbObject[] slots;
    public DeckActorUI[] monsters;

    public Transform[] positions;
    private DeckInfo _targetDeckInfo;
    public UIGrid slotsRoot;
    public Transform monstersRoot;
    public LeaderSkillBoxObject leaderSkillBox;

    public DeckInfo TargetDeckInfo
    {
        get { return _targetDeckInfo; }
        set { _targetDeckInfo = value; }
    }

    void Awake()
    {
        slots = new DeckThumbObject[5];
        monsters = new DeckActorUI[6];
    }

    public void SetDeck(DeckInfo deckInfo)
    {
        TargetDeckInfo = deckInfo;
        // This call runs before the loops because the relation-icon step below reads
        // deckInfo.MatchedRelations.
        TargetDeckInfo.GetMatchedRelationInfos();

        for(int i = 0; i < deckInfo.Monsters.Length; i++)
        {
            // Empty ids are skipped so the Monsters dictionary is never looked up with an empty
            // key.
            if (string.IsNullOrEmpty(deckInfo.Monsters[i])) continue;
            DataController.Instance.Player.Monsters[deckInfo.Monsters[i]].UpdateEnhanceValue();
        }

        for(int i=0; i<deckInfo.Monsters.Length; i++)
        {
            slots[i].deckObject = this;
            slots[i].formation.deckObject = this;

            monsters[i].relationIcon.SetActive(false);
            monsters[i].thumb = slots[i];

            // Attack order is stored zero-based and shown one-based: AttackOrder[i] = 0 displays
            // 1.
            monsters[i].attackOrder.text = (deckInfo.AttackOrder[i] + 1).ToString();
            monsters[i].gameObject.AddComponent<PlaySound>();

            // The actor is kept, and only the thumbnail refreshed, when the slot id still matches,
            // textures exist, and the slot is empty or the actor already shows that monster index.
            // The empty test comes first, so no lookup runs for an empty id. Otherwise the
            // thumbnail and actor are rebuilt, with index 0 for an empty slot.
            if ((string.IsNullOrEmpty(deckInfo.Monsters[i]) ||
                monsters[i].actorIndex == DataController.Instance.Player.Monsters[deckInfo.Monsters[i]].Index) && 
                slots[i].Id == deckInfo.Monsters[i] && 
                !monsters[i].monsterTextures.Equals(null))
            {
                slots[i].UpdateThumb();
            }
            else
            {
                slots[i].SetThumb(deckInfo.Monsters[i]);
                monsters[i].InitActorUI(string.IsNullOrEmpty(deckInfo.Monsters[i]) ? 0 : DataController.Instance.Player.Monsters[deckInfo.Monsters[i]].Index);
                monsters[i].SetAnimation(AnimationType.Idle);
            }

            // The formation is reapplied only when it differs from the deck's.
            if (slots[i].formation.Id != deckInfo.Formations[i])
                slots[i].formation.SetFormation(deckInfo.Formations[i]);

            slots[i].leaderIcon.SetActive(i == deckInfo.LeaderPosition);

            #region Set Relation Icon Active
            if (!string.IsNullOrEmpty(deckInfo.Monsters[i]))
            {
                for (int j = 0; j < deckInfo.MatchedRelations.Count; j++)
                {
                    // The relation icon turns on if any matched relation includes this monster's
                    // group; the loop stops at the first match.
                    if (DataController.Instance.Relations[deckInfo.MatchedRelations[j]].MonsterIndexes.Contains(DataController.Instance.Player.Monsters[deckInfo.Monsters[i]].MonsterGroup))
                    {
                        monsters[i].relationIcon.SetActive(true);
                        break;
                    }
                }
            }
            #endregion

            if (!string.IsNullOrEmpty(deckInfo.Monsters[i]))
            {
                // In SetLeader mode the current leader shows one icon and every other filled slot
                // shows a target icon. In any other mode, and for empty slots, both icons are
                // hidden.
                switch(MonsterDeckUI.CurrentSelectType)
                {
                    case DeckSelectType.SetLeader:
                        slots[i].currentLeaderIcon.SetActive(i == deckInfo.LeaderPosition);
                        slots[i].leaderTargetIcon.SetActive(!(i == deckInfo.LeaderPosition));
                        break;


                    default:
                        slots[i].currentLeaderIcon.SetActive(false);
                        slots[i].leaderTargetIcon.SetActive(false);
                        break;

                }
            }
            else
            {
                slots[i].currentLeaderIcon.SetActive(false);
                slots[i].leaderTargetIcon.SetActive(false);
            }
        }
        // The sixth actor is drawn with index 0 and takes its label from AttackOrder[5].
        monsters[5].InitActorUI(0);
        monsters[5].SetAnimation(AnimationType.Idle);
        monsters[5].attackOrder.text = (deckInfo.AttackOrder[5] + 1).ToString();
        leaderSkillBox.SetLeaderSkillBox(deckInfo.LeaderMonster);
    }
}
