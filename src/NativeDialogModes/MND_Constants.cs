/*
 * Enumerations for native dialog display modes and dialog results.
 */
namespace NativeDialogModes
{
	public enum eModes
	{
		WEBVIEW_DIALOG_MODE,
		FAST_APP_SWITCH_SHARE_DIALOG
	}
}
public enum MNDialogResult
{
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED,
	CLOSED
}
