// Stand-ins for outside device and service code (not the real plugins): StubOut (where every stand-in
// prints), local-notification settings, rewarded-video ads and native share.
using System;
using System.Collections.Generic;

public static class StubOut
{
	public static readonly List<string> Lines = new List<string>();

	public static void WriteLine(string line)
	{
		Console.Out.WriteLine(line);
		Lines.Add(line);
	}
}

public static class UniLocalNotification
{
	public static void OpenAppSetting()
	{
		StubOut.WriteLine("[device] open app settings");
	}
}

public static class RewardedVideo
{
	public static bool IsReady()
	{
		return true;
	}

	public static void Show(Action<bool> onFinished)
	{
		StubOut.WriteLine("[ad] rewarded video played");
		onFinished?.Invoke(true);
	}
}

public static class NativeShare
{
	public static void Share(string text)
	{
		StubOut.WriteLine("[share] " + text);
	}
}
