/*
 * The BlowUp message deactivates this object and all its children.
 */
using UnityEngine;

public class WallBlowUp : MonoBehaviour {
	
	private void BlowUp()
	{
		gameObject.SetActiveRecursively(false);
	}
}
