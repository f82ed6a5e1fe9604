/*
 * Rotates target by rotationAmount each time tick seconds of smoothed frame time have accumulated.
 */
using UnityEngine;

public class TickRotation : MonoBehaviour
{
	public float tick;
	float _elapsedTime;
	public float ElapsedTime 
	{
		get
		{
			return _elapsedTime;
		}
		
		set
		{
			_elapsedTime = value;
		}
	}
	public Vector3 rotationAmount;
	public Transform target;
	
	void Update()
	{
		ElapsedTime += Time.smoothDeltaTime;
		
		if(ElapsedTime >= tick)
		{
			// Resetting to zero drops any overshoot, so ticks run slightly late.
			ElapsedTime = 0f;
			
			target.Rotate(rotationAmount);
		}
	}
}
