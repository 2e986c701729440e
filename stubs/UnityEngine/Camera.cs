// Stand-in for UnityEngine's Camera: an orthographic camera mapping world, viewport and screen points (nothing is rendered).
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize { get; set; } = 5f;
		public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
		public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
		public TransparencySortMode transparencySortMode { get; set; }
		public RenderTexture targetTexture { get; set; }

		public void Render() { }

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			// Camera rotation is ignored here, and z is the raw world z offset, while Unity
			// measures z along the camera's view direction.
			Vector3 local = position - transform.position;
			return new Vector3((local.x / (orthographicSize * Screen.width / Screen.height) + 1f) / 2f, (local.y / orthographicSize + 1f) / 2f, local.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			Vector3 v = WorldToViewportPoint(position);
			return new Vector3(v.x * Screen.width, v.y * Screen.height, v.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (position.x / Screen.width * 2f - 1f) * orthographicSize * Screen.width / Screen.height,
				c.y + (position.y / Screen.height * 2f - 1f) * orthographicSize, c.z + position.z);
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, 0f)), transform.rotation * Vector3.forward);
		}
	}

	public enum CameraClearFlags
	{
		Skybox = 1,
		Depth = 3,
		Nothing = 4
	}

	public enum TransparencySortMode
	{
	}
}
