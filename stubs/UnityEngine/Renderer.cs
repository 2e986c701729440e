// Stand-in for UnityEngine's Renderer and MeshRenderer: keep the material and sorting the game sets (nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		bool ownsMaterial;

		public Material sharedMaterial { get; set; }
		public int sortingLayerID { get; set; }

		// Like Unity, reading material gives this renderer its own copy of the shared one.
		public Material material
		{
			get
			{
				if (!ownsMaterial && sharedMaterial != null)
				{
					sharedMaterial = new Material(sharedMaterial);
					ownsMaterial = true;
				}
				return sharedMaterial;
			}
			set
			{
				sharedMaterial = value;
				ownsMaterial = true;
			}
		}
	}

	public class MeshRenderer : Renderer
	{
	}
}
