using UnityEngine;

public class GachaGate : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        // Needs a legacy Animation component with an "IDLE" clip.
        this.gameObject.animation.Play("IDLE");
	}
}
