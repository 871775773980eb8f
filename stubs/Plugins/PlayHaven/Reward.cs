// Stand-in for the PlayHaven ad service's reward: a good's name and how many of it.
namespace PlayHaven
{
	public class Reward
	{
		public string name;
		public int quantity;
	}
}
