using UnityEngine;

namespace VirtualGoodsFramework
{
	/// <summary>
	/// A good the player owns a quantity of. Each change of the quantity is kept in DataManager at once.
	/// </summary>
	[System.Serializable]
	public class VirtualGood
	{
		public string name;
		public int quantity;

		/// <summary> The DataManager key of this good's quantity. </summary>
		public string SaveKey { get { return "vg-" + name; } }

		public void Give(int amount)
		{
			quantity += amount;
			Save();
		}

		/// <summary> Takes away the amount, never below none. </summary>
		public void Spend(int amount)
		{
			quantity = Mathf.Max(0, quantity - amount);
			Save();
		}

		/// <summary> Writes the quantity to DataManager, when there is one. </summary>
		public void Save()
		{
			DataManager dm = DataManager.instance;
			if (dm != null)
				dm.SetInt(SaveKey, quantity);
		}

		public virtual bool ResourceExists(string name)
		{
			return false;
		}

		public virtual object GetResourceByName(string name)
		{
			return null;
		}
	}
}
