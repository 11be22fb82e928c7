/*
 * Holds one starship slot's data for a mobilization view, including a count, together with the
 * item, button, labels, slider and sprite that display it.
 */
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Views.UX.Elements;

namespace StaRTS.Main.Views.UX.Tags
{
	public class StarshipMobilizationTag
	{
		public StarshipMobilizationTag()
		{
			// Constructing a tag clears it, so its starship is null and its times read -1 until
			// set.
			Clear();
		}
		
		public SpecialAttackTypeVO Starship
		{
			get;
			set;
		}
		
		public bool Queued
		{
			get;
			set;
		}
		
		public bool ReqMet
		{
			get;
			set;
		}

		public int TimeTotal
		{
			get;
			set;
		}

		public int TimeLeft
		{
			get;
			set;
		}

		public float TimeLeftFloat
		{
			get;
			set;
		}
		
		public int Count
		{
			get;
			set;
		}
		
		public UXElement Item
		{
			get;
			set;
		}
		
		public UXButton Button
		{
			get;
			set;
		}
		
		public UXLabel TimeLeftLabel
		{
			get;
			set;
		}
		
		public UXSlider TimeLeftSlider
		{
			get;
			set;
		}
		
		public UXSprite Sprite
		{
			get;
			set;
		}
		
		public UXLabel CountLabel
		{
			get;
			set;
		}
		
		/// <summary>
		/// Resets the starship, the times and the queued flag; Count and ReqMet keep their values.
		/// </summary>
		public void Clear()
		{
			Starship = null;
			TimeTotal = -1;
			TimeLeft = -1;
			TimeLeftFloat = -1f;
			Queued = false;
		}
		
		/// <summary>
		/// Copies only the starship, the times and the queued flag; Count, ReqMet and the UI
		/// references stay the target's own.
		/// </summary>
		public void Assign(StarshipMobilizationTag src)
		{
			Starship = src.Starship;
			TimeTotal = src.TimeTotal;
			TimeLeft = src.TimeLeft;
			TimeLeftFloat = src.TimeLeftFloat;
			Queued = src.Queued;
		}
	}
}
