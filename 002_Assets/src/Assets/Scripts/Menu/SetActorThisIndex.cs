/*
 * Each time the object is enabled, it re-initialises the linked menu actor for its index and plays
 * the configured animation.
 */
using UnityEngine;

public class SetActorThisIndex : MonoBehaviour
{
	public MenuActorUI				actor;
	public int						index;
	public AnimationType			animationType;

	private void OnEnable()
	{
		actor.InitActorUI(index, true);
		actor.SetAnimation(animationType);
	}
}
