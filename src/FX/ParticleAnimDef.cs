/*
 * Holds a particle system, its emitter pool and an ID that the constructor leaves at zero.
 */
using UnityEngine;

namespace StaRTS.FX
{
	public class ParticleAnimDef
	{
		public ParticleAnimDef(ParticleSystem system, EmitterPool pool)
		{
			this.System = system;
			this.Pool = pool;
		}

		public EmitterPool Pool;

		public ParticleSystem System;

		public int ID;
	}
}
