// Stand-in for the PlayHaven ad service's purchase: the product a placement offers.
namespace PlayHaven
{
	public class Purchase
	{
		public string productIdentifier;
	}
}
