using StaRTS.Main.Views.UX.Elements;
using StaRTS.Utils.Core;
using System.Collections.Generic;

namespace StaRTS.Main.Views.UserInput
{
	/// <summary>
	/// Narrows input to chosen elements: while any element added to allow still stands, only
	/// those elements take taps. An element leaves the list when its object is destroyed.
	/// </summary>
	public class UserInputInhibitor
	{
		private List<UXElement> allowed = new List<UXElement>();

		public UserInputInhibitor()
		{
			Service.Set<UserInputInhibitor>(this);
		}

		public void AddToAllow(UXElement element)
		{
			this.allowed.Add(element);
		}

		public bool IsAllowable(UXElement element)
		{
			this.allowed.RemoveAll((UXElement e) => e.Root.Destroyed);
			return this.allowed.Count == 0 || this.allowed.Contains(element);
		}
	}
}
