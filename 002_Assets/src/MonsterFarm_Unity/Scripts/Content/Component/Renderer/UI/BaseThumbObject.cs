/*
 * Fills a monster or equipment thumbnail cell made of UISprite and UILabel widgets: the icon,
 * attribute colour, type, level, star, cover, reinforce and transcendence badges. Each SetThumb
 * overload reads a different source (a static monster index, an owned monster id, a PVP enemy
 * deck, follow or PVP history data, or a MonsterInfo). It builds sprite names from that data and
 * turns child objects on or off. The _id and _index fields record what the cell shows. OnPress,
 * OnDrag and Update use them to tell a tap from a long press, and either gesture opens the monster
 * detail screen. UpdateThumbInfo is an Inspector context-menu helper that moves child widgets into
 * place and reassigns their font.
 */
using System;
using System.Linq;
using UnityEngine;

public abstract class BaseThumbObject : MonoBehaviour
{
    /// <summary>
    /// Main icon sprite; UpdateThumbInfo searches this widget's parent for the cover and
    /// transcendence children, so they must share that parent.
    /// </summary>
    public UISprite thumb;
    public UILabel textInfo;
    public UILabel level;
    public UISprite levelIcon;
    public UISprite type;
    public UISprite typeIcon;
    public UISprite transcendenceIcon;
    public UILabel transcendenceLevel;
    public UISprite thumbCover;
    public UISprite star;
    public UILabel reinforceLevel;

    /// <summary>
    /// Static monster table index for the cell. In SetThumb(int) and SetRenewalThumb, 0, -1 and -2
    /// are placeholder codes and other negatives mean a hidden cell; only a positive value makes
    /// CallWhenClick open details by index.
    /// </summary>
    protected int _index;
    /// <summary>
    /// Key of an owned monster in Player.Monsters. Empty means no owned monster is shown, and
    /// CallWhenClick checks it before _index.
    /// </summary>
    protected string _id;
    public string Id { get { return _id; } }
    public int Index { get { return _index; } }

    /// <summary>
    /// True between press-down and release. Update sets it back to false once a long press fires,
    /// so the long press triggers only once per hold.
    /// </summary>
    protected bool _isDown;
    protected bool _isDrag;
    /// <summary>
    /// Threshold in seconds: a press held 0.3 s or longer without dragging counts as a long press,
    /// and a shorter release counts as a tap.
    /// </summary>
    private float CHECK_TIME = 0.3f;
    /// <summary>
    /// Seconds accumulated by Update while the cell is pressed and not dragged; OnPress resets it
    /// to zero on release.
    /// </summary>
    private float _elapsedTime;

    /// <summary>
    /// Cached by the overloads that show a real level (UpdateThumb, SetThumb(string) and
    /// SetThumb(MonsterInfo)); the other overloads leave the previous value in place, and
    /// IsMaxLevel returns it.
    /// </summary>
    private bool _isMaxLevel;


    /// <summary>
    /// ContextMenu lets this run from the component's Inspector menu in the editor, to lay out the
    /// child widgets of an already built cell.
    /// </summary>
    [ContextMenu("UpdateThumbInfo")]
    public void UpdateThumbInfo()
    {
        // FindChild returns null when the named child is missing under the thumb's parent, and the
        // chained GetComponent call would then throw, so the hierarchy must contain
        // TranscendenceIcon, TranscendenceIcon/Label and ThumbCover.
        transcendenceIcon = thumb.transform.parent.FindChild("TranscendenceIcon").GetComponent<UISprite>();
        transcendenceIcon.transform.localPosition = new Vector3(49, 48, 0);
        transcendenceIcon.transform.localScale = Vector3.one;

        transcendenceLevel = thumb.transform.parent.FindChild("TranscendenceIcon/Label").GetComponent<UILabel>();

        thumbCover = thumb.transform.parent.FindChild("ThumbCover").GetComponent<UISprite>();
        thumbCover.transform.localPosition = Vector3.zero;
        thumbCover.transform.localScale = Vector3.one;

        // Only a depth of exactly 10 is moved to 9; any other depth is left as it is.
        if (thumb.depth == 10)
            thumb.depth = 9;

        // Resources.Load looks the font up by name in a Resources folder. The font goes to every
        // UILabel under the thumb's parent and then, separately, to the four serialized labels,
        // which covers them even if they sit outside that parent.
        Font font = Resources.Load("NotoSansKR-Black") as Font;
        thumb.transform.parent.GetComponentsInChildren<UILabel>().ToList().ForEach(obj => obj.trueTypeFont = font);

        level.transform.localPosition = new Vector3(0, -2, 0);
        level.trueTypeFont = font;

        reinforceLevel.transform.localPosition = new Vector3(49, -18, 0);
        reinforceLevel.trueTypeFont = font;

        transcendenceLevel.transform.localPosition = new Vector3(-1, -1, 0);
        transcendenceLevel.trueTypeFont = font;

        textInfo.trueTypeFont = font;
        textInfo.applyGradient = false;
        textInfo.fontSize = 22;
    }

    /// <summary>
    /// Refreshes the badges from the owned monster in _id. It does not touch thumb.atlas or
    /// thumb.spriteName, so the icon stays whatever an earlier SetThumb call set.
    /// </summary>
    public virtual void UpdateThumb()
    {
        bool isMonsterExist = !string.IsNullOrEmpty(_id);
        if (isMonsterExist)
        {
            MonsterInfo monsterInfo = DataController.Instance.Player.Monsters[_id];

            _index = monsterInfo.Index;
            // Attributes other than these five leave typeIcon.color at its previous value.
            switch (monsterInfo.MainAttribute)
            {
                case MonsterAttribute.Red: typeIcon.color = ColorPreset.Red; break;
                case MonsterAttribute.Blue: typeIcon.color = ColorPreset.Blue; break;
                case MonsterAttribute.Green: typeIcon.color = ColorPreset.Green; break;
                case MonsterAttribute.Light: typeIcon.color = ColorPreset.Light; break;
                case MonsterAttribute.Dark: typeIcon.color = ColorPreset.Dark; break;
            }

            star.gameObject.SetActive(true);
            // A ReinforceLevel of 3 shows "+3"; 0 or a negative value shows nothing.
            reinforceLevel.text = (monsterInfo.ReinforceLevel > 0 ? "+" + monsterInfo.ReinforceLevel : string.Empty);

            // Level 40 with MaxLevel 40 shows "MAX" at font size 16; level 39 shows "39" at size
            // 25.
            _isMaxLevel = monsterInfo.Level >= monsterInfo.MaxLevel;
            level.text = _isMaxLevel ? "MAX" : monsterInfo.Level.ToString();
            level.fontSize = _isMaxLevel ? 16 : 25;
            levelIcon.gameObject.SetActive(true);

            // Both material kinds share type sprite 4. A ReinforceMaterials monster gets
            // "MonsterType_4", and any other type uses its enum's integer value in the name.
            int monsterType = 0;
            switch (monsterInfo.MonsterType)
            {
                case MonsterType.ReinforceMaterials:
                case MonsterType.TranscendenceMaterials:
                    { monsterType = 4; break; }
                default:
                    { monsterType = (int)monsterInfo.MonsterType; break; }
            }
            type.spriteName = "MonsterType_" + monsterType;
            typeIcon.gameObject.SetActive(true);

            var transcedenceLevel = monsterInfo.TranscedenceLevel;
            if (transcedenceLevel > 0)
            {
                transcendenceLevel.text = transcedenceLevel.ToString();
                transcendenceIcon.gameObject.SetActive(true);
            }
            else
            {
                transcendenceIcon.gameObject.SetActive(false);
            }

            // Looks up the static entry for the monster's Index, follows GetLastEvolveMonsterIndex
            // to the final evolution's entry, and takes that entry's Rating for the middle part of
            // the star sprite name.
            var currentEvolve = DataController.Instance.Monsters[DataController.Instance.Monsters[monsterInfo.Index].GetLastEvolveMonsterIndex()].Rating;
            // For example, ThumbCoverIndex 2, final-evolution rating 5 and own rating 3 give
            // "ThumbStar_2_5_3".
            star.spriteName = string.Concat("ThumbStar_", monsterInfo.ThumbCoverIndex, "_", currentEvolve, "_", monsterInfo.Rating);


            if (monsterInfo.ThumbCoverIndex > 0)
            {
                thumbCover.spriteName = "ThumbCover_" + monsterInfo.ThumbCoverIndex;
                thumbCover.gameObject.SetActive(true);
            }
            else
            {
                thumbCover.gameObject.SetActive(false);
            }

            thumb.gameObject.SetActive(true);
            textInfo.gameObject.SetActive(true);
        }
        else
        {
            // With no owned monster, every badge is hidden together with the icon and text, and
            // _index is cleared so a tap does nothing.
            _index = 0;
            star.gameObject.SetActive(false);
            reinforceLevel.text = string.Empty;
            thumb.gameObject.SetActive(false);
            textInfo.gameObject.SetActive(false);
            levelIcon.gameObject.SetActive(false);
            typeIcon.gameObject.SetActive(false);
            transcendenceIcon.gameObject.SetActive(false);
            thumbCover.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same layout as SetThumb(int), but a real monster is drawn partly transparent, with no cover
    /// and no transcendence badge. _id is cleared, so clicks go by _index alone.
    /// </summary>
    public virtual void SetRenewalThumb(int monsterIndex)
    {
        _index = monsterIndex;
        _id = string.Empty;

        if (monsterIndex > 0)
        {
            BaseMonsterInfo monsterInfo = DataController.Instance.Monsters[monsterIndex];
            string thumbName = "Thumb_" + monsterInfo.ThumbIndex.ToString("000");

            thumb.atlas = ResourceController.Instance.GetMonsterThumbAtlas(monsterInfo.ThumbIndex);
            thumb.spriteName = thumbName;
            thumb.color = new Color(1f, 1f, 1f, 0.7058824f);  //180/255

            thumb.gameObject.SetActive(true);
            textInfo.gameObject.SetActive(true);
            levelIcon.gameObject.SetActive(true);
            typeIcon.gameObject.SetActive(true);

            switch (monsterInfo.MainAttribute)
            {
                case MonsterAttribute.Red: typeIcon.color = ColorPreset.Red; break;
                case MonsterAttribute.Blue: typeIcon.color = ColorPreset.Blue; break;
                case MonsterAttribute.Green: typeIcon.color = ColorPreset.Green; break;
                case MonsterAttribute.Light: typeIcon.color = ColorPreset.Light; break;
                case MonsterAttribute.Dark: typeIcon.color = ColorPreset.Dark; break;
            }

            int monsterType = 0;
            switch (monsterInfo.MonsterType)
            {
                case MonsterType.ReinforceMaterials:
                case MonsterType.TranscendenceMaterials:
                    { monsterType = 4; break; }
                default:
                    { monsterType = (int)monsterInfo.MonsterType; break; }
            }
            type.spriteName = "MonsterType_" + monsterType;
            // A static entry has no owned level, so "1" is shown; level.fontSize is not set here
            // and keeps whatever size an earlier call left.
            level.text = "1";

            star.gameObject.SetActive(true);

            var currentEvolve = DataController.Instance.Monsters[DataController.Instance.Monsters[monsterInfo.Index].GetLastEvolveMonsterIndex()].Rating;
            star.spriteName = string.Concat("ThumbStar_", monsterInfo.ThumbCoverIndex, "_", currentEvolve, "_", monsterInfo.Rating);

            thumbCover.gameObject.SetActive(false);
            transcendenceIcon.gameObject.SetActive(false);
        }
        else if (monsterIndex == 0)
        {
            string thumbName = "Thumb_Empty";

            thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
            thumb.spriteName = thumbName;

            star.gameObject.SetActive(false);
            thumb.gameObject.SetActive(true);
            levelIcon.gameObject.SetActive(false);
            typeIcon.gameObject.SetActive(false);
            textInfo.gameObject.SetActive(false);
            transcendenceIcon.gameObject.SetActive(false);
            thumbCover.gameObject.SetActive(false);
        }
        else if (monsterIndex == -1)
        {
            string thumbName = "Thumb_Empty";

            thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
            thumb.spriteName = thumbName;

            star.gameObject.SetActive(false);
            thumb.gameObject.SetActive(true);
            levelIcon.gameObject.SetActive(false);
            typeIcon.gameObject.SetActive(false);
            textInfo.gameObject.SetActive(false);
            transcendenceIcon.gameObject.SetActive(false);
            thumbCover.gameObject.SetActive(false);
        }
        else if (monsterIndex == -2)
        {
            string thumbName = "Thumb_Plus";

            thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
            thumb.spriteName = thumbName;

            star.gameObject.SetActive(false);
            thumb.gameObject.SetActive(true);
            levelIcon.gameObject.SetActive(false);
            typeIcon.gameObject.SetActive(false);
            textInfo.gameObject.SetActive(false);
            transcendenceIcon.gameObject.SetActive(false);
            thumbCover.gameObject.SetActive(false);
        }
        else
        {
            star.gameObject.SetActive(false);
            levelIcon.gameObject.SetActive(false);
            typeIcon.gameObject.SetActive(false);
            thumb.gameObject.SetActive(false);
            textInfo.gameObject.SetActive(false);
            transcendenceIcon.gameObject.SetActive(false);
            thumbCover.gameObject.SetActive(false);
        }
        // Runs after every branch, so reinforce and info text are blank whatever the index.
        // thumb.color is not reset here, so a dimmed icon keeps its alpha if the cell later gets a
        // placeholder through this method.
        reinforceLevel.text = string.Empty;
        textInfo.text = string.Empty;
    }

    /// <summary>
    /// Shows a static monster entry or a placeholder code, as in SetRenewalThumb, but at full
    /// opacity and with the entry's cover when ThumbCoverIndex is positive.
    /// </summary>
    public virtual void SetThumb(int monsterIndex)
    {
        _index = monsterIndex;
        _id = string.Empty;

        if (monsterIndex > 0)
        {
            BaseMonsterInfo monsterInfo = DataController.Instance.Monsters[monsterIndex];
            string thumbName = "Thumb_" + monsterInfo.ThumbIndex.ToString("000");

            thumb.atlas = ResourceController.Instance.GetMonsterThumbAtlas(monsterInfo.ThumbIndex);
            thumb.spriteName = thumbName;

            thumb.gameObject.SetActive(true);
            textInfo.gameObject.SetActive(true);
            levelIcon.gameObject.SetActive(true);
            typeIcon.gameObject.SetActive(true);

            switch (monsterInfo.MainAttribute)
            {
                case MonsterAttribute.Red: typeIcon.color = ColorPreset.Red; break;
                case MonsterAttribute.Blue: typeIcon.color = ColorPreset.Blue; break;
                case MonsterAttribute.Green: typeIcon.color = ColorPreset.Green; break;
                case MonsterAttribute.Light: typeIcon.color = ColorPreset.Light; break;
                case MonsterAttribute.Dark: typeIcon.color = ColorPreset.Dark; break;
            }

            int monsterType = 0;
            switch (monsterInfo.MonsterType)
            {
                case MonsterType.ReinforceMaterials:
                case MonsterType.TranscendenceMaterials:
                    { monsterType = 4; break; }
                default:
                    { monsterType = (int)monsterInfo.MonsterType; break; }
            }
            type.spriteName = "MonsterType_" + monsterType;
            // Level text is fixed at "1" for a static entry, and the font size is left as before.
            level.text = "1";

            star.gameObject.SetActive(true);

            var currentEvolve = DataController.Instance.Monsters[DataController.Instance.Monsters[monsterInfo.Index].GetLastEvolveMonsterIndex()].Rating;
            star.spriteName = string.Concat("ThumbStar_", monsterInfo.ThumbCoverIndex, "_", currentEvolve, "_", monsterInfo.Rating);

            if (monsterInfo.ThumbCoverIndex > 0)
            {
                thumbCover.spriteName = "ThumbCover_" + monsterInfo.ThumbCoverIndex;
                thumbCover.gameObject.SetActive(true);
            }
            else
            {
                thumbCover.gameObject.SetActive(false);
            }

            transcendenceIcon.gameObject.SetActive(false);
        }
        else if (monsterIndex == 0)
        {
            string thumbName = "Thumb_Empty";

            thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
            thumb.spriteName = thumbName;

            star.gameObject.SetActive(false);
            thumb.gameObject.SetActive(true);
            levelIcon.gameObject.SetActive(false);
            typeIcon.gameObject.SetActive(false);
            textInfo.gameObject.SetActive(false);
            transcendenceIcon.gameObject.SetActive(false);
            thumbCover.gameObject.SetActive(false);
        }
        else if (monsterIndex == -1)
        {
            string thumbName = "Thumb_Empty";

            thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
            thumb.spriteName = thumbName;

            star.gameObject.SetActive(false);
            thumb.gameObject.SetActive(true);
            levelIcon.gameObject.SetActive(false);
            typeIcon.gameObject.SetActive(false);
            textInfo.gameObject.SetActive(false);
            transcendenceIcon.gameObject.SetActive(false);
            thumbCover.gameObject.SetActive(false);
        }
        else if (monsterIndex == -2)
        {
            string thumbName = "Thumb_Plus";

            thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
            thumb.spriteName = thumbName;

            star.gameObject.SetActive(false);
            thumb.gameObject.SetActive(true);
            levelIcon.gameObject.SetActive(false);
            typeIcon.gameObject.SetActive(false);
            textInfo.gameObject.SetActive(false);
            transcendenceIcon.gameObject.SetActive(false);
            thumbCover.gameObject.SetActive(false);
        }
        else
        {
            star.gameObject.SetActive(false);
            levelIcon.gameObject.SetActive(false);
            typeIcon.gameObject.SetActive(false);
            thumb.gameObject.SetActive(false);
            textInfo.gameObject.SetActive(false);
            transcendenceIcon.gameObject.SetActive(false);
            thumbCover.gameObject.SetActive(false);
        }

        reinforceLevel.text = string.Empty;
        textInfo.text = string.Empty;
        // Runs after every branch and puts the icon back to opaque white, undoing any dimming
        // SetRenewalThumb applied.
        thumb.color = Color.white;
    }

    /// <summary>
    /// Shows an owned monster looked up by id. _id is stored before the lookup, and _index is taken
    /// from the monster, or set to 0 when the id is empty.
    /// </summary>
    public virtual void SetThumb(string monsterId)
    {
        _id = monsterId;

        if (!string.IsNullOrEmpty(monsterId))
        {
            MonsterInfo monsterInfo = DataController.Instance.Player.Monsters[monsterId];
            _index = monsterInfo.Index;

            string thumbName = "Thumb_" + monsterInfo.ThumbIndex.ToString("000");

            thumb.atlas = ResourceController.Instance.GetMonsterThumbAtlas(monsterInfo.ThumbIndex);
            thumb.spriteName = thumbName;

            switch (monsterInfo.MainAttribute)
            {
                case MonsterAttribute.Red: typeIcon.color = ColorPreset.Red; break;
                case MonsterAttribute.Blue: typeIcon.color = ColorPreset.Blue; break;
                case MonsterAttribute.Green: typeIcon.color = ColorPreset.Green; break;
                case MonsterAttribute.Light: typeIcon.color = ColorPreset.Light; break;
                case MonsterAttribute.Dark: typeIcon.color = ColorPreset.Dark; break;
            }

            // Same MAX rule as UpdateThumb: a level at or above MaxLevel shows "MAX" in the
            // smaller font.
            _isMaxLevel = monsterInfo.Level >= monsterInfo.MaxLevel;
            level.text = _isMaxLevel ? "MAX" : monsterInfo.Level.ToString();
            level.fontSize = _isMaxLevel ? 16 : 25;

            int monsterType = 0;
            switch (monsterInfo.MonsterType)
            {
                case MonsterType.ReinforceMaterials:
                case MonsterType.TranscendenceMaterials:
                    { monsterType = 4; break; }
                default:
                    { monsterType = (int)monsterInfo.MonsterType; break; }
            }
            type.spriteName = "MonsterType_" + monsterType;

            star.gameObject.SetActive(true);

            var currentEvolve = DataController.Instance.Monsters[DataController.Instance.Monsters[monsterInfo.Index].GetLastEvolveMonsterIndex()].Rating;
            star.spriteName = string.Concat("ThumbStar_", monsterInfo.ThumbCoverIndex, "_", currentEvolve, "_", monsterInfo.Rating);


            if (monsterInfo.ThumbCoverIndex > 0)
            {
                thumbCover.spriteName = "ThumbCover_" + monsterInfo.ThumbCoverIndex;
                thumbCover.gameObject.SetActive(true);
            }
            else
            {
                thumbCover.gameObject.SetActive(false);
            }

            reinforceLevel.text = (monsterInfo.ReinforceLevel > 0 ? "+" + monsterInfo.ReinforceLevel : string.Empty);

            thumb.gameObject.SetActive(true);
            textInfo.gameObject.SetActive(true);
            levelIcon.gameObject.SetActive(true);
            typeIcon.gameObject.SetActive(true);

            // The badge appears only for a positive transcendence level, with the number written
            // into its label.
            var transcedenceLevel = monsterInfo.TranscedenceLevel;
            if (transcedenceLevel > 0)
            {
                transcendenceLevel.text = transcedenceLevel.ToString();
                transcendenceIcon.gameObject.SetActive(true);
            }
            else
            {
                transcendenceIcon.gameObject.SetActive(false);
            }
        }
        else
        {
            // An empty id hides the icon and all badges and leaves _id empty, so CallWhenClick
            // does nothing.
            _index = 0;
            star.gameObject.SetActive(false);
            reinforceLevel.text = string.Empty;
            thumb.gameObject.SetActive(false);
            textInfo.gameObject.SetActive(false);
            levelIcon.gameObject.SetActive(false);
            typeIcon.gameObject.SetActive(false);

            transcendenceIcon.gameObject.SetActive(false);

            thumbCover.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows a PVP opponent's leader monster, using the same placeholder codes as SetThumb(int) on
    /// the leader's Index. Neither _id nor _index is changed, so a tap acts on whatever the cell
    /// held before.
    /// </summary>
    public virtual void SetThumb(EnemyPlayerInfo deck)
    {
        if (deck.PvpDeck.LeaderMonster.Index > 0)
        {
            PlayerMonsterInfo monsterInfo = deck.PvpDeck.LeaderMonster;
            string thumbName = "Thumb_" + monsterInfo.ThumbIndex.ToString("000");

            thumb.atlas = ResourceController.Instance.GetMonsterThumbAtlas(monsterInfo.ThumbIndex);
            thumb.spriteName = thumbName;

            thumb.gameObject.SetActive(true);
            textInfo.gameObject.SetActive(true);
            levelIcon.gameObject.SetActive(true);
            typeIcon.gameObject.SetActive(true);

            switch (monsterInfo.MainAttribute)
            {
                case MonsterAttribute.Red: typeIcon.color = ColorPreset.Red; break;
                case MonsterAttribute.Blue: typeIcon.color = ColorPreset.Blue; break;
                case MonsterAttribute.Green: typeIcon.color = ColorPreset.Green; break;
                case MonsterAttribute.Light: typeIcon.color = ColorPreset.Light; break;
                case MonsterAttribute.Dark: typeIcon.color = ColorPreset.Dark; break;
            }

            int monsterType = 0;
            switch (monsterInfo.MonsterType)
            {
                case MonsterType.ReinforceMaterials:
                case MonsterType.TranscendenceMaterials:
                    { monsterType = 4; break; }
                default:
                    { monsterType = (int)monsterInfo.MonsterType; break; }
            }
            type.spriteName = "MonsterType_" + monsterType;
            // The opponent's team level is shown instead of the monster's own level, and no MAX
            // check applies.
            level.text = deck.TeamLevel.ToString();

            star.gameObject.SetActive(true);

            var currentEvolve = DataController.Instance.Monsters[DataController.Instance.Monsters[monsterInfo.Index].GetLastEvolveMonsterIndex()].Rating;
            star.spriteName = string.Concat("ThumbStar_", monsterInfo.ThumbCoverIndex, "_", currentEvolve, "_", monsterInfo.Rating);

            // A VIP cover takes priority over the monster's own cover. SetVipCover may hide the
            // cover again for grades that have no VIP sprite.
            if (deck.IsShowVipCover)
            {
                thumbCover.gameObject.SetActive(true);
                SetVipCover(deck.VipGrade);
            }
            else if (monsterInfo.ThumbCoverIndex > 0)
            {
                thumbCover.spriteName = "ThumbCover_" + monsterInfo.ThumbCoverIndex;
                thumbCover.gameObject.SetActive(true);
            }
            else
            {
                thumbCover.gameObject.SetActive(false);
            }
            // Resizes the cover to its sprite's native size after either cover choice; it runs
            // even when the cover ends up hidden.
            thumbCover.MakePixelPerfect();

            var transcedenceLevel = monsterInfo.TranscedenceLevel;
            if (transcedenceLevel > 0)
            {
                transcendenceLevel.text = transcedenceLevel.ToString();
                transcendenceIcon.gameObject.SetActive(true);
            }
            else
            {
                transcendenceIcon.gameObject.SetActive(false);
            }
        }
        else if (deck.PvpDeck.LeaderMonster.Index == 0)
        {
            string thumbName = "Thumb_Empty";

            thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
            thumb.spriteName = thumbName;

            star.gameObject.SetActive(false);
            thumb.gameObject.SetActive(true);
            levelIcon.gameObject.SetActive(false);
            typeIcon.gameObject.SetActive(false);
            textInfo.gameObject.SetActive(false);
            transcendenceIcon.gameObject.SetActive(false);
            thumbCover.gameObject.SetActive(false);
        }
        else if (deck.PvpDeck.LeaderMonster.Index == -1)
        {
            string thumbName = "Thumb_Empty";

            thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
            thumb.spriteName = thumbName;

            star.gameObject.SetActive(false);
            thumb.gameObject.SetActive(true);
            levelIcon.gameObject.SetActive(false);
            typeIcon.gameObject.SetActive(false);
            textInfo.gameObject.SetActive(false);
            transcendenceIcon.gameObject.SetActive(false);
            thumbCover.gameObject.SetActive(false);
        }
        else if (deck.PvpDeck.LeaderMonster.Index == -2)
        {
            string thumbName = "Thumb_Plus";

            thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.Common);
            thumb.spriteName = thumbName;

            star.gameObject.SetActive(false);
            thumb.gameObject.SetActive(true);
            levelIcon.gameObject.SetActive(false);
            typeIcon.gameObject.SetActive(false);
            textInfo.gameObject.SetActive(false);
            transcendenceIcon.gameObject.SetActive(false);
            thumbCover.gameObject.SetActive(false);
        }
        else
        {
            star.gameObject.SetActive(false);
            levelIcon.gameObject.SetActive(false);
            typeIcon.gameObject.SetActive(false);
            thumb.gameObject.SetActive(false);
            textInfo.gameObject.SetActive(false);
            transcendenceIcon.gameObject.SetActive(false);
            thumbCover.gameObject.SetActive(false);
        }

        // Runs for every branch, placeholders included, so a placeholder slot still shows the
        // leader's reinforce level when it is positive.
        reinforceLevel.text = (deck.PvpDeck.LeaderMonster.ReinforceLevel > 0 ? "+" + deck.PvpDeck.LeaderMonster.ReinforceLevel : string.Empty);
        textInfo.text = string.Empty;
        thumb.color = Color.white;
    }

    /// <summary>
    /// Delegates to the overload that matches LeaderMonster's type for the icon and badges, then
    /// replaces the cover with the follow entry's VIP cover or the leader's own cover.
    /// </summary>
    public virtual void SetThumb(FollowInfo followInfo)
    {
        SetThumb(followInfo.LeaderMonster);

        // Same priority as the PVP deck overload: a VIP cover first, then the monster's
        // ThumbCoverIndex, otherwise hidden.
        if (followInfo.IsShowVipCover)
        {
            thumbCover.gameObject.SetActive(true);
            SetVipCover(followInfo.VipGrade);
        }
        else if (followInfo.LeaderMonster.ThumbCoverIndex > 0)
        {
            thumbCover.spriteName = "ThumbCover_" + followInfo.LeaderMonster.ThumbCoverIndex;
            thumbCover.gameObject.SetActive(true);
        }
        else
        {
            thumbCover.gameObject.SetActive(false);
        }
    }

    public virtual void SetThumb(PvpHistoryInfo pvpHistoryInfo)
    {
        // The cast forces the SetThumb(MonsterInfo) overload for the enemy leader; the cover is
        // then chosen again from the history entry's VIP flag.
        SetThumb((MonsterInfo)pvpHistoryInfo.EnemyInfo.PvpDeck.LeaderMonster);

        if (pvpHistoryInfo.IsShowVipCover)
        {
            thumbCover.gameObject.SetActive(true);
            SetVipCover(pvpHistoryInfo.VipGrade);
        }
        else if (pvpHistoryInfo.EnemyInfo.PvpDeck.LeaderMonster.ThumbCoverIndex > 0)
        {
            thumbCover.spriteName = "ThumbCover_" + pvpHistoryInfo.EnemyInfo.PvpDeck.LeaderMonster.ThumbCoverIndex;
            thumbCover.gameObject.SetActive(true);
        }
        else
        {
            thumbCover.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows any MonsterInfo directly. _index is set from it, but _id is left unchanged, so a
    /// non-empty _id from an earlier call still decides what CallWhenClick opens.
    /// </summary>
    public virtual void SetThumb(MonsterInfo monsterInfo)
    {
        _index = monsterInfo.Index;
        string thumbName = "Thumb_" + monsterInfo.ThumbIndex.ToString("000");

        thumb.atlas = ResourceController.Instance.GetMonsterThumbAtlas(monsterInfo.ThumbIndex);
        thumb.spriteName = thumbName;
        switch (monsterInfo.MainAttribute)
        {
            case MonsterAttribute.Red: typeIcon.color = ColorPreset.Red; break;
            case MonsterAttribute.Blue: typeIcon.color = ColorPreset.Blue; break;
            case MonsterAttribute.Green: typeIcon.color = ColorPreset.Green; break;
            case MonsterAttribute.Light: typeIcon.color = ColorPreset.Light; break;
            case MonsterAttribute.Dark: typeIcon.color = ColorPreset.Dark; break;
        }
        _isMaxLevel = monsterInfo.Level >= monsterInfo.MaxLevel;
        level.text = _isMaxLevel ? "MAX" : monsterInfo.Level.ToString();
        level.fontSize = _isMaxLevel ? 16 : 25;

        int monsterType = 0;
        switch (monsterInfo.MonsterType)
        {
            case MonsterType.ReinforceMaterials:
            case MonsterType.TranscendenceMaterials:
                { monsterType = 4; break; }
            default:
                { monsterType = (int)monsterInfo.MonsterType; break; }
        }
        type.spriteName = "MonsterType_" + monsterType;


        star.gameObject.SetActive(true);

        // Uses the same final-evolution rating lookup as the other overloads, so monsterInfo.Index
        // must be a valid key in DataController.Instance.Monsters.
        var currentEvolve = DataController.Instance.Monsters[DataController.Instance.Monsters[monsterInfo.Index].GetLastEvolveMonsterIndex()].Rating;
        star.spriteName = string.Concat("ThumbStar_", monsterInfo.ThumbCoverIndex, "_", currentEvolve, "_", monsterInfo.Rating);



        if (monsterInfo.ThumbCoverIndex > 0)
        {
            thumbCover.spriteName = "ThumbCover_" + monsterInfo.ThumbCoverIndex;
            thumbCover.gameObject.SetActive(true);
        }
        else
        {
            thumbCover.gameObject.SetActive(false);
        }

        reinforceLevel.text = (monsterInfo.ReinforceLevel > 0 ? "+" + monsterInfo.ReinforceLevel : string.Empty);

        thumb.gameObject.SetActive(true);
        textInfo.gameObject.SetActive(true);
        levelIcon.gameObject.SetActive(true);
        typeIcon.gameObject.SetActive(true);

        var transcedenceLevel = monsterInfo.TranscedenceLevel;
        if (transcedenceLevel > 0)
        {
            transcendenceLevel.text = transcedenceLevel.ToString();
            transcendenceIcon.gameObject.SetActive(true);
        }
        else
        {
            transcendenceIcon.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Shows an owned equipment item. An id of 0 returns at once, and a null item logs an error and
    /// returns before anything is changed.
    /// </summary>
    public virtual void SetEquipThumb(uint id)
    {
        if (id == 0)
            return;

        var equipItem = DataController.Instance.Player.Equipments[id];

        if (equipItem == null)
        {
            Debug.LogError("equipItem null");
            return;
        }

        thumb.color = new Color(1, 1, 1, 1);
        // The cover part of the star name is fixed at 0 and the middle part at 5; only the item's
        // rating varies, so rating 4 gives "ThumbStar_0_5_4".
        star.spriteName = "ThumbStar_0" + "_5_" + equipItem.Raiting;
        thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.EquipmentThumb);
        thumb.spriteName = "EquipThumb_" + equipItem.IconIndex.ToString("000");

        // While equipment is being changed, items of a slot type other than the selected one are
        // dimmed to 0.2 alpha. Items of the matching type are dimmed only when their CharacterType
        // is neither the detail monster's type nor All.
        if (InventoryLogic.IsEquipChange)
        {
            EquipmentType currentCategory = MonsterDetailEquipContent._currentSelectType;

            if (currentCategory != equipItem.Type)
            {
                thumb.color = new Color(1, 1, 1, .2f);
            }
            else
            {
                // With no detail monster selected, a matching item stays fully opaque. With a
                // monster selected, a compatible item keeps the opaque colour set at the top of
                // the method.
                if (!string.IsNullOrEmpty(MonsterDetailLogic.MonsterId))
                {
                    PlayerMonsterInfo targetMonsterInfo = DataController.Instance.Player.Monsters[MonsterDetailLogic.MonsterId];

                    if (equipItem.CharacterType != targetMonsterInfo.CharacterType && equipItem.CharacterType != MonsterType.All)
                    {
                        thumb.color = new Color(1, 1, 1, .2f);
                    }
                }
                else
                {
                    thumb.color = new Color(1, 1, 1, 1);
                }
            }

        }
        else
        {
            thumb.color = new Color(1, 1, 1, 1);
        }
    }

    /// <summary>
    /// Shows an equipment piece by icon only. Index 0 returns with nothing changed, and the icon
    /// comes from the element at [1] of the EquipmentInfos entry for this index.
    /// </summary>
    public virtual void SetEquipPieceThumb(uint index)
    {
        if (index == 0)
            return;

        thumb.atlas = ResourceController.Instance.GetEtcAtlas(ResourceController.EtcAtlas.EquipmentThumb);
        thumb.spriteName = "EquipThumb_" + DataController.Instance.EquipmentInfos[index][1].IconIndex.ToString("000");
        thumbCover.spriteName = string.Empty;
        // No other method here turns level back on, so the level label stays hidden on this cell
        // after this call.
        level.gameObject.SetActive(false);
    }

    /// <summary>
    /// Any drag during a press blocks both the tap and the long press until the release resets the
    /// flag.
    /// </summary>
    protected virtual void OnDrag(Vector2 delta)
    {
        _isDrag = true;
    }

    /// <summary>
    /// Press-down only records state. On release, a press that was not dragged and lasted under
    /// CHECK_TIME counts as a tap; for example, a 0.2 s release calls CallWhenClick.
    /// </summary>
    protected virtual void OnPress(bool isDown)
    {
        _isDown = isDown;

        if (_isDown)
            return;

        // A long press has already pushed _elapsedTime to CHECK_TIME or beyond, so its release
        // never fires a tap as well.
        if (!_isDrag && _elapsedTime < CHECK_TIME)
        {
            CallWhenClick();
        }

        // Reset on every release so the next press starts timing from zero with no drag recorded.
        _elapsedTime = 0.0f;
        _isDrag = false;
    }

    /// <summary>
    /// Opens monster details for the owned id if there is one, otherwise for a positive static
    /// index. Placeholder and empty cells do nothing.
    /// </summary>
    public virtual void CallWhenClick()
    {
        if (!string.IsNullOrEmpty(_id))
        {
            MonsterDetailLogic.MonsterId = _id;
            MonsterDetailLogic.Instance.OpenMonsterDetail();
        }
        else if (_index > 0)
        {
            MonsterDetailLogic.Index = _index;
            MonsterDetailLogic.Instance.OpenMonsterDetail();
        }
    }

    /// <summary>
    /// Gives the same result as a tap; subclasses can override either one separately.
    /// </summary>
    protected virtual void CallWhenLongClick()
    {
        if (!string.IsNullOrEmpty(_id))
        {
            MonsterDetailLogic.MonsterId = _id;
            MonsterDetailLogic.Instance.OpenMonsterDetail();
        }
        else if (_index > 0)
        {
            MonsterDetailLogic.Index = _index;
            MonsterDetailLogic.Instance.OpenMonsterDetail();
        }
    }

    /// <summary>
    /// Counts hold time only while pressed and not dragging. When the total reaches CHECK_TIME it
    /// clears _isDown, so the long press fires once and counting stops.
    /// </summary>
    protected virtual void Update()
    {
        if (_isDown == false)
            return;

        if (_isDrag)
            return;

        // smoothDeltaTime is a smoothed frame time, so the 0.3 s threshold is approximate and
        // depends on recent frame rates.
        _elapsedTime += Time.smoothDeltaTime;

        if (_elapsedTime < CHECK_TIME)
            return;

        _isDown = false;
        CallWhenLongClick();
    }

    /// <summary>
    /// Reports the MAX state cached by the last overload that computed a level.
    /// </summary>
    public bool IsMaxLevel()
    {
        return _isMaxLevel;
    }

    /// <summary>
    /// True only for an owned monster that is not the base monster, not in the current deck, not
    /// among the selected ingredients, and not the one in training; an empty _id gives false.
    /// </summary>
    public bool CanTutorialChatacter()
    {
        if (string.IsNullOrEmpty(_id))
            return false;

        PlayerMonsterInfo playerMonsterInfo = DataController.Instance.Player.Monsters[_id];
        int canAddTeamCost = DataController.Instance.Player.MaxTeamCost - DataController.Instance.Player.CurrentDeck.SumTeamCost;
        if (MonsterMenuLogic.BaseMonsterId == playerMonsterInfo.Id)
            return false;

        if (DataController.Instance.Player.CheckOnDeck(playerMonsterInfo.Id))
            return false;

        if (MonsterMenuLogic.Ingredients.Contains(playerMonsterInfo.Id))
            return false;

        // TrainingInfo can be null when nothing is in training, so it is checked before its Id is
        // compared.
        if (DataController.Instance.Player.TrainingInfo != null &&
            playerMonsterInfo.Id == DataController.Instance.Player.TrainingInfo.Id)
            return false;
        return true;
    }

    /// <summary>
    /// Maps a VIP grade to a cover sprite: 1 is diamond, 2–3 platinum, 4–7 gold, 8–9 silver and
    /// 10–11 bronze. Grades 12–14 and any value outside 1–14 hide the cover; for example, grade 5
    /// gives "Thumb_Gold_Big".
    /// </summary>
    private void SetVipCover(int vipGrade)
    {
        string coverName = string.Empty;
        if (vipGrade <= 14 && vipGrade >= 12)
        {
            thumbCover.gameObject.SetActive(false);
        }
        else if (vipGrade <= 11 && vipGrade >= 10)
        {
            thumbCover.spriteName = "Thumb_Bronze_Big";
        }
        else if (vipGrade <= 9 && vipGrade >= 8)
        {
            thumbCover.spriteName = "Thumb_Silver_Big";
        }
        else if (vipGrade <= 7 && vipGrade >= 4)
        {
            thumbCover.spriteName = "Thumb_Gold_Big";
        }
        else if (vipGrade <= 3 && vipGrade >= 2)
        {
            thumbCover.spriteName = "Thumb_Platinum_Big";
        }
        else if (vipGrade == 1)
        {
            thumbCover.spriteName = "Thumb_Diamond_Big";
        }
        else
        {
            thumbCover.gameObject.SetActive(false);
        }
        // Runs for every grade, so the cover takes its sprite's native size even when it has just
        // been hidden.
        thumbCover.MakePixelPerfect();
    }
}
