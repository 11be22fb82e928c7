using Net.RichardLord.Ash.Core;
using StaRTS.Main.Models;

namespace StaRTS.Main.Utils.Events
{
	/// <summary>
	/// Sent with a finished contract: the contract and the building that did it.
	/// </summary>
	public class ContractEventData
	{
		public Contract Contract
		{
			get;
			private set;
		}

		public Entity Entity
		{
			get;
			private set;
		}

		public ContractEventData(Contract contract, Entity entity)
		{
			this.Contract = contract;
			this.Entity = entity;
		}
	}
}
