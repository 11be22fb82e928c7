/*
 * Holds one hero slot's data for a mobilization view, together with the button, label, slider and
 * sprite that display it.
 */
using StaRTS.Main.Models.ValueObjects;
using StaRTS.Main.Views.UX.Elements;

namespace StaRTS.Main.Views.UX.Tags
{
	public class HeroMobilizationTag
	{
		public HeroMobilizationTag()
		{
			// Constructing a tag clears it, so its hero is null and its times read -1 until set.
			Clear();
		}
		
		public TroopTypeVO Hero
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
		
		public void Clear()
		{
			Hero = null;
			TimeTotal = -1;
			TimeLeft = -1;
			TimeLeftFloat = -1f;
			Queued = false;
		}
		
		/// <summary>
		/// Copies only the hero, the times and the queued flag; ReqMet and the UI references stay
		/// the target's own.
		/// </summary>
		public void Assign(HeroMobilizationTag src)
		{
			Hero = src.Hero;
			TimeTotal = src.TimeTotal;
			TimeLeft = src.TimeLeft;
			TimeLeftFloat = src.TimeLeftFloat;
			Queued = src.Queued;
		}
	}
}
