/*
 * Empty component whose Start and Update do nothing; it holds no state.
 */
using UnityEngine;

public class PvpMyRankingThumbObject : MonoBehaviour
{
	private void Start ()
	{
	}

	private void Update ()
	{
	}
}
