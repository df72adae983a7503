// Stand-in for the project's native clipboard plug-in ClipboardHelper (the device clipboard is not on
// this machine): the text is kept in memory.
public static class ClipboardHelper
{
	public static string ClipBoard { get; set; }
}
