/*
 * Walks a new player through the tutorial pages in order. It checks each page's localized message,
 * that only the tab a page asks for opens, and that PlayerPrefs records the page number and
 * tutorial flag. It also covers the skip buttons and a restart partway through.
 */
using System;
using UnityEngine;
using Xunit;

// The tutorial pages and the one button each page lets through.
public class TutorialTests : IDisposable
{
	readonly Session s = new Session();

	public void Dispose() => s.Dispose();

	/// <summary>
	/// Checks that the message matches TUTORIAL_MES_ with the page number, then presses Next, so
	/// calls must follow the page order.
	/// </summary>
	void Page(int page)
	{
		Assert.Equal(LocalizationManager.Get("TUTORIAL_MES_" + page), s.Body(5));
		s.Click("Btn_MesNext");
	}

	[Fact]
	public void ANewPlayerIsWalkedThroughEveryPage()
	{
		s.Launch();
		for (int page = 0; page <= 3; page++)
		{
			Page(page);
		}
		Assert.False(s.Active("Popup_Switch"));

		// page 3: the bonsai to level 10; another tab does nothing
		s.Click("BtnItemTab_2");
		// While page 3 wants the bonsai, another tab stays closed.
		Assert.False(s.Active("ScrollView_Type2"));
		s.Tap(150);
		for (int i = 0; i < 10; i++)
		{
			s.LvUp(1, 0);
		}
		// Only the first [anim] line is compared: after ten level-ups it must be the island lid
		// opening.
		Assert.Equal("[anim] Sky_Island_Lid: openSeedFlg", StubOut.Lines.Find(l => l.StartsWith("[anim]")));
		Page(4);
		s.Click("BtnItemTab_3");
		Assert.False(s.Active("ScrollView_Type3"));
		s.Click("BtnItemTab_2");
		Page(5);
		// a restart opens tab 1, so the page asks for its tab again
		s.Restart();
		s.Click("BtnItemTab_2");
		Assert.True(s.Active("ScrollView_Type2"));
		s.Tap(30);
		for (int i = 0; i < 10; i++)
		{
			s.LvUp(2, 0);
		}
		Page(6);
		s.Click("BtnItemTab_4");
		Page(7);
		s.LvUp(4, 0);
		Page(8);
		s.Click("BtnItemTab_3");
		Page(9);
		s.Tap(10);
		s.LvUp(3, 0);
		Page(10);
		s.Click("Btn_Stop");
		Assert.False(s.Active("Popup_Switch"));
		s.Click("BtnItemTab_1");
		Page(11);
		s.Click("Btn_Skill_2");
		Page(12);
		// Passing the last page leaves the stored page number above 12.
		Assert.True(PlayerPrefs.GetInt(Constant.PREF_NAME_TUTORIAL_PAGE_NUM) > 12);

		s.Click("BtnItemTab_4");
		// Once the tutorial is done, tabs open freely.
		Assert.True(s.Active("ScrollView_Type4"));
	}

	[Fact]
	public void TutorialSkipEndsItAndTheNextStartLoadsTheSave()
	{
		s.Launch();
		s.Click("Btn_Skip");
		s.Tap(3);
		s.Click("Btn_TutorialSkip");
		s.Click("BtnItemTab_2");
		Assert.True(s.Active("ScrollView_Type2"));
		s.Restart();
		// Three taps gave three hearts, and the restart must load them from the save.
		Assert.Equal("3", s.Hearts);
		Assert.False(s.Active("Popup_Switch"));
	}

	[Fact]
	public void NextStepsTheFirstPagesAndSkipKeepsThePanelClosed()
	{
		s.Launch();
		Page(0);
		Assert.Equal(LocalizationManager.Get("TUTORIAL_MES_1"), s.Body(5));
		s.Click("Btn_Skip");
		Assert.False(s.Active("Popup_Switch"));
		s.Tap(10);
		// Skipping after page 0 leaves the stored page at 3 and sets the tutorial flag to 1.
		Assert.Equal(3, PlayerPrefs.GetInt(Constant.PREF_NAME_TUTORIAL_PAGE_NUM));
		Assert.False(s.Active("Popup_Switch"));
		Assert.Equal(1, PlayerPrefs.GetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG));
	}
}
