using StaRTS.Main.Views.Cameras;
using StaRTS.Main.Views.UX.Elements;
using StaRTS.Utils.Core;
using StaRTS.Utils.Scheduling;
using UnityEngine;

namespace StaRTS.Main.Views.UX
{
	/// <summary>
	/// Small interface parts outside screens: the player instructions line on the UX camera.
	/// </summary>
	public class MiscElementsManager
	{
		private const string INSTRUCTIONS_LABEL = "LabelPlayerInstructions";

		private UXLabel instructionsLabel;

		private uint instructionsTimer;

		public MiscElementsManager()
		{
			GameObject gameObject = new GameObject(INSTRUCTIONS_LABEL);
			gameObject.AddComponent<UILabel>();
			UXCamera uxCamera = Service.Get<CameraManager>().UXCamera;
			uxCamera.AttachToMainAnchor(gameObject);
			this.instructionsLabel = new UXLabel(uxCamera, gameObject, null);
			this.instructionsLabel.Visible = false;
		}

		/// <summary>
		/// Shows the text after delay seconds and hides it duration seconds later; a new call
		/// replaces one still pending or shown.
		/// </summary>
		public void ShowPlayerInstructions(string text, float delay, float duration)
		{
			ViewTimerManager viewTimerManager = Service.Get<ViewTimerManager>();
			viewTimerManager.KillViewTimer(this.instructionsTimer);
			this.instructionsLabel.Visible = false;
			this.instructionsLabel.Text = text;
			this.instructionsTimer = viewTimerManager.CreateViewTimer(delay, false, new TimerDelegate(this.OnShowInstructions), duration);
		}

		private void OnShowInstructions(uint id, object cookie)
		{
			this.instructionsLabel.Visible = true;
			this.instructionsTimer = Service.Get<ViewTimerManager>().CreateViewTimer((float)cookie, false, new TimerDelegate(this.OnHideInstructions), null);
		}

		private void OnHideInstructions(uint id, object cookie)
		{
			this.instructionsLabel.Visible = false;
		}
	}
}
