using UnityEngine;

/// <summary>
/// Base class of the components that animate a character.
/// </summary>
public class CharacterAnimationController : MonoBehaviour
{
}
