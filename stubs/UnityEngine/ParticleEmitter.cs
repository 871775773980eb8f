// Part of the stand-in for the Unity engine: a particle emitter (no particles are simulated or drawn).
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		/// <summary>Whether it emits continuously.</summary>
		public bool emit = true;

		public void Emit()
		{
		}

		public void Emit(int count)
		{
		}
	}
}
