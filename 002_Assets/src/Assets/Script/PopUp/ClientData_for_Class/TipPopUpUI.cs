/*
 * Shows a tip for targetCategory. The title and contents come from text keys built from the
 * category name, and the container is moved to a fixed position for that category.
 */
using UnityEngine;

public class TipPopUpUI : BasePopUpUI {
	public UILabel title;
	public UILabel contents;

	public GameObject target;		// 지칭할 대상
	public ContentsCategory targetCategory;		// 팁 팝업의 카테고리 (글 종류 구분용)
	public GameObject popUpContainer;

	public override void SetUI() {
		// For Pvp, the keys are TipPopUpTitlePvp and TipPopUpContentsPvp.
		title.text = LangaugeController.Instance.GetText("TipPopUpTitle" + targetCategory.ToString());
		contents.text = LangaugeController.Instance.GetText("TipPopUpContents" + targetCategory.ToString());

		Vector3 targetVector = Vector3.zero;
		// Categories without a case leave the container at the origin.
		switch (targetCategory) {
			case ContentsCategory.Normal: targetVector = new Vector3(160, -332, 0); break;
			case ContentsCategory.Pvp: targetVector = new Vector3(160, -30, 0); break;
			case ContentsCategory.GoAndStop: targetVector = new Vector3(-40, -95, 0); break;
			case ContentsCategory.Technical: targetVector = new Vector3(-92, -332, 0); break;
			case ContentsCategory.Advent: targetVector = new Vector3(123, 174, 0); break;
			case ContentsCategory.Equipment: targetVector = new Vector3(-524, -151, 0); break;// 장비 팝업
			case ContentsCategory.Guild: targetVector = new Vector3(-164, -272, 0); break;
			case ContentsCategory.Vip: targetVector = new Vector3(465, -258, 0); break;
			case ContentsCategory.DailyDungeon: targetVector = new Vector3(566, -245, 0); break;
		}

		// The position is set before base.SetUI runs.
		popUpContainer.transform.localPosition = targetVector;
        base.SetUI();
	}
}
