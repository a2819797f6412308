/*
 * Lets an object be dragged with the mouse: Update tracks the cursor's world position each frame,
 * and OnMouseDrag moves the transform by the last change.
 */
namespace Spine.Unity.Examples {
	using UnityEngine;

	public class DraggableTransform : MonoBehaviour {

		Vector2 mousePreviousWorld, mouseDeltaWorld;
		Camera mainCamera;

		void Start () {
			mainCamera = Camera.main;
		}

		void Update () {
			var mouseScreenCurrent = (Vector2)Input.mousePosition;
			// A depth of minus the camera z maps the cursor onto the z = 0 plane.
			var mouseWorldCurrent = (Vector2)mainCamera.ScreenToWorldPoint(new Vector3(mouseScreenCurrent.x, mouseScreenCurrent.y, -mainCamera.transform.position.z));
			mouseDeltaWorld = mouseWorldCurrent - mousePreviousWorld;
			mousePreviousWorld = mouseWorldCurrent;
		}

		void OnMouseDrag () {
			transform.Translate(mouseDeltaWorld);
		}
	}
}
