using System.Collections.Generic;

namespace StaRTS.Main.Models.Player.Store
{
	/// <summary>
	/// The player's stored items by key ("credits", "materials", ...), read from
	/// {"storage":{"key":{"amount":n}}}. A key not held counts as 0.
	/// </summary>
	public class Inventory
	{
		private readonly Dictionary<string, InventoryEntry> storage = new Dictionary<string, InventoryEntry>();

		public Inventory(object obj)
		{
			Dictionary<string, object> items = (Dictionary<string, object>)((Dictionary<string, object>)obj)["storage"];
			foreach (KeyValuePair<string, object> item in items)
			{
				InventoryEntry entry = new InventoryEntry();
				entry.FromObject(item.Value);
				this.storage[item.Key] = entry;
			}
		}

		public int GetItemAmount(string key)
		{
			InventoryEntry entry;
			return this.storage.TryGetValue(key, out entry) ? entry.Amount : 0;
		}

		public void ModifyItemAmount(string key, int delta)
		{
			if (!this.storage.ContainsKey(key))
			{
				this.storage[key] = new InventoryEntry();
			}
			this.storage[key].Amount += delta;
		}

		/// <summary>The sum of all amounts, sent with actions that change the player.</summary>
		public int Checksum()
		{
			int sum = 0;
			foreach (InventoryEntry entry in this.storage.Values)
			{
				sum += entry.Amount;
			}
			return sum;
		}
	}
}
