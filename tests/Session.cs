using System;
using System.IO;
using UnityEngine;
using UnityStub;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One device: a data folder that outlives restarts of the app, played through the stand-in player.
public class Session : IDisposable
{
	public readonly string DataPath = Path.Combine(Path.GetTempPath(), "bonsai-tests", Guid.NewGuid().ToString("N"));
	public Player P;

	public Session()
	{
		Directory.CreateDirectory(DataPath);
		StubOut.Lines.Clear();
	}

	// Starts the app at the title and presses Start.
	public void Launch()
	{
		P = new Player(DataPath);
		P.LoadScene("Title");
		P.Frame();
		Click("Btn_Start");
	}

	// A new player who closes the first tutorial page and skips the tutorial.
	public void NewGame()
	{
		Launch();
		Click("Btn_Skip");
		Click("Btn_TutorialSkip");
	}

	// A player who skipped the tutorial and comes back with this saved state.
	public void Returning(params (string key, object value)[] prefs)
	{
		NewGame();
		P.Quit();
		foreach (var (key, value) in prefs)
		{
			if (value is int i)
			{
				PlayerPrefs.SetInt(key, i);
			}
			else if (value is float f)
			{
				PlayerPrefs.SetFloat(key, f);
			}
			else
			{
				PlayerPrefs.SetString(key, value.ToString());
			}
		}
		PlayerPrefs.Save();
		Launch();
		// a second may have passed since the quit, which pays auto items' offline income
		if (Active("MenuType_1"))
		{
			Click("Btn_PopupMenuType_1_Left");
		}
	}

	public void Restart()
	{
		P.Quit();
		Launch();
	}

	// Quits and starts again as if the time saved under `timeKey` were `seconds` earlier.
	public void ComeBackLater(string timeKey, long seconds)
	{
		P.Quit();
		PlayerPrefs.SetString(timeKey, (Now() - seconds).ToString());
		PlayerPrefs.Save();
		Launch();
	}

	// A click, then the time a player takes before the next touch.
	public void Click(string name)
	{
		Assert.True(P.Click(name), "no active button " + name);
		P.Wait(0.3f);
	}

	public void Tap(int count = 1)
	{
		for (int i = 0; i < count; i++)
		{
			P.Tap();
		}
	}

	// The level-up button of row `no` in tab `tab`, locked or not.
	public void LvUp(int tab, int no, string button = "Btn_Growth_LvUp")
	{
		string row = "ScrollView_Type" + tab + "/UIGrid/Item_" + no;
		Assert.True(P.Click(row + "/UnLockMenu/" + button) || P.Click(row + "/LockMenu/" + button), "no button in " + row);
		P.Wait(0.3f);
	}

	public string RowLabel(int tab, int no, string label)
	{
		string row = "ScrollView_Type" + tab + "/UIGrid/Item_" + no;
		return P.Label(row + "/UnLockMenu/" + label) ?? P.Label(row + "/LockMenu/" + label);
	}

	public static (string, object) Item(int type, int no, int level)
	{
		return (Constant.PREF_NAME_ITEMS_TYPE_VAL + type + "_" + no, level);
	}

	public static long Now()
	{
		return GameManager.TimeUtil.GetUnixTime(DateTime.Now);
	}

	public string Hearts => P.Label("Label_HeartPoint");
	public string Dia => P.Label("Label_DiaPoint");
	public string Body(int menuType) => P.Label("MenuType_" + menuType + "/Label_Body");
	public bool Active(string name) => P.Find(name).activeInHierarchy;

	public void Dispose()
	{
		if (P != null && !P.HasQuit)
		{
			P.Quit();
		}
		try
		{
			Directory.Delete(DataPath, true);
		}
		catch (IOException)
		{
		}
	}
}
