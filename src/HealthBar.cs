/*
 * Draws a floating health bar above its object with the immediate-mode GUI, only while the object
 * is damaged but still alive. Awake caches sizes and disables the component, and ShotByPlayer
 * turns it back on. Update recomputes the bar width each frame and switches the component off
 * again at full or zero health. OnGUI runs only while the component is enabled; it projects a
 * point above the object to the screen and draws an empty label in the style.
 */
using UnityEngine;

[RequireComponent(typeof(Stats))]
public class HealthBar : MonoBehaviour 
{
	public	const float valueToDecayBy = 0.025f;
	
	public	float 		timeToDisplayBeforeDecay = 5.0f;
	public 	GUIStyle	style;
	public	bool		useCustomHeightOffset;
	public	float		customHeightOffset;
	
	private float	healthBarLength = 100.0f;
	private float	healthBarHeight = 16.0f;
	private Vector3	screenPosition;
	private Vector3 worldPosition;
	private Camera	mainCamera;
	private Stats	stats;
	private Transform me;
	private float	heightAdjustment;
	private float 	healthBarHeightScaler;
	private Rect	healthBarRect;
	private int		screenHeight;
	private int		horizontalBorderOffset;

	private void Awake()
	{
		//no auto allocated GUI layout
		useGUILayout = false;
		
		//precompute
		if (useCustomHeightOffset)
		{
			heightAdjustment = customHeightOffset;
		}
		else
		{
			// Twice the collider's half-height, so the bar sits one full object height above the
			// pivot.
			heightAdjustment = collider.bounds.extents.y * 2.0f;
		}
		
		screenHeight = Screen.height;
		stats = GetComponent<Stats>();
		mainCamera = Camera.mainCamera;
		me = transform;
		// Screens at least 640 pixels tall keep the 16-pixel bar; smaller ones get 8 pixels.
		healthBarHeightScaler = (Screen.currentResolution.height >= 640)?1.0f:0.5f;
		healthBarHeight *= healthBarHeightScaler;
		healthBarRect = new Rect();
		horizontalBorderOffset = style.border.right + style.border.left;
		
		//disable this component to save cycles (will be re-enabled later)
		this.enabled = false;
	}
	
	private void Update()
	{
		// Check that there is a point in calculating the health bar loaf
		// if health gets full or below 0, disable this component
		if (stats.health <= 0 || Mathf.Approximately(stats.health, stats.maxHealth))
		{
			this.enabled = false;
		}
		
		#region Calculate health bar length
		// Width is the health percentage plus the style's left and right borders, e.g. 30 of 60
		// health with borders of 4 and 4 gives 50 + 8 = 58 pixels.
		healthBarLength = (stats.health/stats.maxHealth) * 100 + horizontalBorderOffset;
		#endregion
	}
	
	private void OnGUI()
	{
		#region Health bar calculations
		//Change GUI based on health
		worldPosition = new Vector3(me.position.x, me.position.y + heightAdjustment, me.position.z);
		screenPosition = mainCamera.WorldToScreenPoint(worldPosition);
		
		//Update rect position
		healthBarRect.x = screenPosition.x - healthBarLength * 0.5f;
		// Screen points count y from the bottom and GUI rects count from the top, so y is flipped
		// with the height cached in Awake.
		healthBarRect.y = screenHeight - screenPosition.y;
		
		//Update rect size
		healthBarRect.width = healthBarLength;
		healthBarRect.height = healthBarHeight;
		#endregion
		
		//draw the health bar GUI based on the style
		GUI.Label(healthBarRect, string.Empty, style);		
	}

	private void ShotByPlayer()
	{
		//dont show for health is 0
		if (stats.health > 0)
		{
			enabled = true;
		}
	}
	
	private void OnKilled()
	{
		 //Disable if dead
		 this.enabled = false;
	}
}
