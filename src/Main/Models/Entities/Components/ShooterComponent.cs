/*
 * Gives a shooting entity access to its troop type, set once at construction.
 */
using StaRTS.Main.Models.ValueObjects;

namespace StaRTS.Main.Models.Entities.Components
{
	public class ShooterComponent : ComponentBase
	{
		public ShooterComponent(TroopTypeVO shooterVO)
		{
			this.ShooterVO = shooterVO;
		}

		public TroopTypeVO ShooterVO { get; private set; }
	}
}
