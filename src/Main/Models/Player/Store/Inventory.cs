using System.Collections.Generic;

namespace StaRTS.Main.Models.Player.Store
{
	/// <summary>
	/// The player's stored items by key ("credits", "materials", ...), read from
	/// {"storage":{"key":{"amount":n}}}. A key not held counts as 0. The heroes and starships are
	/// stores of their own, {"hero":{"storage":{...}}, "specialAttack":{...}}, keyed by uid, whose
	/// capacities the player's buildings set.
	/// </summary>
	public class Inventory
	{
		private readonly Dictionary<string, InventoryEntry> storage = new Dictionary<string, InventoryEntry>();

		private int capacity = -1;

		public Inventory Hero { get; private set; }

		public Inventory SpecialAttack { get; private set; }

		public Inventory(object obj)
		{
			Dictionary<string, object> inventory = (Dictionary<string, object>)obj;
			Dictionary<string, object> items = (Dictionary<string, object>)inventory["storage"];
			object value;
			if (inventory.TryGetValue("hero", out value))
			{
				this.Hero = new Inventory(value);
			}
			if (inventory.TryGetValue("specialAttack", out value))
			{
				this.SpecialAttack = new Inventory(value);
			}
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

		/// <summary>
		/// Changes the amount of a unit that takes scale places of the storage.
		/// </summary>
		public void ModifyItemAmount(string key, int delta, int scale)
		{
			this.ModifyItemAmount(key, delta);
			this.storage[key].Scale = scale;
		}

		public IEnumerable<KeyValuePair<string, InventoryEntry>> GetAllItems()
		{
			return this.storage;
		}

		/// <summary>The places taken: each amount times the places one item takes.</summary>
		public int GetTotalStorageAmount()
		{
			int amount = 0;
			foreach (InventoryEntry entry in this.storage.Values)
			{
				amount += entry.Amount * entry.Scale;
			}
			return amount;
		}

		/// <summary>The places there are, -1 when unlimited.</summary>
		public int GetTotalStorageCapacity()
		{
			return this.capacity;
		}

		public void SetTotalStorageCapacity(int capacity)
		{
			this.capacity = capacity;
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
