using System.Collections.Generic;

namespace VirtualGoodsFramework
{
	/// <summary>
	/// A product bought again and again; each purchase gives its goods in their amounts.
	/// </summary>
	public class ConsumableProduct
	{
		public string productId;
		public string displayName;
		public string description;
		public string realLifePrice;

		/// <summary> The first good it gives. </summary>
		public string goodId;

		/// <summary> The goods it gives, by name, with the amount of each. </summary>
		public Dictionary<string, int> goods = new Dictionary<string, int>();

		/// <summary> Whether it gives more than one kind of good (a kit). </summary>
		public bool isMulti { get { return goods.Count > 1; } }
	}
}
