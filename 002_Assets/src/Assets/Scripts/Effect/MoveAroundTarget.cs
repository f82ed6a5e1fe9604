/*
 * Spirals in on target: the radius shrinks linearly from startDistance to zero over duration while
 * the angle turns at degreesPerSecond. The component then disables itself.
 */
using UnityEngine;

/// <summary>
/// target 주위를 돌면서 startDistance 에서 점점 가까워져 duration 뒤 target 에 도착한다.
/// </summary>
public class MoveAroundTarget : MonoBehaviour
{
	public Transform target;
	public float startDistance = 1f;
	public float duration = 1.5f;
	public float degreesPerSecond = 360f;

	private float _elapsedTime;

	private void OnEnable()
	{
		_elapsedTime = 0f;
	}

	private void Update()
	{
		if (target == null)
		{
			return;
		}

		_elapsedTime += Time.deltaTime;

		float t = duration > 0f ? Mathf.Clamp01(_elapsedTime / duration) : 1f;
		float distance = Mathf.Lerp(startDistance, 0f, t);
		// At 360 degrees per second, 0.25 s gives a quarter turn, which is π/2 radians.
		double angle = degreesPerSecond * _elapsedTime * System.Math.PI / 180.0;

		transform.position = target.position + new Vector3((float)System.Math.Cos(angle), (float)System.Math.Sin(angle), 0f) * distance;

		if (t >= 1f)
		{
			enabled = false;
		}
	}
}
