using System;
using System.Collections.Generic;

namespace StaRTS.Main.Models.Player.Store
{
	/// <summary>
	/// One stored item: {"amount":n, "scale":n}, scale being the places one of it takes (1 when
	/// not given). A missing amount leaves the one already held.
	/// </summary>
	public class InventoryEntry
	{
		public int Amount { get; set; }

		public int Scale { get; set; } = 1;

		public void FromObject(object obj)
		{
			object value;
			if (((Dictionary<string, object>)obj).TryGetValue("amount", out value))
			{
				this.Amount = Convert.ToInt32(value);
			}
			if (((Dictionary<string, object>)obj).TryGetValue("scale", out value))
			{
				this.Scale = Convert.ToInt32(value);
			}
		}
	}
}
