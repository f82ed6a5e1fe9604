/*
 * Calls MenuLogic.Instance.MoveScene once, when this component first starts.
 */
using UnityEngine;

public class InvokeMoveScene : MonoBehaviour {
	void Start()
	{
		MenuLogic.Instance.MoveScene();
	}
}
