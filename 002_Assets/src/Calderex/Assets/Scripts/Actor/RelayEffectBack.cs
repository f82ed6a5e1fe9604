/*
 * Sends an effect along a randomised Bézier path from attacker to defender. Each Boom call drops
 * an effect copy at the current position, and the fifth applies the attacker's current attack to
 * the defender. InitRelayEffect must run before Boom.
 */
using UnityEngine;

public class RelayEffectBack : MonoBehaviour
{
	public GameObject effect;

	public BezierCurve bezierCurve;
	public TimingSheet timingSheet;
	int count = 5;
	int currentIndex;
	
	BaseActorObject _attacker;
	BaseActorObject _defender;
	
	public void InitRelayEffect(BaseActorObject attacker, BaseActorObject defender)
	{
		_attacker = attacker;
		_defender = defender;
		
		gameObject.transform.localPosition = _attacker.transform.localPosition;
		var time = Random.Range(50, 80) / 100f;
		bezierCurve.from = _attacker.transform.localPosition + new Vector3(0f, 120, 0f);
		bezierCurve.to = defender.transform.localPosition + new Vector3(Random.Range(-50, 0), Random.Range(100, 150), 0f);
		// The fraction lies between about 0.88 and 1, so the control point sits near the defender
		// before being jittered up to 150 units each way.
		bezierCurve.mid = Vector3.Lerp(_attacker.transform.localPosition, defender.transform.localPosition, Random.Range(time / 1.7f, time / 1.5f) / (time / 1.5f)) + new Vector3(Random.Range(-150, 150), Random.Range(-150, 150), 0);
		
		bezierCurve.duration = time;
		currentIndex = 0;
		
		timingSheet.sheet[count - 1] = time;
	}
	
	public void Boom()
	{
		currentIndex++;
		
		var cClone = NGUITools.AddChild(gameObject.transform.parent.gameObject, effect);
		// Depth runs from -100 on the first boom to 0 on the fifth; the third gets -50.
		cClone.transform.localPosition = gameObject.transform.localPosition + new Vector3(0f, 0f, Mathf.Lerp(-100, 0f, (currentIndex - 1) / (float)(count - 1)));
		cClone.transform.localScale = ((int)_attacker.ActorType == (int)ActorType.Player) ? Vector3.one : new Vector3(-1f, 1f, 1f);
		
		if(currentIndex >= count)
		{
			_attacker.CurrentAttack.DoAttack(_defender);
		}
	}
}
