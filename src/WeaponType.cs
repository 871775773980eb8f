/// <summary>
/// Kind of damage a weapon deals; Stats scales each kind by its own multiplier.
/// </summary>
public enum WeaponType
{
	Natural,
	Ballistic,
	Energy,
	Explosive,
	Chemical
}
