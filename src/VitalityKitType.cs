/// <summary>
/// The kinds of vitality kit the player can carry and use.
/// </summary>
public enum VitalityKitType
{
	Health,
	Armor,
	Stim
}
