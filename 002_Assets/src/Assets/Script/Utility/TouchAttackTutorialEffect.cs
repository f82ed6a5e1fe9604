/*
 * Spawns eight touchAttackEffect copies, two per round over four rounds, with x from 0 to 0.35, y
 * from 0.35 to 0.575 and z at -3.
 */
using UnityEngine;
using System.Collections;

public class TouchAttackTutorialEffect : MonoBehaviour 
{
	public GameObject touchAttackEffect;
	
	IEnumerator Start () 
	{
		for(int i = 0; i < 4; i++)
		{
			GameObject clonedTouchAttackEffect = Instantiate(touchAttackEffect) as GameObject;
			clonedTouchAttackEffect.transform.position = new Vector3(Random.Range(0f, 0.35f), Random.Range(0.35f, 0.575f), -3f);

			clonedTouchAttackEffect = Instantiate(touchAttackEffect) as GameObject;
			clonedTouchAttackEffect.transform.position = new Vector3(Random.Range(0f, 0.35f), Random.Range(0.35f, 0.575f), -3f);
			
			// The integer range excludes 35, so pauses run from 0.15 to 0.34 s.
			yield return new WaitForSeconds(Random.Range(15, 35) / 100f); 
		}
	}

}
