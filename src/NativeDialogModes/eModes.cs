
/*
 * Two native dialog modes; WEBVIEW_DIALOG_MODE is zero and so the default.
 */
namespace NativeDialogModes
{
	public enum eModes
	{
		WEBVIEW_DIALOG_MODE,
		FAST_APP_SWITCH_SHARE_DIALOG
	}
}
