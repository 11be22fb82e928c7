using StaRTS.Utils;
using StaRTS.Utils.MetaData;
using System.Collections.Generic;

namespace StaRTS.Main.Models.ValueObjects
{
	/// <summary>
	/// One level of a troop, with its kind, health and speed.
	/// </summary>
	public class TroopTypeVO : DeployableTypeVO
	{
		public string TroopID
		{
			get;
			set;
		}

		public TroopType Type
		{
			get;
			set;
		}

		public int Health
		{
			get;
			set;
		}

		public int MaxSpeed
		{
			get;
			set;
		}

		/// <summary>
		/// Milliseconds a unit of this type takes to arm before it attacks.
		/// </summary>
		public uint ArmingDelay
		{
			get;
			set;
		}

		/// <summary>
		/// How strongly this troop goes for each kind of target, by kind; the highest weight wins.
		/// </summary>
		public Dictionary<string, int> TargetPreferences
		{
			get;
			set;
		}

		public override void ReadRow(Row row)
		{
			base.ReadRow(row);
			this.TroopID = row.TryGetString("troopID");
			this.Type = StringUtils.ParseEnum<TroopType>(row.TryGetString("type"));
			this.Health = row.TryGetInt("health");
			this.MaxSpeed = row.TryGetInt("maxSpeed");
			this.ArmingDelay = (uint)row.TryGetInt("armingDelay");
			this.TargetPreferences = row.TryGetIntDictionary("targetPreferences");
		}
	}
}
