/*
 * Wires the single and multi gold gacha buttons to GachaMenuLogic. On SetUI it shows how many
 * draws of each kind the player's gold can pay for.
 */
using UnityEngine;

public class GoldGachaPopUI : BasePopUpUI
{
    public UIButtonMessage _oneButton;
    public UIButtonMessage _multyButton;
    public UILabel maxOnce;
    public UILabel maxMulty;
    // Use this for initialization
    void Start()
    {
        // UIButtonMessage calls these method names on this object, so they must match the methods
        // below.
        _oneButton.target = gameObject;
        _oneButton.functionName = "OneButtonClick";
        _multyButton.target = gameObject;
        _multyButton.functionName = "MultyClick";
    }

    // Update is called once per frame
    void Update()
    {

    }

    void OneButtonClick()
    {
        GachaMenuLogic.Instance.DoGoldOneGacha();
    }

    void MultyClick()
    {
        GachaMenuLogic.Instance.DoGoldMultyGaCha();
    }

    public override void SetUI()
    {
        // Rounds down, e.g. 2500 gold against a one-draw cost of 1000 shows 2.
        maxOnce.text = string.Format(LangaugeController.Instance.GetText("GachaMaximumCount"), Mathf.FloorToInt(DataController.Instance.Player.Gold / CommonValue.GoldOneGacha));
        maxMulty.text = string.Format(LangaugeController.Instance.GetText("GachaMaximumCount"), Mathf.FloorToInt(DataController.Instance.Player.Gold / CommonValue.GoldMultyGacha));

        base.SetUI();
    }
}
