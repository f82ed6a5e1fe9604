/*
 * Shows one battle tutorial speech. The Title number picks which panel is shown exclusively, the
 * Content number picks the BattleTutorialSpeech text and a voice clip, and OutUI stops the voice.
 */
using UnityEngine;

public class SpecialPopUpUI : BasePopUpUI {

    public GameObject[] panels;
    public UILabel[] contents;
    public UISprite next;

    int soundStep;

    public override void SetUI() {
        base.SetUI();

        var index = PopUpLogic.Instance.Title.ToInt();
        // The Title number indexes both panels and contents, so it must be within both arrays.
        panels[index].SetActiveExclusive(true, panels);
        contents[index].text = LangaugeController.Instance.GetText("BattleTutorialSpeech_" + PopUpLogic.Instance.Content.ToInt());

        // Content values 0 to 8 map to voice ids; any other value shows the text but plays no
        // voice.
        switch(PopUpLogic.Instance.Content.ToInt()) {
            case 0: CommonValue.PlayVoiceSound("1001"); break;
            case 1: CommonValue.PlayVoiceSound("1002"); break;
            case 2: CommonValue.PlayVoiceSound("1003"); break;
            case 3: CommonValue.PlayVoiceSound("1004"); break;
            case 4: CommonValue.PlayVoiceSound("1005"); break;
            case 5: CommonValue.PlayVoiceSound("1006"); break;
            case 6: CommonValue.PlayVoiceSound("1012"); break;
            case 7: CommonValue.PlayVoiceSound("1013"); break;
            case 8: CommonValue.PlayVoiceSound("1014"); break;
        }
    }

    public override void OutUI() {
        AudioController._instance.Stop(AudioType.Voice);
        base.OutUI();
    }
}
