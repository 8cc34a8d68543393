/*
 * Reads Unity input each frame and forwards it to a SpineboyBeginnerModel as move, shoot and jump
 * requests.
 */
using UnityEngine;

namespace Spine.Unity.Examples {

	/// <summary>Basic platformer character controller.</summary>
	public class SpineboyBeginnerInput : MonoBehaviour {
		public SpineboyBeginnerModel model;
		public string horizontalAxis = "Horizontal";
		public string attackButton = "Fire1";
		public string jumpButton = "Jump";

		void OnValidate () {
			// Fills the model from the same GameObject when the component is edited in the
			// inspector.
			if (model == null) model = GetComponent<SpineboyBeginnerModel>();
		}

		void Update () {
			if (model == null) return;
			float moveInput = Input.GetAxisRaw(horizontalAxis);
			model.TryMove(moveInput);
			// Shoot is requested on every frame the button is held, but jump only on the frame it
			// goes down.
			if (Input.GetButton(attackButton)) model.TryShoot();
			if (Input.GetButtonDown(jumpButton)) model.TryJump();
		}
	}

}
