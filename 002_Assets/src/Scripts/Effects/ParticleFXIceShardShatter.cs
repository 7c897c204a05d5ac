using UnityEngine;

// The ice shards of a freeze that breaks (CharacterSpellFreeze.Collapse): the shards burst out all at once instead
// of streaming for the duration, which only sets how long the rig stays before it leaves the world.
public class ParticleFXIceShardShatter : ParticleFX
{
	public int shardCount = 24;

	protected override void StartEmission()
	{
		for (int i = 0; i < mParticleSystems.Length; i++)
		{
			mParticleSystems[i].enableEmission = false;
			mParticleSystems[i].Emit(shardCount);
		}

		for (int i = 0; i < mParticleEmitters.Length; i++)
		{
			mParticleEmitters[i].emit = true;
		}
	}
}
