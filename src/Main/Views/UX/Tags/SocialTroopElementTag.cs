/*
 * Ties one troop's type, available count and inventory entry to its count label, dimmer sprite and
 * owning chat element tag.
 */
using StaRTS.Main.Models.Player.Store;
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Views.UX.Elements;

namespace StaRTS.Main.Views.UX.Tags
{
	public class SocialTroopElementTag
	{
		public SocialTroopElementTag()
		{
		}

		public UXLabel TroopSelectCountLabel
		{
			get;
			set;
		}

		public UXSprite Dimmer
		{
			get;
			set;
		}

		public TroopTypeVO Troop
		{
			get;
			set;
		}

		/// <summary>
		/// Starts at 0, and nothing here bounds it against the inventory entry.
		/// </summary>
		public int AmountAvailable
		{
			get;
			set;
		}

		public InventoryEntry UnitInventoryItem
		{
			get;
			set;
		}

		public SocialChatElementTag SocialChatElement
		{
			get;
			set;
		}
	}
}
