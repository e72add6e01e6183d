/*
 * Moves this object to the scaled mouse position every frame, publishes it to VRInputModule, and
 * forwards trigger enter and exit plus left-click submit.
 */
using UnityEngine;

namespace UnityEngine.UI.Extensions
{
    [AddComponentMenu("UI/Extensions/VR Cursor")]
	public class VRCursor : MonoBehaviour
    {
		public float xSens;
		public float ySens;
		private Collider currentCollider;

		void Update()
		{
			// For example, mouse position (100, 50) with both sensitivities at 0.01 gives x 1 and
			// y 50*0.01-1 = -0.5, with z unchanged.
			var newPos = new Vector3(Input.mousePosition.x * xSens, Input.mousePosition.y * ySens - 1, transform.position.z);

			transform.position = newPos;

			VRInputModule.cursorPosition = transform.position;

			if (Input.GetMouseButtonDown(0))
			{
				if (currentCollider)
				{
					VRInputModule.PointerSubmit(currentCollider.gameObject);
				}
			}
		}

		void OnTriggerEnter(Collider other)
		{
			VRInputModule.PointerEnter(other.gameObject);
			currentCollider = other;
		}

		void OnTriggerExit(Collider other)
		{
			VRInputModule.PointerExit(other.gameObject);
			currentCollider = null;
		}
    }
}
