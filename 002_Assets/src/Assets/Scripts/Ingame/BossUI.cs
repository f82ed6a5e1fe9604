using UnityEngine;

/// <summary>
/// 화면 위쪽의 적 체력 바. 마지막으로 갱신된 적의 이름과 체력을 보여준다.
/// </summary>
public class BossUI : MonoBehaviour
{
	public UILabel monsterName;
	public UILabel hp;
	public UISprite hpGauge;
	public UISprite damageGauge;

	private BaseActorObject _target;

	public void SetBossUI(BaseActorObject target, int prevHp, int currentHp)
	{
		_target = target;

		gameObject.SetActive(true);

		monsterName.text = _target.MonsterInfo.Name;
		hp.text = Mathf.Clamp(currentHp, 0, _target.MaxHp) + "/" + _target.MaxHp;
		hpGauge.fillAmount = (float)currentHp / (float)_target.MaxHp;
		damageGauge.fillAmount = (float)prevHp / (float)_target.MaxHp;
	}
}
