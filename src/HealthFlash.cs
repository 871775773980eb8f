using UnityEngine;

/// <summary>
/// Health flash. FX.
/// Used on armor/health units.
/// Flash more when health is low
/// </summary>
public class HealthFlash : MonoBehaviour
{
	public Stats playerHealth;
	public Material healthMaterial;
	
	private float healthBlink = 1.0f;
	/// <summary>
	/// Reciprocal is cached in Start so Update multiplies; maxHealth must not be zero.
	/// </summary>
	private float oneOverMaxHealth = 0.5f;
	
	private void Start()
	{
		oneOverMaxHealth = 1.0f / playerHealth.maxHealth;
	}
	
	private void Update()
	{
		float health = playerHealth.health * oneOverMaxHealth;
		
		// Glow is fraction times 2 times blink, e.g. 40% health with blink 1.5 gives 1.2.
		healthMaterial.SetFloat("_SelfIllumination", health * 2.0f * healthBlink);
		
		// Below 45% the blink ping-pongs 0 to 2 and back every two-thirds of a second.
		if (health < 0.45f)
		{
			// Health is low. Pulsate health.
			healthBlink = Mathf.PingPong(Time.time * 6.0f, 2.0f);
		}
		else
		{
			// Health is high. Stop pulsating
			healthBlink = 1.0f;
		}
	}
}
