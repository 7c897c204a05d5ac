// Stand-in for UnityEngine.ParticleEmitter (Unity 4 legacy particles): holds its emit flag; emits nothing.
namespace UnityEngine
{
	public class ParticleEmitter : Component
	{
		public bool emit { get; set; } = true;
	}
}
