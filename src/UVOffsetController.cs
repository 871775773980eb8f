/*
 * Steps a material's texture offset through the four quarters of a 2x2 layout at a random interval
 * per object, optionally copying it to an illumination texture. Awake picks the starting quarter
 * and the interval, and Start schedules Animate to repeat at that interval. Each Animate call
 * applies the current quarter and then advances it.
 */
using UnityEngine;

public class UVOffsetController : MonoBehaviour
{
    public bool         modifyIlluminTexture        = false;
    public float        minUpdateRate   = 0.25f;
    public float        maxUpdateRate   = 2.0f;
    public string       illuminProperty = "_Illum";
    
    private float       updateRate;
    private int         uvPosition;
	private Material	mat;
	private bool animate = false;
	
	private void Awake()
	{
		// Get the material
		mat = renderer.material;
		
		// Set the uv position to a random postition
		uvPosition = UnityEngine.Random.Range(0,4);
		
		// Set how fast the animation will change positions
		updateRate = UnityEngine.Random.Range(minUpdateRate, maxUpdateRate);
	}
	
    private void Start()
    {      
        // Initiate the offset animation!
        InvokeRepeating("Animate", updateRate, updateRate);
    }
        
    /// <summary>
    /// Position 0 maps to (0,0), 1 to (0.5,0), 2 to (0,0.5) and 3 to (0.5,0.5), then 3 wraps back
    /// to 0.
    /// </summary>
    private void Animate()
    {
		// Set a vector to 0 as animation default
        Vector2 vec = Vector2.zero;
        
		// Change the vector (animate)
        switch (uvPosition)
        {
            case 1:
                vec.x = 0.5f;
                break;
            case 2:
                vec.y = 0.5f;
                break;
            case 3:
                vec.x = 0.5f;
                vec.y = 0.5f;
                break;
        }
		
		// Apply animation to main texture
		mat.mainTextureOffset = vec;
		
		// Apply animation to illumination texture if it is defined
		if (modifyIlluminTexture == true)
		{
			mat.SetTextureOffset(illuminProperty, vec);
		}
		
        // Make sure position is always between 0 and 3		
		uvPosition = (uvPosition + 1) % 4;
    }
}
