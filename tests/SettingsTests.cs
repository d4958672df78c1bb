/*
 * Checks the settings popup switches, the privacy and notification links, sharing, the menu
 * accordion and VR mode, back-key quitting, the review popup, the home screen and the debug menu.
 * Opening the stop popup pauses time and closing it resumes, so several tests check
 * Time.timeScale. Effects outside the game, such as opened URLs, music, ads and quitting, are read
 * from StubOut.Lines, which the stubbed platform calls write to. The debug test reloads the game
 * twice and dismisses any offline-reward popup the reload brings.
 */
using System;
using UnityEngine;
using UnityStandardAssets.ImageEffects;
using Xunit;

// Settings, links, share, menus, VR, quit, review, home and the debug menu.
public class SettingsTests : IDisposable
{
	readonly Session s = new Session();

	public void Dispose() => s.Dispose();

	[Fact]
	public void SettingsSwitchesFlipAreSavedAndTakeEffect()
	{
		s.NewGame();
		s.Click("Btn_Stop");
		// The stop popup freezes time; closing it sets the scale back to 1.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal("\uF205", s.P.Label("Btn_PopupMenuType_3_BgmSwitch/Label"));
		s.Click("Btn_PopupMenuType_3_BgmSwitch");
		Assert.Contains("[bgm] stop", StubOut.Lines);
		// Muting stops the music and stores BgmMute as 1; the second click plays the main theme
		// again in a loop.
		Assert.Equal(1, PlayerPrefs.GetInt("BgmMute"));
		s.Click("Btn_PopupMenuType_3_BgmSwitch");
		Assert.Equal("[bgm] play bgm_main (loop)", StubOut.Lines.FindLast(l => l.StartsWith("[bgm]")));

		Assert.False(s.P.Find("Camera3D").GetComponent<Bloom>().enabled);
		s.Click("Btn_PopupMenuType_3_EcoSwitch");
		// The first eco click turns on bloom and 60 fps; the second drops to 30 fps, leaving
		// EcoQuality at 1.
		Assert.True(s.P.Find("Camera3D").GetComponent<Bloom>().enabled);
		Assert.Equal(60, Application.targetFrameRate);
		s.Click("Btn_PopupMenuType_3_EcoSwitch");
		Assert.Equal(30, Application.targetFrameRate);
		Assert.Equal(0, PlayerPrefs.GetInt("EcoQuality") - 1);

		s.Click("Btn_PopupMenu_Close");
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void PrivacyOpensItsPageAndNotificationTheDeviceSettings()
	{
		s.NewGame();
		s.Click("Btn_Stop");
		s.Click("Btn_PopupMenuType_3_Privacy");
		Assert.Contains("[url] " + Constant.PRIVACYPOLICY_URL, StubOut.Lines);
		s.Click("Btn_PopupMenuType_3_Notification");
		Assert.Contains("[device] open app settings", StubOut.Lines);
		// Time runs again, so these buttons leave the paused popup.
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void ShareHandsOnTheBonsaisTapValueAndRank()
	{
		s.Returning(Session.Item(1, 0, 2));
		s.Click("Btn_SnsShare");
		// A level 2 tap item gives a tap value of 3, shared with the rank 0 name.
		Assert.Contains("[share] " + string.Format(LocalizationManager.Get("SHARE_MESSAGE"), "3", LocalizationManager.Get("BONSAI_GROWTH_RANK_NAME_0")), StubOut.Lines);
	}

	[Fact]
	public void AccordionHidesTheMenusAndVrTurnsTheScreenUntilBack()
	{
		s.NewGame();
		s.Click("BtnMenuAccordionHide");
		Assert.True(s.Active("BtnMenuAccordionShow"));
		Assert.True(s.P.Find("ObservationCamera").GetComponent<ObservationCamera>().enabled);
		s.Click("Btn_GoogleVRCardBoard");
		Assert.True(s.Active("GoogleVR"));
		Assert.Equal(ScreenOrientation.LandscapeLeft, UnityEngine.Screen.orientation);
		s.P.Back();
		s.P.Wait(0.1f);
		Assert.False(s.Active("GoogleVR"));
		// Back leaves VR, returns to portrait and opens no popup; after the menus show again the
		// VR button stays hidden.
		Assert.Equal(ScreenOrientation.Portrait, UnityEngine.Screen.orientation);
		Assert.False(s.Active("Popup_Switch"));

		s.Click("BtnMenuAccordionShow");
		Assert.True(s.Active("BtnMenuAccordionHide"));
		Assert.False(s.Active("Btn_GoogleVRCardBoard"));
	}

	[Fact]
	public void BackKeyAsksBeforeQuitting()
	{
		s.NewGame();
		s.P.Back();
		Assert.Equal(LocalizationManager.Get("MSG_QUIT_CONFIRM"), s.Body(7));
		// The left button cancels the quit; the right one quits.
		s.Click("Btn_PopupMenuType_7_Left");
		Assert.False(s.Active("Popup_Switch"));
		s.P.Back();
		s.Click("Btn_PopupMenuType_7_Right");
		Assert.True(s.P.HasQuit);
		Assert.Contains("[app] quit", StubOut.Lines);
	}

	[Fact]
	public void TheReviewPopupOpensOnTheThirdLaunchAndClosesOnClick()
	{
		s.NewGame();
		// NewGame is the first launch, so the popup appears on the second restart.
		s.Restart();
		Assert.False(s.Active("popup_review"));
		s.Restart();
		Assert.True(s.Active("popup_review"));
		s.Click("popup_review");
		Assert.False(s.Active("popup_review"));
	}

	[Fact]
	public void HomeGoesToTheTitleAndStartComesBackWithEverythingKept()
	{
		s.Returning(Session.Item(1, 0, 1));
		s.Tap(3);
		s.Click("Btn_Stop");
		s.Click("Btn_Home");
		Assert.Contains("1_Top/Btn_Start/Label: Start", s.P.Screen());
		s.Click("Btn_Start");
		Assert.Equal("6", s.Hearts);
		Assert.Equal("Level 1", s.RowLabel(1, 0, "Label_Growth_1_Lv"));
	}

	[Fact]
	public void DebugMenuButtonsDoWhatTheySay()
	{
		s.Returning((Constant.PREF_NAME_HEART_POINT, "21"));
		s.Click("Btn_DebugMenusShow");
		Assert.True(s.Active("DebugMenus"));

		s.Click("Btn_DebugGrowthNext");
		Assert.Equal(1, PlayerPrefs.GetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD));
		s.Click("Btn_DebugHighQuality");
		Assert.Equal(Color.black, RenderSettings.ambientSkyColor);
		s.Click("Btn_DebugHighQuality");
		Assert.Equal(Color.white, RenderSettings.ambientSkyColor);
		s.Click("Btn_DebugHighQuality");
		Assert.True(s.P.Find("Camera3D").GetComponent<Bloom>().enabled);
		s.Click("Btn_DebugHeartAdd");
		// Heart add doubles the hearts (21 to 42) and sets diamonds to 100. High quality cycles
		// through three states, and time scale goes to 2 and back to 1 after two more clicks.
		Assert.Equal("42", s.Hearts);
		Assert.Equal("100", s.Dia);
		s.Click("Btn_DebugTimeScale");
		Assert.Equal(2f, Time.timeScale);
		s.Click("Btn_DebugTimeScale");
		s.Click("Btn_DebugTimeScale");
		Assert.Equal(1f, Time.timeScale);

		s.Click("Btn_DebugLevelHigh");
		Assert.Equal("Level 200", s.RowLabel(1, 0, "Label_Growth_1_Lv"));
		// Level high raises tap item 1_0 to 200 and also item 2_14.
		Assert.Equal(200, PlayerPrefs.GetInt(Constant.PREF_NAME_ITEMS_TYPE_VAL + "2_14"));
		// the reload may bring the offline reward of the new levels
		if (s.Active("Popup_Switch"))
		{
			s.Click("Btn_PopupMenuType_1_Left");
		}
		s.Click("Btn_DebugMenusShow");
		s.Click("Btn_DebugLevelHigh2");
		Assert.Equal("Level 2000", s.RowLabel(1, 0, "Label_Growth_1_Lv"));
		// Level high 2 sets level 2000 and saves hearts as "100".
		Assert.Equal("100", PlayerPrefs.GetString(Constant.PREF_NAME_HEART_POINT));

		if (s.Active("Popup_Switch"))
		{
			s.Click("Btn_PopupMenuType_1_Left");
		}
		s.Click("Btn_DebugMenusShow");
		s.Click("Btn_DebugGrowthReset");
		// Growth reset returns to level 0 and starts the tutorial.
		Assert.Equal(LocalizationManager.Get("TUTORIAL_MES_0"), s.Body(5));
		Assert.Equal("Level 0", s.RowLabel(1, 0, "Label_Growth_1_Lv"));
	}
}
