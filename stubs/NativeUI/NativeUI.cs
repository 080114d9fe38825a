// Stand-in for the mobile native pop-ups and native share: they print what the player would see. An
// open dialog waits for the player's answer, which the host passes on through Answer.
using System;

public class MobileNativeMessage
{
	public MobileNativeMessage(string title, string message)
	{
		Console.WriteLine("[message] " + title + ": " + message);
	}
}

public enum MNDialogResult { YES, NO }

public class MobileNativeDialog
{
	static MobileNativeDialog open;
	public event Action<MNDialogResult> OnComplete = delegate { };

	public MobileNativeDialog(string title, string message, string yes, string no)
	{
		Console.WriteLine("[dialog] " + title + ": " + message + " [" + yes + " / " + no + "]");
		open = this;
	}

	public static void Answer(MNDialogResult result)
	{
		MobileNativeDialog dialog = open;
		open = null;
		dialog?.OnComplete(result);
	}
}

public static class SFShare
{
	public static void ShowNativeShare(string title, string message, string link)
	{
		Console.WriteLine("[share] " + title + ": " + message + " " + link);
	}
}
