/*
 * Applies the play-time effects of the bonsai scene and awards points. Skill particles, lighting
 * and sounds are switched from skillStatus, where each check treats the value 2 as active. Hearts
 * come from auto ticks, screen taps and raycast hits on tagged 3D objects; diamonds come from
 * raycast hits only; each award updates its UI. Pickup spheres and scissors markers are spawned
 * under scene objects found by tag and identified by their TouchObjParam type and id. The item
 * scroll views are refreshed from stored levels, and their jump level-up buttons are hidden.
 */
using System;
using System.Numerics;
using UnityEngine;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// スキル3D変化イベント
	/// </summary>
	private void skillSpawnEvent()
	{
		// Set when any skill effect is switched on in this call, so the daily skill-use counter
		// rises by at most one per call, however many skills are active.
		bool skillUseCountFlg = false;
		// Each index has its own branch; skillStatus must hold at least three entries.
		for (int i = 0; i < 3; i++)
		{
			if (i == 0)
			{
				if (skillStatus[i] == 2)
				{
					// Without the particle stage object nothing is toggled, and that skill does
					// not count toward the daily skill use.
					if (particleStageObj)
					{
						particleStageObj.transform.Find ("Skill_WorldParticle_FireFly").gameObject.SetActive(true);
						Sound.PlaySe ("se_skill_0_firefly", -1, 0.7f);

						// Fireflies and aurora both darken the scene, so each forces the night
						// setting and a black ambient sky.
						DayAndNightEvent (2);
						RenderSettings.ambientSkyColor = Color.black;

						skillUseCountFlg = true;
					}
				}
				else
				{
					if (particleStageObj)
					{
						particleStageObj.transform.Find ("Skill_WorldParticle_FireFly").gameObject.SetActive(false);

						// Daylight returns only when the aurora (index 2) is not also active, so
						// switching one darkening skill off cannot brighten the scene while the
						// other still runs.
						if (skillStatus[2] != 2)
						{
							DayAndNightEvent (0);
							RenderSettings.ambientSkyColor = Color.white;
						}
					}
				}
			}
			else if (i == 1)
			{
				// Rain changes only its particles and sound, not the lighting.
				if (skillStatus[i] == 2)
				{
					if (particleStageObj)
					{
						particleStageObj.transform.Find ("Skill_Particle_Rain").gameObject.SetActive(true);
						Sound.PlaySe ("se_rain_30sec", -1, 0.7f);

						skillUseCountFlg = true;
					}
				}
				else
				{
					if (particleStageObj)
					{
						particleStageObj.transform.Find ("Skill_Particle_Rain").gameObject.SetActive(false);
					}
				}
			}
			else if (i == 2)
			{
				if (skillStatus[i] == 2)
				{
					if (particleStageObj)
					{
						particleStageObj.transform.Find ("Skill_Particle_Aurora").gameObject.SetActive(true);
						Sound.PlaySe ("se_skill_2_aurora", -1, 0.7f);

						DayAndNightEvent (2);
						RenderSettings.ambientSkyColor = Color.black;

						skillUseCountFlg = true;
					}
				}
				else
				{
					if (particleStageObj)
					{
						particleStageObj.transform.Find ("Skill_Particle_Aurora").gameObject.SetActive(false);

						// Same rule as for fireflies: daylight returns only if fireflies (index 0)
						// are inactive.
						if (skillStatus[0] != 2)
						{
							DayAndNightEvent (0);
							RenderSettings.ambientSkyColor = Color.white;
						}
					}
				}
			}
		}

		// Any call with at least one active skill adds one to the daily count, so calling this
		// repeatedly while a skill stays active counts each call.
		if (skillUseCountFlg == true)
		{
			//スキル使用数記録
			SaveData.Instance.jsonUtility_DAILY_SKILL_USE_COUNT++;
		}
	}

	/// <summary>
	/// スキル発動時、一点にカメラを向けるイベント
	/// </summary>
	/// <param name="target">Target.</param>
	private void LookAtEvent(GameObject target)
	{
		// Both the target and the 3D camera must exist; otherwise the camera is left alone and no
		// reset is scheduled.
		if (target && cam3D)
		{
			cam3D.transform.LookAt (target.transform);
			// The view is restored after 2.5 seconds by name-based Invoke; each call schedules its
			// own reset.
			Invoke ("DelayDefaultLookAt", 2.5f);
		}
	}

	/// <summary>
	/// スキル使用後、デフォルトのカメラ方向に戻す
	/// </summary>
	void DelayDefaultLookAt()
	{
		// Also clears the black ambient set by fireflies or aurora, even when those skills are
		// still active.
		RenderSettings.ambientSkyColor = Color.white;
		// Aims the camera back at a fixed world point.
		cam3D.transform.LookAt (new Vector3(-0.05078125f, 5.417419f, -0.02996826f));
	}

	/// <summary>
	/// 枝剪定効果発動
	/// </summary>
	private void SenteiMarkGen()
	{
		// The first pass finds the type-100 branch with the largest objectVal above 5, and the
		// second pass puts one scissors marker on it; for values 3, 7 and 9 the branch with 9 is
		// marked.
		float max_val=0;
		int max_id = -1;
		GameObject[] treeObjs = GameObject.FindGameObjectsWithTag ("3DTouchObj");
		foreach (GameObject objs in treeObjs)
		{
			if (objs.GetComponent<TouchObjParam>() && objs.GetComponent<TouchObjParam>().objectType == 100)
			{
				if (objs.GetComponent<TouchObjParam> ().objectVal > 5f)
				{
					if (max_val < objs.GetComponent<TouchObjParam> ().objectVal)
					{
						max_val = objs.GetComponent<TouchObjParam> ().objectVal;
						max_id = objs.GetComponent<TouchObjParam> ().objectId;

						// The old marker is removed from each branch as it becomes the running
						// maximum, so the second pass can attach a fresh one.
						if (objs.transform.Find ("ScissorsObj")) {
							GameObject searchScissors = objs.transform.Find ("ScissorsObj").gameObject;
							if (searchScissors) {
								Destroy (searchScissors);
							}
						}
					}
				}
			}
		}

		GameObject[] markObjs = GameObject.FindGameObjectsWithTag ("3DTouchObj");
		foreach (GameObject objs in markObjs)
		{
			if (objs.GetComponent<TouchObjParam>() && objs.GetComponent<TouchObjParam>().objectType == 100)
			{
				// When no branch exceeds 5, max_id stays -1 and no marker is added unless some
				// objectId is -1; branches sharing the maximum's id each get a marker.
				if (objs.GetComponent<TouchObjParam> ().objectId == max_id)
				{
					GameObject touchObjPrefab = (GameObject)Resources.Load("Prefabs/Effects/Navi/ScissorsObj");
					// The marker faces the same yaw as the camera and is parented to the branch so
					// it follows the branch.
					GameObject scissorsObj = GameObject.Instantiate (touchObjPrefab, objs.transform.position, Quaternion.Euler(0, cam3D.transform.localEulerAngles.y, 0));
					scissorsObj.name = "ScissorsObj";
					scissorsObj.gameObject.transform.parent = objs.gameObject.transform;
				}
			}
		}
	}

	/// <summary>
	/// ベンチテスト
	/// コストと、各種レベルの係数を計算し、テキストにまとめる
	/// </summary>
	private void BenchMarkTest()
	{
		// Builds cost tables and effect tables as text: 1000 rows (i = 0 to 999) per level entry,
		// with the last argument 0 for cost and 1 for effect.
		BigInteger testHeart = new BigInteger("0", 10); //1秒につき回復するハートポイント


		string outputText = string.Empty;
		// Each section header is prefixed with the latest testHeart value.
		outputText += testHeart+"\n" + " ===コスト=== " + "\n";
		//Cost。
		outputText += testHeart+"\n" + " ===盆栽=== " + "\n";
		for (int lv = 0; lv < tapItemLv.Length; lv++) {
			for (int i = 0; i < 1000; i++) {

				testHeart = this.MyMathCoefficient ((int)costTapItemLvCoefficient, i, 0);
				outputText += testHeart + "\n";
			}
		}
		outputText += testHeart+"\n" + " ===環境=== " + "\n";
		for (int lv = 0; lv < costAutoItemLvCoefficient.Length; lv++) {
			for (int i = 0; i < 1000; i++) {

				testHeart = MyMathCoefficient (this.costAutoItemLvCoefficient [lv], i, 0);
				outputText += testHeart+"\n" ;
			}
		}
		outputText += testHeart+"\n" + " ===pickUP=== " + "\n";
		for (int lv = 0; lv < costPickupItemLvCoefficient.Length; lv++) {
			for (int i = 0; i < 1000; i++) {

				testHeart = MyMathCoefficient (this.costPickupItemLvCoefficient [lv], i, 0);
				outputText += testHeart+"\n" ;
			}
		}

		//Level
		outputText = string.Empty;
		outputText += testHeart+"\n" + " ===効果=== " + "\n";
		outputText += testHeart+"\n" + " ===盆栽=== " + "\n";
		for (int lv = 0; lv < tapItemLv.Length; lv++) {
			for (int i = 0; i < 1000; i++) {

				testHeart = this.MyMathCoefficient ((int)this.costTapItemLvCoefficient,  i, 1);
				outputText += testHeart+"\n" ;
			}
		}
		outputText += testHeart+"\n" + " ===環境=== " + "\n";
		for (int lv = 0; lv < autoItemLv.Length; lv++) {
			for (int i = 0; i < 1000; i++) {

				// Effect rows for auto and pickup items are written only for items whose level is
				// above 0.
				if (this.autoItemLv[lv] > 0)
				{
					BigInteger levelHeart = MyMathCoefficient (this.autoItemLvCoefficient [lv], i, 1);
					outputText += levelHeart+"\n" ;
				}
			}
		}

		outputText += testHeart+"\n" + " ===pickUP=== " + "\n";
		for (int lv = 0; lv < pickupItemLv.Length; lv++) {
			for (int i = 0; i < 1000; i++) {

				if (this.pickupItemLv[lv] > 0)
				{
					BigInteger levelHeart = MyMathCoefficient (this.pickupItemLvCoefficient [lv], i, 1);
					outputText += levelHeart+"\n" ;
				}
			}
		}
	}

	/// <summary>
	/// ItemのコスタントをTextに反映させる
	/// </summary>
	private void UiItemScrollViewUpdate (int scrollViewIndex, bool addModeFlg = false, 
		bool choiceItemEventFlg = false,int choiceItemType = 0, int choiceItemNum = 0)
	{
		//イベントで選択したlevelリストは、ロード時に読み込む処理に上書きされない為、両方選択していても上書きはしない
		int itemType = scrollViewIndex + 1;
		// A missing scroll view or grid ends the call before any level is reloaded.
		if (!ScrollViewTypeObjs [scrollViewIndex]) 
		{
			return;
		}
		GameObject gridObj = ScrollViewTypeObjs [scrollViewIndex].transform.Find ("UIGrid").gameObject;
		if (!gridObj) {
			return;
		}

		if (itemType == 1) {
			for (int i = 0; i < tapItemLv.Length; i++) {
				//スクウェアスタート時
				if (choiceItemEventFlg == true && itemType == choiceItemType && choiceItemNum == i) {
					continue;
				}
				// Reloads the stored level before the row coroutine runs, so the coroutine sees
				// the current value.
				tapItemLv [i] = ItemsDataLoad (itemType, i);

				//毎回スクロールビューは初期化してるので、最初のみ
				if (addModeFlg) {
					// Add mode is used when rows are built for the first time; otherwise existing
					// rows are updated in place.
					StartCoroutine (AddUiItemUpdateCoroutine (gridObj, itemType, i, 1));
				} else {
					StartCoroutine (UiItemUpdateCoroutine (gridObj, itemType, i));
				}
			}
		} else if (itemType == 2) {
			for (int i = 0; i < autoItemLv.Length; i++) {
				//スクウェアスタート時
				if (choiceItemEventFlg == true && itemType == choiceItemType - 1 && choiceItemNum == i) {
					continue;
				}
				autoItemLv [i] = ItemsDataLoad (itemType, i);

				//毎回スクロールビューは初期化してるので、最初のみ
				if (addModeFlg) {
					StartCoroutine (AddUiItemUpdateCoroutine (gridObj, itemType, i, 0));
				} else {
					StartCoroutine (UiItemUpdateCoroutine (gridObj, itemType, i));
				}
			}
		} else if (itemType == 3) {
			for (int i = 0; i < pickupItemLv.Length; i++) {
				//スクウェアスタート時
				if (choiceItemEventFlg == true && itemType == choiceItemType - 1 && choiceItemNum == i) {
					continue;
				}
				pickupItemLv [i] = ItemsDataLoad (itemType, i);

				//毎回スクロールビューは初期化してるので、最初のみ
				if (addModeFlg) {
					StartCoroutine (AddUiItemUpdateCoroutine (gridObj, itemType, i, 0));
				} else {
					StartCoroutine (UiItemUpdateCoroutine (gridObj, itemType, i));
				}
			}
		} else if (itemType == 4) {
			for (int i = 0; i < collectionItemLv.Length; i++) {
				//スクウェアスタート時
				if (choiceItemEventFlg == true && itemType == choiceItemType - 1 && choiceItemNum == i) {
					continue;
				}
				collectionItemLv [i] = ItemsDataLoad (itemType, i);

				//毎回スクロールビューは初期化してるので、最初のみ
				if (addModeFlg) {
					StartCoroutine (AddUiItemUpdateCoroutine (gridObj, itemType, i, 4));
				} else {
					StartCoroutine (UiItemUpdateCoroutine (gridObj, itemType, i));
				}
			}
		}
		//選択していようが、していまいが、ロード時のみ、ScrollViewのグリッドを強制再表示
		if (addModeFlg) {
			gridObj.GetComponent<UIGrid> ().Reposition ();
			ScrollViewTypeObjs [scrollViewIndex].GetComponentInChildren<UIScrollView> ().ResetPosition ();
		}
	}


	/// <summary>
	/// 枝だしポイント生成
	/// </summary>
	private void PickUpHeartGen()
	{
		int genPointCount = 0;

		//クリエイト前に、スタンバイしているポインターオブジェクトを全て削除
		GameObject[] treeObj = GameObject.FindGameObjectsWithTag ("3DTouchObj");
		// Old pickup spheres (type 1) are destroyed before new ones are spawned; Unity removes
		// them at the end of the frame.
		foreach (GameObject objs in treeObj)
		{
			if (objs && objs.GetComponent<TouchObjParam>()) 
			{
				if(objs.GetComponent<TouchObjParam>().objectType == 1)
				{
					Destroy (objs);
				}
			}
		}

		GameObject[] genBaseTreeObj = GameObject.FindGameObjectsWithTag ("GenerateBaseObj");
		foreach (GameObject objs in genBaseTreeObj)
		{
			if (objs.GetComponent<TouchObjParam> () && objs.GetComponent<TouchObjParam> ().objectType == 200) {
				//レベル値によるon/off
				for (int touchObjIndex = 0; touchObjIndex < pickupItemLv.Length; touchObjIndex++) {
					// Only the loop index equal to the base's objectId can match, so each base is
					// checked once: its pickup level must be above 0 and a coin flip must pass.
					if (objs.GetComponent<TouchObjParam> ().objectId == touchObjIndex
						&& pickupItemLv [touchObjIndex] > 0&&genPointCount <= 1
						&&UnityEngine.Random.value > 0.5f) {

						genPointCount++;

						GameObject touchObjPrefab = (GameObject)Resources.Load ("Prefabs/Bonsai/TouchObj/Heart_Sphere");
						// Spawned 2.8 units above the base and parented to it, taking the base's
						// objectId so a hit can be traced back to it.
						GameObject createObj =  Instantiate (touchObjPrefab, new Vector3 (objs.transform.position.x, objs.transform.position.y+2.8f, objs.transform.position.z), Quaternion.Euler (0, 0, 0));
						createObj.transform.parent = objs.transform;


						createObj.GetComponent<TouchObjParam> ().objectId = objs.GetComponent<TouchObjParam> ().objectId;

						//ELSE:Ojectのサイズ変化があった時の処理
						Vector3 old = createObj.transform.localScale;
						// Starts at 0.1 and grows back to the prefab's scale over 0.5 seconds.
						createObj.transform.localScale = new Vector3 (0.1f, 0.1f, 0.1f);
						iTween.ScaleTo(createObj,iTween.Hash("x", old.x, "y", old.y, "z",old.z,"easeType", "easeOutCubic", "time", 0.5f));

						// A sphere that is not collected disappears after 10 seconds.
						Destroy (createObj, 10f);
					}
				}
			}
		}

	}

	private void DelayPowerLight()
	{
		if (particleStageObj)
		{
			// Switching the object off and on again restarts its particles on every call.
			particleStageObj.transform.Find ("Event_Particle_StoneDown").gameObject.SetActive(false);
			particleStageObj.transform.Find ("Event_Particle_StoneDown").gameObject.SetActive(true);
		}

		//上からのLight
		GameObject lightObj = (GameObject)Resources.Load ("Prefabs/Effects/Common/PowerPointLight");
		// The light uses the prefab's own position and rotation and is removed after 3 seconds.
		GameObject pointLightObj = GameObject.Instantiate (lightObj, lightObj.transform.position, lightObj.transform.rotation);
		Destroy (pointLightObj, 3f);
		Sound.PlaySe ("se_water_zankyou", -1, 0.7f);
	}

	/// <summary>
	/// オート時に機能する処理
	/// </summary>
	private void autoPoint()
	{
		// Auto gain values of 1 or less add nothing.
		if (plusAutoPoint > 1) {
			//ハートポイント更新	
			BigInteger plusAutoPtTemp = plusAutoPoint * (animalCnt + 1);

			// The gain is multiplied by animalCnt + 1 and then by 10 while rain is active: with a
			// gain of 5 and 2 animals this gives 15, or 150 with rain.
			if (skillStatus [1] == 2) {
				plusAutoPtTemp *= 10;
			}

			heartPoint = heartPoint + plusAutoPtTemp;
			//全てハートのUI更新
			UiHeartPointUpdate ();

			// The floating text and the plus display appear only in game mode 0; the points are
			// added in every mode.
			if (gameMode == 0) {
				GameObject effectPrefab = (GameObject)Resources.Load ("Prefabs/Effects/Navi/PlusText");
				GameObject pText = GameObject.Instantiate (effectPrefab, effectPrefab.transform.position, Quaternion.Euler (0, -180f, 0));
				pText.GetComponent<TextMesh> ().text = "+ " + IntUnitization(plusAutoPtTemp.ToString ());
				pText.GetComponent<TextMesh> ().color = new Color (0.759f, 0.957f, 0.508f, 0.5f);
				pText.GetComponent<TextMesh> ().fontSize = 40;
				Destroy (pText, 3f);
				//UIhaertポイントの表示の後に、プラス値表示。
				UiPlusHeartPointUpdate (plusAutoPtTemp.ToString ());
			}
		}
	}

	/// <summary>
	///画面タップで反応（掘るポイント）
	/// </summary>
	private void screenTouchPoint(bool forceTap = false)
	{

		// forceTap lets a caller award a tap without mouse input.
		if (Input.GetMouseButtonUp (0) || forceTap==true)
		{
			Sound.PlaySe ("se_water_basha", -1, 0.7f);

			//ハートポイント更新	
			BigInteger plusTapPtTemp = plusTapPoint;

			// Rain doubles the tap gain; auto and pickup gains use ten times instead.
			if (skillStatus [1] == 2) {
				plusTapPtTemp = plusTapPoint * 2;
			}


			heartPoint = heartPoint + plusTapPtTemp;


			//チュートリアルモードの時、タップ回数が規定数 = 特定の動作発生
			if (tutorialSelectPageNum <= 2) {
				// While the tutorial is on page 2 or lower, the first tap and every tap from the
				// tenth onward call the tutorial check.
				tutorialTapCount++;
				if (tutorialTapCount == 1) {
					TutorialEventCheck ();
				} else if (tutorialTapCount >= 10) {
					TutorialEventCheck ();
				}
			}

			//全てハートのUI更新
			UiHeartPointUpdate ();

			if (gameMode == 0) {
				//画面タップPlus1
				GameObject effectPrefab = (GameObject)Resources.Load ("Prefabs/Effects/Navi/PlusText");
				// The text turns with the camera's yaw so it faces the player.
				GameObject pText = GameObject.Instantiate (effectPrefab, effectPrefab.transform.position, Quaternion.Euler (0,cam3D.transform.localEulerAngles.y, 0));
				pText.GetComponent<TextMesh> ().text = "+ " + IntUnitization(plusTapPtTemp.ToString ());
				Destroy (pText, 3f);
			}


			//かざぐるまタッチ判定替わりのPlane
			GameObject ringImpactPrefab = (GameObject)Resources.Load ("Prefabs/Effects/Vendor/RingImpactGreen_GOOD");
			GameObject ringImpactObj = GameObject.Instantiate (ringImpactPrefab, ringImpactPrefab.transform.position, Quaternion.Euler (0, 0, 0));
			Destroy (ringImpactObj, 1f);

			// Forced taps add points but are not counted as daily taps.
			if (forceTap == false) {
				//タップ数を記録
				SaveData.Instance.jsonUtility_DAILY_TAP_COUNT++;
			}
		}
	}

	/// <summary>
	/// 全ての3Dタッチオブジェクトのプラス2倍
	/// </summary>
	private void Skill3LeafPowerUp(){
		GameObject[] treeObj = GameObject.FindGameObjectsWithTag("3DTouchObj");
		foreach (GameObject objs in treeObj)
		{
			// Only type-100 branches with objectVal above 1 are grown.
			if(objs.GetComponent<TouchObjParam>() && objs.GetComponent<TouchObjParam>().objectType == 100 &&
				objs.GetComponent<TouchObjParam>().objectVal > 1f)
			{
				float val = 0;
				// The value doubles but is capped at 20: 6 becomes 12, and 12 becomes 20.
				if ((objs.GetComponent<TouchObjParam> ().objectVal * 2) > 20f) {
					val = 20f;
				} else {
					val = objs.GetComponent<TouchObjParam> ().objectVal * 2;
				}

				Vector3 old = objs.transform.localScale;
				// The scale always doubles, even when the value was capped.
				iTween.ScaleTo(objs,iTween.Hash("x", old.x*2, "y", old.y*2, "z",old.z*2,"easeType", "easeOutCric", "time", 5f));
				// Passes the branch id and new value to the L-system generator, which reshapes
				// that branch.
				lSystemGenObj.GetComponent<LSystemsGen>().senteiEvent (objs.GetComponent<TouchObjParam> ().objectId,val);
			}
		}
	}

	/// <summary>
	///3D空間にあるタッチオブジェクトの入手時にポイント反映（掘った際のポイント）
	/// </summary>
	private bool obj3DTouchPoint()
	{
		// Becomes true when a click-release ray hits any object tagged 3DTouchObj, even if the hit
		// has no TouchObjParam, has an unhandled type or is too small to prune.
		bool judge = false;

		if (Input.GetMouseButtonUp (0))
		{
			Ray ray = cam3D.GetComponent<Camera>().ScreenPointToRay(Input.mousePosition);
			RaycastHit hit = new RaycastHit();
			if (Physics.Raycast(ray, out hit))
			{
				GameObject hitObj = hit.collider.gameObject;
				if (hitObj.tag == "3DTouchObj")
				{
					judge = true;

					if (hitObj.GetComponent<TouchObjParam>())
					{
						if (hitObj.GetComponent<TouchObjParam> ().objectType == 100) {
							// 剪定できる大きさの枝のみ反応
							if (hitObj.GetComponent<TouchObjParam> ().objectVal > 2f) {
								// Only type-100 branches with objectVal above 2 can be pruned;
								// pruning halves the value and the scale.
								Sound.PlaySe ("se_sentei", -1, 0.7f);

								if (hitObj.transform.Find ("ScissorsObj")) {
									GameObject searchScissors = hitObj.transform.Find ("ScissorsObj").gameObject;
									if (searchScissors) {
										Destroy (searchScissors);
									}
								}

								Vector3 old = hitObj.transform.localScale;
								iTween.ScaleTo(hitObj,iTween.Hash("x", old.x/2, "y", old.y/2, "z",old.z/2,"easeType", "easeOutCric", "time", 0.5f));

								//枝剪定時
								GameObject touchObjPrefab = (GameObject)Resources.Load("Prefabs/Effects/Vendor/RingImpactGreen_GOOD_SenteiEf");
								GameObject senteiEffectObj = GameObject.Instantiate (touchObjPrefab, hitObj.transform.position, Quaternion.Euler (0, 0, 0));
								Destroy (senteiEffectObj, 3f);

								// The halved value goes to both the branch and the L-system; a
								// value of 8 becomes 4.
								float halfVal = hitObj.GetComponent<TouchObjParam> ().objectVal / 2;
								hitObj.GetComponent<TouchObjParam> ().objectVal = halfVal;

								lSystemGenObj.GetComponent<LSystemsGen> ().senteiEvent (hitObj.GetComponent<TouchObjParam> ().objectId, halfVal);

								// 葉っぱをタッチした時に確率でダイヤを出現
								float diaRate = hitObj.GetComponent<TouchObjParam> ().objectVal / 20f;
								// The diamond chance is the halved value divided by 20, so a value
								// of 4 gives a 0.2 chance.
								if (UnityEngine.Random.value < diaRate)
								{
									GameObject diaPrefab = (GameObject) Resources.Load("Prefabs/Bonsai/TouchObj/Dia_Sphere");
									GameObject diaObj = Instantiate(diaPrefab,
										new Vector3(hitObj.transform.position.x,
											hitObj.transform.position.y + diaPrefab.transform.lossyScale.y,
											hitObj.transform.position.z), Quaternion.Euler(0, 0, 0));

									//ELSE:Ojectのサイズ変化があった時の処理
									var diaScale = diaObj.transform.localScale;
									// The diamond takes the halved branch value, which the type-2
									// branch later uses to size the reward.
									diaObj.GetComponent<TouchObjParam>().objectVal = hitObj.GetComponent<TouchObjParam>().objectVal;
									diaObj.transform.localScale = new Vector3(0.1f, 0.1f, 0.1f);
									iTween.ScaleTo(diaObj,
										iTween.Hash("x", diaScale.x, "y", diaScale.y, "z", diaScale.z, "easeType", "easeOutCubic", "time",
											0.5f));

									// Rises by twice its scale while it grows, then is removed
									// after 10 seconds if not collected.
									iTween.MoveBy(diaObj,
										iTween.Hash("y", diaScale.y * 2, "easeType", "easeOutCubic", "time", 0.5f));

									Destroy(diaObj, 10f);
								}
							}

						} else if (hitObj.GetComponent<TouchObjParam> ().objectType == 1) {
							Sound.PlaySe ("se_dia_get_point", -1, 0.7f);

							BigInteger plusPickPtTemp = pickItemPlusPoint;

							// Rain multiplies the pickup gain by 10.
							if (skillStatus [1] == 2) {
								plusPickPtTemp = pickItemPlusPoint * 10;
							}

							heartPoint = heartPoint + plusPickPtTemp;
							//全てハートのUI更新
							UiHeartPointUpdate ();

							//加算を表示
							GameObject effectPrefab = (GameObject)Resources.Load ("Prefabs/Effects/Navi/PlusText");
							GameObject pText = GameObject.Instantiate (effectPrefab, hitObj.transform.position, Quaternion.Euler (0, 0, 0));
							pText.GetComponent<TextMesh> ().text = "+ " + IntUnitization(plusPickPtTemp.ToString ());
							pText.GetComponent<TextMesh> ().color = new Color (0.859f, 0.157f, 0.608f, 0.5f);
							Destroy (pText, 3f);



							GameObject touchObjPrefab = (GameObject)Resources.Load ("Prefabs/Effects/Vendor/ChargeYellow_GOOD_HeartGet");
							GameObject createObj = Instantiate (touchObjPrefab, hitObj.transform.position, Quaternion.Euler (0, 0, 0));
							Destroy (createObj, 1f);

							//タッチ後、消滅処理
							iTween.ScaleTo(hitObj,iTween.Hash("x", 0.01f, "y", 0.01f, "z",0.01f,"easeType", "easeOutCubic", "time", 0.5f));
							// Destroyed after 1 second so the 0.5-second shrink can finish; until
							// then the sphere can still be hit.
							Destroy (hitObj, 1f);
						}else if (hitObj.GetComponent<TouchObjParam> ().objectType == 2) {
							Sound.PlaySe ("se_dia_get_point", -1, 0.7f);
							//Val数*(Lv/50) で変化 最低値1加算
							int plusValue = (int)(hitObj.GetComponent<TouchObjParam> ().objectVal*(tapItemLv [0] / 50));
							plusValue++;
							diaPoint = diaPoint + plusValue;
							//全てダイヤのUI更新
							UiDiaPointUpdate ();

							//加算を表示
							GameObject effectPrefab = (GameObject)Resources.Load ("Prefabs/Effects/Navi/PlusText");
							GameObject pText = GameObject.Instantiate (effectPrefab, hitObj.transform.position, Quaternion.Euler (0, 0, 0));
							pText.GetComponent<TextMesh> ().text = "+ " + plusValue.ToString ();
							pText.GetComponent<TextMesh> ().color = new Color (0.0f, 0.8745f, 1.0f, 0.5f);
							Destroy (pText, 3f);



							GameObject touchObjPrefab = (GameObject)Resources.Load ("Prefabs/Effects/Vendor/ChargeYellow_GOOD_DiaGet");
							GameObject createObj = Instantiate (touchObjPrefab, hitObj.transform.position, Quaternion.Euler (0, 0, 0));
							Destroy (createObj, 1f);

							//タッチ後、消滅処理
							iTween.ScaleTo(hitObj,iTween.Hash("x", 0.01f, "y", 0.01f, "z",0.01f,"easeType", "easeOutCubic", "time", 0.5f));
							Destroy (hitObj, 1f);
						}
					}
				}
			}
		}

		return judge;
	}

	/// <summary>
	/// itemUiの10/100レベルアップボタンを非表示にする
	/// </summary>
	private void itemCost10Cost100BtnUpdate()
	{
		// Scroll view indexes 0 to 3 are checked, but only item types 1 to 3 have a branch; an
		// active view at index 3 is left unchanged.
		for (int scrollViewIndex = 0; scrollViewIndex <= 3; scrollViewIndex++) {
			if (ScrollViewTypeObjs[scrollViewIndex].active == true) {
				
				int itemType = scrollViewIndex + 1;


				if (itemType == 1) {
					for (int i = 0; i < tapItemLv.Length; i++) {

						// Both jump buttons of each item row are hidden when they exist; missing
						// rows or buttons are skipped.
						if (ScrollViewTypeObjs [scrollViewIndex].transform.Find ("UIGrid/Item_" + i + "/UnLockMenu/Btn_Growth_Jump10_LvUp")) {
							ScrollViewTypeObjs [scrollViewIndex].transform.Find ("UIGrid/Item_" + i + "/UnLockMenu/Btn_Growth_Jump10_LvUp").gameObject.SetActive (false);
						}
						if (ScrollViewTypeObjs [scrollViewIndex].transform.Find ("UIGrid/Item_" + i + "/UnLockMenu/Btn_Growth_Jump100_LvUp")) {
							ScrollViewTypeObjs [scrollViewIndex].transform.Find ("UIGrid/Item_" + i + "/UnLockMenu/Btn_Growth_Jump100_LvUp").gameObject.SetActive (false);
						}
					}
				} else if (itemType == 2) {
					for (int i = 0; i < autoItemLv.Length; i++) {
						if (ScrollViewTypeObjs [scrollViewIndex].transform.Find ("UIGrid/Item_" + i + "/UnLockMenu/Btn_Growth_Jump10_LvUp")) {
							ScrollViewTypeObjs [scrollViewIndex].transform.Find ("UIGrid/Item_" + i + "/UnLockMenu/Btn_Growth_Jump10_LvUp").gameObject.SetActive (false);
						}
						if (ScrollViewTypeObjs [scrollViewIndex].transform.Find ("UIGrid/Item_" + i + "/UnLockMenu/Btn_Growth_Jump100_LvUp")) {
							ScrollViewTypeObjs [scrollViewIndex].transform.Find ("UIGrid/Item_" + i + "/UnLockMenu/Btn_Growth_Jump100_LvUp").gameObject.SetActive (false);
						}
					}
				} else if (itemType == 3) {
					for (int i = 0; i < pickupItemLv.Length; i++) {
						if (ScrollViewTypeObjs [scrollViewIndex].transform.Find ("UIGrid/Item_" + i + "/UnLockMenu/Btn_Growth_Jump10_LvUp")) {
							ScrollViewTypeObjs [scrollViewIndex].transform.Find ("UIGrid/Item_" + i + "/UnLockMenu/Btn_Growth_Jump10_LvUp").gameObject.SetActive (false);
						}
						if (ScrollViewTypeObjs [scrollViewIndex].transform.Find ("UIGrid/Item_" + i + "/UnLockMenu/Btn_Growth_Jump100_LvUp")) {
							ScrollViewTypeObjs [scrollViewIndex].transform.Find ("UIGrid/Item_" + i + "/UnLockMenu/Btn_Growth_Jump100_LvUp").gameObject.SetActive (false);
						}
					}
				}
			}
		}
	}
}
