/*
 * Covers the daily mission board: the five titles with their progress, the completed-mission
 * badge, a reward paid once, and the reset when the day changes. The tests tap to advance
 * missions, let a second of play pass so the game refreshes, then read labels, the badge and
 * SaveData. A new day is simulated by writing yesterday's date into the daily-save pref before the
 * game saves and quits.
 */
using System;
using UnityEngine;
using Xunit;

// The daily mission board, rewards and the badge.
public class MissionTests : IDisposable
{
	readonly Session s = new Session();

	public void Dispose() => s.Dispose();

	[Fact]
	public void TheBoardShowsFiveMissionsWithTheirProgress()
	{
		s.NewGame();
		s.Tap(3);
		s.Click("Btn_MissionBoard");
		for (int i = 1; i <= 5; i++)
		{
			Assert.Equal(LocalizationManager.Get("MISSION_TITLE_" + i), s.P.Label("Mission_Daily_" + i + "/Label_Title"));
		}
		// Mission 2 counts toward 100 taps and mission 5 toward 500, so 3 taps show as 3 of each.
		Assert.Equal("3 / 100", s.P.Label("Mission_Daily_2/Label_Progress"));
		Assert.Equal("3 / 500", s.P.Label("Mission_Daily_5/Label_Progress"));
		// Formatting with an empty time gives the fixed prefix; the time left that follows changes
		// from run to run.
		Assert.StartsWith(string.Format(LocalizationManager.Get("MISSION_BOARD_LIMIT"), ""), s.P.Label("MenuType_6/Label_LimitTime"));
		s.Click("Btn_PopupMenu_Close");
		Assert.False(s.Active("Popup_Switch"));
	}

	[Fact]
	public void ADoneMissionRaisesTheBadgeAndPaysItsDiamondsOnce()
	{
		s.NewGame();
		// Each check comes after more than a second of play, so the game has a chance to update
		// the badge and the board.
		s.P.Wait(1.1f);
		s.Click("Btn_MissionBoard");
		Assert.False(s.Active("Btn_MissionBoard/BadgeObj"));
		Assert.False(s.Active("Mission_Daily_2/RewardMenu/Btn_Mission_RewardGet"));
		s.Click("Btn_PopupMenu_Close");

		s.Tap(100);
		s.P.Wait(1.1f);
		Assert.True(s.Active("Btn_MissionBoard/BadgeObj"));
		s.Click("Btn_MissionBoard");
		Assert.Equal(LocalizationManager.Get("MISSION_STATUS_1"), s.P.Label("Mission_Daily_2/Label_Status"));
		s.Click("Mission_Daily_2/RewardMenu/Btn_Mission_RewardGet");
		Assert.Equal("10", s.Dia);
		Assert.Equal(LocalizationManager.Get("MISSION_STATUS_2"), s.P.Label("Mission_Daily_2/Label_Status"));
		// A claimed reward's button no longer takes a click, so the 10 diamonds stay 10.
		Assert.False(s.P.Click("Mission_Daily_2/RewardMenu/Btn_Mission_RewardGet"));
		Assert.Equal("10", s.Dia);
	}

	[Fact]
	public void ANewDayResetsTheMissions()
	{
		s.NewGame();
		s.Tap(100);
		s.P.Wait(1.1f);
		s.Click("Btn_MissionBoard");
		s.Click("Mission_Daily_1/RewardMenu/Btn_Mission_RewardGet");
		s.Click("Mission_Daily_2/RewardMenu/Btn_Mission_RewardGet");
		// Claiming mission rewards leaves the login bonus field at 0.
		Assert.Equal(0, SaveData.Instance.jsonUtility_DAILY_LOGIN_BONUS);
		s.Click("Btn_PopupMenu_Close");
		// the day changes while the game is open: the interval save and the quit keep it new
		DateTime yesterday = DateTime.Now.AddDays(-1);
		// The pref packs the date as year, month and day digits, so yesterday's value is always
		// older than today's.
		PlayerPrefs.SetInt(Constant.PREF_NAME_DAILY_SAVE_DATE, yesterday.Year * 10000 + yesterday.Month * 100 + yesterday.Day);
		s.P.Wait(10.1f);
		s.P.Quit();

		s.Launch();
		Assert.Equal(new[] { 0, 0, 0, 0, 0 }, SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS);
		Assert.Equal(0, SaveData.Instance.jsonUtility_DAILY_TAP_COUNT);
		Assert.Equal("0", SaveData.Instance.jsonUtility_DAILY_PLAY_TIME);
		s.Click("Btn_MissionBoard");
		Assert.Equal("0 / 100", s.P.Label("Mission_Daily_2/Label_Progress"));
		Assert.True(s.Active("Mission_Daily_1/RewardMenu/Btn_Mission_RewardGet"));
	}
}
