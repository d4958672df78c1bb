/*
 * Tests the core loop: restoring owned items into the world at start, tap and automatic income,
 * hearts earned while away or paused, item level-ups on every tab with their jump buttons and lock
 * rules, and how level-ups reshape the scene. Touch objects, the growing tree, the clock-driven
 * sky, periodic saving and large-number formatting are covered too. Each test sets up a new or
 * returning player through Session, drives taps, clicks, touches and time, then checks labels,
 * scene objects and saved prefs.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The start, taps, income, items and the world.
public class PlayTests : IDisposable
{
	readonly Session s = new Session();

	public void Dispose() => s.Dispose();

	[Fact]
	public void StartRestoresTheWorldOfOwnedLevels()
	{
		// Item 4_5 opens the second island, so animal 7 spawns there, while the third island stays
		// closed.
		s.Returning(Session.Item(1, 0, 10), Session.Item(2, 4, 1), Session.Item(2, 0, 20), Session.Item(3, 7, 1), Session.Item(4, 5, 1));
		Assert.Equal("Level 10", s.RowLabel(1, 0, "Label_Growth_1_Lv"));
		Assert.NotNull(GameObject.Find("Item_Obj_Auto_WaterFall(Clone)"));
		// A level 20 auto item scales its object to 0.7; the level-ups test shows 0.52 at level 1.
		Assert.Equal(0.7f, s.P.Find("AutoObj_0").transform.localScale.x, 3);
		Assert.True(s.Active("SecondIslandStage"));
		Assert.Equal("SecondIslandStage", GameObject.Find(Constant.GENERATE_ANIMAL_OBJS[7] + "(Clone)").transform.parent.name);
		Assert.False(s.Active("ThirdIslandStage"));
	}

	[Fact]
	public void TapPaysTheTapValueButAButtonClickIsNoTap()
	{
		s.Returning(Session.Item(1, 0, 1));
		s.Tap(3);
		// A level 1 tap item pays 2 per tap, so 3 taps from 0 make 6, and the floating text shows
		// "+ 2".
		Assert.Equal("6", s.Hearts);
		Assert.Contains(": + 2", s.P.Screen());
		Assert.Equal(3, SaveData.Instance.jsonUtility_DAILY_TAP_COUNT);

		s.Click("BtnItemTab_2");
		Assert.Equal("6", s.Hearts);
	}

	[Fact]
	public void AutoItemsPayEverySecondForEachAnimal()
	{
		// Owning tap level 10 and one of each of tab 2, 4 and 3 gives one auto item and one
		// animal.
		s.Returning(Session.Item(1, 0, 10), Session.Item(2, 0, 1), Session.Item(4, 0, 1), Session.Item(3, 0, 1));
		long before = long.Parse(s.Hearts);
		s.P.Wait(2.5f);
		long earned = long.Parse(s.Hearts) - before;
		// (1 + 1) per second, times (1 animal + 1)
		Assert.True(earned >= 8 && earned % 4 == 0, "earned " + earned);
		Assert.Equal("+4", s.P.Label("Label_PlusHeartPoint"));
	}

	[Fact]
	public void HeartsEarnedOfflineAreAddedAndTold()
	{
		s.Returning(Session.Item(1, 0, 10), Session.Item(2, 0, 1));
		// Being away 100 seconds at 2 per second pays 200; the range allows a few seconds' drift
		// up to 210.
		s.ComeBackLater(Constant.PREF_NAME_PROGRESS_TIME, 100);
		long reward = long.Parse(s.Body(1).Substring(s.Body(1).IndexOf('♥') + 1).TrimEnd('.'));
		Assert.InRange(reward, 200, 210);
		// the hearts shown may hold one auto tick of 2 after the reward
		Assert.InRange(long.Parse(s.Hearts), reward, reward + 2);

		s.Click("Btn_PopupMenuType_1_Left");
		s.P.Pause();
		long paused = long.Parse(s.Hearts);
		// a paused app runs no frames, so no auto income
		s.P.Wait(3f);
		Assert.Equal(paused, long.Parse(s.Hearts));
		// Resuming after 50 seconds away pays 50 × 2 = 100, with drift up to 110.
		PlayerPrefs.SetString(Constant.PREF_NAME_PROGRESS_TIME, (Session.Now() - 50).ToString());
		s.P.Resume();
		Assert.InRange(long.Parse(s.Hearts) - paused, 100, 110);
	}

	[Fact]
	public void TapItemLevelsByOneTenAndHundredWithJumpButtonsOnRepeats()
	{
		s.Returning((Constant.PREF_NAME_HEART_POINT, "1000"));
		s.LvUp(1, 0);
		Assert.Equal("Level 1", s.RowLabel(1, 0, "Label_Growth_1_Lv"));
		// Level 1 costs 5 from 1000, leaving 995; level 2 costs 6.
		Assert.Equal("995", s.Hearts);
		Assert.Equal("6", s.RowLabel(1, 0, "Btn_Growth_LvUp/Label_BtnGrowthCost"));
		Assert.Equal("2 / Tap", s.RowLabel(1, 0, "Label_Growth_Info"));
		// The jump buttons appear only after level-ups repeat: three single steps bring Jump10,
		// which lifts level 3 to 13.
		Assert.Null(s.P.Label("Btn_Growth_Jump10_LvUp/Label_BtnGrowthCost"));

		s.LvUp(1, 0);
		s.LvUp(1, 0);
		Assert.Equal("Level 3", s.RowLabel(1, 0, "Label_Growth_1_Lv"));
		Assert.NotNull(s.P.Label("Btn_Growth_Jump10_LvUp/Label_BtnGrowthCost"));
		s.LvUp(1, 0, "Btn_Growth_Jump10_LvUp");
		Assert.Equal("Level 13", s.RowLabel(1, 0, "Label_Growth_1_Lv"));
		Assert.Equal("35", s.RowLabel(1, 0, "Btn_Growth_LvUp/Label_BtnGrowthCost"));
		Assert.Equal(13, PlayerPrefs.GetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "1_0"));
		Assert.Null(s.P.Label("Btn_Growth_Jump100_LvUp/Label_BtnGrowthCost"));

		// Quitting first means the game's save on quit cannot overwrite the hearts written next.
		s.P.Quit();
		PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, "100000000000");
		PlayerPrefs.Save();
		s.Launch();
		for (int i = 0; i < 3; i++)
		{
			s.LvUp(1, 0);
		}
		// The same three repeats, now with enough hearts, bring Jump100: 13 + 3 = 16, then 116.
		s.LvUp(1, 0, "Btn_Growth_Jump100_LvUp");
		Assert.Equal("Level 116", s.RowLabel(1, 0, "Label_Growth_1_Lv"));
	}

	[Fact]
	public void OtherTabsLevelUpForHeartsOrDiamonds()
	{
		s.Returning(Session.Item(1, 0, 10), (Constant.PREF_NAME_HEART_POINT, "1000"), (Constant.PREF_NAME_DIA_POINT, "15"));
		s.Click("BtnItemTab_2");
		s.LvUp(2, 0);
		Assert.Equal("Level 1", s.RowLabel(2, 0, "Label_Growth_1_Lv"));
		// 11 paid; auto income may already have paid its first 2
		Assert.InRange(long.Parse(s.Hearts), 989, 991);
		for (int i = 0; i < 9; i++)
		{
			s.LvUp(2, 0);
		}
		Assert.Equal(10, PlayerPrefs.GetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "2_0"));

		s.Click("BtnItemTab_4");
		s.LvUp(4, 0);
		s.LvUp(4, 1);
		// The two diamond purchases take 10 of the 15 diamonds.
		Assert.Equal("5", s.Dia);
		Assert.Equal(string.Empty, s.RowLabel(4, 1, "Label_Growth_1_Lv"));
		Assert.NotNull(s.P.Find("ScrollView_Type4/UIGrid/Item_1/UnLockMenu").activeSelf ? "" : null);

		s.Click("BtnItemTab_3");
		// An animal costs hearts, 57 for the first one.
		Assert.Equal("57", s.RowLabel(3, 0, "Btn_Growth_LvUp/Label_BtnGrowthCost"));
		long hearts = long.Parse(s.Hearts);
		s.LvUp(3, 0);
		Assert.Equal("Level 1", s.RowLabel(3, 0, "Label_Growth_1_Lv"));
		Assert.True(long.Parse(s.Hearts) < hearts);
	}

	[Fact]
	public void LockedItemsTellTheirConditionOrTheMissingPoints()
	{
		s.Returning(Session.Item(1, 0, 10), Session.Item(2, 0, 10), Session.Item(4, 0, 1), Session.Item(4, 1, 1));
		s.Click("BtnItemTab_2");
		s.LvUp(2, 2);
		// Item 2_2 asks for "Fern", which this player lacks; its level stays 0.
		Assert.Equal("Unlocks when you own \"Fern\".", s.Body(4));
		Assert.Equal("Level 0", s.RowLabel(2, 2, "Label_Growth_1_Lv"));
		s.Click("Btn_PopupMenu_Close");

		s.Click("BtnItemTab_4");
		s.LvUp(4, 2);
		// The player has no diamonds, so tab 4 item 2 reports the shortfall.
		Assert.StartsWith("Not enough ◆", s.Body(4));
		s.Click("Btn_PopupMenu_Close");

		// a collection item is bought once
		s.LvUp(4, 1);
		Assert.False(s.Active("Popup_Switch"));
		Assert.Equal(1, PlayerPrefs.GetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "4_1"));
	}

	[Fact]
	public void LevelUpsChangeTheWorld()
	{
		s.Returning(Session.Item(1, 0, 9), Session.Item(2, 0, 1), Session.Item(2, 1, 1), Session.Item(2, 2, 1), Session.Item(2, 3, 1),
			Session.Item(4, 0, 1), Session.Item(4, 1, 1), Session.Item(4, 2, 1), Session.Item(4, 3, 1), Session.Item(4, 4, 1),
			(Constant.PREF_NAME_HEART_POINT, "100000"), (Constant.PREF_NAME_DIA_POINT, "200"));
		// The wait lets startup output pass before the output lines are cleared, so later checks
		// see only new lines.
		s.P.Wait(6f);
		StubOut.Lines.Clear();
		// Tap level 10 zooms the camera out to -36; opening the second island widens it to -50.
		s.LvUp(1, 0);
		Assert.Equal(-36f, s.P.Find("ObservationCamera").GetComponent<ObservationCamera>().cameraMaxZoomOut);
		Assert.Equal(-36f, s.P.Find("ObservationCamera").transform.localPosition.z, 3);

		s.Click("BtnItemTab_2");
		s.LvUp(2, 4);
		Assert.Equal("MainStage", GameObject.Find("Item_Obj_Auto_WaterFall(Clone)").transform.parent.name);
		s.LvUp(2, 0);
		Assert.Equal(0.52f, s.P.Find("AutoObj_0").transform.localScale.x, 3);

		s.Click("BtnItemTab_3");
		s.LvUp(3, 0);
		Assert.Equal("MainStage", GameObject.Find(Constant.GENERATE_ANIMAL_OBJS[0] + "(Clone)").transform.parent.name);

		s.Click("BtnItemTab_4");
		s.LvUp(4, 5);
		Assert.True(s.Active("SecondIslandStage"));
		Assert.Equal(-50f, s.P.Find("ObservationCamera").GetComponent<ObservationCamera>().cameraMaxZoomOut);
		s.LvUp(4, 6);
		Assert.Equal("SecondIslandStage", GameObject.Find("Item_Obj_Res1_Torii(Clone)").transform.parent.name);
	}

	[Fact]
	public void TabsShowTheirListAndSkillsOnlyOnTheFirst()
	{
		s.NewGame();
		s.Click("BtnItemTab_3");
		Assert.True(s.Active("ScrollView_Type3"));
		Assert.False(s.Active("ScrollView_Type1"));
		Assert.False(s.Active("Item_Skills"));
		Assert.Contains("ScrollView_Type3/UIGrid/Item_0/LockMenu/Label_Growth_1_ItemName: Frog", s.P.Screen());
		s.Click("BtnItemTab_1");
		Assert.True(s.Active("Item_Skills"));
		Assert.False(s.Active("ScrollView_Type3"));
	}

	[Fact]
	public void TouchingBranchesHeartsAndDiamondsPays()
	{
		s.Returning(Session.Item(3, 0, 1));
		LSystemsGen tree = s.P.Find("LSystemGenObj").GetComponent<LSystemsGen>();
		GameObject dia = null;
		// Random seeds are tried one by one until a touch drops a diamond. 19 leaves halve to 9.5
		// on touch, and the tree's stored LeafVal matches.
		for (int seed = 0; seed < 50 && dia == null; seed++)
		{
			UnityEngine.Random.InitState(seed);
			tree.senteiEvent(0, 19f);
			Assert.True(s.P.Touch("Branch_0"));
			Assert.Equal(9.5f, s.P.Find("Branch_0").GetComponent<TouchObjParam>().objectVal);
			dia = GameObject.Find("Dia_Sphere(Clone)");
		}
		Assert.Equal(9.5f, s.P.Find("LSystemGenObj").GetComponent<LSystemsB>().read.LeafVal[0]);
		Assert.NotNull(dia);
		Assert.True(s.P.Touch("Dia_Sphere(Clone)"));
		Assert.Equal("1", s.Dia);

		GameObject heart = (GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Bonsai/TouchObj/Heart_Sphere"));
		Assert.True(s.P.Touch("Heart_Sphere(Clone)"));
		// A heart sphere pays 6 here, starting from 0 hearts.
		Assert.Equal("6", s.Hearts);

		tree.senteiEvent(1, 2f);
		s.P.Touch("Branch_1");
		// A branch with 2 leaves keeps 2 after a touch.
		Assert.Equal(2f, s.P.Find("Branch_1").GetComponent<TouchObjParam>().objectVal);
	}

	[Fact]
	public void HeartsAppearOverAnimalsAndVanishAfterTenSeconds()
	{
		s.Returning(Session.Item(3, 0, 1));
		// Picks the first seed whose first random value is above 0.5, so the spawn roll succeeds.
		int seed = Enumerable.Range(0, 100).First(i => { UnityEngine.Random.InitState(i); return UnityEngine.Random.value > 0.5f; });
		UnityEngine.Random.InitState(seed);
		s.P.Wait(20f);
		Assert.Contains("[touch] Heart_Sphere(Clone)", s.P.Screen());
		// The heart is parented to animal 0 and is gone 10.5 seconds later.
		Assert.Equal(Constant.GENERATE_ANIMAL_OBJS[0] + "(Clone)", GameObject.Find("Heart_Sphere(Clone)").transform.parent.name);
		s.P.Wait(10.5f);
		Assert.DoesNotContain("Heart_Sphere", s.P.Screen());
	}

	[Fact]
	public void TheTreeGrowsWithTimeUpToTheTapLevelsLimit()
	{
		s.Returning(Session.Item(1, 0, 1));
		Assert.Null(s.P.Find("Branch_5"));
		Assert.Equal("Seedling", s.RowLabel(1, 0, "Label_Growth_Rank"));
		// Two growth units at tap level 1 grow the tree up to Branch_6; ten more stop at Branch_9,
		// the limit for that tap level.
		s.ComeBackLater(Constant.PREF_NAME_GROWTH_POINT_TIME, 2 * Constant.TIME_TO_GROWTH_POINT_UNIT);
		Assert.NotNull(s.P.Find("Branch_6"));
		Assert.Null(s.P.Find("Branch_7"));

		s.ComeBackLater(Constant.PREF_NAME_GROWTH_POINT_TIME, 10 * Constant.TIME_TO_GROWTH_POINT_UNIT);
		Assert.NotNull(s.P.Find("Branch_9"));
		Assert.Null(s.P.Find("Branch_10"));
		Assert.Equal(LocalizationManager.Get("BONSAI_GROWTH_RANK_NAME_1"), s.RowLabel(1, 0, "Label_Growth_Rank"));
	}

	[Fact]
	public void TheSkyFollowsTheClock()
	{
		s.NewGame();
		s.P.Wait(10f);
		int hour = DateTime.Now.Hour;
		// Hours 17–18 give the evening colour, 19 to 6 black, and 7 to 16 the day colour.
		Color expected = hour >= 17 && hour <= 18 ? new Color(0.90588f, 0.58039f, 0f) : hour > 18 || hour < 7 ? Color.black : new Color(0.31764f, 0.74117f, 0.52941f);
		Assert.Equal(expected.ToString(), RenderSettings.skybox.GetColor("_Color1").ToString());
	}

	[Fact]
	public void ProgressIsSavedEveryTenSecondsAndOnQuit()
	{
		s.NewGame();
		s.Tap(5);
		s.P.Wait(10f);
		// The 10-second wait saves 5; the next 2 taps are kept only by the save on quit, so the
		// restart shows 7.
		Assert.Equal("5", PlayerPrefs.GetString(Constant.PREF_NAME_HEART_POINT));
		s.Tap(2);
		s.Restart();
		Assert.Equal("7", s.Hearts);
	}

	[Fact]
	public void EffectsDoubleEverySpanAndLargeNumbersGetSuffixes()
	{
		s.Returning(Session.Item(1, 0, 25), (Constant.PREF_NAME_HEART_POINT, "1234567"));
		Assert.Equal("51 / Tap", s.RowLabel(1, 0, "Label_Growth_Info"));
		Assert.Equal("189", s.RowLabel(1, 0, "Btn_Growth_LvUp/Label_BtnGrowthCost"));
		// 1234567 shows as "1.234 M": the digits are cut to three decimals, not rounded to 1.235.
		Assert.Equal("1.234 M", s.Hearts);
	}
}
