/*
 * Collects a nickname, checks it, and passes the filtered name to IntroLogic.Instance.Join before
 * closing. SetUI also sets up a preview actor. Invalid input opens an error popup whose confirm
 * button clears the field and reopens popup 9.
 */
using System.Text.RegularExpressions;
using UnityEngine;

public class JoinPopUpUI : BasePopUpUI
{
    public UIInput nickname;

    public MenuActorUI monster;

    private int start = 12592;
    private int end = 12660;
    private string specialText = @"!@#$%^&*()-_+=|`~[{]},.<>/?";

    public override void SetUI()
    {
        // An actorIndex of 0 is treated as not yet set up, so InitActorUI runs only until the
        // actor is set. Later opens only restart the Idle animation.
        if (monster.actorIndex == 0)
        {
            monster.InitActorUI(209);
        }
        monster.SetAnimation(AnimationType.Idle);

        base.SetUI();
    }

    public void OnChangeInput()
    {
        string input = nickname.value;
        string result = string.Empty;

        char str;
        foreach (var chr in input)
        {
            str = chr;
            if (str >= 97 && str <= 122)
            {
                result += str;
            }
            else if (str >= 65 && str <= 90)
            {
                result += str;
            }
            else if (str >= 48 && str <= 57)
            {
                result += str;
            }
        }

        nickname.value = input;
    }

    public void Join()
    {
        Debug.Log("nickname.value " + nickname.value + " / " + specialText.Contains(nickname.value));
        // Uses the same filter as the guild search: spaces are dropped, then everything except
        // Latin letters, digits, Hangul and space is removed.
        var filteredNickname = Regex.Replace(nickname.value.Replace(" ", string.Empty), @"[^a-zA-Z0-9가-힣\x20]", string.Empty, RegexOptions.Singleline);

        if (string.IsNullOrEmpty(nickname.value))
        {
            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("nicknameerror"), LangaugeController.Instance.GetText("nicknameagain"), new ButtonInfo(("Confirm"), ButtonType.PositiveButton, () =>
            {
                nickname.value = string.Empty;
                PopUpLogic.Instance.OpenPopUp(9);
            }));

            return;
        }

        if (string.IsNullOrEmpty(filteredNickname) || filteredNickname.Length == 0)
        {
            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("nicknameerror"), LangaugeController.Instance.GetText("nicknameagain"), new ButtonInfo(("Confirm"), ButtonType.PositiveButton, () =>
            {
                nickname.value = string.Empty;
                PopUpLogic.Instance.OpenPopUp(9);
            }));

            return;
        }

        // Rejects the name when filtering removed anything, spaces included. For example, "ab 7"
        // becomes "ab7", which is 3 characters against 4, so the nicknameagain1 message is shown.
        if (filteredNickname.Length != nickname.value.Length)
        {
            PopUpLogic.Instance.OpenPopUp(0, LangaugeController.Instance.GetText("nicknameerror"), LangaugeController.Instance.GetText("nicknameagain1"), new ButtonInfo(("Confirm"), ButtonType.PositiveButton, () =>
            {
                nickname.value = string.Empty;
                PopUpLogic.Instance.OpenPopUp(9);
            }));

            return;
        }

        // This line is reached only when the filtered name has the same length as the typed one,
        // so the name passed on is exactly what was typed.
        IntroLogic.Instance.Join(filteredNickname);

        PopUpLogic.Instance.ClosePopUp();
    }
}
