/*
 * Waits delayTime seconds, then turns a legacy particle emitter on and scales its min and max
 * emission linearly down to zero over rampDownTime, switching it off at the end.
 */
using UnityEngine;


public class RampDownParticle : MonoBehaviour{
	public float delayTime;
	float delayTimer;
	public float rampDownTime;
	float rampDownTimer;
	public float origMinEmission;
	public float origMaxEmission;
	
	// Use this for initialization
	void Start () {
		origMinEmission = particleEmitter.minEmission;
		origMaxEmission = particleEmitter.maxEmission;
		particleEmitter.emit = false;
		rampDownTimer = 0;
		delayTimer = 0;
	}
	
	// Update is called once per frame
	void Update () {
		delayTimer = Mathf.Clamp(delayTimer + Time.deltaTime, 0.0f, delayTime);
		if(delayTimer >= delayTime)
		{
			if(particleEmitter.emit == false && rampDownTimer == 0)
				particleEmitter.emit = true;
			
			// The scale is computed before the timer advances, so the first frame is full:
			// origMaxEmission 10, rampDownTime 2, timer 1 gives ceil(5)=5. Once the timer is
			// nonzero, emit is never re-enabled.
			particleEmitter.minEmission = Mathf.CeilToInt(origMinEmission * ((rampDownTime - rampDownTimer) / rampDownTime));
			particleEmitter.maxEmission = Mathf.CeilToInt(origMaxEmission * ((rampDownTime - rampDownTimer) / rampDownTime));
			
			rampDownTimer = Mathf.Clamp(rampDownTimer + Time.deltaTime, 0.0f, rampDownTime);
			if(rampDownTimer >= rampDownTime)
			{
				particleEmitter.emit = false;
			}
		}
	}
}
