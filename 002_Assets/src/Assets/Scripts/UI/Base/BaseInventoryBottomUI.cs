/*
 * Base footer panel whose UpdateUI subclasses override; default does nothing.
 */
using UnityEngine;

public class BaseInventoryBottomUI : MonoBehaviour
{
	public virtual void UpdateUI()
	{
		
	}
}
