using UnityEngine;

/// <summary>
/// Lists the bullet-hit sounds of the scene per physic material, with a default for the rest.
/// </summary>
public class MaterialImpactManager : MonoBehaviour
{
	[System.Serializable]
	public class MaterialImpact
	{
		public PhysicMaterial physicMaterial;
		public AudioClip bulletHitSound;
	}

	public MaterialImpact[] materials = new MaterialImpact[0];
	public AudioClip defaultBulletHitSound;

	static MaterialImpactManager instance;

	/// <summary>
	/// The hit sound for a physic material (the default when it is not listed), or null when the
	/// scene has no manager.
	/// </summary>
	public static AudioClip GetBulletHitSound(PhysicMaterial physicMaterial)
	{
		if (!instance)
			instance = FindObjectOfType(typeof(MaterialImpactManager)) as MaterialImpactManager;
		if (!instance)
			return null;

		foreach (MaterialImpact impact in instance.materials)
		{
			if (impact.physicMaterial == physicMaterial)
				return impact.bulletHitSound;
		}
		return instance.defaultBulletHitSound;
	}
}
