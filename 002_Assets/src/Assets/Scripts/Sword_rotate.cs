/*
 * Gives the object a random starting rotation of 0 to 359 degrees about its z axis.
 */
using UnityEngine;

public class Sword_rotate : MonoBehaviour {
		
	void Start () {
		transform.Rotate(new Vector3(0, 0, Random.Range(0, 360)));
	}

	void Update () {
		
	}
}
