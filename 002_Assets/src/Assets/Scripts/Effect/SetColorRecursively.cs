/*
 * Sets one color on all widgets under this object, including inactive ones.
 */
using UnityEngine;

public class SetColorRecursively : MonoBehaviour
{
	public void SetColor(Color color)
	{
		UIWidget[] widgets = GetComponentsInChildren<UIWidget>(true);

		for (int i = 0; i < widgets.Length; i++)
		{
			widgets[i].color = color;
		}
	}
}
