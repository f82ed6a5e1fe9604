using UnityEngine;

/// <summary>
/// 전투 액터들이 놓이는 패널. 아군/적 자리의 위치를 갖는다.
/// </summary>
public class ActorContainer : MonoBehaviour
{
	public Transform[] playerActorPositions;
	public Transform[] enemyActorPositions;
}
