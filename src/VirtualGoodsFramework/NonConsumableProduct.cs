namespace VirtualGoodsFramework
{
	/// <summary>
	/// A product bought once; the purchase gives one of its good for good.
	/// </summary>
	public class NonConsumableProduct
	{
		public string productId;
		public string displayName;
		public string description;
		public string realLifePrice;
		public string goodId;
	}
}
