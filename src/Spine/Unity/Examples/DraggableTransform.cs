using UnityEngine;

namespace Spine.Unity.Examples {
	/// <summary>Example script for dragging transform by mouse position. This script is only for example. It requires to eventSystem functions working.</summary>
	public class DraggableTransform : MonoBehaviour {
		private Vector2 mousePreviousWorld, mouseDeltaWorld;
		private Camera mainCamera;

		private void Start () {
			mainCamera = Camera.main;
		}

		private void Update () {
			Vector2 mouseScreen = Input.mousePosition;
			// The z distance is minus the camera's z, so with a camera looking down z the point
			// lands on the z = 0 plane.
			Vector2 mouseWorld = mainCamera.ScreenToWorldPoint(new Vector3(mouseScreen.x, mouseScreen.y, -mainCamera.transform.position.z));

			// The delta is updated every frame, even when not dragging, so a drag never picks up a
			// stale jump.
			mouseDeltaWorld = mouseWorld - mousePreviousWorld;
			mousePreviousWorld = mouseWorld;
		}

		private void OnMouseDrag () {
			transform.Translate(mouseDeltaWorld);
		}
	}
}
