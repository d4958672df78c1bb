/*
 * Drives the main play scene: it holds item levels, point totals, skill timers and UI references,
 * and runs the per-frame loop that handles taps, periodic point gains, saves, spawns and skill
 * state. On the Title scene, Start only switches to the top menu and returns. Otherwise it builds
 * initial data, restores progress and opens the "2_Play" menu, and Update, OnApplicationPause and
 * OnApplicationQuit do nothing unless selectedMenu is "2_Play". LevelUpObjEvent spawns, parents
 * and grows stage objects by item type and level, using addModeFlg and type to tell a first level
 * from an earlier one and a live change from an immediate one. Camera zoom limits only widen
 * through ZoomAnimEvent, and DayAndNightEvent recolours the skybox from the clock or from a
 * tutorial-chosen time of day.
 */
using UnityEngine;
using System;

public partial class GameManager : MonoBehaviour {

	#region フィールド
	//インスペクターで設定
	public GameObject popupMenu;
	public GameObject cam3D;
	public GameObject camEvent3D;
	public GameObject camera3dObservationObj;
	public GameObject mainStageObj;
	public GameObject secondIslandStageObj;
	public GameObject thirdIslandStageObj;
	public GameObject fourthIslandStageObj;
	public GameObject particleStageObj;
	public GameObject googleVRObj;
	public GameObject lSystemGenObj;

	//アイテムレベル
	int[] tapItemLv = new int[1];
	/// <summary>
	/// Level slots per item number: 15 auto items and 12 each of pickup and collection items,
	/// matching the lengths of the coefficient tables below, which are indexed by the same item
	/// number.
	/// </summary>
	int[] autoItemLv = new int[15];
	int[] pickupItemLv = new int[12];
	int[] collectionItemLv = new int[12];

	//効果とコストの係数
	float tapItemLvCoefficient = 1f;
	/// <summary>
	/// Tap has a single slot, so its effect and cost coefficients are single floats rather than
	/// tables.
	/// </summary>
	float costTapItemLvCoefficient = 5f;
	/// <summary>
	/// One entry per auto item, indexed like autoItemLv. Costs climb far faster than effects: slot
	/// 0 costs 10 for an effect of 1, and slot 14 costs 2000000000 for 300000. That largest cost
	/// sits just under int.MaxValue (2147483647), so an int table cannot take a larger entry.
	/// </summary>
	int[] autoItemLvCoefficient = { 1, 3, 8, 20, 50, 120, 300, 700, 1600, 4000, 9000, 20000, 50000, 120000, 300000 };
	int[] costAutoItemLvCoefficient = { 10, 60, 300, 1500, 7000, 30000, 120000, 500000, 2000000, 8000000, 30000000, 120000000, 400000000, 1000000000, 2000000000 };
	/// <summary>
	/// Twelve entries each, indexed like pickupItemLv; the top cost is also 2000000000, near the
	/// int limit.
	/// </summary>
	int[] pickupItemLvCoefficient = { 5, 12, 30, 70, 160, 400, 900, 2000, 5000, 12000, 30000, 70000 };
	int[] costPickupItemLvCoefficient = { 50, 400, 3000, 20000, 120000, 700000, 4000000, 20000000, 100000000, 400000000, 1000000000, 2000000000 };
	//ダイヤで購入（最初の装飾はチュートリアルで無料）
	int[] costCollectionItemLvCoefficient = { 0, 10, 20, 30, 40, 50, 60, 80, 100, 120, 150, 200 };

	//ポイント
	BigInteger heartPoint = new BigInteger ("0", 10);
	/// <summary>
	/// Point totals are BigInteger values built from base-10 strings; the per-tap, per-auto and
	/// pickup gains start at 1, the totals at 0.
	/// </summary>
	BigInteger diaPoint = new BigInteger ("0", 10);
	BigInteger plusTapPoint = new BigInteger ("1", 10);
	BigInteger plusAutoPoint = new BigInteger ("1", 10);
	BigInteger pickItemPlusPoint = new BigInteger ("1", 10);
	BigInteger returnRewardHeartPoint = new BigInteger ("0", 10);
	int animalCnt = 0;

	//スキル（0:クールダウン中 1:使用可能 2:発動中）
	int[] skillStatus = new int[3];
	/// <summary>
	/// Per-skill timers share index 0..2 with skillStatus. Cooldown limits are 60, 90 and 120
	/// seconds for skills 0, 1 and 2, while every skill stays active for the shared 30-second
	/// skillActiveTimeLimit.
	/// </summary>
	float[] skillCoolDownTime = new float[3];
	float[] skillCoolDownTimeLimit = { 60f, 90f, 120f };
	float[] skillActiveTime = new float[3];
	float skillActiveTimeLimit = 30f;
	/// <summary>
	/// A separate charge timer fills to 300 seconds while skillChargeStatus is 0 and then sets it
	/// to 1; Update never sets it back to 0.
	/// </summary>
	float skillChargeCoolDownTime = 0;
	float skillChargeCoolDownTimeLimit = 300f;
	int skillChargeStatus = 0;

	//ミッション（ログイン、タップ、スキル、プレイ時間、タップ）
	long[] missionTarget = { 1, 100, 1, 600, 500 };
	int[] missionRewardDia = { 5, 10, 10, 10, 20 };
	/// <summary>
	/// Set when any mission status changes from 0 to 1 during the per-second check; nothing here
	/// clears it.
	/// </summary>
	bool missionAlertFlg = false;

	//UI
	string selectedMenu = string.Empty;
	GameObject comboLabelObj;
	UILabel comboLabel;
	GameObject heartPointParentObj;
	UILabel heartPointLabel;
	UILabel diaPointLabel;
	GameObject MenusObj;
	GameObject skillsMenuObj;
	GameObject skillStatusObj;
	GameObject BtnMenuAccordion;
	GameObject tabsObj;
	GameObject StatusUIParentObj;
	GameObject BalloonParentObj;
	GameObject DebugMenusObj;
	GameObject[] ScrollViewTypeObjs = new GameObject[4];
	int selectTab = 1;
	int popupMode = 0;
	int gameMode = 0;
	bool debugMenuShow = false;
	int debugTypeCnt = 0;
	int statusBalloonCnt = 0;
	/// <summary>
	/// Seconds left during which scene taps are ignored. It is counted down with unscaled time, so
	/// a time scale of 0 does not stop the countdown.
	/// </summary>
	float onClickingTime = 0;
	int renzokuLvUpCnt = 0;
	int lastItemNum = -1;
	int lastItemType = -1;

	//チュートリアル
	int tutorialSelectPageNum = 0;
	int tutorialTapCount = 0;
	string tutorialLimitBtnName = string.Empty;

	//時間
	int gameStatus = 0;
	long now = 0;
	/// <summary>
	/// Seconds between autoPoint calls. The time fields below are accumulators that Update advances
	/// by Time.deltaTime.
	/// </summary>
	float autoPointSpan = 1.0f;
	float autoPointTime = 0;
	float intervalSaveTime = 0;
	float pickUpHeartTime = 0;
	float balloonTime = 0;
	float secondTime = 0;
	//レビューをお願いする起動回数
	const int REVIEW_PLAY_COUNT = 3;
	#endregion

	#region Unityメッセージ
	/// <summary>
	/// On the Title scene, Start shows only the top menu and returns, skipping all play setup
	/// below.
	/// </summary>
	void Start ()
	{
		if (Application.loadedLevelName == "Title") {
			NguiMenuSwitch ("1_Top");
			return;
		}

		InitDataGen ();
		//既存プレイヤーの盆栽はここで生成する
		lSystemGenObj = GameObject.Find ("LSystemGenObj");
		// Reuses a generator already in the scene, found by name, and instantiates the LSystemB
		// prefab only when none exists. Naming the copy lets the next Find locate it instead of
		// creating a second one.
		if (!lSystemGenObj) {
			GameObject lSystemObj = (GameObject)Resources.Load ("Prefabs/Bonsai/Gen/LSystemB");
			lSystemGenObj = Instantiate (lSystemObj, lSystemObj.transform.position, Quaternion.identity);
			lSystemGenObj.name = "LSystemGenObj";
		}
		tutorialSelectPageNum = PlayerPrefs.GetInt (Constant.PREF_NAME_TUTORIAL_PAGE_NUM, 0);
		//タブ1で始まるので、別のタブで操作するページはタブを選ぶページからやり直す
		if (tutorialSelectPageNum == 5 || tutorialSelectPageNum == 7 || tutorialSelectPageNum == 9) {
			tutorialSelectPageNum--;
		}

		//起動回数
		int playCount = PlayerPrefs.GetInt (Constant.PREF_NAME_PLAY_COUNT, 0) + 1;
		PlayerPrefs.SetInt (Constant.PREF_NAME_PLAY_COUNT, playCount);
		PlayerPrefs.Save ();

		// now is set before the play menu opens and data loads, so the field holds the current
		// time when those calls run.
		now = TimeUtil.GetUnixTime (DateTime.Now);
		NguiMenuSwitch ("2_Play");
		initDataLoad (0);
		UiHeartPointUpdate ();
		UiDiaPointUpdate ();
		// Equality rather than >= makes the review popup fire on the third launch only.
		if (playCount == REVIEW_PLAY_COUNT) {
			ReviewPopup (true);
		}
		//チュートリアル中は今のページを表示
		if (tutorialSelectPageNum < 12) {
			TutorialPopup (true);
		}
		EcoMode ();
		Sound.PlayBgm ("bgm_main", true);
	}

	void Update ()
	{
		// Outside the play menu, no input, timers or skills advance.
		if (selectedMenu != "2_Play") {
			return;
		}
		now = TimeUtil.GetUnixTime (DateTime.Now);

		//戻るキー
		if (Input.GetKeyDown (KeyCode.Escape)) {
			// Escape first leaves the VR view if it is showing. Only when there is no VR view and
			// no open popup does it open the quit confirmation through Popups with mode 8.
			if (googleVRObj && googleVRObj.activeSelf) {
				StartCoroutine (changeCardBoard (false));
			} else if (popupMode == 0) {
				Popups (true, 8, 0, LocalizationManager.Get ("MSG_QUIT_CONFIRM"));
			}
		}

		//ボタン押下直後とポップアップ中はタップしない
		if (onClickingTime > 0) {
			onClickingTime -= Time.unscaledDeltaTime;
		} else if (popupMode == 0) {
			// obj3DTouchPoint is tried first, and screenTouchPoint runs only when it returns
			// false, so one touch is not handled by both.
			if (!obj3DTouchPoint ()) {
				screenTouchPoint ();
			}
		}

		// The timers below use scaled deltaTime, so they slow or stop with Time.timeScale, unlike
		// the click countdown above.
		float deltaTime = Time.deltaTime;
		autoPointTime += deltaTime;
		if (autoPointTime >= autoPointSpan) {
			// Subtracting the span keeps the overshoot: with span 1.0, a frame reaching 1.3 fires
			// autoPoint and leaves 0.3. Only one call happens per frame, so a 2.5-second frame
			// fires once and the leftover 1.5 fires again on the next frame.
			autoPointTime -= autoPointSpan;
			autoPoint ();
		}
		intervalSaveTime += deltaTime;
		if (intervalSaveTime >= 10f) {
			// Every 10 seconds the game saves through IntervalSave(1) and SaveData, then advances
			// bonsai growth. The remainder is kept, as with the auto-point timer.
			intervalSaveTime -= 10f;
			IntervalSave (1);
			SaveData.Instance.Save ();
			BonsaiGrowthUpdate ();
			//夜のスキル中は空を変えない
			if (skillStatus [0] != 2 && skillStatus [2] != 2) {
				DayAndNightEvent (0);
			}
		}
		pickUpHeartTime += deltaTime;
		if (pickUpHeartTime >= 20f) {
			// Unlike the timers above, this one resets to 0 and drops any overshoot, so pickup
			// hearts spawn every 20 seconds or slightly more.
			pickUpHeartTime = 0;
			PickUpHeartGen ();
		}
		balloonTime += deltaTime;
		if (balloonTime >= 45f) {
			balloonTime = 0;
			// Random.Range with int arguments excludes the upper bound, so the second argument is
			// 1 to 5.
			BallonAdd (1, UnityEngine.Random.Range (1, 6));
		}

		//スキルの発動時間とクールダウン
		for (int i = 0; i < 3; i++) {
			if (skillStatus [i] == 2) {
				skillActiveTime [i] += deltaTime;
				if (skillActiveTime [i] >= skillActiveTimeLimit) {
					skillActiveTime [i] = 0;
					skillCoolDownTime [i] = 0;
					skillStatus [i] = 0;
					skillSpawnEvent ();
				}
			} else if (skillStatus [i] == 0) {
				skillCoolDownTime [i] += deltaTime;
				if (skillCoolDownTime [i] >= skillCoolDownTimeLimit [i]) {
					skillCoolDownTime [i] = skillCoolDownTimeLimit [i];
					skillStatus [i] = 1;
					StatusBallonAdd (i + 1, "", 1);
				}
			}
		}
		// The charge timer only advances in state 0 and is clamped to 300 when it flips to 1.
		if (skillChargeStatus == 0) {
			skillChargeCoolDownTime += deltaTime;
			if (skillChargeCoolDownTime >= skillChargeCoolDownTimeLimit) {
				skillChargeCoolDownTime = skillChargeCoolDownTimeLimit;
				skillChargeStatus = 1;
			}
		}

		//1秒ごとにスキル表示とミッションのバッジ
		secondTime += deltaTime;
		// This throttle resets to 0, so the checks below run about once per second whatever the
		// frame rate.
		if (secondTime >= 1f) {
			secondTime = 0;
			foreach (Transform skillBtn in skillsMenuObj.transform) {
				UiSkillUpdate (skillBtn.gameObject, false);
			}
			for (int j = 1; j <= 5; j++) {
				// The status is read before UiMissionUpdate so that a change it makes from 0 to 1
				// can be caught. Only that transition lights the mission board badge and sets
				// missionAlertFlg.
				int beforeStatus = SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS [j - 1];
				UiMissionUpdate (null, 0, j, false);
				if (beforeStatus == 0 && SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS [j - 1] == 1) {
					missionAlertFlg = true;
					popupMenu.transform.Find ("2_Play/Meters/Btn_MissionBoard/BadgeObj").gameObject.SetActive (true);
				}
			}
		}
	}

	/// <summary>
	/// Pausing refreshes now, then saves with IntervalSave(0) and SaveData. Resuming reloads with
	/// initDataLoad(1) and redraws the heart total.
	/// </summary>
	void OnApplicationPause (bool pauseStatus)
	{
		if (selectedMenu != "2_Play") {
			return;
		}
		if (pauseStatus) {
			now = TimeUtil.GetUnixTime (DateTime.Now);
			IntervalSave (0);
			SaveData.Instance.Save ();
		} else {
			initDataLoad (1);
			UiHeartPointUpdate ();
		}
	}

	/// <summary>
	/// Quitting saves the same way as pausing, after refreshing now.
	/// </summary>
	void OnApplicationQuit ()
	{
		if (selectedMenu != "2_Play") {
			return;
		}
		now = TimeUtil.GetUnixTime (DateTime.Now);
		IntervalSave (0);
		SaveData.Instance.Save ();
	}
	#endregion

//TAP/AUTO/PICKUPのアイテムレベルに応じたイベント処理
private void LevelUpObjEvent(int itemType,int itemNum,bool addModeFlg = false,int type = 0)
{
	//TAPアイテム
	if(itemType == 1)
	{
		// Dispatches on itemType: 1 is tap, 2 auto, 3 pickup and 4 collection. Objects spawn when
		// the level equals exactly the first level (10 for tap, 1 for the others), or at any level
		// past it when addModeFlg is set, so calls can recreate objects for levels reached
		// earlier. type 0 plays sounds, effects and tweens, and type 1 writes final transforms at
		// once.
		float toZoomOutLimit = camera3dObservationObj.GetComponent<ObservationCamera>().cameraMaxZoomOut;
		if(tapItemLv[itemNum] >= 0 && tapItemLv[itemNum] < 10)
		{
			toZoomOutLimit = -80;
		}
		else if(tapItemLv[itemNum] >= 10 && autoItemLv[11] > 0)
		{
			toZoomOutLimit = -80;
		}				
		else if(tapItemLv[itemNum] >= 10 && collectionItemLv[7] > 0)
		{
			toZoomOutLimit = -70;
		}	
		else if(tapItemLv[itemNum] >= 10 && collectionItemLv[5] > 0)
		{
			toZoomOutLimit = -54;
		}	
		else if(tapItemLv[itemNum] >= 10 && autoItemLv[5] > 0)
		{
			toZoomOutLimit = -42;
		}	
		else if(tapItemLv[itemNum] == 10)
		{				
			toZoomOutLimit = -36;
			// The tutorial-style zoom (type 1) runs only when the level is exactly 10 and no
			// branch above matched, meaning none of auto items 5 and 11 or collection items 5 and
			// 7 has been bought.
			ZoomAnimEvent(toZoomOutLimit,1);
		}
		else
		{
			toZoomOutLimit = -28;
		}					


		// Find returns null once the lid has been destroyed, so later calls at level 10 or above
		// skip this. The lid is removed 5 seconds after its opening trigger is set.
		if(tapItemLv[itemNum] == 10 || (addModeFlg && tapItemLv[itemNum] >= 10) )
		{ 
			//種発生＋ 
			if(mainStageObj.transform.Find("Sky_Island_Lid"))
			{	
                GameObject skyIslandLidObj = mainStageObj.transform.Find("Sky_Island_Lid").gameObject;
                if(skyIslandLidObj && skyIslandLidObj.GetComponent<Animator>())
                {
                    skyIslandLidObj.GetComponent<Animator>().SetTrigger("openSeedFlg");	
                    Destroy(skyIslandLidObj,5.0f);
                } 
            }
		}

		//タッチレベルが上がり、チュートリアル目的中の場合
		if(tutorialSelectPageNum == 3 && tapItemLv[itemNum] >= 10)
		{
			// Tutorial page 3 advances once the tap level reaches 10.
			TutorialEventCheck();
		}
		//アニメーション＋オブジェクト生成（Level1アップ時）

		GameObject tapEffect = (GameObject)Resources.Load("Prefabs/Effects/Vendor/RingImpactGreen_GOOD_TapItemLvUp");
		// The ring effect is instantiated on every tap-branch call, whatever the level, and
		// destroyed after 1 second.
		GameObject tapEffectObj =  Instantiate(tapEffect, tapEffect.transform.position, Quaternion.Euler(0,0,0));
		Destroy(tapEffectObj,1.0f);

	}
    else if (itemType == 2)
    {
		//第1島、第2島チュートリアルで使うイベント（）アイテム生成(森オート)
		if(tutorialSelectPageNum == 5 && autoItemLv[0] >= 10)
		{
			// Tutorial page 5 advances once auto item 0 reaches level 10, whichever auto item
			// triggered this call.
			TutorialEventCheck();
		}

		//滝オート
		if(itemNum == 4)
		{
			// Auto items 4, 5, 10, 12, 13 and 14 add scenery at their first level; other auto item
			// numbers act only through the growth loop below.
			if(autoItemLv[itemNum] == 1 || (addModeFlg && autoItemLv[itemNum] > 0) )
			{ 
				GameObject obj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateAutoObj/Item_Obj_Auto_WaterFall");
				GameObject createObj =  Instantiate(obj, obj.transform.position, obj.transform.rotation);
				if(mainStageObj)
				{
					// The copy is reparented under the main stage and given the prefab's local
					// position and scale, so it sits relative to the stage. Without mainStageObj
					// it stays unparented and no sound plays.
					createObj.transform.parent = mainStageObj.gameObject.transform;
					createObj.transform.localPosition = obj.transform.localPosition;
					createObj.transform.localScale = obj.transform.localScale;
					if(type == 0)
					{
						//効果音
						Sound.PlaySe("se_pon_1",-1,0.7f);
					}
					Sound.PlaySe("se_waterfall_1",-1,0.7f);
				}
			}
		}
		//何もしないで空に浮いてる島
		else if(itemNum == 5)
		{
			if(autoItemLv[itemNum] == 1 || (addModeFlg && autoItemLv[itemNum] > 0) )
			{ 
				GameObject obj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateAutoObj/Item_Obj_Auto_skyMinIsland");
				GameObject createObj =  Instantiate(obj, obj.transform.position, obj.transform.rotation);
				if(mainStageObj)
				{
					createObj.transform.parent = mainStageObj.gameObject.transform;
					createObj.transform.localPosition = obj.transform.localPosition;
					createObj.transform.localScale = obj.transform.localScale;
					if(type == 0)
					{
						//効果音
						Sound.PlaySe("se_pon_1",-1,0.7f);
						// Widens the zoom limit to -40, unless it is already wider, only on a live
						// level-up, not when restoring.
						ZoomAnimEvent(-40,0);
					}
				}
			}
		}
		//常設オート2（第2諸島の追加）
		else if(itemNum == 10)
		{
			if(autoItemLv[itemNum] == 1 || (addModeFlg && autoItemLv[itemNum] > 0) )
			{ 
				// Auto item 10 shows the fourth island stage instead of spawning a prefab; the
				// sound plays only on a live level-up.
				fourthIslandStageObj.SetActive(true);
				if(type == 0)
				{		
					Sound.PlaySe("se_water_zankyou",-1,0.7f);
				}
			}
		}
		//月オート 
		else if(itemNum == 12)
		{
			if(autoItemLv[itemNum] == 1 || (addModeFlg && autoItemLv[itemNum] > 0) )
			{ 
				GameObject obj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateAutoObj/Item_Obj_Auto_Moon");
				// The moon and saturn copies are left unparented at the prefab's world position
				// and rotation.
				Instantiate(obj, obj.transform.position, obj.transform.rotation);
			}	
		}							
		//土星オート
		else if(itemNum == 13)
		{
			if(autoItemLv[itemNum] == 1 || (addModeFlg && autoItemLv[itemNum] > 0) )
			{ 					
				GameObject obj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateAutoObj/Item_Obj_Auto_Saturn");
				Instantiate(obj, obj.transform.position, obj.transform.rotation);	
			}	
		}	
		//第4諸島
		else if(itemNum == 14)
		{
			if(autoItemLv[itemNum] == 1 || (addModeFlg && autoItemLv[itemNum] > 0) )
			{ 

				GameObject obj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateAutoObj/Item_Obj_Auto_GoldMounten");
				GameObject createObj =  Instantiate(obj, obj.transform.position, obj.transform.rotation);
				if(mainStageObj)
				{
					createObj.transform.parent = mainStageObj.gameObject.transform;
					createObj.transform.localPosition = obj.transform.localPosition;
					createObj.transform.localScale = obj.transform.localScale;
				}
			}	
		}	
        
		// The growth loop runs on every auto-branch call, whatever the level. It finds objects
		// tagged GrowthAutoObj whose TouchObjParam has objectType 400 and objectId equal to
		// itemNum, so each auto item grows only its own objects, and several objects may match.
		GameObject[] growthAutoObjs = GameObject.FindGameObjectsWithTag("GrowthAutoObj");
		foreach (GameObject objectItem in growthAutoObjs)
		{
			if(objectItem.GetComponent<TouchObjParam>())
			{	
				if(objectItem.GetComponent<TouchObjParam>().objectType == 400)
				{									

					if(itemNum == objectItem.GetComponent<TouchObjParam>().objectId)
					{			
						//ゆれくん
						if(objectItem.GetComponent<TouchObjParam>().objectId  == 0 )
						{									
							//アイテムの成長処理
							float toScale = 0.5f;
							if(autoItemLv[itemNum] <= 40)
							{
								// Level 20 gives 0.5 + 0.2 = 0.7. At 40 the formula reaches 0.9,
								// which is also the cap used above 40, so growth has no jump.
								toScale = 0.5f + (autoItemLv[itemNum] * 0.01f);
							}
							else
							{
								toScale = 0.9f;
							}

							//金のなる木追加時
							if(type == 0)
							{
								// type 0 tweens all three axes over 1 second and plays growth
								// effect 2, type 1 sets the scale directly, and any other type
								// leaves the object as it is. The cases below follow the same
								// pattern.
								iTween.ScaleTo(objectItem, iTween.Hash("x",toScale, "y",toScale,"z",toScale,"easeType", "easeOutQuad", "time", 1.0f));
								GenerateEffect(objectItem.transform, 2);
							}
							else if(type == 1)
							{
								objectItem.transform.localScale = new Vector3(toScale, toScale, toScale);
							}
						}
						//ユレハンドくん
						else if(objectItem.GetComponent<TouchObjParam>().objectId == 1)
						{
							//アイテムの成長処理
							float toScale = 0.5f;
							if(autoItemLv[itemNum] <= 19)
							{
								// Level 10 gives 0.75. At 19 the formula gives 0.975, and from
								// level 20 the cap of 1.0 applies; only the y axis changes.
								toScale = 0.5f + (autoItemLv[itemNum] * 0.025f);
							}
							else
							{
								toScale = 1.0f;
							}	
							//金のなる木追加時
							if(type == 0)
							{
								iTween.ScaleTo(objectItem, iTween.Hash("y",toScale, "easeType", "easeOutQuad", "time", 1.0f));	
								GenerateEffect(objectItem.transform, 2);
							}		
							else if(type == 1)
							{
								objectItem.transform.localScale = new Vector3(objectItem.transform.localScale.x, toScale, objectItem.transform.localScale.z);
							}																
						}
						//ゆれキャッチくん
						else if(objectItem.GetComponent<TouchObjParam>().objectId == 2 )
						{
							//アイテムの成長処理
							float toYPos = -11.37f;
							if(autoItemLv[itemNum] <= 19)
							{
								// Local y rises 0.1 per level: level 19 reaches -11.37 + 1.9 =
								// -9.47, the same value held above 19.
								toYPos = -11.37f + (autoItemLv[itemNum] * 0.1f);
							}
							else
							{
								toYPos = -9.47f;
							}										
							//金のなる木追加時
							if(type == 0)
							{
								// isLocal makes the tween target the local position, which matches
								// what type 1 writes directly.
								iTween.MoveTo(objectItem, iTween.Hash("y",toYPos,"isLocal",true, "easeType", "easeOutQuad", "time", 0.5f));			
								GenerateEffect(objectItem.transform, 2);
							}
							else if(type == 1)
							{
								objectItem.transform.localPosition = new Vector3(objectItem.transform.localPosition.x,toYPos, objectItem.transform.localPosition.z);
							}									
						}
						//ゆれ網くん
						else if(objectItem.GetComponent<TouchObjParam>().objectId == 3)
						{
							//アイテムの成長処理
							float toYPos = -8.08f;
							if(autoItemLv[itemNum] <= 40)
							{
								// Local y rises 0.05 per level from -8.08; level 40 reaches -6.08,
								// the cap.
								toYPos = -8.08f + (autoItemLv[itemNum] * 0.05f);
							}
							else
							{
								toYPos = -6.08f;
							}
							//金のなる木追加時
							if(type == 0)
							{
								iTween.MoveTo(objectItem, iTween.Hash("y",toYPos,"isLocal",true, "easeType", "easeOutQuad", "time", 0.5f));
								GenerateEffect(objectItem.transform, 2);
							}
							else if(type == 1)
							{
								objectItem.transform.localPosition = new Vector3(objectItem.transform.localPosition.x, toYPos, objectItem.transform.localPosition.z);
							}									
						}
						//ゆれドリルくん
						else if(objectItem.GetComponent<TouchObjParam>().objectId == 4)
						{
							//アイテムの成長処理
							// At level 0 this object is left untouched.
							if(autoItemLv[itemNum] > 0)
							{
								float toXScale = 0.1f;
								if(autoItemLv[itemNum] <= 40 )
								{
									// Only the x scale grows, 0.02 per level from 0.1; level 40
									// gives 0.9, the cap.
									toXScale = 0.1f + (autoItemLv[itemNum] * 0.02f);
								}
								else
								{
									toXScale = 0.9f;
								}	
								//金のなる木追加時
								if(type == 0)
								{
									iTween.ScaleTo(objectItem, iTween.Hash("x",toXScale, "easeType", "easeOutQuad", "time", 1.0f));
									GenerateEffect(objectItem.transform, 2);
								}
								else if(type == 1)
								{
									objectItem.transform.localScale = new Vector3(toXScale, objectItem.transform.localScale.y, objectItem.transform.localScale.z);
								}									
							}
						}
						//ゆれスプリンクラーくん
						else if(objectItem.GetComponent<TouchObjParam>().objectId == 5)
						{
							//アイテムの成長処理
							if(autoItemLv[itemNum] > 0)
							{
								float toScale = 0.1f;
								if(autoItemLv[itemNum] <= 50)
								{
									// Scale grows 0.056 per level: level 50 gives 0.1 + 2.8 = 2.9,
									// held above 50.
									toScale = 0.1f + (autoItemLv[itemNum] * 0.056f);
								}
								else
								{
									toScale = 2.9f;
							}	
							//金のなる木追加時
							if(type == 0)
							{
								iTween.ScaleTo(objectItem, iTween.Hash("x",toScale,"y",toScale,"z",toScale, "easeType", "easeOutQuad", "time", 1.0f));
								GenerateEffect(objectItem.transform, 2);
							}
							else if(type == 1)
							{
								objectItem.transform.localScale = new Vector3(toScale,toScale,toScale);
							}									
							}
						}
						//ゆれじょうろくん
						else if(objectItem.GetComponent<TouchObjParam>().objectId == 6 )
						{
							//アイテムの成長処理
							if(autoItemLv[itemNum] > 0)
							{
								float toYScale = 1.0f;
								if(autoItemLv[itemNum] <= 100)
								{
									// Scale grows 0.009 per level on y only: level 100 gives 0.1 +
									// 0.9 = 1.0, equal to the cap.
									toYScale = 0.1f + (autoItemLv[itemNum] * 0.009f);
								}
								else
								{
									toYScale = 1.0f;
								}									
								//金のなる木追加時
								if(type == 0)
								{
									iTween.ScaleTo(objectItem, iTween.Hash("y",toYScale, "easeType", "easeOutQuad", "time", 1.0f));
									GenerateEffect(objectItem.transform, 2);
								}
								else if(type == 1)
								{
									objectItem.transform.localScale = new Vector3(objectItem.transform.localScale.x,toYScale, objectItem.transform.localScale.z);
								}									
							}
						}
						//ゆれホースくん
						else if(objectItem.GetComponent<TouchObjParam>().objectId == 7)
						{
							//アイテムの成長処理
							if(autoItemLv[itemNum] > 0)
							{
								float toYScale = 1.0f;
								if(autoItemLv[itemNum] <= 100)
								{
									// This uses the same y-scale curve as objectId 6.
									toYScale = 0.1f + (autoItemLv[itemNum] * 0.009f);
								}
								else
								{
									toYScale = 1.0f;
								}									
								//金のなる木追加時
								if(type == 0)
								{
									iTween.ScaleTo(objectItem, iTween.Hash("y",toYScale, "easeType", "easeOutQuad", "time", 1.0f));
									GenerateEffect(objectItem.transform, 2);
								}
								else if(type == 1)
								{
									objectItem.transform.localScale = new Vector3(objectItem.transform.localScale.x,toYScale, objectItem.transform.localScale.z);
								}
							}
						}
						//ゆれ石くん
						else if(objectItem.GetComponent<TouchObjParam>().objectId == 8)
						{
							//アイテムの成長処理
							// Several objects can share objectId 8; only the one named
							// Item_Obj_Auto_Base_Yama is moved.
							if(autoItemLv[itemNum] > 0 && objectItem.name == "Item_Obj_Auto_Base_Yama")
							{
								float toYPos = 1.487427f;
								if(autoItemLv[itemNum] <= 200)
								{
									// Local y rises 0.0278 per level: level 200 adds 5.56 to give
									// 7.047427, the cap.
									toYPos = 1.487427f + (autoItemLv[itemNum] * 0.0278f);
								}
								else
								{
									toYPos = 7.047427f;
								}									
								//金のなる木追加時
								if(type == 0)
								{
									iTween.MoveTo(objectItem, iTween.Hash("y",toYPos,"isLocal",true, "easeType", "easeOutQuad", "time", 0.5f));
									GenerateEffect(objectItem.transform, 2);
								}
								else if(type == 1)
								{
									objectItem.transform.localPosition = new Vector3(objectItem.transform.localPosition.x,toYPos, objectItem.transform.localPosition.z);
								}


							}
						}
						//ゆれファインくん
						else if(objectItem.GetComponent<TouchObjParam>().objectId == 9)
						{
							//アイテムの成長処理
							if(autoItemLv[itemNum] > 0)
							{
								float toZScale = 0.1f;
								if(autoItemLv[itemNum] <= 50)
								{
									// Only z grows: level 50 gives 0.1 + 0.9 = 1.0, held above 50.
									toZScale = 0.1f + (autoItemLv[itemNum] * 0.018f);
								}
								else
								{
									toZScale = 1.0f;
								}	
								//金のなる木追加時
								if(type == 0)
								{
									iTween.ScaleTo(objectItem, iTween.Hash("z",toZScale, "easeType", "easeOutQuad", "time", 1.0f));
									GenerateEffect(objectItem.transform, 2);
								}
								else if(type == 1)
								{
									objectItem.transform.localScale = new Vector3(objectItem.transform.localScale.x, objectItem.transform.localScale.y,toZScale);
								}
							}
						}
						//ゆれウォーターフォールくん
						else if(objectItem.GetComponent<TouchObjParam>().objectId == 10)
						{
							//アイテムの成長処理
							// Grows only while the fourth island stage is active, since the
							// object sits on that stage.
							if(autoItemLv[itemNum] > 0 && fourthIslandStageObj.active)
							{
								float toWaterPos = -60.16f;
								if(autoItemLv[itemNum] <= 100)
								{
									// Local y rises 0.3588 per level: level 100 adds 35.88 and
									// moves it from -60.16 to -24.28, the cap.
									toWaterPos = -60.16f + (autoItemLv[itemNum] * 0.3588f);
								}
								else
								{
									toWaterPos = -24.28f;
								}	
								//金のなる木追加時
								if(type == 0)
								{
									iTween.MoveTo(objectItem, iTween.Hash("y",toWaterPos, "isLocal",true, "easeType", "easeOutQuad", "time", 0.5f));
									GenerateEffect(objectItem.transform, 2);
								}
								else if(type == 1)
								{
									objectItem.transform.localPosition = new Vector3(objectItem.transform.localPosition.x,toWaterPos, objectItem.transform.localPosition.z);
								}

							}
						}
						//ゆれスプレーくん
						else if(objectItem.GetComponent<TouchObjParam>().objectId == 11)
						{
							//アイテムの成長処理
							if(autoItemLv[itemNum] > 0 && fourthIslandStageObj.active)
							{
								float toScale = 0.5f;
								if(autoItemLv[itemNum] <= 100)
								{
								// Level 100 gives 0.5 + 1.5 = 2.0, the cap.
								toScale = 0.5f + (autoItemLv[itemNum] * 0.015f);
								}
								else
								{
									toScale = 2f;
								}	
								//金のなる木追加時
								if(type == 0)
								{
									iTween.ScaleTo(objectItem, iTween.Hash("x",toScale,"y",toScale,"z",toScale, "easeType", "easeOutQuad", "time", 1.0f));
									GenerateEffect(objectItem.transform, 2);
								}
								else if(type == 1)
								{
									objectItem.transform.localScale = new Vector3(toScale,toScale,toScale);
								}										
							}
						}
						//ゆれアフロくん
						else if(objectItem.GetComponent<TouchObjParam>().objectId == 12)
						{
							//アイテムの成長処理
							if(autoItemLv[itemNum] > 0)
							{
								float toScale =1.3f;
								if(autoItemLv[itemNum] <= 200)
								{
									// Level 200 gives 1.3 + 4.7 = 6.0, the cap.
									toScale = 1.3f + (autoItemLv[itemNum] * 0.0235f);
								}
								else
								{
									toScale = 6f;
								}	
								//金のなる木追加時
								if(type == 0)
								{
									iTween.ScaleTo(objectItem, iTween.Hash("x",toScale,"y",toScale,"z",toScale, "easeType", "easeOutQuad", "time", 1.0f));
									GenerateEffect(objectItem.transform, 2);
								}
								else if(type == 1)
								{										
									objectItem.transform.localScale = new Vector3(toScale,toScale,toScale);
								}	
							}
						}
						//ゆれドーナツくん
						else if(objectItem.GetComponent<TouchObjParam>().objectId == 13)
						{
							//アイテムの成長処理
							if(autoItemLv[itemNum] > 0)
							{
								float toScale = 2f;
								if(autoItemLv[itemNum] <= 500)
								{
									// Level 500 gives 2 + 8 = 10, the cap, the longest growth
									// range of these objects.
									toScale = 2f + (autoItemLv[itemNum] * 0.016f);
								}
								else
								{
									toScale = 10f;
								}	
								//金のなる木追加時
								if(type == 0)
								{
									iTween.ScaleTo(objectItem, iTween.Hash("x",toScale,"y",toScale,"z",toScale, "easeType", "easeOutQuad", "time", 1.0f));
									GenerateEffect(objectItem.transform, 2);
								}
								else if(type == 1)
								{
									objectItem.transform.localScale = new Vector3(toScale,toScale,toScale);
								}
							}
						}
						//ゆれスプリンガーくん
						else if(objectItem.GetComponent<TouchObjParam>().objectId == 14)
						{
							//アイテムの成長処理
							if(autoItemLv[itemNum] > 0)
							{
								float toYScale = 0.85f;
								if(autoItemLv[itemNum] <= 5)
								{
									// This is a steep curve over five levels: level 5 gives 0.85 +
									// 2.15 = 3.0, which is held from then on.
									toYScale = 0.85f + (autoItemLv[itemNum] * 0.43f);
								}
								else
								{
									toYScale = 3.0f;
								}	
								//金のなる木追加時
								if(type == 0)
								{
									iTween.ScaleTo(objectItem, iTween.Hash("y",toYScale, "easeType", "easeOutQuad", "time", 1.0f));
									GenerateEffect(objectItem.transform, 2);
								}
								else if(type == 1)
								{
									objectItem.transform.localScale = new Vector3(objectItem.transform.localScale.x,toYScale,objectItem.transform.localScale.z);
								}	
							}
						}
					}	
				}				
			}
		}
	}
	//ピックアップアイテム
    else if (itemType == 3)
    {
		//第1島、第2島チュートリアルで使うイベント（）アイテム生成
		if(tutorialSelectPageNum == 9 && pickupItemLv[0] >= 1)
		{
			// Tutorial page 9 advances once pickup item 0 has at least one level, checked on any
			// pickup call.
			TutorialEventCheck();
		}

		if(pickupItemLv[itemNum] == 1 || (addModeFlg && pickupItemLv[itemNum] > 0) )
		{ 

			//モデル生成	 くるくる〜ん、れくん追加のため）
			GameObject obj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateObj/" + Constant.GENERATE_ANIMAL_OBJS[itemNum]);
			GameObject createObj =  Instantiate(obj, obj.transform.position, obj.transform.rotation);
			//くるくる〜んかバードの場合
			if(obj.GetComponent<TouchObjParam>().objectId == 7 || obj.GetComponent<TouchObjParam>().objectId == 9)
			{
				if(secondIslandStageObj)
				{
					createObj.transform.parent = secondIslandStageObj.gameObject.transform;
					createObj.transform.localPosition = obj.transform.localPosition;
					createObj.transform.localScale = obj.transform.localScale;
					createObj.transform.localRotation = obj.transform.localRotation;
				}
			}	
			//ユレアバターの場合
			else if(obj.GetComponent<TouchObjParam>().objectId == 8)
			{
			}
			//ゆれトットくんの場合
			else if(obj.GetComponent<TouchObjParam>().objectId == 10)
			{
				if(thirdIslandStageObj)
				{
					createObj.transform.parent = thirdIslandStageObj.gameObject.transform;
					createObj.transform.localPosition = obj.transform.localPosition;
					createObj.transform.localScale = obj.transform.localScale;
					createObj.transform.localRotation = obj.transform.localRotation;
				}
			}
			//ゆれアバターの場合
			else if(obj.GetComponent<TouchObjParam>().objectId == 11)
			{
				if(fourthIslandStageObj)
				{
					createObj.transform.parent = fourthIslandStageObj.gameObject.transform;
					createObj.transform.localPosition = obj.transform.localPosition;
					createObj.transform.localScale = obj.transform.localScale;
					createObj.transform.localRotation = obj.transform.localRotation;
				}
			}
			else
			{
				if(mainStageObj)
				{
					createObj.transform.parent = mainStageObj.gameObject.transform;
					createObj.transform.localPosition = obj.transform.localPosition;
					createObj.transform.localScale = obj.transform.localScale;
					createObj.transform.localRotation = obj.transform.localRotation;
				}
			}
			//生成時のみエフェクト、ANIM発火
			if(type == 0)
			{
				//効果音
				Sound.PlaySe("se_animal_item_gen",-1,0.7f);
				//エフェクトの生成
				GenerateEffect(createObj.transform, 1);
			}
		}
        // With type 0, every GenerateBaseObj-tagged object with objectType 200 and objectId equal
        // to itemNum plays effect 2. This happens even when no model was spawned above because the
        // level is past 1.
        if (type == 0)
        {
            GameObject[] generateBaseObjs = GameObject.FindGameObjectsWithTag("GenerateBaseObj");
			//生成と連動してオブジェクトのアニメーション（デフォルトオブジェクト、専用オブジェクト共通）
			foreach (GameObject objectItem in generateBaseObjs)
			{
				if(objectItem.GetComponent<TouchObjParam>())
				{
			
					if(objectItem.GetComponent<TouchObjParam>().objectType == 200 && objectItem.GetComponent<TouchObjParam>().objectId  == itemNum )
					{
						GenerateEffect(objectItem.transform, 2);
					}
				}
			}
		}
	}
	//コレクションアイテム
	else if (itemType == 4)
	{

		//第1島、第2島チュートリアルで使うイベント（）アイテム生成
		if(tutorialSelectPageNum == 7 && collectionItemLv[0] >= 1)
		{
			// Tutorial page 7 advances once collection item 0 is owned.
			TutorialEventCheck();
		}

		Debug.Log("装飾チェック： " + collectionItemLv[itemNum].ToString() +" addModeFlg" + addModeFlg.ToString() + " collectionItemLv[itemNum]" + collectionItemLv[itemNum].ToString());

		if(collectionItemLv[itemNum] == 1 || (addModeFlg && collectionItemLv[itemNum] > 0) )
		{ 
Debug.Log("1___装飾チェック： " + collectionItemLv[itemNum].ToString() +" addModeFlg" + addModeFlg.ToString() + " collectionItemLv[itemNum]" + collectionItemLv[itemNum].ToString());
			//第２島以降の場合
			if(Constant.GENERATE_DECO_OBJS[itemNum].IndexOf("mod_resource_") != -1)
			{
				//2島
				if(Constant.GENERATE_DECO_OBJS[itemNum] == "mod_resource_1")
				{
					secondIslandStageObj.SetActive(true);
					if(type == 0)
					{	
						ZoomAnimEvent(-50,0);
					}
				}
				//3島
				else if(Constant.GENERATE_DECO_OBJS[itemNum] == "mod_resource_2")
				{
					thirdIslandStageObj.SetActive(true);
					if(type == 0)
					{
						ZoomAnimEvent(-70,0);
					}
				}	
				//4島
				else if(Constant.GENERATE_DECO_OBJS[itemNum] == "mod_resource_3")
				{
					fourthIslandStageObj.SetActive(true);
					if(type == 0)
					{		
						ZoomAnimEvent(-80,0);
					}
				}	
			}
			else
			{
					Debug.Log("2___装飾チェック： " + collectionItemLv[itemNum].ToString() +" addModeFlg" + addModeFlg.ToString() + " collectionItemLv[itemNum]" + collectionItemLv[itemNum].ToString());
				string resNumType = string.Empty;
				// For names containing Item_Obj_Res, the third underscore-separated part picks the
				// island; for example, a name shaped like Item_Obj_Res2_Tree yields Res2. Names
				// without that marker give an empty string and fall through to the main stage.
				resNumType = Constant.GENERATE_DECO_OBJS[itemNum].IndexOf("Item_Obj_Res") != -1 ? Constant.GENERATE_DECO_OBJS[itemNum].Split('_')[2] : "";


				if(resNumType == "Res1")
				{
					if(secondIslandStageObj)
					{
						//モデル生成	 	
						GameObject obj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateDecoObj/" + Constant.GENERATE_DECO_OBJS[itemNum]);
						GameObject createObj =  Instantiate(obj, obj.transform.position, obj.transform.rotation);
						createObj.transform.parent = secondIslandStageObj.gameObject.transform;
						createObj.transform.localPosition = obj.transform.localPosition;
						createObj.transform.localScale = obj.transform.localScale;
						createObj.transform.localRotation = obj.transform.localRotation;
						if(type == 0)
						{
							// On a live unlock the copy starts at zero scale and grows back to the
							// prefab's local scale over 0.5 seconds with effect 0.
							Vector3 scaleSize = createObj.transform.localScale;
							createObj.transform.localScale = Vector3.zero;
							iTween.ScaleTo(createObj, iTween.Hash("x",scaleSize.x, "y",scaleSize.y, "z",scaleSize.z, "easeType", "easeOutCubic", "time", 0.5f));
							GenerateEffect(createObj.transform, 0);
						}
					}
				}		
				else if(resNumType == "Res2")
				{
					if(thirdIslandStageObj)
					{
						//モデル生成	 	
						GameObject obj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateDecoObj/" + Constant.GENERATE_DECO_OBJS[itemNum]);
						GameObject createObj =  Instantiate(obj, obj.transform.position, obj.transform.rotation);
						createObj.transform.parent = thirdIslandStageObj.gameObject.transform;
						createObj.transform.localPosition = obj.transform.localPosition;
						createObj.transform.localScale = obj.transform.localScale;
						createObj.transform.localRotation = obj.transform.localRotation;
						if(type == 0)
						{
							Vector3 scaleSize = createObj.transform.localScale;
							createObj.transform.localScale = Vector3.zero;
							iTween.ScaleTo(createObj, iTween.Hash("x",scaleSize.x, "y",scaleSize.y, "z",scaleSize.z, "easeType", "easeOutCubic", "time", 0.5f));
							GenerateEffect(createObj.transform, 0);
						}
					}
				}
				else if(resNumType == "Res3")
				{
					if(fourthIslandStageObj)
					{
						//モデル生成	 	
						GameObject obj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateDecoObj/" + Constant.GENERATE_DECO_OBJS[itemNum]);
						GameObject createObj =  Instantiate(obj, obj.transform.position, obj.transform.rotation);
						createObj.transform.parent = fourthIslandStageObj.gameObject.transform;
						createObj.transform.localPosition = obj.transform.localPosition;
						createObj.transform.localScale = obj.transform.localScale;
						createObj.transform.localRotation = obj.transform.localRotation;
						if(type == 0)
						{
							Vector3 scaleSize = createObj.transform.localScale;
							createObj.transform.localScale = Vector3.zero;
							iTween.ScaleTo(createObj, iTween.Hash("x",scaleSize.x, "y",scaleSize.y, "z",scaleSize.z, "easeType", "easeOutCubic", "time", 0.5f));
							GenerateEffect(createObj.transform, 0);
						}
					}
				}
				else
				{
					if(mainStageObj)
					{
						//モデル生成	 	
						GameObject obj = (GameObject)Resources.Load("Prefabs/Bonsai/GenerateDecoObj/" + Constant.GENERATE_DECO_OBJS[itemNum]);
						GameObject createObj =  Instantiate(obj, obj.transform.position, obj.transform.rotation);
						createObj.transform.parent = mainStageObj.gameObject.transform;
						createObj.transform.localPosition = obj.transform.localPosition;
						createObj.transform.localScale = obj.transform.localScale;
						createObj.transform.localRotation = obj.transform.localRotation;
						if(type == 0)
						{
							Vector3 scaleSize = createObj.transform.localScale;
							createObj.transform.localScale = Vector3.zero;
							iTween.ScaleTo(createObj, iTween.Hash("x",scaleSize.x, "y",scaleSize.y, "z",scaleSize.z, "easeType", "easeOutCubic", "time", 0.5f));
							GenerateEffect(createObj.transform, 0);
						}
					}
				}

				//生成時のみエフェクト、ANIM発火
				if(type == 0)
				{
					//効果音
					Sound.PlaySe("se_pon_1",-1,0.7f);
				}
			}
				Debug.Log("3___装飾チェック： " + collectionItemLv[itemNum].ToString() +" addModeFlg" + addModeFlg.ToString() + " collectionItemLv[itemNum]" + collectionItemLv[itemNum].ToString());
		}
	}
}

//ズームアニメ
private void ZoomAnimEvent(float toZoomOutLimit,int type = 0)
{
	// type 1 uses expo easing and calls DelayPowerLight by name one second later through Invoke;
	// any other type uses easeOutQuad.
	string easeType = "easeOutQuad";
	//チュートリアルで使う場合
	if(type == 1)
	{
		easeType = "easeInOutExpo";
		Invoke("DelayPowerLight",1.0f);
	}
	//通常イベントの場合
	else
	{
		easeType = "easeOutQuad";
	}

	// Zoom-out limits are negative, and a more negative value is wider. With a current limit of
	// -50, a request of -40 keeps -50 and nothing happens, while a request of -70 sets -70 and
	// starts ZoomOutEvent over 5.0 seconds.
	float nowCameraZoomLimit = camera3dObservationObj.GetComponent<ObservationCamera>().cameraMaxZoomOut;
	//限界のアップデート（広い方の限界を残す）
	nowCameraZoomLimit = Mathf.Min(nowCameraZoomLimit, toZoomOutLimit);
	//レベルアップに応じてズーム率調整
	if(nowCameraZoomLimit != camera3dObservationObj.GetComponent<ObservationCamera>().cameraMaxZoomOut)
	{
		camera3dObservationObj.GetComponent<ObservationCamera>().cameraMaxZoomOut = nowCameraZoomLimit;
		camera3dObservationObj.GetComponent<ObservationCamera>().ZoomOutEvent(5.0f,easeType);	
	}

}

    /// <summary>
    /// type 0 picks the sky from the hour of now: 17 and 18 give evening, 19 to 23 and 0 to 6
    /// night, and 7 to 16 day. Types 1, 2 and 3 force day, night and evening. Each call builds a
    /// new Material from the current skybox, sets _Color1 and _Color2 and assigns it, so the sky
    /// material is replaced rather than edited in place.
    /// </summary>
    private void DayAndNightEvent(int type = 0)
    {
		//ゲーム中
		if(type == 0)
		{
			//現在の日本時間を取得するの処理
			DateTime ctJst = TimeUtil.GetDateTime(now);
			// DateTime.Hour runs from 0 to 23, which decides which of the three branches below
			// applies.
			int nowHour = ctJst.Hour;
			//夕刻17時~18時
			if(nowHour >= 17 && nowHour <= 18)
			{
				//オブジェクト生成
		
				Material skyMatEvening = new Material(RenderSettings.skybox);
				skyMatEvening.SetColor("_Color1",new Color(0.90588f, 0.58039f, 0.00000f));
				skyMatEvening.SetColor("_Color2",new Color(1.00000f, 0.55686f, 0.00000f));
				RenderSettings.skybox = skyMatEvening;
			}
			//夜19時～6時
			else if((nowHour > 18 && nowHour <= 24) || nowHour < 7)
			{
				//オブジェクト生成
				Material skyMatNight = new Material(RenderSettings.skybox);
				skyMatNight.SetColor("_Color1",Color.black);
				skyMatNight.SetColor("_Color2",Color.blue);
				RenderSettings.skybox = skyMatNight;
			}
			//昼
			else
			{
				Material skyMatNoon = new Material(RenderSettings.skybox);
				skyMatNoon.SetColor("_Color2",Color.white);
				skyMatNoon.SetColor("_Color1",new Color(0.31764f, 0.74117f, 0.52941f));
				RenderSettings.skybox = skyMatNoon;

			}
		}
		//チュートリアルの場合（昼）
		else if(type == 1)
		{
				// The tutorial day sky uses the same two colours as the clock-driven day branch,
				// and the night and evening cases below mirror their clock branches too.
				Material skyMatNoon = new Material(RenderSettings.skybox);
				skyMatNoon.SetColor("_Color2",Color.white);
				skyMatNoon.SetColor("_Color1",new Color(0.31764f, 0.74117f, 0.52941f));
				RenderSettings.skybox = skyMatNoon;
		}
		//チュートリアルの場合（夜）
		else if(type == 2)
		{
				Material skyMatNight = new Material(RenderSettings.skybox);
				skyMatNight.SetColor("_Color1",Color.black);
				skyMatNight.SetColor("_Color2",Color.blue);
				RenderSettings.skybox = skyMatNight;
		}
		//チュートリアルの場合（夕方）
		else if(type == 3)
		{
				Material skyMatEvening = new Material(RenderSettings.skybox);
				skyMatEvening.SetColor("_Color1",new Color(0.90588f, 0.58039f, 0.00000f));
				skyMatEvening.SetColor("_Color2",new Color(1.00000f, 0.55686f, 0.00000f));
				RenderSettings.skybox = skyMatEvening;
		}
    }
}
