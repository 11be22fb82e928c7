using System;
using System.Collections.Generic;

namespace StaRTS.Main.Models.Player.Store
{
	/// <summary>
	/// One stored item: {"amount":n}. A missing amount leaves the one already held.
	/// </summary>
	public class InventoryEntry
	{
		public int Amount { get; set; }

		public void FromObject(object obj)
		{
			object amount;
			if (((Dictionary<string, object>)obj).TryGetValue("amount", out amount))
			{
				this.Amount = Convert.ToInt32(amount);
			}
		}
	}
}
