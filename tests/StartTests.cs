/*
 * Tests that starting from the title reaches a play screen with zeroed meters and a named first
 * item row, that a new player's id and tree survive a restart, and that the sound-effect switch
 * silences later taps. Each test checks the screen text, PlayerPrefs and the lines collected in
 * StubOut. xUnit makes a new instance per test, so each test gets its own Session and disposes it
 * afterwards.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityStub;
using Xunit;

// The build starts, the play screen, the game's own classes.
public class StartTests : IDisposable
{
	readonly Session s = new Session();

	public void Dispose() => s.Dispose();

	[Fact]
	public void TitleStartOpensThePlayScreenWithMetersAndRows()
	{
		s.P = new Player(s.DataPath);
		s.P.LoadScene("Title");
		s.P.Frame();
		Assert.Contains("1_Top/Btn_Start/Label: Start", s.P.Screen());

		s.Click("Btn_Start");
		string screen = s.P.Screen();
		Assert.Contains("HeartPoint/Label_HeartPoint: 0", screen);
		Assert.Contains("DiaPoint/Label_DiaPoint: 0", screen);
		Assert.Contains("ScrollView_Type1/UIGrid/Item_0/LockMenu/Label_Growth_1_ItemName: Bonsai", screen);
		Assert.Contains("ScrollView_Type1/UIGrid/Item_0/LockMenu/Label_Growth_1_Lv: Level 0", screen);
		Assert.Contains("Item_0/LockMenu/Btn_Growth_LvUp/Label_BtnGrowthCost: 5", screen);
		// A leftover ITEM_NAME_ prefix would mean a key was shown instead of its text.
		Assert.DoesNotContain("ITEM_NAME_", screen);
		Assert.DoesNotContain(StubOut.Lines, l => l.StartsWith("[exception]"));
	}

	[Fact]
	public void NewPlayerGetsAnIdAndATreeThatTheNextStartKeeps()
	{
		s.NewGame();
		Assert.NotEqual("0", PlayerPrefs.GetString(Constant.PREF_NAME_UUID, "0"));
		Assert.Contains("[touch] Branch_4", s.P.Screen());
		// All five branches' positions and objectVal go into one string, so a single comparison
		// covers the whole tree.
		Func<string> tree = () => string.Join(";", Enumerable.Range(0, 5).Select(i => {
			Transform branch = s.P.Find("Branch_" + i).transform;
			return branch.position.x + "," + branch.position.y + "," + branch.position.z + "," + branch.GetComponent<TouchObjParam>().objectVal;
		}));
		string before = tree();

		s.Restart();
		// The tree must come back the same after the restart, not as a new layout.
		Assert.Equal(before, tree());
	}

	[Fact]
	public void MutedSoundEffectsPlayNothing()
	{
		s.NewGame();
		s.Tap();
		Assert.Contains("[se] se_water_basha", StubOut.Lines);

		s.Click("Btn_Stop");
		s.Click("Btn_PopupMenuType_3_SeSwitch");
		s.Click("Btn_PopupMenu_Close");
		// Clearing the lines here leaves only the output from the muted tap to check.
		StubOut.Lines.Clear();
		s.Tap();
		// The second tap still counts, so muting only drops the sound.
		Assert.Equal("2", s.Hearts);
		Assert.DoesNotContain(StubOut.Lines, l => l.StartsWith("[se]"));
	}
}
