using UnityEngine;

/// <summary>
/// Start and Update have empty bodies, so this component does nothing on its own.
/// </summary>
public class RandomItemObject : MonoBehaviour {

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
