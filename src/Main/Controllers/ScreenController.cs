using StaRTS.Main.Views.UX.Screens;
using StaRTS.Utils.Core;
using System.Collections.Generic;

namespace StaRTS.Main.Controllers
{
	/// <summary>
	/// The stack of open screens, the last added on top.
	/// </summary>
	public class ScreenController
	{
		private List<ScreenBase> screens = new List<ScreenBase>();

		public ScreenController()
		{
			Service.Set<ScreenController>(this);
		}

		public void AddScreen(ScreenBase screen)
		{
			this.screens.Add(screen);
		}

		public void RemoveScreen(ScreenBase screen)
		{
			this.screens.Remove(screen);
		}

		public void CloseAll()
		{
			foreach (ScreenBase screen in this.screens.ToArray())
			{
				screen.Close(null);
			}
		}

		/// <summary>
		/// The topmost open screen of that type, or null when none is open.
		/// </summary>
		public T GetHighestLevelScreen<T>() where T : ScreenBase
		{
			for (int i = this.screens.Count - 1; i >= 0; i--)
			{
				T screen = this.screens[i] as T;
				if (screen != null)
				{
					return screen;
				}
			}
			return null;
		}
	}
}
