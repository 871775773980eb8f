using UnityEngine;

/// <summary>
/// The player's weapons. One of them, the current weapon, is active at a time; the HUD cycles
/// through them. Fire messages go on to the current weapon, and the ammo of each weapon is saved.
/// </summary>
public class Armory : MonoBehaviour, IGetSaved
{
	[System.Serializable]
	public class Weapon
	{
		public string name;
		public GameObject weaponObject;

		/// <summary> The weapon's AutoFire, or null when it has none. </summary>
		public AutoFire AutoFire
		{
			get { return weaponObject.GetComponent<AutoFire>(); }
		}
	}

	public delegate void ArmoryHandler();

	/// <summary> Raised when a weapon has fired its last round. </summary>
	public static event ArmoryHandler OnRanOutOfAmmo;

	public Weapon[] weapons;

	int current = 0;

	void Awake()
	{
		foreach (Weapon weapon in weapons)
		{
			AutoFire autoFire = weapon.AutoFire;
			if (autoFire != null)
				autoFire.autoFireListener = gameObject;
		}

		for (int i = 0; i < weapons.Length; i++)
			weapons[i].weaponObject.active = (i == current);

		// Registers with the save manager, as Player does, then loads at once.
		GameSaveManager gsm = GameSaveManager.Instance;
		if (gsm != null)
			gsm.Add(this);
		Load();
	}

	/// <summary> Makes the next weapon the current one. </summary>
	public void CycleWeaponForward()
	{
		GameObject weaponObject = weapons[current].weaponObject;
		weaponObject.SendMessage("OnStopFire", SendMessageOptions.DontRequireReceiver);
		weaponObject.active = false;

		current = (current + 1) % weapons.Length;
		weapons[current].weaponObject.active = true;
	}

	void OnStartFire()
	{
		weapons[current].weaponObject.SendMessage("OnStartFire", SendMessageOptions.DontRequireReceiver);
	}

	void OnStopFire()
	{
		weapons[current].weaponObject.SendMessage("OnStopFire", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary> Sent by a weapon's AutoFire when its ammo runs out. </summary>
	void OnOutOfAmmo()
	{
		if (OnRanOutOfAmmo != null)
			OnRanOutOfAmmo();
	}

	/// <summary>
	/// Adds ammo to the named weapon. Weapons with infinite ammo are left as they are.
	/// </summary>
	public void AddAmmo(string weaponName, int amount)
	{
		foreach (Weapon weapon in weapons)
		{
			AutoFire autoFire = weapon.AutoFire;
			if (weapon.name == weaponName && autoFire != null && !autoFire.infiniteAmmo)
				autoFire.ammo += amount;
		}
	}

	public void Save()
	{
		DataManager dm = DataManager.instance;
		foreach (Weapon weapon in weapons)
		{
			AutoFire autoFire = weapon.AutoFire;
			if (autoFire != null && !autoFire.infiniteAmmo)
				dm.SetInt("ammo-" + weapon.name, autoFire.ammo);
		}
	}

	public void Load()
	{
		DataManager dm = DataManager.instance;
		foreach (Weapon weapon in weapons)
		{
			AutoFire autoFire = weapon.AutoFire;
			if (autoFire != null && !autoFire.infiniteAmmo)
				autoFire.ammo = dm.GetInt("ammo-" + weapon.name, autoFire.ammo);
		}
	}
}
