/*
 * Mirrors this component's enabled state onto target: enabling shows it and disabling hides it.
 */
using UnityEngine;

public class SetActiveWhenEnable : MonoBehaviour
{
	public GameObject target;
	
	void OnEnable()
	{
		Show();
	}

	void OnDisable()
	{
		Hide();
	}
	
	public void Hide()
	{
		target.SetActive(false);
	}
	
	public void Show()
	{
		target.SetActive(true);
	}
}
