using UnityEngine;

/// <summary>
/// Multistate button class handler
/// </summary>
[AddComponentMenu("NGUI/Custom/UI/Multi-State Button")]
[ExecuteInEditMode]
public class UIMultiStateButton : MonoBehaviour
{
    public UISprite target;
    public int defaultState = 0;
	public string[] spriteNames;

  	private int currentState = 0;
    private Vector3 targetScale;
	
    protected virtual void Awake()
    {
        if (target == null)
        {
            target = GetComponentInChildren<UISprite>();
        }

        // Captured once. SetState restores this scale after MakePixelPerfect so every state keeps
        // the same size.
        targetScale = target.transform.localScale;
        // Set before the first OnEnable, which shows the sprite of currentState.
        currentState = defaultState;
    }

    protected virtual void Start ()
    {
        currentState = defaultState;
    }
			
	private void OnEnable()
	{
        if (target != null)
        {
            // spriteNames must hold an entry for currentState, or this throws.
            target.spriteName = spriteNames[currentState];				
        }	
	}
	
    /// <summary>Changes the state of the UI button</summary>
    /// <param name="state">State.</param>
	public virtual void SetState(int state) 
	{
		// States at or beyond spriteNames.Length are ignored and the current sprite stays.
		if (state < spriteNames.Length)
        {
			currentState = state;
			
			// udpate the sprite
			target.spriteName = spriteNames[currentState];				
			
			// scale correctly
			target.MakePixelPerfect();
			target.transform.localScale = targetScale;
		}
	}
	
    /// <summary>Returns current button state</summary>
    /// <returns>The state</returns>
	public int GetState()
	{
		return currentState;
	}
}
