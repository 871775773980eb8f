using UnityEngine;

/// <summary>
/// A visual tracer: it flies forward each frame and goes back to the Spawner once it has travelled
/// dist or its lifetime is over. The weapon that spawns it sets dist to the distance of its hit.
/// </summary>
public class SimpleBullet : MonoBehaviour
{
	public float speed = 10.0f;
	public float lifeTime = 0.5f;

	[HideInInspector, System.NonSerialized]
	public float dist = 10000.0f;

	float spawnTime;
	Transform tr;

	void OnEnable()
	{
		tr = transform;
		// Lifetime is counted from each enable, so a reused tracer gets its full time.
		spawnTime = Time.time;
	}

	void Update()
	{
		tr.position += tr.forward * speed * Time.deltaTime;
		dist -= speed * Time.deltaTime;
		if (Time.time > spawnTime + lifeTime || dist < 0)
			Spawner.Destroy(gameObject);
	}
}
