/*
 * Callback type taking one ECS Entity argument and returning nothing.
 */
using Net.RichardLord.Ash.Core;
using UnityEngine;

namespace StaRTS.Main.Views.Entities
{
	public delegate void EntityFadeOutCompleteDelegate(Entity entity);
}
