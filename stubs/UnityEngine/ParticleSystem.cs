// Stand-in for UnityEngine.ParticleSystem (Unity 4 Shuriken): holds its emission settings; emits nothing.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool enableEmission { get; set; } = true;
		public float emissionRate { get; set; } = 10f;

		public void Emit(int count)
		{
		}
	}
}
