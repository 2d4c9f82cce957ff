// Stand-in for the clipboard helper plug-in (ClipboardHelper: the device's clipboard). Written
// from the scripts' calls. There is no device clipboard: it keeps the copied text.
public static class ClipboardHelper
{
	public static string clipBoard { get; set; } = string.Empty;
}
