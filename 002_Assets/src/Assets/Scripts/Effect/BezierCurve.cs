using UnityEngine;

/// <summary>
/// from 에서 mid 를 거쳐 to 로 duration 동안 2차 베지어 곡선을 따라 움직인다.
/// </summary>
public class BezierCurve : MonoBehaviour
{
	public Vector3 from;
	public Vector3 mid;
	public Vector3 to;
	public float duration = 1f;

	private float _elapsedTime;

	public void Reset()
	{
		_elapsedTime = 0f;
		transform.localPosition = from;
	}

	private void Update()
	{
		_elapsedTime += Time.deltaTime;

		float t = duration > 0f ? Mathf.Clamp01(_elapsedTime / duration) : 1f;

		transform.localPosition = Vector3.Lerp(Vector3.Lerp(from, mid, t), Vector3.Lerp(mid, to, t), t);

		if (t >= 1f)
		{
			enabled = false;
		}
	}
}
