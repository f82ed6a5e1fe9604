/*
 * Activates target once, delay seconds after this component's Start runs.
 */
using UnityEngine;
using System.Collections;

public class SetActiveAfterThisTime : MonoBehaviour 
{
	public GameObject target;
	public float delay;
	
	void Start () 
	{
		StartCoroutine("SetTargetActive");
	}
		
	IEnumerator SetTargetActive()
	{
		yield return new WaitForSeconds(delay);
		target.SetActive(true);
	}
}
