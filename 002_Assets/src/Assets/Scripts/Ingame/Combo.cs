using UnityEngine;

/// <summary>
/// 미니게임 콤보 수 표시.
/// </summary>
public class Combo : MonoBehaviour
{
	public UILabel comboLabel;
	public int damage;

	public void Play()
	{
		gameObject.SetActive(true);

		// The label shows damage as of this call; set damage before Play.
		comboLabel.text = damage.ToString();
	}
}
