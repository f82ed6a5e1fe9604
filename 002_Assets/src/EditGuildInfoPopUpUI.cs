/*
 * Edits the player's existing guild in one of two modes, chosen through the static
 * guildInfoEditMode before the popup opens. CreateGuild mode changes the concept and admission
 * type, and the other mode changes the guild notice. SetUI shows the content panel at the mode's
 * enum index, sizes the popup, then UpdateUI loads every field from
 * DataController.Instance.Player.MyGuild. SetGuildInfo sends a request only when the player
 * changed something, and CallbackSetGuildInfo confirms it and refreshes the guild management
 * submenu.
 */
using LitJson;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Explanation equals EditGuildIntroduction (1) and Common equals CreateGuild (0). These values
/// index contents.
/// </summary>
public enum GuildInfoEditMode { CreateGuild, EditGuildIntroduction, Explanation = EditGuildIntroduction, Common = CreateGuild }

public class EditGuildInfoPopUpUI : BasePopUpUI
{
    private static int SoulStoneForGuildEmblem = 999;
    private static int GoldForCreateGuild = 100000;

    /// <summary>
    /// Static, so it is shared by every instance. It must be set before SetUI runs.
    /// </summary>
    public static GuildInfoEditMode guildInfoEditMode;

    public GameObject[] contents;
    public UISprite popUpBase;
    public Transform buttonRoot;

    public UILabel guildName;
    public UILabel guildLevel;
    public UILabel guildMaster;
    public UILabel guildMemberCount;
    public UISprite guildEmblem;
    public UISprite[] concepts;
    public UILabel[] conceptTexts;
    public UIInput guildIntroduction;
    public UISprite checkJoinButton;
    public UISprite freeJoinButton;

    private int conceptValue;
    /// <summary>
    /// True once the player clicks a concept or admission button. UpdateUI never sets it, so
    /// loading the stored values does not count as a change.
    /// </summary>
    bool _haveUpdate = false;

    public bool isFreeToJoin { get; internal set; }
    private static System.Action cbp;

    private void Awake()
    {

        // Puts the join buttons in a consistent sprite state before any guild data is loaded.
        SetAdmissionSystem(true);
    }

    public override void UpdateUI()
    {
        PlayerGuildInfo guildInfo = DataController.Instance.Player.MyGuild;

        guildLevel.text = "LV." + guildInfo.GuildLevel.ToString();
        guildName.text = guildInfo.GuildName;
        guildMaster.text = string.Format("{0} : {1}", LangaugeController.Instance.GetText("GuildMaster"), guildInfo.GuildMaster.NickName);
        guildMemberCount.text = string.Format("{0} : {1}/{2}", LangaugeController.Instance.GetText("GuildMemberCount") ,guildInfo.CurrentMemberCount, guildInfo.MaxMember);
        conceptValue = guildInfo.ConceptValue;
        SetAdmissionSystem(guildInfo.IsFreeToJoin);
        guildIntroduction.value = guildInfo.GuildNotice;

        // Styles the icons for the stored concept the same way OnClickConceptIcon does for a
        // clicked one.
        for (int i = 0; i < concepts.Length; i++)
        {
            switch (i)
            {
                case 0:
                    concepts[i].color = conceptValue == i ? Color.white : new Color(1, 1, 1, 0.5f);
                    conceptTexts[i].color = conceptValue == i ? new Color(1, 0.41568627450980391f, 0.56078431372549022f) : new Color(1, 0.41568627450980391f, 0.56078431372549022f, 0.5f);
                    break;
                case 1:
                    concepts[i].color = conceptValue == i ? Color.white : new Color(1, 1, 1, 0.5f);
                    conceptTexts[i].color = conceptValue == i ? new Color(0.36078431372549017f, 0.64705882352941169f, 0.97254901960784312f) : new Color(0.36078431372549017f, 0.64705882352941169f, 0.97254901960784312f, 0.5f);
                    break;
                case 2:
                    concepts[i].color = conceptValue == i ? Color.white : new Color(1, 1, 1, 0.5f);
                    conceptTexts[i].color = conceptValue == i ? new Color(0.30196078431372547f, 0.87843137254901962f, 0.54901960784313729f) : new Color(0.30196078431372547f, 0.87843137254901962f, 0.54901960784313729f, 0.5f);
                    break;
            }
        }
    }

    public override void SetUI()
    {
        // Cleared on every opening so changes from an earlier session are not carried over.
        _haveUpdate = false;
        // contents needs a panel at index 0 and 1, one for each mode.
        contents[(int)guildInfoEditMode].SetActiveExclusive(true, contents);

        if (guildInfoEditMode == GuildInfoEditMode.CreateGuild)
        {
            popUpBase.SetDimensions(682, 630);
            buttonRoot.localPosition = new Vector3(0, -340, -55);
        }
        else
        {
            popUpBase.SetDimensions(682, 440);
            buttonRoot.localPosition = new Vector3(0, -150, -55);
        }

        base.SetUI();

        // Runs after base.SetUI so the fields show the guild's current values.
        UpdateUI();
    }

    public void OnClickConceptIcon()
    {
        _haveUpdate = true;
        // The clicked object's name gives the concept index, so an icon named "2" selects the
        // third concept.
        int type = UIEventTrigger.current.name.ToInt();
        conceptValue = type;

        for (int i = 0; i < concepts.Length; i++)
        {
            switch (i)
            {
                case 0:
                    concepts[i].color = conceptValue == i ? Color.white : new Color(1, 1, 1, 0.5f);
                    conceptTexts[i].color = conceptValue == i ? new Color(1, 0.41568627450980391f, 0.56078431372549022f) : new Color(1, 0.41568627450980391f, 0.56078431372549022f, 0.5f);
                    break;
                case 1:
                    concepts[i].color = conceptValue == i ? Color.white : new Color(1, 1, 1, 0.5f);
                    conceptTexts[i].color = conceptValue == i ? new Color(0.36078431372549017f, 0.64705882352941169f, 0.97254901960784312f) : new Color(0.36078431372549017f, 0.64705882352941169f, 0.97254901960784312f, 0.5f);
                    break;
                case 2:
                    concepts[i].color = conceptValue == i ? Color.white : new Color(1, 1, 1, 0.5f);
                    conceptTexts[i].color = conceptValue == i ? new Color(0.30196078431372547f, 0.87843137254901962f, 0.54901960784313729f) : new Color(0.30196078431372547f, 0.87843137254901962f, 0.54901960784313729f, 0.5f);
                    break;
            }
        }

    }

    public void OnClickCheckJoinButton()
    {
        _haveUpdate = true;
        SetAdmissionSystem(false);
    }

    public void OnClickFreeJoinButton()
    {
        _haveUpdate = true;
        SetAdmissionSystem(true);
    }

    public override void OnClickFirstButton()
    {
        SetGuildInfo();
    }

    public void SetGuildInfo()
    {
        if (guildInfoEditMode == GuildInfoEditMode.CreateGuild)
        {
            // If no button was clicked, the popup closes without a request.
            if (!_haveUpdate)
            {
                PopUpLogic.Instance.ClosePopUp();
                return;
            }

            // The chosen concept and admission mode are written into the object read from MyGuild,
            // which is then sent.
            PlayerGuildInfo tempGuild = DataController.Instance.Player.MyGuild;
            tempGuild.ConceptValue = conceptValue;
            tempGuild.IsFreeToJoin = isFreeToJoin;

            GuildNetwork.SetGuildInfo(tempGuild, CallbackSetGuildInfo);
        }
        else
        {
            // As written, CheckGuildCreateError returns true for every text.
            if (!CheckGuildCreateError(guildIntroduction.text))
            {
                return;
            }

            PlayerGuildInfo tempGuild = DataController.Instance.Player.MyGuild;
            // Unlike the guild name, spaces are kept. Any other character outside ASCII letters,
            // digits and Hangul syllables is removed, line breaks included, so "Hi, all!" becomes
            // "Hi all".
            string guildNotice = Regex.Replace(guildIntroduction.value, @"[^a-zA-Z0-9가-힣\x20]", string.Empty, RegexOptions.Multiline);

            // A notice that is unchanged after sanitizing closes the popup without a request.
            if (guildNotice == tempGuild.GuildNotice)
            {
                PopUpLogic.Instance.ClosePopUp();
                return;
            }

            tempGuild.GuildNotice = guildNotice;

            GuildNetwork.SetGuildExplanation(tempGuild, CallbackSetGuildInfo);
        }
    }

    public override void OnClickSecondButton()
    {
        // Cleared so a cancelled edit is not treated as pending.
        _haveUpdate = false;

        PopUpLogic.Instance.ClosePopUp();
    }

    private void SetAdmissionSystem(bool isFreeJoin)
    {
        isFreeToJoin = isFreeJoin;

        if (isFreeJoin)
        {
            freeJoinButton.spriteName = "AcceptButton";
            checkJoinButton.spriteName = "AcceptButton2";
        }
        else
        {
            freeJoinButton.spriteName = "AcceptButton2";
            checkJoinButton.spriteName = "AcceptButton";
        }
    }

    public void CallbackSetGuildInfo()
    {
        // The same "EditSuccess" key is passed for both title and content. Confirm closes the
        // message and refreshes the GuildManagement submenu so it shows the new values.
        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, "EditSuccess", "EditSuccess", new ButtonInfo("Confirm", ButtonType.PositiveButton, () =>
        {
            PopUpLogic.Instance.ClosePopUp();

            GuildMenuLogic.Instance.subMenus[(int)GuildMenu.GuildManagement].UpdateUI();
        }));
    }

    private bool CheckGuildCreateError(string guildIntroduction)
    {
        string guildNotice = Regex.Replace(guildIntroduction, @"[^a-zA-Z0-9가-힣\x20]", string.Empty, RegexOptions.Multiline);

        string errorType = string.Empty;
        string errorCode = string.Empty;
        bool retValue = false;

        return true;
    }
}
