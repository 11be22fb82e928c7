using StaRTS.Main.Models.Entities.Shared;

namespace StaRTS.Main.Models.Entities.Components
{
	public class StateComponent : ComponentBase
	{
		public EntityState CurState { get; set; }

		/// <summary>
		/// Set to have the view play the animation of CurState again even if it did not change.
		/// </summary>
		public bool ForceUpdateAnimation { get; set; }
	}
}
