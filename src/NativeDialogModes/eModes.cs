/*
 * Dialog modes; default(eModes) is WEBVIEW_DIALOG_MODE, the zero value.
 */
namespace NativeDialogModes
{
	public enum eModes
	{
		WEBVIEW_DIALOG_MODE,
		FAST_APP_SWITCH_SHARE_DIALOG
	}
}
