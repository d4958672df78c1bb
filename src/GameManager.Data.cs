/*
 * Handles the game manager's saved state, timers and progression. First launch creates an ID,
 * default settings and a seeded tree in InitDataGen. IntervalSave writes runtime values to
 * PlayerPrefs, and initDataLoad reads them back, catches up cooldowns, offline points and growth
 * from the elapsed Unix seconds, then resets daily counters. Cloud sync copies PlayerPrefs into
 * SaveData and posts it as JSON; a restore reverses that path and reloads the scene. The methods
 * share the `now` timestamp, the point BigIntegers, the skill cooldown arrays and the four item
 * level arrays.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.Networking;
using System.Numerics;
using UnityStandardAssets.ImageEffects;

public partial class GameManager : MonoBehaviour
{
	#region Unity状態関数
	/// <summary>
	/// Menusのアコーディオン
	/// </summary>
	/// <param name="showFlg"></param>
	/// <returns></returns>
	bool AccordionMenuSwitch (bool showFlg)
	{
		// Returns false and changes nothing when the button reference is missing, so the caller
		// can tell whether the menu actually switched.
		if (!BtnMenuAccordion) {
			return false;
		}
		// Opening swaps the show and hide buttons, hides the cardboard button and disables the
		// observation camera while the menu is up. ResetToBeginning before PlayForward restarts
		// each tween even if it was mid-play.
		if (showFlg) {
			BtnMenuAccordion.transform.Find ("BtnMenuAccordionShow").gameObject.SetActive (false);
			BtnMenuAccordion.transform.Find ("BtnMenuAccordionHide").gameObject.SetActive (true);
			BtnMenuAccordion.transform.Find ("Btn_GoogleVRCardBoard").gameObject.SetActive (false);
			camera3dObservationObj.GetComponent<ObservationCamera> ().enabled = false;
			// Only group 0 tweeners play on open and only group 1 on close, so one component can
			// hold both animations.
			foreach (var tw in this.MenusObj.GetComponents<UITweener>()) {
				if (tw.tweenGroup == 0) {
					tw.ResetToBeginning ();
					tw.PlayForward ();
				}
			}
		} else {
			BtnMenuAccordion.transform.Find ("BtnMenuAccordionShow").gameObject.SetActive (true);
			BtnMenuAccordion.transform.Find ("BtnMenuAccordionHide").gameObject.SetActive (false);
			BtnMenuAccordion.transform.Find ("Btn_GoogleVRCardBoard").gameObject.SetActive (true);
			camera3dObservationObj.GetComponent<ObservationCamera> ().enabled = true;
			foreach (var tw in this.MenusObj.GetComponents<UITweener>()) {
				if (tw.tweenGroup == 1) {
					tw.ResetToBeginning ();
					tw.PlayForward ();
				}
			}
		}
		return true;
	}
	/// <summary>
	/// データの初期化
	/// </summary>
	void InitDataGen ()
	{
		//UUIDと作成日時を元にuserIDを生成
		if (PlayerPrefs.GetString (Constant.PREF_NAME_UUID, "0") == "0") {
			// A missing UUID pref reads as "0", which marks the first launch, so this whole branch
			// runs once per install. The ID joins a GUID, a marker, the binary DateTime and a
			// random number.
			DateTime dt = DateTime.Now;
			Guid guid = Guid.NewGuid();
			string sourceID = (guid.ToString ())+ "GcG"  + dt.ToBinary ().ToString()+ UnityEngine.Random.Range (1, 9999999).ToString ();
			PlayerPrefs.SetString (Constant.PREF_NAME_UUID, sourceID);
			// Default settings for a new player. Vibration is stored as 0 when the device supports
			// it and as 1 otherwise.
			PlayerPrefs.SetInt ("BgmMute", 0);
			PlayerPrefs.SetInt ("SeMute", 0);
			PlayerPrefs.SetInt ("EcoQuality", 1);
			if (SystemInfo.supportsVibration) {
				PlayerPrefs.SetInt ("Vibration", 0);
			} else {
				PlayerPrefs.SetInt ("Vibration", 1);
			}
			// Both timestamps get the same Unix seconds, so the first growth calculation measures
			// from install time.
			var startTime = TimeUtil.GetUnixTime (DateTime.Now);
			setSaveTimeStamp (Constant.PREF_NAME_PLAY_START_TIME, startTime);
			setSaveTimeStamp (Constant.PREF_NAME_GROWTH_POINT_TIME, startTime);
			PlayerPrefs.Save ();
			// A temporary tree object is created only so its random parameters can be seeded and
			// written as save slot 0.
			GameObject lSystemObj = (GameObject)Resources.Load ("Prefabs/Bonsai/Gen/LSystemB");
			GameObject lSystemGenObjTmp = GameObject.Instantiate (lSystemObj, lSystemObj.transform.position, Quaternion.identity);
			lSystemGenObjTmp.name = "LSystemGenObj";
			// Seeds every random parameter of each series.
			for (int i = 0; i < LSystemData.SIZE; i++) {
				lSystemGenObjTmp.GetComponent<LSystemsB> ().read.RandFloatP2 [i] = UnityEngine.Random.Range (-1.4f, 1.4f);
				lSystemGenObjTmp.GetComponent<LSystemsB> ().read.RandFloatP3 [i] = UnityEngine.Random.Range (-1.0f, 1.0f);
				lSystemGenObjTmp.GetComponent<LSystemsB> ().read.RandFloatP4 [i] = UnityEngine.Random.Range (-0.4f, 0.4f);
				lSystemGenObjTmp.GetComponent<LSystemsB> ().read.RandFloatP5 [i] = UnityEngine.Random.Range (0, 1.0f);
			}
			lSystemGenObjTmp.GetComponent<LSystemsB> ().SerializableDataSave (0);
			// Removes every object tagged "Bonsai" after the save. Whether the temporary
			// LSystemGenObj is among them depends on the prefab's tag.
			GameObject[] bonsaiObj = GameObject.FindGameObjectsWithTag ("Bonsai");
			foreach (GameObject go in bonsaiObj) {
				Destroy (go);
			}
			// Game status is 1 on a first launch and 0 on a returning one. The local field mirrors
			// the singleton.
			GameSceneSingleton.Instance.setGameStatus(1);
			gameStatus = GameSceneSingleton.Instance.gameStatus;
		} else {
			GameSceneSingleton.Instance.setGameStatus(0);
			gameStatus = GameSceneSingleton.Instance.gameStatus;
		}
	}
	/// <summary>
	/// 各種時間のsetメソッド
	/// </summary>
	void setSaveTimeStamp (string prefNameTimeData, long longTime)
	{
		// Longs are stored as decimal strings, and getSaveTimeStamp parses them back. Callers
		// treat 0, the value for a missing key, as "not set yet".
		PlayerPrefs.SetString (prefNameTimeData, longTime.ToString ());
	}
	/// <summary>
	/// 各種時間のgetメソッド
	/// </summary>
	long getSaveTimeStamp (string prefNameTimeData)
	{
		return long.Parse(PlayerPrefs.GetString (prefNameTimeData, "0"));
	}
	/// <summary>
	/// 残り日付ぶんを返す 
	/// </summary>
	/// <returns></returns>
	string DailyLimitTime (int type = 0)
	{
		// Builds midnight of the next day and subtracts `now`. The remaining seconds are turned
		// back into an epoch DateTime so that its Hour, Minute and Second read as a countdown. At
		// 21:30:15 the difference is 9585 s, giving "2:39:45". Fields are not zero-padded, so 5
		// seconds shows "0:0:5". Any other type returns midnight's own fields.
		DateTime dateTimeNow = TimeUtil.GetDateTime (now);
		DateTime tomorrow = new DateTime (dateTimeNow.AddDays (1).Year, dateTimeNow.AddDays (1).Month, dateTimeNow.AddDays (1).Day);
		var tomorrowLongTime = TimeUtil.GetUnixTime (tomorrow);
		var diffNextTime = tomorrowLongTime - now;
		DateTime retTimeDate = TimeUtil.GetDateTime (diffNextTime);
		if (type == 0) {
			return retTimeDate.Hour.ToString () + ":" + retTimeDate.Minute.ToString () + ":" + retTimeDate.Second.ToString ();
		} else {
			return tomorrow.Hour.ToString () + ":" + tomorrow.Minute.ToString () + ":" + tomorrow.Second.ToString ();
		}
	}
	/// <summary>
	/// 今日の日付とセーブの中の日付が一致しているか
	/// </summary>
	/// <returns></returns>
	bool DateUpdate (bool saveFlg = true)
	{
		DateTime nowDateTimeData = TimeUtil.GetDateTime (now);
		int todayint = 0;
		// Encodes the date as year*10000+month*100+day, so any later day compares greater, even
		// across a month or year boundary.
		todayint = nowDateTimeData.Year * 10000 + nowDateTimeData.Month * 100 + nowDateTimeData.Day;
		// The first call only stores today and returns false, so the first day never counts as a
		// new day.
		if (!PlayerPrefs.HasKey (Constant.PREF_NAME_DAILY_SAVE_DATE)) {
			PlayerPrefs.SetInt (Constant.PREF_NAME_DAILY_SAVE_DATE, todayint);
		} else {
			// Only a positive difference counts as a new day. The same day, or a clock set back,
			// returns false and keeps the stored date.
			int dateDiff = todayint - PlayerPrefs.GetInt (Constant.PREF_NAME_DAILY_SAVE_DATE);
			if (dateDiff > 0) {
				// saveFlg false only compares, and leaves the new day for the next check.
				if (saveFlg) {
					PlayerPrefs.SetInt (Constant.PREF_NAME_DAILY_SAVE_DATE, todayint);
				}
				return true;
			} else {
				return false;
			}
		}
		return false;
	}
	/// <summary>
	/// アプリ起動中のセーブ
	/// </summary>
	/// <param name="type">Type.</param>
	void IntervalSave (int type = 0)
	{
		// Points are BigIntegers, so they are saved as strings.
		PlayerPrefs.SetString (Constant.PREF_NAME_HEART_POINT, heartPoint.ToString ());
		PlayerPrefs.SetString (Constant.PREF_NAME_DIA_POINT, diaPoint.ToString ());
		// The stored `now` is the reference point for the offline elapsed time computed in
		// initDataLoad.
		setSaveTimeStamp (Constant.PREF_NAME_PROGRESS_TIME, now);
		// Each of the three skills has its own key, formed as prefix + index + "_". initDataLoad
		// and the SaveData copies use the same keys.
		for (int i = 0; i < 3; i++) {
			PlayerPrefs.SetFloat (Constant.PREF_NAME_SKILL_EACH_CHARGE_PROGRESS + i.ToString () + "_", skillCoolDownTime [i]);
		}
		PlayerPrefs.SetFloat (Constant.PREF_NAME_SKILL_CHARGE_PROGRESS, skillChargeCoolDownTime);
		// Only compares the dates, so initDataLoad's daily reset still sees a new day; no play time
		// is added from the new day until that reset.
		if (DateUpdate (false) == false && type == 1) {
			// Each type-1 call adds 10 to the daily play time string. long.Parse throws if that
			// string is not numeric.
			long playTime = long.Parse (SaveData.Instance.jsonUtility_DAILY_PLAY_TIME) + 10;
			SaveData.Instance.jsonUtility_DAILY_PLAY_TIME = playTime.ToString ();
		}
		PlayerPrefs.Save ();
	}
	/// <summary>
	/// 　アプリ起動中および起動前のデータロード
	/// </summary>
	/// <param name="type">Type.</param>
	void initDataLoad (int type = 0)
	{
		if (tutorialSelectPageNum > 12) { //再度、最初から始めていなければ、以下のデータの初期化はおこなわない。
			// Type 0 reloads every value from PlayerPrefs. Other types only run the elapsed-time
			// catch-up and the daily reset on the values already in memory.
			if (type == 0) {
				// The current in-memory value is the default, so a missing key leaves the field
				// unchanged.
				string heartPointData = PlayerPrefs.GetString (Constant.PREF_NAME_HEART_POINT, heartPoint.ToString ());
				heartPoint = new BigInteger (heartPointData, 10);
				string diaPointData = PlayerPrefs.GetString (Constant.PREF_NAME_DIA_POINT, diaPoint.ToString ());
				diaPoint = new BigInteger (diaPointData, 10);
				for (int i = 0; i < 3; i++) {
					skillCoolDownTime [i] = PlayerPrefs.GetFloat (Constant.PREF_NAME_SKILL_EACH_CHARGE_PROGRESS + i.ToString () + "_", 0);
				}
				skillChargeCoolDownTime = PlayerPrefs.GetFloat (Constant.PREF_NAME_SKILL_CHARGE_PROGRESS, 0);
				// i selects the category (1 tap, 2 auto, 3 pickup, 4 collection). Each level is
				// read from the same key pattern that ItemsDataSet writes.
				for (int i = 1; i <= 4; i++) {
					if (i == 1) {
						for (int j = 0; j < tapItemLv.Length; j++) {
							tapItemLv [j] = ItemsDataLoad (i, j);
						}
					} else if (i == 2) {
						for (int j = 0; j < autoItemLv.Length; j++) {
							autoItemLv [j] = ItemsDataLoad (i, j);
						}
					} else if (i == 3) {
						for (int j = 0; j < pickupItemLv.Length; j++) {
							pickupItemLv [j] = ItemsDataLoad (i, j);
						}
					} else if (i == 4) {
						for (int j = 0; j < collectionItemLv.Length; j++) {
							collectionItemLv [j] = ItemsDataLoad (i, j);
						}
					}
				}
			}
			// A progress time of 0 means nothing has been saved yet, so offline catch-up and
			// growth are skipped.
			if (getSaveTimeStamp (Constant.PREF_NAME_PROGRESS_TIME) != 0) {
				// `now` is refreshed here and nowhere else in this method, so the growth update
				// below uses this same moment.
				now = TimeUtil.GetUnixTime (DateTime.Now);
				BigInteger elapsedTime = new BigInteger ((now - getSaveTimeStamp (Constant.PREF_NAME_PROGRESS_TIME)).ToString (), 10);
				// The elapsed seconds are added to the cooldowns, and a negative elapsed time
				// fills the charge to its limit instead of reducing it.
				if (skillChargeCoolDownTimeLimit < float.Parse (elapsedTime.ToString ()) || float.Parse (elapsedTime.ToString ()) < 0) {
					// With a limit of 300 s, an elapsed time of 1000 s or -5 s sets the charge to
					// 300. An elapsed time of 100 s on a charge of 50 gives 150.
					skillChargeCoolDownTime = skillChargeCoolDownTimeLimit;
				} else {
					skillChargeCoolDownTime = skillChargeCoolDownTime + (float.Parse (elapsedTime.ToString ()));
				}
				for (int i = 0; i < 3; i++) {
					// Only skills with status 0 catch up. Skills in any other status keep their
					// loaded cooldown.
					if (skillStatus [i] == 0) {
						if (skillCoolDownTimeLimit [i] < float.Parse (elapsedTime.ToString ()) || float.Parse (elapsedTime.ToString ()) < 0) {
							skillCoolDownTime [i] = skillCoolDownTimeLimit [i];
						} else {
							skillCoolDownTime [i] = skillCoolDownTime [i] + (float.Parse (elapsedTime.ToString ()));
						}
					}
				}
				// Offline points are plusAutoPoint * (animalCnt + 1) * whole autoPointSpan
				// periods. With values 5, 2, 10 and 95 s elapsed, that is 15 * 9 = 135. A negative
				// elapsed time makes the product zero or negative, so no reward is given.
				if(plusAutoPoint >1){
					BigInteger offlinePoint = plusAutoPoint * (animalCnt + 1);
					BigInteger autoCount = elapsedTime / (int)autoPointSpan;
					offlinePoint = offlinePoint * autoCount;
					if (offlinePoint > 0) {
						heartPoint = (heartPoint + offlinePoint);
						// Keeping the amount lets videoRewardStart type 0 pay it a second time.
						returnRewardHeartPoint = offlinePoint;
						string noticeText = string.Format (LocalizationManager.Get ("MSG_RESUME_POINT_GET"), LocalizationManager.Get ("UI_HEART_POINT_NAME") + IntUnitization (offlinePoint.ToString ()));
						Sound.PlaySe ("se_dialog_get_point", -1, 0.7f);
						Popups (true, 1, 1, noticeText);
					}
				}
				BonsaiGrowthUpdate ();
			}
			if (type == 0) {
				if (missionAlertFlg) {
					// The mission badge visibility follows missionAlertFlg.
					popupMenu.gameObject.transform.Find ("2_Play/Meters/Btn_MissionBoard/BadgeObj").gameObject.SetActive (true);
				} else {
					popupMenu.gameObject.transform.Find ("2_Play/Meters/Btn_MissionBoard/BadgeObj").gameObject.SetActive (false);
				}
				//こちらが0の場合は、島が赤いふたをかぶったままになる。
				if (mainStageObj && mainStageObj.transform.Find ("Sky_Island_Lid")) {
					GameObject skyIslandLidObj = mainStageObj.transform.Find ("Sky_Island_Lid").gameObject;
					// Below tap level 50 the lid is shown, its open animation is triggered, and it
					// is destroyed 5 s later. This only happens when an Animator is present. At
					// level 50 or above the lid is removed at once.
					if (tapItemLv [0] < 50) { //種が出たあと一定の時間でsetfalseされる。
						if (skyIslandLidObj) {
							skyIslandLidObj.SetActive (true);
							if (skyIslandLidObj.GetComponent<Animator> ()) {
								skyIslandLidObj.GetComponent<Animator> ().SetTrigger ("openSeedFlg");
								Destroy (skyIslandLidObj, 5.0f);
							}
						} else {
							skyIslandLidObj.SetActive (false);
							Destroy (skyIslandLidObj);
						}
					} else {
						skyIslandLidObj.SetActive (false);
						Destroy (skyIslandLidObj);
					}
				}
			}
			// The && order means the date is only checked, and saved, while the login bonus flag
			// is 0. DateUpdate stores the new date here, so the five mission statuses and the
			// daily counters reset once per day.
			if (SaveData.Instance.jsonUtility_DAILY_LOGIN_BONUS == 0 && DateUpdate () == true) {
				for (int i = 0; i < 5; i++) {
					SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS [i] = 0;
				}
				SaveData.Instance.jsonUtility_DAILY_TAP_COUNT = 0;
				SaveData.Instance.jsonUtility_DAILY_SKILL_USE_COUNT = 0;
				SaveData.Instance.jsonUtility_DAILY_PLAY_TIME = "0";
				SaveData.Instance.jsonUtility_DAILY_LOGIN_BONUS = 1;
			}
			if (type == 0) {
				// Type 1 posts silently, with no result popup.
				CloudSave (1);
			}
			//朝、昼、夕方、夜
			DayAndNightEvent (0);
		}
	}
	/// <summary>
	/// Saves the cloud data
	/// </summary>
	void CloudSave (int type = 0)
	{
		// Copying PlayerPrefs into SaveData first makes the JSON reflect the latest saved values.
		PlayerPrefsToSaveData ();//あえて、代入を先にする。
		// The query carries the UUID and the progress day, and the SaveData JSON goes in the POST
		// body. The request runs in SaveDataPost, and this method returns before it finishes.
		string getURL = Constant.MY_SET_API_URL + PlayerPrefs.GetString (Constant.PREF_NAME_UUID, "0") + "&pc=" + PlayerPrefs.GetInt (Constant.PREF_NAME_PROGRESS_DAY, 0).ToString ();
		string postdata = SaveData.Instance.ServerSaveGetJson ();
		StartCoroutine (SaveDataPost (getURL, postdata, type));
	}
	/// <summary>
	/// ダウンロード
	/// </summary>
	void CloudRestore ()
	{
		// Uses the same query form as CloudSave but against the get endpoint. SaveDataDownload
		// applies the result and reloads the scene.
		string getURL = Constant.MY_GET_API_URL + PlayerPrefs.GetString (Constant.PREF_NAME_UUID, "0") + "&pc=" + PlayerPrefs.GetInt (Constant.PREF_NAME_PROGRESS_DAY, 0).ToString ();
		StartCoroutine (SaveDataDownload (getURL));
	}
	/// <summary>
	/// ユーザータグを生成し、サーバーにプッシュする。
	/// </summary>
	void UserTagPush ()
	{
		//Tag登録
		string userTag = UnityEngine.Random.Range (1, 99999).ToString ();
		// UIButton.current is read here, so this has to run from an NGUI button's click callback.
		// The label becomes "Tag:" plus the number.
		GameObject tagText = UIButton.current.transform.Find ("Label").gameObject;
		tagText.GetComponent<UILabel> ().text = "Tag:" + userTag;
		// The tag is a random number from 1 to 99998, because the int Range upper bound is
		// exclusive. It travels as the "himo" parameter, and UserTagPost reads it back out of the
		// URL.
		string getURL = Constant.MY_USERTAG_API_URL + PlayerPrefs.GetString (Constant.PREF_NAME_UUID, "0") + "&himo=" + userTag + "&pc=" + PlayerPrefs.GetInt (Constant.PREF_NAME_PROGRESS_DAY, 0).ToString ();
		string postdata = SaveData.Instance.ServerSaveGetJson ();
		StartCoroutine (UserTagPost (getURL, postdata));
	}
    /// <summary>
    /// 渡された時刻をそのまま返す
    /// </summary>
    /// <returns>The time.</returns>
    /// <param name="time">Time.</param>
    long SetLongTime (long time)
	{
		return time;
	}
	/// <summary>
	/// BonsaiのObj横の大きさを算出
	/// </summary>
	int GetBonsaiGrowthLimit ()
	{
		// Maps tap level to the segment cap used by BonsaiGrowthUpdate: under 10 gives 5, 10–99
		// gives 10, 100–199 gives 15, 200–499 gives 25, 500–999 gives 28, and 1000 or more gives
		// 30. Level 150 therefore gives 15.
		int analysisLength = 1;
		if (tapItemLv [0] < 10) {
			analysisLength = 5;
		} else if (tapItemLv [0] >= 10 && tapItemLv [0] < 100) {
			analysisLength = 10;
		} else if (tapItemLv [0] >= 100 && tapItemLv [0] < 200) {
			analysisLength = 15;
		} else if (tapItemLv [0] >= 200 && tapItemLv [0] < 500) {
			analysisLength = 25;
		} else if (tapItemLv [0] >= 500 && tapItemLv [0] < 1000) {
			analysisLength = 28;
		} else if (tapItemLv [0] >= 1000 && tapItemLv [0] < 2000) {
			analysisLength = 30;
		} else if (tapItemLv [0] >= 2000) {
			analysisLength = 30;
		}
		return analysisLength;
	}

	/// <summary>
	/// Bonsaiのどれくらい成長したか（パネルの情報に反映）
	/// </summary>
	int GetBonsaiRank ()
	{
		// Buckets the added segment count in steps of 5. Counts 0–4 give rank 0 and 30 or more
		// give rank 6, so 17 gives 3. Share uses the rank in the BONSAI_GROWTH_RANK_NAME_
		// localization key.
		int bonsaiRank = 0;
		int segmentCnt = lSystemGenObj.GetComponent<LSystemsGen> ().numberSegmentsAdd;
		if (segmentCnt < 5) {
			bonsaiRank = 0;

		} else if (segmentCnt >= 5 && segmentCnt < 10) { 
			bonsaiRank = 1;

		} else if (segmentCnt >= 10 && segmentCnt < 15) {
			bonsaiRank = 2;

		} else if (segmentCnt >= 15 && segmentCnt < 20) {
			bonsaiRank = 3;

		} else if (segmentCnt >= 20 && segmentCnt < 25) {
			bonsaiRank = 4;

		} else if (segmentCnt >= 25 && segmentCnt < 30) {
			bonsaiRank = 5;

		} else if (segmentCnt >= 30) {
			bonsaiRank = 6;
		}
		return bonsaiRank;
	}
	/// <summary>
	/// Bonsaiの横幅の大きさ
	/// </summary>
	void BonsaiGrowthUpdate ()
	{
        //成長ポイントを測る時刻があるなら、
        if (getSaveTimeStamp(Constant.PREF_NAME_GROWTH_POINT_TIME) != 0)
        {
            // Seconds since the last growth stamp are added to the carried remainder. With a 60 s
            // unit, 130 s plus 20 carried gives 150 s: 2 units, with 30 s stored for the next
            // call.
            long growthPointTime = now - getSaveTimeStamp(Constant.PREF_NAME_GROWTH_POINT_TIME);
            //0~1の成長ポイントデータ溜まり期間をとる。
            int cachePlusGrowthPointData = PlayerPrefs.GetInt(Constant.PREF_NAME_GROWTH_POINT, 0);
            growthPointTime += cachePlusGrowthPointData;
            // Whole growth units elapsed. The remainder is kept for the next call.
            int cacheAnalysisLength = (int)(growthPointTime / Constant.TIME_TO_GROWTH_POINT_UNIT);
            // With less than one unit, the whole sum is carried, so short sessions still add up.
            if (cacheAnalysisLength < 1)
            {
                PlayerPrefs.SetInt(Constant.PREF_NAME_GROWTH_POINT, (int)growthPointTime);
            }
            else
            {
                PlayerPrefs.SetInt(Constant.PREF_NAME_GROWTH_POINT, (int)(growthPointTime % Constant.TIME_TO_GROWTH_POINT_UNIT));
            }
            // Segments added earlier come from prefs and are counted toward the cap.
            int cachePlusNumberSegment = PlayerPrefs.GetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, 0);

            int dataLimitCount = GetBonsaiGrowthLimit();
            //分析制限を超えないように、調整を行う。
            if (cacheAnalysisLength + cachePlusNumberSegment > dataLimitCount)
            {
                // The cap applies to the total, not just the new units. With 2 new units, 24
                // stored and a limit of 25, the result is 25.
                cacheAnalysisLength = dataLimitCount;
            }
            else
            {
                cacheAnalysisLength = cacheAnalysisLength + cachePlusNumberSegment;
            }
            // growthEvent receives the capped segment total and the seconds, including the carried
            // time.
            lSystemGenObj.GetComponent<LSystemsGen>().growthEvent(cacheAnalysisLength, growthPointTime);
            UiBonsaiRankUpdate();

            // Resetting the stamp to `now` keeps the next call from counting the same seconds
            // again. Leftover time survives only as the stored remainder.
            setSaveTimeStamp(Constant.PREF_NAME_GROWTH_POINT_TIME, now);
            PlayerPrefs.Save();
        }
		
	}
	/// <summary>
	/// アイテムデータのセーブ
	/// </summary>
	void ItemsDataSet (int category = 1, int type = 0, int num = 0)
	{
		// A level is only raised, never lowered: an equal or smaller num leaves the stored value
		// unchanged. Save runs either way.
		if (PlayerPrefs.GetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL + category.ToString () + "_" + type.ToString (), 0) < num) {
			PlayerPrefs.SetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL + category.ToString () + "_" + type.ToString (), num);
		}
		PlayerPrefs.Save ();
	}
	/// <summary>
	/// アイテムデータのロード
	/// </summary>
	/// <returns>The data load.</returns>
	/// <param name="num">Number.</param>
	int ItemsDataLoad (int type = 1, int num = 0)
	{
		// Here `type` is the category. A missing key gives level 0.
		return PlayerPrefs.GetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL + type.ToString () + "_" + num.ToString (), 0);
	}
	/// <summary>
	/// データタイムスケール　debugmode
	/// </summary>
	void DebugTimeScale ()
	{
		// Cycles the time scale 1 → 2 → 50 → 1. Any other value goes back to 1.
		if (Time.timeScale == 1.0f) {
			Time.timeScale = 2.0f;
		} else if (Time.timeScale == 2.0f) {
			Time.timeScale = 50.0f;
		} else if (Time.timeScale == 50.0f) {
			Time.timeScale = 1.0f;
		} else {
			Time.timeScale = 1.0f;
		}
	}
	/// <summary>
	/// モバイル上での演出の適正化
	/// </summary>
	void EcoMode ()
	{
		// Eco mode 1 disables Bloom and caps the frame rate at 30; mode 0 enables Bloom at 60.
		// Nothing changes without cam3D. A missing key reads as 0 here, but InitDataGen writes 1
		// on first launch.
		if (PlayerPrefs.GetInt ("EcoQuality", 0) == 1) {
			if (cam3D) {
				cam3D.GetComponent<Bloom> ().enabled = false;
				Application.targetFrameRate = 30;
			}
		} else if (PlayerPrefs.GetInt ("EcoQuality", 0) == 0 && cam3D) {
			cam3D.GetComponent<Bloom> ().enabled = true;
			Application.targetFrameRate = 60;
		}
	}
	/// <summary>
	/// 大きい数字の文字列変換の規制
	/// </summary>
	/// <param name="orgBitInt">Org bit int.</param>
	string IntUnitization (string orgBitInt = "0")
	{
		// The loop counts thousand-groups. For 1234567, unit grows to 10^9 with unitCount 2.
		// Dividing by 10^6 leaves 1000, so 1234 is printed as "1.234" followed by suffix 2. Values
		// under 1000 are returned unchanged.
		BigInteger bi = new BigInteger (orgBitInt, 10);
		BigInteger unit = new BigInteger ("1000", 10);
		int unitCount = 0;
		while ((bi / unit) >= 1) {
			unit *= 1000;
			++unitCount;
		}
		unit /= 1000000;
		if (unitCount > 0) {
			string unitValue = string.Format ("{0:#,##0}", float.Parse ((bi / unit).ToString ()));
			unitValue = unitValue.Replace (",", ".");
			return unitValue + " " + Constant.INT_SUFFIX_STR [unitCount];
		}
		return bi.ToString ();
	}
	/// <summary>
	/// 画面の向きを縦横で切り替える
	/// </summary>
	void ScreenOrientationEvent (int type = 0)
	{
		// Landscape orientations switch to Portrait, Portrait switches to LandscapeLeft, and
		// upside-down switches to LandscapeRight. Any other orientation is left as is.
		switch (Screen.orientation) {
		case ScreenOrientation.LandscapeLeft:
			Screen.orientation = ScreenOrientation.Portrait;
			break;
		case ScreenOrientation.LandscapeRight:
			Screen.orientation = ScreenOrientation.Portrait;
			break;
		case ScreenOrientation.Portrait:
			Screen.orientation = ScreenOrientation.LandscapeLeft;
			break;
		case ScreenOrientation.PortraitUpsideDown:
			Screen.orientation = ScreenOrientation.LandscapeRight;
			break;
		default:
			break;
		}
	}
	/// <summary>
	/// レベルに応じた係数計算（type 0:コスト 1:効果）
	/// </summary>
	BigInteger MyMathCoefficient (int coefficient, int lv, int type)
	{
		// The cost divides only once, at the end, so it is floored once. Coefficient 100 at level
		// 2 gives 100*13225/10000 = 132, and level 0 returns the coefficient itself. The effect is
		// 0 at level 0. It doubles every MATH_DOUBLE_SPAN_LV levels through integer division: with
		// a span of 25, level 60 gives coefficient*60*4.
		BigInteger coefficientVal = coefficient;
		if (type == 0) {
			//コスト = 係数 × 1.15^lv
			return coefficientVal * BigInteger.Pow (115, lv) / BigInteger.Pow (100, lv);
		}
		//効果 = 係数 × lv（MATH_DOUBLE_SPAN_LVごとに2倍）
		return coefficientVal * lv * BigInteger.Pow (2, lv / Constant.MATH_DOUBLE_SPAN_LV);
	}
	/// <summary>
	/// 購入条件（1:購入可 2:解放条件未達成 3:購入済みのコレクション 4:ポイント不足）
	/// </summary>
	int ItemBuyCondition (int itemType, int itemNum, int lv, string cost)
	{
		// Unlock chain: auto item 0 needs tap level 10, and later auto items need the previous one
		// owned. Pickup item 0 needs the first collection, and later ones need the previous
		// pickup. Collection item 0 needs auto level 10, and later ones need the previous
		// collection. Type 1 and any other type are always open.
		bool openFlg = true;
		if (itemType == 2) {
			openFlg = itemNum == 0 ? tapItemLv [0] >= 10 : autoItemLv [itemNum - 1] > 0;
		} else if (itemType == 3) {
			openFlg = itemNum == 0 ? collectionItemLv [0] > 0 : pickupItemLv [itemNum - 1] > 0;
		} else if (itemType == 4) {
			//コレクションは1回のみ購入
			if (collectionItemLv [itemNum] > 0) {
				// An owned collection returns 3 before the unlock and cost checks.
				return 3;
			}
			openFlg = itemNum == 0 ? autoItemLv [0] >= 10 : collectionItemLv [itemNum - 1] > 0;
		}
		if (!openFlg) {
			return 2;
		}
		// Collections are paid in diaPoint and everything else in heartPoint. A cost equal to the
		// balance is affordable.
		BigInteger costVal = new BigInteger (cost, 10);
		if ((itemType == 4 ? diaPoint : heartPoint) < costVal) {
			return 4;
		}
		return 1;
	}
	/// <summary>
	/// 動画リワード（0:オフライン報酬をもう一度 1:スキルを全て使用可能に）
	/// </summary>
	void videoRewardStart (int type)
	{
		// Nothing happens unless the video was watched. Type 0 pays the stored offline reward
		// again and zeroes it, so a second watch pays nothing. Type 1 fills the cooldown of every
		// skill whose status is not 2 and clears the charge.
		GameSceneSingleton.Instance.madiationShow ((bool watched) => {
			if (!watched) {
				return;
			}
			if (type == 0) {
				heartPoint = heartPoint + returnRewardHeartPoint;
				returnRewardHeartPoint = 0;
				UiHeartPointUpdate ();
			} else if (type == 1) {
				for (int i = 0; i < 3; i++) {
					if (skillStatus [i] != 2) {
						skillCoolDownTime [i] = skillCoolDownTimeLimit [i];
					}
				}
				skillChargeStatus = 0;
				skillChargeCoolDownTime = 0;
			}
		});
	}
	/// <summary>
	/// クラウドへセーブ（type 0:結果をポップアップ 1:表示しない）
	/// </summary>
	IEnumerator SaveDataPost (string url, string json, int type)
	{
		// The JSON is sent as the "json" form field. The using block disposes of the request after
		// the response arrives.
		WWWForm form = new WWWForm ();
		form.AddField ("json", json);
		using (UnityWebRequest request = UnityWebRequest.Post (url, form)) {
			yield return request.SendWebRequest ();
			bool errorFlg = request.isNetworkError || request.isHttpError;
			if (errorFlg) {
				Debug.Log ("CloudSave: " + request.error);
			}
			// Errors are always logged, but only type 0 shows a popup, so a type 1 failure is
			// silent.
			if (type == 0) {
				Popups (true, 4, 1, LocalizationManager.Get (errorFlg ? "MSG_CLOUD_SAVE_NG" : "MSG_CLOUD_SAVE_OK"));
			}
		}
	}
	/// <summary>
	/// クラウドから復元して再読み込み
	/// </summary>
	IEnumerator SaveDataDownload (string url)
	{
		// A failed request shows a popup and stops without touching any data.
		using (UnityWebRequest request = UnityWebRequest.Get (url)) {
			yield return request.SendWebRequest ();
			if (request.isNetworkError || request.isHttpError) {
				Debug.Log ("CloudRestore: " + request.error);
				Popups (true, 4, 1, LocalizationManager.Get ("MSG_CLOUD_LOAD_NG"));
				yield break;
			}
			// FromJsonOverwrite replaces only the fields present in the JSON. The result is then
			// saved, pushed into PlayerPrefs, the debug time scale is reset, and the scene is
			// reloaded.
			JsonUtility.FromJsonOverwrite (request.downloadHandler.text, SaveData.Instance);
			SaveData.Instance.Save ();
			SaveDataToPlayerPrefs ();
			Time.timeScale = 1.0f;
			Application.LoadLevel ("MainBonsai");
		}
	}
	/// <summary>
	/// ユーザータグでセーブ
	/// </summary>
	IEnumerator UserTagPost (string url, string json)
	{
		WWWForm form = new WWWForm ();
		form.AddField ("json", json);
		using (UnityWebRequest request = UnityWebRequest.Post (url, form)) {
			yield return request.SendWebRequest ();
			if (request.isNetworkError || request.isHttpError) {
				Debug.Log ("UserTag: " + request.error);
				Popups (true, 4, 1, LocalizationManager.Get ("MSG_USER_TAG_NG"));
			} else {
				// Takes the text after "&himo=" up to the next "&", so "&himo=4821&pc=3" yields
				// "4821".
				string tag = url.Substring (url.IndexOf ("&himo=") + 6).Split ('&') [0];
				Popups (true, 4, 1, string.Format (LocalizationManager.Get ("MSG_USER_TAG_OK"), tag));
			}
		}
	}
	/// <summary>
	/// SNSシェア
	/// </summary>
	IEnumerator Share ()
	{
		// Waits for the end of the frame, then fills the share text with the formatted tap points
		// and the rank name.
		yield return new WaitForEndOfFrame ();
		string shareText = string.Format (LocalizationManager.Get ("SHARE_MESSAGE"), IntUnitization (plusTapPoint.ToString ()), LocalizationManager.Get ("BONSAI_GROWTH_RANK_NAME_" + GetBonsaiRank ().ToString ()));
		NativeShare.Share (shareText);
	}
	/// <summary>
	/// VR（カードボード）表示の切り替え
	/// </summary>
	IEnumerator changeCardBoard (bool vrFlg)
	{
		// After one frame, the orientation is flipped only when it doesn't match the mode.
		// Entering VR from Portrait goes to LandscapeLeft, and leaving VR from landscape goes back
		// to Portrait.
		googleVRObj.SetActive (vrFlg);
		yield return null;
		//VRは横向き、戻ると縦向き
		if (vrFlg == (Screen.orientation == ScreenOrientation.Portrait)) {
			ScreenOrientationEvent ();
		}
	}
	#endregion
	/// <summary>
	/// セーブデータをPlayerPrefsに上書き
	/// </summary>
	public void SaveDataToPlayerPrefs ()
	{
		// Reload refreshes SaveData before its fields are copied into the same keys the loaders
		// read. Item loops use the runtime array lengths, so the SaveData arrays must be at least
		// that long.
		SaveData.Instance.Reload ();
		PlayerPrefs.SetString (Constant.PREF_NAME_HEART_POINT, SaveData.Instance.jsonUtility_PREF_NAME_HEART_POINT);
		PlayerPrefs.SetString (Constant.PREF_NAME_DIA_POINT, SaveData.Instance.jsonUtility_PREF_NAME_DIA_POINT);
		PlayerPrefs.SetInt (Constant.PREF_NAME_GROWTH_POINT, SaveData.Instance.jsonUtility_PREF_NAME_GROWTH_POINT);
		PlayerPrefs.SetInt (Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, SaveData.Instance.jsonUtility_PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD);
		PlayerPrefs.SetString (Constant.PREF_NAME_PLAY_START_TIME, SaveData.Instance.jsonUtility_PREF_NAME_PLAY_START_TIME);
		PlayerPrefs.SetString (Constant.PREF_NAME_PROGRESS_TIME, SaveData.Instance.jsonUtility_PREF_NAME_PROGRESS_TIME);
		PlayerPrefs.SetString (Constant.PREF_NAME_GROWTH_POINT_TIME, SaveData.Instance.jsonUtility_PREF_NAME_GROWTH_POINT_TIME);
		for (int i = 1; i <= 4; i++) {
			if (i == 1) {
				for (int j = 0; j < tapItemLv.Length; j++) {
					PlayerPrefs.SetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL + i.ToString () + "_" + j.ToString (), SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type1 [j]);
				}
			} else if (i == 2) {
				for (int j = 0; j < autoItemLv.Length; j++) {
					PlayerPrefs.SetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL + i.ToString () + "_" + j.ToString (), SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type2 [j]);
				}
			} else if (i == 3) {
				for (int j = 0; j < pickupItemLv.Length; j++) {
					PlayerPrefs.SetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL + i.ToString () + "_" + j.ToString (), SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type3 [j]);
				}
			} else if (i == 4) {
				for (int j = 0; j < collectionItemLv.Length; j++) {
					PlayerPrefs.SetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL + i.ToString () + "_" + j.ToString (), SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type4 [j]);
				}
			}
		}
		for (int i = 0; i < 3; i++) {
			PlayerPrefs.SetFloat (Constant.PREF_NAME_SKILL_EACH_CHARGE_PROGRESS + i.ToString () + "_", SaveData.Instance.jsonUtility_PREF_NAME_SKILL_EACH_CHARGE_PROGRESS [i]);
		}
		PlayerPrefs.SetFloat (Constant.PREF_NAME_SKILL_CHARGE_PROGRESS, SaveData.Instance.jsonUtility_PREF_NAME_SKILL_CHARGE_PROGRESS);
		PlayerPrefs.SetInt (Constant.PREF_NAME_PLAY_COUNT, SaveData.Instance.jsonUtility_PREF_NAME_PLAY_COUNT);
		PlayerPrefs.Save ();
	}
	/// <summary>
	/// PlayerPrefsの値でSaveDataを上書きする
	/// </summary>
	public void PlayerPrefsToSaveData ()
	{
		// This is the reverse copy of SaveDataToPlayerPrefs. It also includes the tutorial page,
		// and it finishes with SaveData.Save so the copy persists.
		SaveData.Instance.jsonUtility_PREF_NAME_HEART_POINT = PlayerPrefs.GetString (Constant.PREF_NAME_HEART_POINT);
		SaveData.Instance.jsonUtility_PREF_NAME_DIA_POINT = PlayerPrefs.GetString (Constant.PREF_NAME_DIA_POINT);
		SaveData.Instance.jsonUtility_PREF_NAME_GROWTH_POINT = PlayerPrefs.GetInt (Constant.PREF_NAME_GROWTH_POINT, 0);
		SaveData.Instance.jsonUtility_PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD = PlayerPrefs.GetInt (Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, 0);
		SaveData.Instance.jsonUtility_PREF_NAME_PLAY_START_TIME = PlayerPrefs.GetString (Constant.PREF_NAME_PLAY_START_TIME, "0");
		SaveData.Instance.jsonUtility_PREF_NAME_PROGRESS_TIME = PlayerPrefs.GetString (Constant.PREF_NAME_PROGRESS_TIME, "0");
		SaveData.Instance.jsonUtility_PREF_NAME_GROWTH_POINT_TIME = PlayerPrefs.GetString (Constant.PREF_NAME_GROWTH_POINT_TIME, "0");
		for (int i = 0; i < tapItemLv.Length; i++) {
			SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type1 [i] = PlayerPrefs.GetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL + 1.ToString () + "_" + i.ToString (), 0);
		}
		for (int i = 0; i < autoItemLv.Length; i++) {
			SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type2 [i] = PlayerPrefs.GetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL + 2.ToString () + "_" + i.ToString (), 0);
		}
		for (int i = 0; i < pickupItemLv.Length; i++) {
			SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type3 [i] = PlayerPrefs.GetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL + 3.ToString () + "_" + i.ToString (), 0);
		}
		for (int i = 0; i < collectionItemLv.Length; i++) {
			SaveData.Instance.jsonUtility_PREF_NAME_ITEMS_TYPE_VAL_type4 [i] = PlayerPrefs.GetInt (Constant.PREF_NAME_ITEMS_TYPE_VAL + 4.ToString () + "_" + i.ToString (), 0);
		}
		for (int i = 0; i < 3; i++) {
			SaveData.Instance.jsonUtility_PREF_NAME_SKILL_EACH_CHARGE_PROGRESS [i] = PlayerPrefs.GetFloat (Constant.PREF_NAME_SKILL_EACH_CHARGE_PROGRESS + i.ToString () + "_", 0);
		}
		SaveData.Instance.jsonUtility_PREF_NAME_SKILL_CHARGE_PROGRESS = PlayerPrefs.GetFloat (Constant.PREF_NAME_SKILL_CHARGE_PROGRESS, 0);
		SaveData.Instance.jsonUtility_PREF_NAME_TUTORIAL_PAGE_NUM = PlayerPrefs.GetInt (Constant.PREF_NAME_TUTORIAL_PAGE_NUM, 0);
		SaveData.Instance.jsonUtility_PREF_NAME_PLAY_COUNT = PlayerPrefs.GetInt (Constant.PREF_NAME_PLAY_COUNT, 0);
		SaveData.Instance.Save ();
	}
	/// <summary>
	/// 時間の計算ユーティリティ
	/// </summary>
	public static class TimeUtil {
		/// <summary>
		/// Seconds since the Unix epoch, truncated toward zero. DateTime subtraction ignores Kind,
		/// so GetDateTime(GetUnixTime(DateTime.Now)) gives back the same wall-clock fields, now
		/// marked as UTC.
		/// </summary>
		public static long GetUnixTime(DateTime dateTime) {
			return (long)(dateTime - UnixEpoch).TotalSeconds;
		}
		public static DateTime GetDateTime(long unixTime) {
			return UnixEpoch.AddSeconds(unixTime);
		}
		static DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
	}
}
