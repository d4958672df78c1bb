/*
 * Runs cloud save, cloud restore and user tag end to end against a local game server, then checks
 * both the game's popups and what the server now holds. Each test gets a fresh instance, so the
 * constructor starts the server and Dispose stops it around every test. Tests drive the game
 * through the Session helper and query the server over HTTP.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

// Cloud save, restore and user tag against the server stand-in, started here.
public class CloudTests : IDisposable
{
	readonly Session s = new Session();
	/// <summary>
	/// Static so one client serves every test instance; requests go to whichever server instance is
	/// running at the time.
	/// </summary>
	static readonly HttpClient http = new HttpClient();

	public CloudTests()
	{
		// The port comes from the same URL the game posts to, so the game and the test reach this
		// server.
		GameServer.Start(new Uri(Constant.SERVER_URL).Port);
	}

	public void Dispose()
	{
		s.Dispose();
		// Runs after the session is disposed, so the game has finished with the server before it
		// goes away.
		GameServer.Stop();
	}

	static Task<HttpResponseMessage> Get(string url)
	{
		return http.GetAsync(Constant.SERVER_URL + url);
	}

	void EarnAndSave(int taps)
	{
		s.Tap(taps);
		s.Click("Btn_Stop");
		s.Click("Btn_PopupMenuType_3_CloudSave");
	}

	[Fact]
	public async Task CloudSaveKeepsTheHeartsOnTheServer()
	{
		s.NewGame();
		EarnAndSave(5);
		Assert.Equal(LocalizationManager.Get("MSG_CLOUD_SAVE_OK"), s.Body(4));
		// The server keys saves by the device's stored UUID; the JSON stores hearts as a string,
		// hence "5".
		string json = await (await Get("get?uid=" + Uri.EscapeDataString(PlayerPrefs.GetString(Constant.PREF_NAME_UUID)))).Content.ReadAsStringAsync();
		Assert.Equal("5", JsonUtility.FromJson<SaveData>(json).jsonUtility_PREF_NAME_HEART_POINT);
	}

	[Fact]
	public void CloudRestoreBringsBackTheSavedGame()
	{
		s.Returning(Session.Item(1, 0, 3));
		EarnAndSave(5);
		s.Click("Btn_PopupMenu_Close");
		// A level 3 tap item pays 4 per tap: 5 taps saved 20, and 4 more taps make 36. The
		// 10-second wait makes the game save 36 locally, so the restore has a local save to
		// overwrite.
		s.Tap(4);
		s.P.Wait(10f);
		Assert.Equal("36", s.Hearts);

		s.Click("Btn_Stop");
		s.Click("Btn_PopupMenuType_3_CloudRestore");
		Assert.Equal(LocalizationManager.Get("POPUP_CLOUD_LOAD_CONFIRM_MSG"), s.Body(7));
		s.Click("Btn_PopupMenuType_7_Right");
		Assert.Equal("20", s.Hearts);
		Assert.Equal("Level 3", s.RowLabel(1, 0, "Label_Growth_1_Lv"));
	}

	[Fact]
	public async Task UserTagSavesUnderTheTagOnTheButton()
	{
		s.NewGame();
		s.Click("Btn_Stop");
		s.Click("Btn_PopupMenuType_3_UserTag");
		string tag = s.P.Find("Btn_PopupMenuType_3_UserTag/Label").GetComponent<UILabel>().text;
		Assert.StartsWith("Tag:", tag);
		Assert.Equal(string.Format(LocalizationManager.Get("MSG_USER_TAG_OK"), tag.Substring(4)), s.Body(4));
		// Substring(4) strips "Tag:"; the server must accept the tag it was given.
		Assert.True((await Get("usertag?himo=" + tag.Substring(4))).IsSuccessStatusCode);
	}

	[Fact]
	public void WithTheServerDownSaveAndRestoreTellTheFailure()
	{
		s.NewGame();
		GameServer.Stop();
		EarnAndSave(5);
		Assert.Equal(LocalizationManager.Get("MSG_CLOUD_SAVE_NG"), s.Body(4));
		s.Click("Btn_PopupMenu_Close");
		s.Click("Btn_Stop");
		s.Click("Btn_PopupMenuType_3_CloudRestore");
		s.Click("Btn_PopupMenuType_7_Right");
		Assert.Equal(LocalizationManager.Get("MSG_CLOUD_LOAD_NG"), s.Body(4));
		s.Click("Btn_PopupMenu_Close");
		// The failed save and restore leave the game running: 5 taps plus 1, at 1 heart each, make
		// 6.
		s.Tap();
		Assert.Equal("6", s.Hearts);
	}
}
