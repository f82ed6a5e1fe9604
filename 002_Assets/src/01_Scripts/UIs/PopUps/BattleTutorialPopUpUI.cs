/*
 * Shows one of four battle tutorial panels, chosen by the number in PopUpLogic's title, and plays
 * a matching voice clip. On close it starts the matching tutorial. UpdateUI turns the chosen
 * panel's indicator effect on once the widget is at least half visible. OutUI turns that effect
 * off, stops the voice, logs the tutorial event and hands over to TutorialController before the
 * base close runs.
 */
using UnityEngine;

public class BattleTutorialPopUpUI : BasePopUpUI
{
	public GameObject[] panels;
	public int index;

	private CommonValue.TutorialType _targetTutorial;

	public override void SetUI()
	{
		// The title holds the panel index as text. Values 0 to 3 are handled, and this same index
		// drives every switch in the class.
		this.index = PopUpLogic.Instance.Title.ToInt();

		switch(this.index)
		{
			case 0 : CommonValue.PlayVoiceSound("1009", 0f, AudioType.Effect);break;
			case 1 : CommonValue.PlayVoiceSound("1010", 0f, AudioType.Effect);break;
			case 2 : CommonValue.PlayVoiceSound("1011", 0f, AudioType.Effect);break;
			case 3 : CommonValue.PlayVoiceSound("1008", 0f, AudioType.Effect);break;
		}

		base.SetUI();

		UnityExtension.SetActiveExclusive(this.panels[this.index], true, this.panels);
	}
	
	public override void OutUI()
	{
		switch(this.index)
		{
			case 0 : break;
			case 1 : this.panels[1].transform.FindChild("Right_0/AimEffect").gameObject.SetActive(false); break;
			case 2 : this.panels[2].transform.FindChild("SkillIndicatorEffect").gameObject.SetActive(false); break;
			case 3 : this.panels[3].transform.FindChild("SkipTurnIndicatorEffect").gameObject.SetActive(false); break;
		}
		
		AudioController._instance.Stop(AudioType.Voice);

		switch(this.index)
		{
			case 0 : this._targetTutorial = CommonValue.TutorialType.HowToBasicAttack; break;
			case 1 : this._targetTutorial = CommonValue.TutorialType.HowToTargeting; break;
			case 2 : this._targetTutorial = CommonValue.TutorialType.HowToActivateSkill_1; break;
			case 3 : this._targetTutorial = CommonValue.TutorialType.HowToSkipTurn; break;
		}

        // _targetTutorial is a field, so an index outside 0 to 3 keeps an earlier value. When it
        // is None the method returns before base.OutUI, so no close sound or tween plays.
        if(this._targetTutorial == CommonValue.TutorialType.None)
            return;

		TapjoyContoroller.TrackEvent(TapjoyEventCategoryType.BATTLE, TapjoyEventSubCategoryType.TUTORIAL, this._targetTutorial.ToString(), null, 0);
		
		TutorialController.Instance.StartTutorial(this._targetTutorial);
		
		base.OutUI();
	}

	public override void UpdateUI()
	{
        // Below an alpha of 0.5 the effects stay off. For example, 0.3 returns at once, while 0.5
        // goes on to the switch.
        if(this.gameObject.GetComponent<UIWidget>().alpha < 0.5f)
            return;

		switch(this.index)
		{
			case 0 : break;
			case 1 : this.panels[1].transform.FindChild("Right_0/AimEffect").gameObject.SetActive(true); break;
			case 2 : this.panels[2].transform.FindChild("SkillIndicatorEffect").gameObject.SetActive(true); break;
			case 3 : this.panels[3].transform.FindChild("SkipTurnIndicatorEffect").gameObject.SetActive(true); break;
		}
	}
}
