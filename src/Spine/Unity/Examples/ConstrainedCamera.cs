/*
 * Moves the camera toward the target plus offset, clamped per axis to min and max, in LateUpdate
 * so targets have already moved this frame.
 */
using UnityEngine;

namespace Spine.Unity.Examples {
	public class ConstrainedCamera : MonoBehaviour {
		public Transform target;
		public Vector3 offset;
		public Vector3 min;
		public Vector3 max;
		public float smoothing = 5f;

		private void LateUpdate () {
			Vector3 targetPosition = target.position + offset;
			targetPosition.x = Mathf.Clamp(targetPosition.x, min.x, max.x);
			targetPosition.y = Mathf.Clamp(targetPosition.y, min.y, max.y);
			targetPosition.z = Mathf.Clamp(targetPosition.z, min.z, max.z);
			// Each frame covers smoothing times deltaTime of the gap, for example 5 × 0.02 = 10%
			// of the remaining distance.
			transform.position = Vector3.Lerp(transform.position, targetPosition, smoothing * Time.deltaTime);
		}
	}
}
