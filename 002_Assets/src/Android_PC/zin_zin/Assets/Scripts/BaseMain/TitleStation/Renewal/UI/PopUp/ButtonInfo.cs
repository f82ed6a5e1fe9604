/*
 * Holds the label, style and click action of one popup button. The label is translated through
 * LangaugeController at construction when that controller exists, and is kept as given otherwise.
 */
using UnityEngine;

public class ButtonInfo
{
    //Vairbles
    private System.Action _action;
    private string _buttonContent;
    private ButtonType _buttonType;

    //Properties
    public System.Action OnClickAction { get { return _action; } set { _action = value; } }
    public string ButtonContent { get { return _buttonContent; } }
    public ButtonType ButtonType { get { return _buttonType; } }

    //Constructor
    public ButtonInfo(string buttonContent, ButtonType buttonType, System.Action action)
    {
        _buttonContent = LangaugeController.Instance != null ? LangaugeController.Instance.GetText(buttonContent) : buttonContent;
        _buttonType = buttonType;
        _action = action;
    }

    /// <summary>
    /// Takes the default button's action as it is at construction time, so PopUpLogic.Instance must
    /// already exist, and later changes to the default don't reach this button.
    /// </summary>
    public ButtonInfo(string buttonContent, ButtonType buttonType)
    {
        _buttonContent = LangaugeController.Instance != null ? LangaugeController.Instance.GetText(buttonContent) : buttonContent;
        _buttonType = buttonType;
        _action = PopUpLogic.Instance.DefaultButtonInfo.OnClickAction;
    }
}
