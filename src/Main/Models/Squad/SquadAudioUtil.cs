/*
 * Maps each SquadSounds value to a fixed audio cue name and plays it through the IAudioManager
 * service; a value without a case plays nothing.
 */
using StaRTS.Audio;
using StaRTS.Utils.Core;
namespace StaRTS.Main.Models.Squad
{
	public static class SquadAudioUtil
	{
		private static IAudioManager audioManger;
		public static void PlaySound(SquadSounds soundEnum)
		{
			// The service is looked up again on every call and stored in the static field, so a
			// replaced IAudioManager registration is used from the next sound on.
			SquadAudioUtil.audioManger = Service.Get<IAudioManager>();
			switch (soundEnum)
			{
			case SquadSounds.Edit:
				SquadAudioUtil.audioManger.PlayAudio("sfx_button_squad_edit");
				break;
			case SquadSounds.Select:
				SquadAudioUtil.audioManger.PlayAudio("sfx_button_squad_select");
				break;
			case SquadSounds.Send:
				SquadAudioUtil.audioManger.PlayAudio("sfx_button_squad_chat");
				break;
			case SquadSounds.Next:
				SquadAudioUtil.audioManger.PlayAudio("sfx_button_next");
				break;
			case SquadSounds.More:
				SquadAudioUtil.audioManger.PlayAudio("sfx_button_more_info");
				break;
			case SquadSounds.FB:
				SquadAudioUtil.audioManger.PlayAudio("sfx_button_facebook");
				break;
			case SquadSounds.Credits:
				SquadAudioUtil.audioManger.PlayAudio("sfx_button_usecredits");
				break;
			}
		}
	}
}
