/*
 * Drives the monster detail screen. SetUI fills the name, code, stars, top cover, attribute
 * colours, actor, detail texture and relation panel from the first source MonsterDetailLogic
 * holds, tried in order: a player monster id, then a catalogue index above zero, then a friend's
 * monster. Tab changes go through OnMonsterBoxViewTypeChage, which shows one contents page picked
 * by the toggle's numeric name and recolours each tab label by whether the matching tabs entry is
 * active. The two tutorial methods force one page and toggle in the same way. OutUI hides the
 * cloned aura, plays the close sound and reverses the opening tween.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class MonsterDetailUINew : BaseMenuUI
{
    /// <summary>
    /// Tab pages. Page i is shown alone when the toggle named "i" turns on, so this order must
    /// match the toggle names and the "MonsterDetail/Tabs/i" children.
    /// </summary>
    public GameObject[] contents;
    /// <summary>
    /// Toggles in the same order as contents. SetUI checks only the one at tabIndex, and the
    /// tutorials set entries 1 and 4 directly.
    /// </summary>
    public UIToggle[] toggles;

    public UITexture monster;
    public UITexture monsterDetail;
    /// <summary>
    /// Animated actor for the shown monster. SetUI compares its actorIndex with the monster index
    /// so the actor is rebuilt only when the monster changes.
    /// </summary>
    public MenuActorUI menuActorUI;

    public UILabel name;
    public UILabel code;
    /// <summary>
    /// Star row. Stars below the rating of the final evolution stay enabled, and the first
    /// info.Rating of them get the filled sprite.
    /// </summary>
    public UISprite[] stars;
    public BaseThumbObject thumb;
    public UISprite topAttribute;
    public UISprite midAttribute;
    public UISprite topCover;

    //Equip Slots
    public MonsterDetailItemObject[] itemSlots;

    //Relation
    public UILabel relationExplanation;
    /// <summary>
    /// One thumb per member of the monster's relation. Slots past the member count have their
    /// parent hidden.
    /// </summary>
    public BaseThumbObject[] relationThumbs;

    /// <summary>
    /// Read only through activeSelf in the recolour loops. Entry i is paired with the child
    /// "MonsterDetail/Tabs/i".
    /// </summary>
    public List<GameObject> tabs;

    /// <summary>
    /// Starts at -1 so the first toggle that turns on never equals it and always switches the page.
    /// </summary>
    public int currentIndex = -1;


    /// <summary>
    /// Acts only while a tutorial runs. It shows page 1, recolours every tab's label and checkmark,
    /// then turns on toggle 1 so the toggle state matches the page shown.
    /// </summary>
    public void SkillTutorial()
    {
        if (TutorialController.Instance.OnTutorial)
        {
            UnityExtension.SetActiveExclusive(contents[1], true, contents);
            for (int i = 0; i < tabs.Count; i++)
            {
                if (tabs[i].activeSelf)
                {
                    // An active tab gets the highlight label colour (red 1, green and blue
                    // 0x53/255) and an opaque checkmark. An inactive tab gets the grey label and a
                    // checkmark with alpha 0, which hides it.
                    this.transform.FindChild("MonsterDetail/Tabs/" + i).transform.FindChild("Label").GetComponent<UILabel>().color = new Color(1, 0x53 / 255f, 0x53 / 255f);
                    this.transform.FindChild("MonsterDetail/Tabs/" + i).transform.FindChild("Checkmark").GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
                }
                else
                {
                    this.transform.FindChild("MonsterDetail/Tabs/" + i).transform.FindChild("Label").GetComponent<UILabel>().color = new Color(0x85 / 255f, 0x87 / 255f, 0x8b / 255f);
                    this.transform.FindChild("MonsterDetail/Tabs/" + i).transform.FindChild("Checkmark").GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
                }
            }
            toggles[1].value = true;
        }
    }

    /// <summary>
    /// Same steps as SkillTutorial, but for page 4 and toggle 4.
    /// </summary>
    public void EquipUpgradeTutorial()
    {
        if (TutorialController.Instance.OnTutorial)
        {
            UnityExtension.SetActiveExclusive(contents[4], true, contents);
            for (int i = 0; i < tabs.Count; i++)
            {
                if (tabs[i].activeSelf)
                {
                    this.transform.FindChild("MonsterDetail/Tabs/" + i).transform.FindChild("Label").GetComponent<UILabel>().color = new Color(1, 0x53 / 255f, 0x53 / 255f);
                    this.transform.FindChild("MonsterDetail/Tabs/" + i).transform.FindChild("Checkmark").GetComponent<UISprite>().color = new Color(1, 1, 1, 1);
                }
                else
                {
                    this.transform.FindChild("MonsterDetail/Tabs/" + i).transform.FindChild("Label").GetComponent<UILabel>().color = new Color(0x85 / 255f, 0x87 / 255f, 0x8b / 255f);
                    this.transform.FindChild("MonsterDetail/Tabs/" + i).transform.FindChild("Checkmark").GetComponent<UISprite>().color = new Color(1, 1, 1, 0);
                }
            }
            toggles[4].value = true;
        }
    }

    /// <summary>
    /// Toggle callback that reacts only to group 111. For example, with currentIndex 2, turning on
    /// toggle "3" stores 3, plays the button sound and shows contents[3]. Turning on "3" again
    /// returns before any recolouring. A toggle turning off skips the page switch but still runs
    /// the recolour loop.
    /// </summary>
    public void OnMonsterBoxViewTypeChage()
    {
        if (UIToggle.current.group != 111)
        {
            return;
        }

        if (UIToggle.current.value)
        {
            // Toggle names must parse to page indexes through ToInt, because the same value picks
            // the contents entry below.
            if (UIToggle.current.name.ToInt() != currentIndex)
            {
                currentIndex = UIToggle.current.name.ToInt();
            }
            else
            {
                return;
            }

            AudioController._instance.Play(AudioClipType.Button, AudioType.Effect, 0, true, 1f);
            Debug.Log(UIToggle.current.name);
            UnityExtension.SetActiveExclusive(contents[UIToggle.current.name.ToInt()], true, contents);
        }

        // Unlike the tutorials, this loop recolours only the labels and leaves the checkmarks as
        // they are.
        for (int i = 0; i < tabs.Count; i++)
        {
            if (tabs[i].activeSelf)
            {
                this.transform.FindChild("MonsterDetail/Tabs/" + i).transform.FindChild("Label").GetComponent<UILabel>().color = new Color(1, 0x53 / 255f, 0x53 / 255f);
            }
            else
            {
                this.transform.FindChild("MonsterDetail/Tabs/" + i).transform.FindChild("Label").GetComponent<UILabel>().color = new Color(0x85 / 255f, 0x87 / 255f, 0x8b / 255f);
            }
        }
    }

    public void SetType(int type)
    {
        // Renames the toggle currently firing, so its name carries the page index that
        // OnMonsterBoxViewTypeChage parses.
        UIToggle.current.name = type.ToString();
    }

    /// <summary>
    /// Closes the screen here and does not call base.OutUI. The close sound plays only when
    /// isSoundOn is set, CheckPlaySound passes for this object's name and the object is still
    /// active.
    /// </summary>
    public override void OutUI()
    {
        if (menuActorUI.aura.clonedAuraEffect != null)
            menuActorUI.aura.clonedAuraEffect.SetActive(false);

        if (isSoundOn && CheckPlaySound(this.gameObject.name))
            if (this.gameObject.activeSelf)
            if (closePopupSound != null)
                closePopupSound.Play();
        
        // Plays the open tween in reverse to animate the screen out.
        gameObject.GetComponent<UIPlayTween>().Play(false);

        // Re-arms sound, so a close made with sound off stays silent for that one close only.
        if (!isSoundOn)
            isSoundOn = true;
        DataController.Instance.OnWait = false;
    }

    void OnDestroy()
    {
    }

    public int tabIndex;
    public int test;

    /// <summary>
    /// Takes a catalogue index and reads its MonsterGroup, then uses the first relation whose
    /// MonsterIndexes contains that group. A missing relation, or one with Index 0 or less, hides
    /// the whole relation panel. Otherwise each member group fills one thumb slot.
    /// </summary>
    public void SetRelationInfo(int mosterIndex)
    {
        var monsterGroup = DataController.Instance.Monsters[mosterIndex].MonsterGroup;
        var relation = DataController.Instance.Relations.Values.FirstOrDefault(l => l.MonsterIndexes.Contains(monsterGroup));
        // A relation with Index 0 counts the same as no relation.
        var relationIndex = relation != null ? relation.Index : 0;
        if (relationIndex <= 0)
        {
            relationExplanation.transform.parent.gameObject.SetActive(false);
            return;
        }
        relationExplanation.transform.parent.gameObject.SetActive(true);

        var relationInfo = DataController.Instance.Relations[relationIndex];
        relationExplanation.text = relationInfo.Name + " : " + relationInfo.Explanation;

        var isActivated = true;
        for (int i = 0; i < relationThumbs.Length; i++)
        {
            if (i < relationInfo.MonsterIndexes.Count)
            {
                relationThumbs[i].transform.parent.gameObject.SetActive(true);

                // The player owns a member when any owned monster has that MonsterGroup.
                var havingThis = DataController.Instance.Player.Monsters.Count(l => l.Value.MonsterGroup == relationInfo.MonsterIndexes[i]) > 0;
                var discoverHiddenThis = DataController.Instance.Monsters.Count(l => l.Value.EvolveGroup == relationInfo.MonsterIndexes[i] && l.Value.KillCount > 0) > 0;

                isActivated = isActivated && havingThis;

                // Both branches show the lowest monster index in the member's group. Only opacity
                // differs: full for owned members, half alpha for members not owned. For example,
                // a relation with 3 members and 5 slots fills slots 0 to 2 and hides slots 3 and
                // 4.
                if (havingThis)
                {
                    relationThumbs[i].SetThumb(DataController.Instance.MinimumMonsterIndexInGroup[relationInfo.MonsterIndexes[i]]);
                    relationThumbs[i].thumb.color = Color.white;
                }
                else
                {
                    relationThumbs[i].SetThumb(DataController.Instance.MinimumMonsterIndexInGroup[relationInfo.MonsterIndexes[i]]);
                    relationThumbs[i].thumb.color = new Color(1, 1, 1, 0.5f);
                }
            }
            else
            {
                relationThumbs[i].transform.parent.gameObject.SetActive(false);
            }
        }
    }

    public void Finished()
    {
    }

    /// <summary>
    /// Picks the monster with the same priority as SetUI: owned id, then positive catalogue index,
    /// then friend monster. It passes the name, index, sprite index and player nickname to the
    /// plug-in. With no source set, nothing is called.
    /// </summary>
    public void ShowCharacterView()
    {
        var index = 0;
        var spriteIndex = 0;
        if (!string.IsNullOrEmpty(MonsterDetailLogic.MonsterId))
        {
            var info = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];
            index = info.Index;
            spriteIndex = info.SpriteIndex;
            PlugInManager.Instance.ShowCharacterView(info.Name, index.ToString(), spriteIndex.ToString(), DataController.Instance.Player.Nickname);
        }
        else if (MonsterDetailLogic.Index > 0)
        {
            var info = DataController.Instance.Monsters[MonsterDetailLogic.Index];
            index = info.Index;
            spriteIndex = info.SpriteIndex;
            PlugInManager.Instance.ShowCharacterView(info.Name, index.ToString(), spriteIndex.ToString(), DataController.Instance.Player.Nickname);
        }
        else if(MonsterDetailLogic.FriendMonsterInfo != null)
        {
            var info = MonsterDetailLogic.FriendMonsterInfo;
            index = info.Index;
            spriteIndex = info.SpriteIndex;
            PlugInManager.Instance.ShowCharacterView(info.Name, index.ToString(), spriteIndex.ToString(), DataController.Instance.Player.Nickname);
        }
    }

    /// <summary>
    /// Destroys any texture already on monsterDetail before loading the one for this sprite index.
    /// It then sizes the widget to the texture's pixel size.
    /// </summary>
    void SetDetailTexture(int index)
    {
        if (monsterDetail.mainTexture != null)
        {
            Destroy(monsterDetail.mainTexture);
        }
        ResourceController.Instance.SetDetailTexture(monsterDetail, index);
        monsterDetail.MakePixelPerfect();
    }

    /// <summary>
    /// Activates the screen and checks only the toggle at tabIndex. It fills the widgets from the
    /// selected monster source and then hands over to base.SetUI.
    /// </summary>
    public override void SetUI()
    {
        gameObject.SetActive(true);
        for (var i = 0; i < toggles.Length; i++)
        {
            // Allows a toggle in the group to be set false, which the next line needs to clear
            // every tab but one.
            toggles[i].optionCanBeNone = true;
            toggles[i].value = (i == tabIndex);
        }

        // Finished has an empty body, so this scheduled call after 0.5 s has no visible effect.
        Invoke("Finished", 0.5f);


        // Player-owned monster, looked up by its string id. Its thumb is set by id, while the
        // other branches set it by catalogue index.
        if (!string.IsNullOrEmpty(MonsterDetailLogic.MonsterId))
        {
            PlayerMonsterInfo info = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];
            SetRelationInfo(info.Index);
            thumb.SetThumb(info.Id);

            // When the actor already shows this index, only the aura is reapplied. Otherwise the
            // actor and the detail texture are rebuilt.
            if (menuActorUI.actorIndex != info.Index)
            {
                monsterDetail.mainTexture = null;
                menuActorUI.InitActorUI(info.Index);
                SetDetailTexture(info.SpriteIndex);
            }
            else
            {
                menuActorUI.aura.SetAura(info.AuraIndex);
            }
            name.text = info.Name;
            code.text = "CODE." + info.OrderIndex;
            // Rating of the last monster in this evolution chain. For example, with evolveMax 5,
            // info.Rating 3 and 6 stars: stars 0 to 4 are enabled, 0 to 2 get "FullStar_" plus the
            // cover index, 3 and 4 get "EmptyStar", and star 5 is hidden.
            int evolveMax = DataController.Instance.Monsters[DataController.Instance.Monsters[info.Index].GetLastEvolveMonsterIndex()].Rating;
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].enabled = i < evolveMax;
                stars[i].spriteName = i < info.Rating ? "FullStar_" + info.ThumbCoverIndex : "EmptyStar";
            }

            // The cover sprite is named after the rating, so rating 4 uses "TopCover_4". A rating
            // of 1 or less hides it through alpha 0.
            if (info.Rating > 1)
            {
                topCover.alpha = 1;
                topCover.spriteName = "TopCover_" + info.Rating;
            }
            else
            {
                topCover.alpha = 0;
            }

            // An attribute outside these five cases leaves both colours as the previous monster
            // set them.
            switch (info.MainAttribute)
            {
                case MonsterAttribute.Red:
                    topAttribute.color = ColorPreset.Red;
                    midAttribute.color = ColorPreset.Red;
                    break;
                case MonsterAttribute.Blue:
                    topAttribute.color = ColorPreset.Blue;
                    midAttribute.color = ColorPreset.Blue;
                    break;
                case MonsterAttribute.Green:
                    topAttribute.color = ColorPreset.Green;
                    midAttribute.color = ColorPreset.Green;
                    break;
                case MonsterAttribute.Light:
                    topAttribute.color = ColorPreset.Light;
                    midAttribute.color = ColorPreset.Light;
                    break;
                case MonsterAttribute.Dark:
                    topAttribute.color = ColorPreset.Dark;
                    midAttribute.color = ColorPreset.Dark;
                    break;
            }

            info = null;
        }
        else if (MonsterDetailLogic.Index > 0)
        {
            var info = DataController.Instance.Monsters[MonsterDetailLogic.Index];
            SetRelationInfo(info.Index);

            thumb.SetThumb(info.Index);

            if (menuActorUI.actorIndex != info.Index)
            {
                menuActorUI.InitActorUI(info.Index);
                SetDetailTexture(info.SpriteIndex);
            }
            else
            {
                menuActorUI.aura.SetAura(info.AuraIndex);
            }
            name.text = info.Name;
            code.text = "CODE." + info.OrderIndex;
            int evolveMax = DataController.Instance.Monsters[DataController.Instance.Monsters[info.Index].GetLastEvolveMonsterIndex()].Rating;
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].enabled = i < evolveMax;
                stars[i].spriteName = i < info.Rating ? "FullStar_" + info.ThumbCoverIndex : "EmptyStar";
            }

            if (info.Rating > 1)
            {
                topCover.alpha = 1;
                topCover.spriteName = "TopCover_" + info.Rating;
            }
            else
            {
                topCover.alpha = 0;
            }

            switch (info.MainAttribute)
            {
                case MonsterAttribute.Red:
                    topAttribute.color = ColorPreset.Red;
                    midAttribute.color = ColorPreset.Red;
                    break;
                case MonsterAttribute.Blue:
                    topAttribute.color = ColorPreset.Blue;
                    midAttribute.color = ColorPreset.Blue;
                    break;
                case MonsterAttribute.Green:
                    topAttribute.color = ColorPreset.Green;
                    midAttribute.color = ColorPreset.Green;
                    break;
                case MonsterAttribute.Light:
                    topAttribute.color = ColorPreset.Light;
                    midAttribute.color = ColorPreset.Light;
                    break;
                case MonsterAttribute.Dark:
                    topAttribute.color = ColorPreset.Dark;
                    midAttribute.color = ColorPreset.Dark;
                    break;
            }

            info = null;
        }
        else if (MonsterDetailLogic.FriendMonsterInfo != null)
        {
            var info = MonsterDetailLogic.FriendMonsterInfo;
            SetRelationInfo(info.Index);

            thumb.SetThumb(info.Index);

            if (menuActorUI.actorIndex != info.Index)
            {
                menuActorUI.InitActorUI(info.Index);
                SetDetailTexture(info.SpriteIndex);

            }
            else
            {
                menuActorUI.aura.SetAura(info.AuraIndex);
            }
            name.text = info.Name;
            code.text = "CODE." + info.OrderIndex;
            int evolveMax = DataController.Instance.Monsters[DataController.Instance.Monsters[info.Index].GetLastEvolveMonsterIndex()].Rating;
            for (int i = 0; i < stars.Length; i++)
            {
                stars[i].enabled = i < evolveMax;
                stars[i].spriteName = i < info.Rating ? "FullStar_" + info.ThumbCoverIndex : "EmptyStar";
            }

            if (info.Rating > 1)
            {
                topCover.alpha = 1;
                topCover.spriteName = "TopCover_" + info.Rating;
            }
            else
            {
                topCover.alpha = 0;
            }

            switch (info.MainAttribute)
            {
                case MonsterAttribute.Red:
                    topAttribute.color = ColorPreset.Red;
                    midAttribute.color = ColorPreset.Red;
                    break;
                case MonsterAttribute.Blue:
                    topAttribute.color = ColorPreset.Blue;
                    midAttribute.color = ColorPreset.Blue;
                    break;
                case MonsterAttribute.Green:
                    topAttribute.color = ColorPreset.Green;
                    midAttribute.color = ColorPreset.Green;
                    break;
                case MonsterAttribute.Light:
                    topAttribute.color = ColorPreset.Light;
                    midAttribute.color = ColorPreset.Light;
                    break;
                case MonsterAttribute.Dark:
                    topAttribute.color = ColorPreset.Dark;
                    midAttribute.color = ColorPreset.Dark;
                    break;
            }

        }

        // Runs after all widgets are filled.
        base.SetUI();
    }
}
