// Plain stand-in for Unity's engine: Camera (projection math only; Render draws nothing).
namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f, fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f, depth;
		public int cullingMask = -1;
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public Color backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
		public RenderTexture targetTexture;
		bool m_CustomProjection;
		Matrix4x4 m_Projection;

		public static Camera main
		{
			get
			{
				// This stub returns any camera tagged MainCamera, enabled or not, where Unity
				// returns only the first enabled one.
				foreach (var c in FindObjectsOfType<Camera>()) if (c.gameObject.tag == "MainCamera") return c;
				return null;
			}
		}

		// the render target's size: its target texture, else the screen
		public int pixelWidth => targetTexture != null ? targetTexture.width : Screen.width;
		/// <summary>
		/// This stub has no viewport rect, so both sizes are the whole target, where Unity scales
		/// them by the camera's rect.
		/// </summary>
		public int pixelHeight => targetTexture != null ? targetTexture.height : Screen.height;
		public float aspect => (float)pixelWidth / pixelHeight;

		public Matrix4x4 projectionMatrix
		{
			get
			{
				if (m_CustomProjection) return m_Projection;
				if (orthographic)
					return Matrix4x4.Ortho(-orthographicSize * aspect, orthographicSize * aspect, -orthographicSize, orthographicSize, nearClipPlane, farClipPlane);
				return Matrix4x4.Perspective(fieldOfView, aspect, nearClipPlane, farClipPlane);
			}
			set { m_Projection = value; m_CustomProjection = true; }
		}
		public void ResetProjectionMatrix() { m_CustomProjection = false; }

		// camera space looks down -z, as Unity's
		internal Matrix4x4 cameraToWorldMatrix => Matrix4x4.TRS(transform.position, transform.rotation, Vector3.one) * Matrix4x4.Scale(new Vector3(1, 1, -1));
		internal Matrix4x4 worldToCameraMatrix => cameraToWorldMatrix.inverse;

		public void Render() { }

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 v = worldToCameraMatrix.MultiplyPoint3x4(p);
			Vector3 n = projectionMatrix.MultiplyPoint(v);
			return new Vector3((n.x + 1f) * 0.5f, (n.y + 1f) * 0.5f, -v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(v.x * pixelWidth, v.y * pixelHeight, v.z);
		}

		// the points on the near and far planes behind a viewport point, in camera space
		void Unproject(float vx, float vy, out Vector3 near, out Vector3 far)
		{
			Matrix4x4 inv = projectionMatrix.inverse;
			near = inv.MultiplyPoint(new Vector3(vx * 2f - 1f, vy * 2f - 1f, -1f));
			far = inv.MultiplyPoint(new Vector3(vx * 2f - 1f, vy * 2f - 1f, 1f));
		}

		// z is the distance in front of the camera
		public Vector3 ViewportToWorldPoint(Vector3 p)
		{
			Unproject(p.x, p.y, out var near, out var far);
			float t = far.z != near.z ? (-p.z - near.z) / (far.z - near.z) : 0f;
			return cameraToWorldMatrix.MultiplyPoint3x4(near + (far - near) * t);
		}
		public Vector3 ScreenToWorldPoint(Vector3 p) => ViewportToWorldPoint(new Vector3(p.x / pixelWidth, p.y / pixelHeight, p.z));

		public Ray ViewportPointToRay(Vector3 p)
		{
			Unproject(p.x, p.y, out var near, out var far);
			Matrix4x4 m = cameraToWorldMatrix;
			Vector3 a = m.MultiplyPoint3x4(near);
			return new Ray(a, m.MultiplyPoint3x4(far) - a);
		}
		public Ray ScreenPointToRay(Vector3 p) => ViewportPointToRay(new Vector3(p.x / pixelWidth, p.y / pixelHeight, 0));
	}
}
