using UnityEngine;

/// <summary>
/// Follow camera. The manager hands it the car's camTarget and camSelect its height and distance;
/// each frame it stands behind the target at distance, above it at height, looking at it.
/// </summary>
public class camFollow : MonoBehaviour {
	public Transform target;
	public float height = 3f;
	public float distance = 6f;

	void setTarget (Transform newTarget) {
		target = newTarget;
	}

	void setHeight (float newHeight) {
		height = newHeight;
	}

	void setDistance (float newDistance) {
		distance = newDistance;
	}

	void LateUpdate () {
		if (target == null)
			return;
		transform.position = target.position - target.forward * distance + Vector3.up * height;
		transform.LookAt (target);
	}
}
