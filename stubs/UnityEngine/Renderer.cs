// Part of the stand-in for the Unity engine: a renderer's switch and materials (nothing is drawn).
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		Material ownMaterial;

		/// <summary>This renderer's own copy of its shared material, made on first use (a copy of a copied renderer gets its own).</summary>
		public Material material
		{
			get
			{
				if (ownMaterial == null || ownMaterial.owner != this)
				{
					ownMaterial = sharedMaterial != null ? new Material(sharedMaterial) : new Material();
					ownMaterial.owner = this;
					sharedMaterial = ownMaterial;
				}
				return ownMaterial;
			}
		}
	}
}
