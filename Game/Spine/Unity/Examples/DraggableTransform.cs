/*
 * Drags this object with the mouse: Update stores each frame's cursor movement in world units, and
 * OnMouseDrag translates the transform by it.
 */
using UnityEngine;

namespace Spine.Unity.Examples{
	public class DraggableTransform : MonoBehaviour {

		Vector2 mousePreviousWorld;
		Vector2 mouseDeltaWorld;

		Camera mainCamera;

		void Start() {
			mainCamera = Camera.main;
		}

		void Update() {
			Vector2 mouseCurrentScreen = Input.mousePosition;
			// A depth of minus the camera's z puts the point on the z = 0 plane when the camera is
			// unrotated.
			Vector2 mouseCurrentWorld = mainCamera.ScreenToWorldPoint(new Vector3(mouseCurrentScreen.x, mouseCurrentScreen.y, -mainCamera.transform.position.z));
			mouseDeltaWorld = mouseCurrentWorld - mousePreviousWorld;
			mousePreviousWorld = mouseCurrentWorld;
		}

		void OnMouseDrag() {
			transform.Translate(mouseDeltaWorld);
		}
	}
}
