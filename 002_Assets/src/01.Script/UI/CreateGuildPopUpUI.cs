/*
 * Runs the guild-creation popup. It resets its inputs to defaults whenever it is built or
 * dismissed, and lets the player pick one of three concept icons and an admission mode. On confirm
 * it sends a sanitized guild name with those choices to GuildNetwork.CreateNewGuild. The click
 * handlers store the choices in conceptValue and isFreeToJoin, and OnClickFirstButton reads them.
 * CallbackCreateNewGuild then either closes the popup on a null result or switches the main menu
 * to the guild screen.
 */
using LitJson;
using System.Text.RegularExpressions;
using UnityEngine;

public class CreateGuildPopUpUI : BasePopUpUI
{
    private static int SoulStoneForGuildEmblem = 999;
    private static int GoldForCreateGuild = 100000;

    public UILabel nickname;
    public UIInput guildName;
    public UISprite[] concepts;
    public UILabel[] conceptTexts;
    public UIInput guildIntroduction;
    public UILabel createGuildCost;
    public UISprite checkJoinButton;
    public UISprite freeJoinButton;

    /// <summary>
    /// Index of the selected concept icon, from 0 to 2. It decides which entry of concepts and
    /// conceptTexts is drawn at full alpha.
    /// </summary>
    public int conceptValue { get; internal set; }
    public bool isFreeToJoin { get; internal set; }

    private void Awake()
    {
        InitPopUp();
    }

    public override void OutUI()
    {
        InitPopUp();
        base.OutUI();
    }

    /// <summary>
    /// Called from Awake and again before base.OutUI, so the next opening shows no leftover name,
    /// concept or admission choice.
    /// </summary>
    private void InitPopUp()
    {
        conceptValue = 0;

        nickname.text = DataController.Instance.Player.Nickname;
        guildName.text = string.Empty;

        for (int i = 0; i < concepts.Length; i++)
        {
            // Only indices 0 to 2 are styled. Each concept keeps its own text tint, and unselected
            // entries use the same tint at half alpha. conceptTexts must be at least as long as
            // concepts.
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

        // "N0" adds the current culture's group separators, so 100000 shows as, for example,
        // 100,000.
        createGuildCost.text = GoldForCreateGuild.ToString("N0");

        // Free join is the default admission mode on every reset.
        SetAdmissionSystem(true);
    }

    public void OnClickConceptIcon()
    {
        // The concept index is taken from the name of the clicked object, so an icon named "1"
        // selects the second concept.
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
        SetAdmissionSystem(false);
    }

    public void OnClickFreeJoinButton()
    {
        SetAdmissionSystem(true);
    }

    public override void OnClickFirstButton()
    {
        // As written, CheckGuildCreateError returns true for every name, so this guard does not
        // stop the request.
        if (!CheckGuildCreateError(guildName.value))
        {
            return;
        }

        // Spaces are removed first. Then anything other than ASCII letters, digits, Hangul
        // syllables and spaces is stripped, so "My Guild!!" becomes "MyGuild".
        string guildname = Regex.Replace(guildName.value.Replace(" ", string.Empty), @"[^a-zA-Z0-9가-힣\x20]", string.Empty, RegexOptions.Multiline);
        PlayerGuildInfo tempGuild = new PlayerGuildInfo(guildname, isFreeToJoin, conceptValue);
        // The server result arrives in CallbackCreateNewGuild.
        GuildNetwork.CreateNewGuild(tempGuild, CallbackCreateNewGuild);
    }

    public override void OnClickSecondButton()
    {
        PopUpLogic.Instance.ClosePopUp();
    }

    /// <summary>
    /// The active mode's button gets the "AcceptButton" sprite and the other gets "AcceptButton2",
    /// so exactly one of the two looks selected.
    /// </summary>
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

    public void CallbackCreateNewGuild(JsonData result)
    {
        // A null result closes the popup without changing menus. Any other result opens the guild
        // menu.
        if (result == null)
        {
            PopUpLogic.Instance.ClosePopUp();
            return;
        }

        MenuLogic.Instance.SetMenu(MainMenu.Guild);
    }

    private bool CheckGuildCreateError(string guildName)
    {
        string guildname = Regex.Replace(guildName.Replace(" ", string.Empty), @"[^a-zA-Z0-9가-힣\x20]", string.Empty, RegexOptions.Multiline);

        string errorType = string.Empty;
        string errorCode = string.Empty;
        bool retValue = false;

        return true;
    }

    /// <summary>
    /// Looks up the message title and text under "GuildCreateError" and the given code. Confirm
    /// clears the typed name and opens the GuildFound popup.
    /// </summary>
    private void HandleGuildCreateError(int errorCode)
    {
        string contentType = "GuildCreateError";
        string titleMsg = CommonValue.GetErrorMessageTitle(contentType);
        string contentMsg = CommonValue.GetErrorMessageContents(contentType, errorCode);

        PopUpLogic.Instance.OpenPopUp(PopUpMenu.NormalMessage, titleMsg, contentMsg, new ButtonInfo("Confirm", ButtonType.PositiveButton,
            () =>
            {
                guildName.value = string.Empty;

                PopUpLogic.Instance.OpenPopUp(PopUpMenu.GuildFound);
            }), null, null, null, null);
    }
}
