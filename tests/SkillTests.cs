/*
 * Tests the three skills, the charge meter with its rewarded video, cooldown while away, the
 * offline popup's video and tip balloons. ReadySkills stores each skill's charge as full before a
 * returning-player launch, so a test can fire a skill at once. The tests press skill buttons, then
 * check particles, sky colour, branch leaf values, income multipliers and labels as time passes.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Skills, the charge, the rewarded video and the balloons.
public class SkillTests : IDisposable
{
	readonly Session s = new Session();

	public void Dispose() => s.Dispose();

	// A returning player whose three skills have cooled down.
	void ReadySkills(params (string, object)[] more)
	{
		var prefs = new (string, object)[more.Length + 3];
		for (int i = 0; i < 3; i++)
		{
			// Key suffixes 0_ to 2_ match the three skills; 200 counts as fully charged.
			prefs[i] = (Constant.PREF_NAME_SKILL_EACH_CHARGE_PROGRESS + i + "_", 200f);
		}
		// Extra prefs go after the three skill entries.
		more.CopyTo(prefs, 3);
		s.Returning(prefs);
		// One second lets the buttons pick up the ready state.
		s.P.Wait(1f);
	}

	[Fact]
	public void AReadySkillRunsForItsTimeThenCoolsDown()
	{
		s.NewGame();
		// From a new game, skill 1 is ready after 61 seconds.
		s.P.Wait(61f);
		Assert.Equal(string.Format(LocalizationManager.Get("STATUS_MES_STANDBY_SKILL_1"), LocalizationManager.Get("SKILL_NAME_1")), s.P.Label("StatusMenus/BtnStatusBalloon_Id_1/Label"));
		Assert.Equal(LocalizationManager.Get("SKILL_STATUS_READY"), s.P.Label("Btn_Skill_1/Label"));

		s.Click("Btn_Skill_1");
		Assert.True(s.Active("Skill_WorldParticle_FireFly"));
		Assert.Equal(Color.black.ToString(), RenderSettings.skybox.GetColor("_Color1").ToString());
		Assert.Equal(1, SaveData.Instance.jsonUtility_DAILY_SKILL_USE_COUNT);
		// Fireflies end within 31 seconds; the button then shows cooldown as a percentage, and
		// clicking it does nothing.
		s.P.Wait(31f);
		Assert.False(s.Active("Skill_WorldParticle_FireFly"));
		Assert.EndsWith("%", s.P.Label("Btn_Skill_1/Label"));

		s.Click("Btn_Skill_1");
		Assert.False(s.Active("Skill_WorldParticle_FireFly"));
	}

	[Fact]
	public void RainDoublesTapsAndMultipliesAutoIncomeAndPickupsByTen()
	{
		ReadySkills(Session.Item(1, 0, 10), Session.Item(2, 0, 1), Session.Item(4, 0, 1), Session.Item(3, 0, 1));
		s.Click("Btn_Skill_2");
		Assert.True(s.Active("Skill_Particle_Rain"));
		s.P.Tap();
		// Tap level 10 pays 11, which rain doubles to 22; auto income of 4 becomes 40; a heart
		// sphere's 6 becomes 60.
		Assert.Contains(": + 22", s.P.Screen());
		s.P.Wait(1.1f);
		Assert.Equal("+40", s.P.Label("Label_PlusHeartPoint"));
		UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Bonsai/TouchObj/Heart_Sphere"));
		s.P.Touch("Heart_Sphere(Clone)");
		Assert.Contains(": + 60", s.P.Screen());
	}

	[Fact]
	public void FirefliesMarkTheLeafiestBranchAndTheCameraLooksAtIt()
	{
		ReadySkills();
		// 19 leaves make branch 3 the leafiest, so the fireflies mark it with scissors and the
		// camera faces it.
		s.P.Find("LSystemGenObj").GetComponent<LSystemsGen>().senteiEvent(3, 19f);
		Transform cam = s.P.Find("Camera3D").transform;
		s.Click("Btn_Skill_1");
		Transform branch = s.P.Find("Branch_3").transform;
		Assert.NotNull(branch.Find("ScissorsObj"));
		Assert.Equal(Quaternion.LookRotation(branch.position - cam.position).eulerAngles.ToString(), cam.rotation.eulerAngles.ToString());
		s.P.Wait(3f);
		// After 3 seconds the camera has stopped facing the branch; touching the branch removes
		// the scissors.
		Assert.NotEqual(Quaternion.LookRotation(branch.position - cam.position).eulerAngles.ToString(), cam.rotation.eulerAngles.ToString());

		s.P.Touch("Branch_3");
		Assert.Null(branch.Find("ScissorsObj"));
	}

	[Fact]
	public void AuroraDoublesTheLeavesOfEveryLeafyBranchUpToTwenty()
	{
		ReadySkills();
		LSystemsGen tree = s.P.Find("LSystemGenObj").GetComponent<LSystemsGen>();
		tree.senteiEvent(0, 7f);
		tree.senteiEvent(1, 12f);
		tree.senteiEvent(2, 1f);
		s.Click("Btn_Skill_3");
		Assert.True(s.Active("Skill_Particle_Aurora"));
		Assert.Equal(14f, s.P.Find("Branch_0").GetComponent<TouchObjParam>().objectVal);
		Assert.Equal(20f, s.P.Find("Branch_1").GetComponent<TouchObjParam>().objectVal);
		// 7 doubles to 14 and 12 caps at 20, while a single leaf stays 1; the tree's LeafVal
		// records the cap.
		Assert.Equal(1f, s.P.Find("Branch_2").GetComponent<TouchObjParam>().objectVal);
		Assert.Equal(20f, s.P.Find("LSystemGenObj").GetComponent<LSystemsB>().read.LeafVal[1]);
	}

	[Fact]
	public void AFullChargeOffersAVideoThatMakesEverySkillReady()
	{
		// A charge of 300 is full, so the charge button offers the video.
		s.Returning((Constant.PREF_NAME_SKILL_CHARGE_PROGRESS, 300f));
		s.P.Wait(1.1f);
		Assert.Equal(LocalizationManager.Get("SKILL_CHARGE_FULL"), s.P.Label("Btn_Skill_Charge/Label"));
		s.Click("Btn_Skill_Charge");
		Assert.Equal(LocalizationManager.Get("MSG_SKILL_CHARGE"), s.Body(2));
		s.Click("Btn_PopupMenuType_2_Right");
		Assert.Contains("[ad] rewarded video played", StubOut.Lines);
		s.P.Wait(1.1f);
		for (int i = 1; i <= 3; i++)
		{
			Assert.Equal(LocalizationManager.Get("SKILL_STATUS_READY"), s.P.Label("Btn_Skill_" + i + "/Label"));
			Assert.NotNull(s.P.Label("StatusMenus/BtnStatusBalloon_Id_" + i + "/Label"));
		}
		// After the video every skill is ready, and the charge meter starts over.
		Assert.EndsWith("%", s.P.Label("Btn_Skill_Charge/Label"));
	}

	[Fact]
	public void SkillsCoolDownWhileTheGameIsAway()
	{
		s.NewGame();
		s.ComeBackLater(Constant.PREF_NAME_PROGRESS_TIME, 100);
		s.P.Wait(1.1f);
		Assert.Equal(LocalizationManager.Get("SKILL_STATUS_READY"), s.P.Label("Btn_Skill_1/Label"));
		Assert.Equal(LocalizationManager.Get("SKILL_STATUS_READY"), s.P.Label("Btn_Skill_2/Label"));
		// 100 seconds away readies skills 1 and 2, but skill 3 needs longer.
		Assert.EndsWith("%", s.P.Label("Btn_Skill_3/Label"));
	}

	[Fact]
	public void TheOfflinePopupsVideoPaysTheRewardOnceMore()
	{
		s.Returning(Session.Item(1, 0, 10), Session.Item(2, 0, 1));
		s.ComeBackLater(Constant.PREF_NAME_PROGRESS_TIME, 100);
		long reward = long.Parse(s.Body(1).Substring(s.Body(1).IndexOf('♥') + 1).TrimEnd('.'));
		long before = long.Parse(s.Hearts);
		s.Click("Btn_PopupMenuType_1_Right");
		// one auto tick of 2 may fall in the click's wait
		Assert.InRange(long.Parse(s.Hearts) - before, reward, reward + 2);
	}

	[Fact]
	public void TipBalloonsComeFromTheStrings()
	{
		s.NewGame();
		// The first tip is shown by 45.5 seconds and is gone 6 seconds later.
		s.P.Wait(45.5f);
		string tip = s.P.Label("Balloon/BtnBalloonSlide/Label");
		Assert.Contains(tip, Enumerable.Range(1, 5).Select(i => LocalizationManager.Get("BALLOON_MESSAGE_1_" + i)));
		s.P.Wait(6f);
		Assert.Null(s.P.Label("Balloon/BtnBalloonSlide/Label"));
	}
}
