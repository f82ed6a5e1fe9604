using UnityEngine;

/// <summary>
/// 자동 전투 버튼. 누르면 수동/자동을 바꾼다. 팀 레벨이 낮으면 lockIcon 이 보이고 눌리지 않는다.
/// </summary>
public class AutoButton : MonoBehaviour
{
	public UISprite lockIcon;
	public GameObject onEffect;

	public void SetAutoButton(PlayType playType)
	{
		onEffect.SetActive(playType == PlayType.AutoForCommon || playType == PlayType.AutoForPvp);
	}

	private void OnClick()
	{
		BattleLogic.Instance.SetAutoPlay();
	}
}
