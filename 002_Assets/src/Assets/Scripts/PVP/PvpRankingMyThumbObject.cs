/*
 * Ranking row subclass whose Start and Update do nothing, adding no behaviour.
 */
using UnityEngine;

public class PvpRankingMyThumbObject : PvpRankingThumbObject
{
	private void Start ()
	{
	}

	private void Update ()
	{
	}
}
