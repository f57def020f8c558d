/*
 * On the main camera: orbits it around target. InitializeOrbit takes the camera's present distance
 * and angles to the target; UpdateRotation turns it by a pointer delta (in pixels), keeping the
 * distance and looking at the target.
 */
using UnityEngine;

namespace BlankFramework {
	public class EditOrbitCameraController : MonoBehaviour {
		public Transform target;

		public float degreesPerPixel = 0.3f;
		public float minPitch = -80f;
		public float maxPitch = 80f;

		protected float distance;
		protected float yaw;
		protected float pitch;

		public void InitializeOrbit() {
			Vector3 offset = target.position - transform.position;
			distance = offset.magnitude;
			if (distance <= 0)
				return;

			Vector3 dir = offset / distance;
			yaw = Mathf.Atan2(dir.x, dir.z) * Mathf.Rad2Deg;
			pitch = -Mathf.Asin(Mathf.Clamp(dir.y, -1f, 1f)) * Mathf.Rad2Deg;
		}

		public void UpdateRotation(float dx, float dy) {
			if (target == null)
				return;

			yaw += dx * degreesPerPixel;
			pitch = Mathf.Clamp(pitch - dy * degreesPerPixel, minPitch, maxPitch);

			Quaternion rotation = Quaternion.Euler(pitch, yaw, 0);
			transform.rotation = rotation;
			transform.position = target.position - rotation * Vector3.forward * distance;
		}
	}
}
