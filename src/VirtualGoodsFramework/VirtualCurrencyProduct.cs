namespace VirtualGoodsFramework
{
	/// <summary>
	/// A product that gives an amount of a currency good.
	/// </summary>
	public class VirtualCurrencyProduct
	{
		public string productId;
		public string goodId;
		public int amount;
	}
}
