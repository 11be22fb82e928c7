/*
 * Holds the troop type of a walking entity, fixed when the component is made.
 */
using StaRTS.Main.Models.ValueObjects;

namespace StaRTS.Main.Models.Entities.Components
{
	public class WalkerComponent : ComponentBase
	{
		public WalkerComponent(TroopTypeVO walkerType)
		{
			this.WalkerType = walkerType;
		}

		public TroopTypeVO WalkerType { get; private set; }
	}
}
