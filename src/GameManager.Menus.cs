/*
 * Shows one named panel under popupMenu and hides the others, while the panel named 0_Common stays
 * on. It then handles button presses for that panel. NguiMenuSwitch records the shown panel in
 * selectedMenu; for 1_Top it picks the logo language, and for 2_Play it caches labels and
 * containers in fields and restores the tab, accordion, badge and debug state. OnClick guards on
 * UIButton.current and hands off to OnClickNotify. That method routes each press by selectedMenu,
 * then by popupMode, then by the button's GameObject name. Many branches persist settings through
 * PlayerPrefs.Save, and some then reload a scene, so anything not saved beforehand is lost.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;

public partial class GameManager : MonoBehaviour {

    /// <summary>
    /// Walks every direct child of popupMenu. A child whose name matches is activated and recorded;
    /// each other child is deactivated. If two children share the name, each is activated and set
    /// up. If none matches, selectedMenu keeps its old value and only 0_Common stays visible.
    /// </summary>
    void NguiMenuSwitch(string popupMenuName)
    {
        foreach (Transform child in popupMenu.transform)
        {
            if (child.gameObject.name == popupMenuName)
            {
                child.gameObject.SetActive(true);
                // OnClickNotify switches on this value, so button presses are only routed to the
                // panel chosen here.
                selectedMenu = popupMenuName;

                if (popupMenuName == "1_Top")
                {
                    // Only the exact string "Japanese" selects the Ja logo and effect objects.
                    // Every other language, including an empty or unknown one, gets the En pair,
                    // so exactly one of each pair is visible.
                    if (Localization.language == "Japanese")
                    {
                        child.Find("Day_Opening/Logo_Ja_Obj").gameObject.SetActive(true);
                        child.Find("Day_Opening/Logo_En_Obj").gameObject.SetActive(false);
                        child.Find("Day_Opening/Ef_Ja_Obj").gameObject.SetActive(true);
                        child.Find("Day_Opening/Ef_En_Obj").gameObject.SetActive(false);
                    }
                    else
                    {
                        child.Find("Day_Opening/Logo_Ja_Obj").gameObject.SetActive(false);
                        child.Find("Day_Opening/Logo_En_Obj").gameObject.SetActive(true);
                        child.Find("Day_Opening/Ef_Ja_Obj").gameObject.SetActive(false);
                        child.Find("Day_Opening/Ef_En_Obj").gameObject.SetActive(true);
                    }
                }
                else if (popupMenuName == "2_Play")
                {
                    // Transform.Find returns null when a path is missing, and reading .gameObject
                    // then throws. The 2_Play hierarchy must therefore contain every path used in
                    // this block. The cached fields are reused by the click handlers below.
                    comboLabelObj = child.Find("Meters/Label_Combo").gameObject;
                    // GetComponent by type name combined with "as" yields null, not an exception,
                    // when the object has no UILabel.
                    comboLabel = comboLabelObj.GetComponent("UILabel") as UILabel;

                    heartPointParentObj = child.Find("Meters/HeartPoint").gameObject;
                    var heartPointChild = heartPointParentObj.transform.Find("Label_HeartPoint").gameObject;
                    heartPointLabel = heartPointChild.GetComponent("UILabel") as UILabel;

                    var diaPointChild = child.Find("Meters/HeartPoint/DiaPoint/Label_DiaPoint").gameObject;
                    diaPointLabel = diaPointChild.GetComponent("UILabel") as UILabel;


                    MenusObj = child.Find("Menus").gameObject;
                    skillsMenuObj = MenusObj.transform.Find("SkillMenu/Item_Skills").gameObject;

                    skillStatusObj = child.Find("Meters/Balloon_SkillStatus").gameObject;
                    BtnMenuAccordion = child.Find("BtnMenuAccordion").gameObject;

                    tabsObj = child.Find("Menus/Tabs").gameObject;
                    // Fills ScrollViewTypeObjs[0..3] from ScrollView_Type1..4, so the array needs
                    // at least four slots. Only a view that is still active from the last visit is
                    // refreshed here, before the tab loop below changes which one is shown.
                    for (int i = 0; i <= 3; i++)
                    {
                        ScrollViewTypeObjs[i] = child.Find("Menus/ScrollView_Type" + (i + 1)).gameObject;
                        if (ScrollViewTypeObjs[i].active)
                        {
                            UiItemScrollViewUpdate(i, true);
                        }
                    }
                    // Tabs are numbered 1 to 4 and map to array index i-1. For example, selectTab
                    // = 3 shows ScrollViewTypeObjs[2] and tints BtnItemTab_3 (0.23, 0.53, 0.3),
                    // while the other three get (0.125, 0.265, 0.15), about half of each channel.
                    // A selectTab outside 1..4 hides every view and darkens every tab.
                    for (int i = 1; i <= 4; i++)
                    {
                        if (i == selectTab)
                        {
                            ScrollViewTypeObjs[i - 1].SetActive(true);
                            tabsObj.transform.Find("BtnItemTab_" + i + "/Background").gameObject.GetComponent<UISprite>().color = new Color(0.23f, 0.53f, 0.3f, 1.0f);
                        }
                        else
                        {
                            ScrollViewTypeObjs[i - 1].SetActive(false);
                            tabsObj.transform.Find("BtnItemTab_" + i + "/Background").gameObject.GetComponent<UISprite>().color = new Color(0.125f, 0.265f, 0.15f, 1.0f);

                        }
                    }
                    // The skill list is tied to tab 1. OnClickNotify applies the same rule when
                    // the tab changes.
                    if (selectTab == 1)
                    {
                        skillsMenuObj.SetActive(true);
                    }
                    else
                    {
                        skillsMenuObj.SetActive(false);

                    }

                    StatusUIParentObj = child.Find("StatusMenus").gameObject;


                    BalloonParentObj = child.Find("Balloon").gameObject;
                    // gameMode 0 opens the menu: the hide button is shown, the show and
                    // Btn_GoogleVRCardBoard buttons are hidden, and the observation camera is
                    // disabled. Any nonzero gameMode takes the else branch, which reverses all
                    // four.
                    if (gameMode == 0)
                    {

                        BtnMenuAccordion.SetActive(true);
                        BtnMenuAccordion.transform.Find("BtnMenuAccordionShow").gameObject.SetActive(false);
                        BtnMenuAccordion.transform.Find("BtnMenuAccordionHide").gameObject.SetActive(true);
                        BtnMenuAccordion.transform.Find("Btn_GoogleVRCardBoard").gameObject.SetActive(false);

                        camera3dObservationObj.GetComponent<ObservationCamera>().enabled = false; 
                        AccordionMenuSwitch(true);
                    }
                    else
                    {
                        BtnMenuAccordion.transform.Find("BtnMenuAccordionShow").gameObject.SetActive(true);
                        BtnMenuAccordion.transform.Find("BtnMenuAccordionHide").gameObject.SetActive(false);
                        BtnMenuAccordion.transform.Find("Btn_GoogleVRCardBoard").gameObject.SetActive(true);

                        camera3dObservationObj.GetComponent<ObservationCamera>().enabled = true; 
                        AccordionMenuSwitch(false);

                    }

                    // The badge mirrors missionAlertFlg each time 2_Play is shown. Pressing
                    // Btn_MissionBoard clears the flag, so the badge stays hidden on later visits
                    // until the flag is set again.
                    if (missionAlertFlg)
                    {
                        child.Find("Meters/Btn_MissionBoard/BadgeObj").gameObject.SetActive(true);

                    }
                    else
                    {
                        child.Find("Meters/Btn_MissionBoard/BadgeObj").gameObject.SetActive(false); 
                    }

                    // Visibility is reset from debugMenuShow on every switch to 2_Play. The
                    // Btn_DebugMenusShow toggle below changes only the object, so it does not
                    // survive a switch.
                    DebugMenusObj = child.Find("DebugMenus").gameObject;
                    if (debugMenuShow)
                    {
                        DebugMenusObj.SetActive(true);
                    }
                    else
                    {
                        DebugMenusObj.SetActive(false);

                    }


                }
            }
            else {
                child.gameObject.SetActive(false);
            }

            // This check runs after the if/else, so 0_Common is re-enabled in the same iteration
            // even though the else branch has just hidden it.
            if (child.gameObject.name == "0_Common")
            {
                child.gameObject.SetActive(true);
            }

        }


    }


    /// <summary>
    /// Unity's bool conversion treats a null or destroyed object as false. Clicks raised while no
    /// UIButton is current are dropped before any sound or routing happens.
    /// </summary>
    public void OnClick()
    {
        if (!UIButton.current) { return; }

        OnClickNotify();
    }

    /// <summary>
    /// Repeats the UIButton.current guard because OnClickNotify is private and reads
    /// UIButton.current throughout. Every branch compares the pressed button's GameObject name,
    /// either exactly or by substring.
    /// </summary>
    private void OnClickNotify()
    {
        if (!UIButton.current) { return; }
        // Set on every press that passes the guard, including presses the tutorial gate below
        // drops.
        onClickingTime = 0.2f;

        // The click sound plays before any routing, so ignored presses and the SE mute toggle also
        // play it.
        Sound.PlaySe("se_btn_common", -1, 0.7f);

        // Panels other than 2_Play and 1_Top reach default. For them only the popup_review check
        // after the switch runs.
        switch (selectedMenu)
        {
            case "2_Play":

                // popupMode 0 routes to the main play buttons and any value of 1 or more routes to
                // popup buttons. A negative popupMode matches neither branch.
                if (popupMode == 0) {

                    // While the tutorial page is below 12, only tutorialLimitBtnName and
                    // Btn_TutorialSkip get through; every other button returns here. A limited
                    // Btn_Growth_ button also has to sit in row 0. For example, a row named X_0
                    // passes and X_2 returns. int.Parse throws if the segment after the first '_'
                    // is not a number.
                    if (tutorialSelectPageNum < 12)
                    {
                        if (UIButton.current.name.Equals(tutorialLimitBtnName))
                        {

                            if (UIButton.current.name.IndexOf("Btn_Growth_") != -1)
                            {
                                var rowObj = UIButton.current.gameObject.transform.parent.gameObject.transform.parent.gameObject;
                                var rowNoStr = rowObj.transform.name.Split('_')[1];
                                var itemNo = int.Parse(rowNoStr);

                                if (itemNo != 0) { return; }
                            }
                        }
                        else if (UIButton.current.name.Equals("Btn_TutorialSkip"))
                        {
                            // Page 20 is past the threshold of 12, so this gate no longer applies
                            // afterwards. Btn_TutorialSkip matches none of the name checks below,
                            // so nothing else runs for it.
                            tutorialSelectPageNum = 20; 
                            TutorialEventCheck();
                        }
                        else
                        {
                            return;
                        }
                    }



                    // IndexOf matches anywhere in the name, so any button whose name contains
                    // BtnItemTab_ is treated as a tab.
                    if (UIButton.current.name.IndexOf("BtnItemTab_") != -1)
                    {
                        // For example, BtnItemTab_3 splits into {"BtnItemTab", "3"}, which gives
                        // selectTab = 3. A name with no numeric second segment throws.
                        string[] btnItemTabVal = UIButton.current.gameObject.transform.name.Split('_');
                        selectTab = int.Parse(btnItemTabVal[1]);
                        // The tutorial advances only when the expected tab is pressed on its page:
                        // 4 needs tab 2, 6 needs tab 4, 8 needs tab 3 and 10 needs tab 1. This
                        // happens before the views are switched below.
                        if (tutorialSelectPageNum == 4 && selectTab == 2)
                        {
                            TutorialEventCheck();
                        }
                        else if (tutorialSelectPageNum == 6 && selectTab == 4)
                        {
                            TutorialEventCheck();
                        }
                        else if (tutorialSelectPageNum == 8 && selectTab == 3)
                        {
                            TutorialEventCheck();
                        }
                        else if (tutorialSelectPageNum == 10 && selectTab == 1)
                        {
                            TutorialEventCheck();
                        }


                        for (int i = 1; i <= 4; i++)
                        {
                            if (i == selectTab)
                            {
                                // Unity's null check skips slots whose object is missing or
                                // destroyed. For such a slot the tab keeps its previous tint.
                                if (ScrollViewTypeObjs[i - 1])
                                {
                                    ScrollViewTypeObjs[(i - 1)].SetActive(true);

                                    // ResetToBeginning followed by PlayForward restarts group-1
                                    // tweens from their start, even if they are still playing from
                                    // an earlier press.
                                    var parentObj = MenusObj.transform.Find("ParentBoardObj").gameObject;

                                    UITweener[] tweens = parentObj.GetComponents<UITweener>();
                                    foreach (var tween in tweens)
                                    {
                                        if (tween.tweenGroup == 1)  
                                        {
                                            tween.ResetToBeginning();

                                            tween.PlayForward();
                                        }
                                    }


                                // Only tweens in group 2 on the tab's background replay, so tweens
                                // in other groups on the same object are left alone.
                                var tabSpriteObj = tabsObj.transform.Find("BtnItemTab_" +i.ToString() + "/Background").gameObject;

                                UITweener[] tabTweens = tabSpriteObj.GetComponents<UITweener>();
                                foreach (var tabTween in tabTweens)
                                {
                                    if (tabTween.tweenGroup == 2)  
                                    {
                                        tabTween.ResetToBeginning();

                                        tabTween.PlayForward();
                                    }
                                }

                                    // The x10/x100 buttons are refreshed before the selected list
                                    // is redrawn through UiItemScrollViewUpdate with index
                                    // selectTab - 1.
                                    itemCost10Cost100BtnUpdate();

                                    UiItemScrollViewUpdate((selectTab - 1));



                                    // During the tutorial (page below 12), the list is shifted
                                    // relative to its current clipOffset and scrolling is
                                    // disabled. For example, an offset of (0, 0) becomes (0,
                                    // -427.9375). From page 12 on, the position is reset and
                                    // scrolling is re-enabled.
                                    if (tutorialSelectPageNum < 12)
                                    {
                                        var clipOffset = ScrollViewTypeObjs[i - 1].GetComponent<UIPanel>().clipOffset;
                                        
                                        ScrollViewTypeObjs[i - 1].GetComponent<UIPanel>().clipOffset = new Vector2(clipOffset.x, clipOffset.y - 427.9375f);
                                        ScrollViewTypeObjs[i - 1].GetComponent<UIScrollView>().enabled = false;
                                    }
                                    else {
                                        ScrollViewTypeObjs[i - 1].GetComponent<UIScrollView>().ResetPosition();

                                        ScrollViewTypeObjs[i - 1].GetComponent<UIScrollView>().enabled = true;
                                    }

                                        tabsObj.transform.Find("BtnItemTab_" + i + "/Background").gameObject.GetComponent<UISprite>().color = new Color(0.23f, 0.53f, 0.3f, 1.0f);
                                    
                                    
                                }

                            }
                            else
                            {
                                if (ScrollViewTypeObjs[i - 1])
                                {
                                    ScrollViewTypeObjs[i - 1].SetActive(false);
                                    tabsObj.transform.Find("BtnItemTab_" + i + "/Background").gameObject.GetComponent<UISprite>().color = new Color(0.125f, 0.265f, 0.15f, 1.0f);
                                }

                            }
                        }

                        // Same tab-1 rule for the skill list as in NguiMenuSwitch.
                        if (selectTab == 1)
                        {
                            skillsMenuObj.SetActive(true);
                        }
                        else
                        {
                            skillsMenuObj.SetActive(false);
                        }
                    }
                    else if (UIButton.current.name.IndexOf("Btn_Growth_") != -1)
                    {
                        // Replays the group-10 press tween on the growth button itself.
                        UITweener[] tweens = UIButton.current.GetComponents<UITweener>();
                        foreach (var tween in tweens)
                        {
                            if (tween.tweenGroup == 10)  
                            {
                                tween.ResetToBeginning();

                                tween.PlayForward();
                            }
                        }



                        // The row is the button's grandparent, and its item number is the second
                        // '_' segment of the row's name. The item type is the open tab, so for
                        // example tab 2 and a row named X_4 target item type 2, number 4.
                        var rowObj = UIButton.current.gameObject.transform.parent.gameObject.transform.parent.gameObject;
                        var rowNoStr = rowObj.transform.name.Split('_')[1];
                        int itemType = selectTab;
                        int itemNo = int.Parse(rowNoStr);


                        // Btn_Growth_Jump100_ does not contain Btn_Growth_Jump10_, so the order of
                        // these checks does not matter. The first call passes 1 for x10, 2 for
                        // x100 and 0 for a single level.
                        if (UIButton.current.name.IndexOf("Btn_Growth_Jump10_") != -1)
                        {
                            // Each update is called twice, once without the trailing flag and once
                            // with it set to true; the second redraws the labels at the new level, so
                            // it prices the single next level (0).
                            UiItemUpdate(rowObj, itemType, itemNo, 2, 1);
                            UiItemUpdate(rowObj, itemType, itemNo, 2, 0, true);
                        }
                        else if (UIButton.current.name.IndexOf("Btn_Growth_Jump100_") != -1)
                        {
                            UiItemUpdate(rowObj, itemType, itemNo, 2, 2);
                            UiItemUpdate(rowObj, itemType, itemNo, 2, 0, true);
                        }
                        else
                        {
                            // Incremented before the item check below, so the first single press
                            // on a new item is reset to 0. For example, three presses on item 3
                            // after item 5 leave the count at 0, 1 and 2.
                            renzokuLvUpCnt++;
                            UiItemUpdate(rowObj, itemType, itemNo, 2, 0);
                            UiItemUpdate(rowObj, itemType, itemNo, 2, 0, true);
                        }


                        // The single level-up above counts the run of presses. Switching item or
                        // tab restarts the count at 0 and refreshes the x10/x100 buttons.
                        if (lastItemNum != itemNo || lastItemType != itemType)
                        {
                            renzokuLvUpCnt = 0;
                            itemCost10Cost100BtnUpdate();
                        }

                        // Stored after the comparison so the next press compares against this one.
                        // The x10 and x100 presses also update it.
                        lastItemType = itemType;
                        lastItemNum = itemNo;

                    }
                    else if (UIButton.current.name.IndexOf("Btn_Skill_") != -1)
                    {
                        // The charge button only raises popup 2 with the MSG_SKILL_CHARGE text
                        // when skillChargeStatus is 1. Any other status does nothing.
                        if (UIButton.current.name == "Btn_Skill_Charge")
                        {
                            if (skillChargeStatus == 1)
                            {
                                Popups(true, 2, 0, LocalizationManager.Get("MSG_SKILL_CHARGE"));
                            }
                        }
                        else
                        {
                            // Other Btn_Skill_ buttons pass their own GameObject to UiSkillUpdate.
                            // On tutorial page 11 this press also advances the tutorial.
                            UiSkillUpdate(UIButton.current.gameObject);

                            if (tutorialSelectPageNum == 11)
                            {
                                TutorialEventCheck();
                            }
                        }
                    }
                    else if (UIButton.current.name.IndexOf("BtnMenuAccordion") != -1)
                    {
                        // Names containing BtnMenuAccordion other than Show and Hide fall through
                        // with no effect.
                        if (UIButton.current.name.Equals("BtnMenuAccordionShow"))
                        {

                            AccordionMenuSwitch(true);
                            // gameMode = 0を表示モード、gameMode = 1を非表示モードとして一時的に使っている。
                            gameMode = 0;
                        }
                        else if (UIButton.current.name.Equals("BtnMenuAccordionHide"))
                        {
                            AccordionMenuSwitch(false);
                            // gameMode = 0を表示モード、gameMode = 1を非表示モードとして一時的に使っている。
                            gameMode = 1;
                        }
                    }
                    else if (UIButton.current.name.Equals("Btn_GoogleVRCardBoard"))
                    {
                        // Unity's null check means the headset switch coroutine only starts when
                        // googleVRObj exists.
                        if (googleVRObj)
                        {
                            StartCoroutine(changeCardBoard(true));
                        }
                    }
                    else if (UIButton.current.name.Equals("Btn_SnsShare"))
                    {
                        StartCoroutine(Share());
                    }
                    
                    else if (UIButton.current.name.Equals("Btn_MissionBoard"))
                    {

                        // The badge is found by its full path from popupMenu. The flag is cleared
                        // either way, so the next NguiMenuSwitch keeps it hidden. Popups(false)
                        // closes any open popup before popup 6 opens.
                        if (missionAlertFlg) {
                            popupMenu.gameObject.transform.Find("2_Play/Meters/Btn_MissionBoard/BadgeObj").gameObject.SetActive(false); 

                        }

                        missionAlertFlg = false;

                        Popups(false);
                        Popups(true, 6, 1);

                    }



                    // This is a second if chain, so it is evaluated for every 2_Play button,
                    // including ones handled above. Because the names differ, no press is handled
                    // twice.
                    if (UIButton.current.name.Equals("Btn_DebugMenusShow"))
                    {
                        // Toggles only the object; debugMenuShow is unchanged, so NguiMenuSwitch
                        // restores the old state next time.
                        if (DebugMenusObj.active)
                        {
                            DebugMenusObj.SetActive(false);

                        }
                        else
                        {
                            DebugMenusObj.SetActive(true);

                        }

                    }
                    else if (UIButton.current.name.Equals("Btn_DebugGrowthNext"))
                    {
                        // Only the stored pref is set to the current numberSegmentsAdd plus 1. The
                        // live component value is not changed here.
                        var nowSegmentAdd = lSystemGenObj.GetComponent<LSystemsGen>().numberSegmentsAdd;
                        var nextSegmentAdd = nowSegmentAdd + 1;
                        PlayerPrefs.SetInt(Constant.PREF_NAME_GROWTH_NUMBER_SEGMENT_ADD, nextSegmentAdd);
                        PlayerPrefs.Save();
                    }
                    else if (UIButton.current.name.Equals("Btn_DebugGrowthReset"))
                    {
                        // All prefs and save data are deleted before the scene reloads, so
                        // MainBonsai starts from empty storage.
                        PlayerPrefs.DeleteAll();
                        SaveData.Instance.Delete();

                        Application.LoadLevel("MainBonsai");
                    }
                    else if (UIButton.current.name.Equals("Btn_DebugHighQuality"))
                    {
                        // new Material(source) copies the skybox material, so the colour changes
                        // apply to the copy assigned back, not to the original asset.
                        Material material = new Material(RenderSettings.skybox);

                        material.SetColor("_Color1", Color.black);
                        material.SetColor("_Color2", Color.blue);
                        RenderSettings.skybox = material;
                        // debugTypeCnt cycles 0 to 5: 0 sets a black ambient sky, 1 a white one,
                        // and 2 toggles Bloom on cam3D. Steps 3 to 5 only repeat the skybox
                        // change. After 5 the increment gives 6, which wraps to 0.
                        if (debugTypeCnt == 0)
                        {
                            RenderSettings.ambientSkyColor = Color.black;
                        }

                        else if (debugTypeCnt == 1)
                        {
                            RenderSettings.ambientSkyColor = Color.white;

                        }
                        else if (debugTypeCnt == 2)
                        {
                            if (cam3D.GetComponent<UnityStandardAssets.ImageEffects.Bloom>().enabled)
                            {
                                cam3D.GetComponent<UnityStandardAssets.ImageEffects.Bloom>().enabled = false;

                            }
                            else
                            {
                                cam3D.GetComponent<UnityStandardAssets.ImageEffects.Bloom>().enabled = true;

                            }
                        }
                        debugTypeCnt++;
                        if (debugTypeCnt > 5)
                        {
                            debugTypeCnt = 0;
                        }
                    }
                    else if (UIButton.current.name.Equals("Btn_DebugHeartAdd"))
                    {


                        // Doubling leaves 0 at 0, so this only grows a positive balance. Both
                        // values are stored as strings via ToString, saved once, and then the
                        // labels are redrawn.
                        heartPoint = heartPoint * 2; 
                        PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, heartPoint.ToString());

                        diaPoint = diaPoint + 100;
                        PlayerPrefs.SetString(Constant.PREF_NAME_DIA_POINT, diaPoint.ToString());
                        PlayerPrefs.Save();

                        UiHeartPointUpdate();
                        UiDiaPointUpdate();

                    }
                    else if (UIButton.current.name.Equals("Btn_DebugTimeScale"))
                    {
                        DebugTimeScale();

                    }
                    else if (UIButton.current.name.Equals("Btn_DebugLevelHigh2"))
                    {

                        // Sets 2000 on item 0 of type 1 and items 0 to 4 of types 2 to 4 using
                        // fixed counts. Btn_DebugLevelHigh below uses each level array's length
                        // and 200 instead. Both reset heartPoint to 100, save, and reload
                        // MainBonsai.
                        for (var i = 1;i <= 4; i++)
                        {
                            if (i == 1)
                            {
                                for (var a = 0; a < 1; a++)
                                {
                                    ItemsDataSet(i, a, 2000);
                                }
                            }
                            else if (i == 2)
                            {
                                for (var a = 0; a < 5; a++)
                                {
                                    ItemsDataSet(i, a, 2000);
                                }
                            }
                            else if (i == 3)
                            {
                                for (var a = 0; a < 5; a++)
                                {
                                    ItemsDataSet(i, a, 2000);
                                }
                            }
                            else if (i == 4)
                            {
                                for (var a = 0; a < 5; a++)
                                {
                                    ItemsDataSet(i, a, 2000);
                                }
                            }
                        }
                        heartPoint = 100;
                        PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, heartPoint.ToString());
                        PlayerPrefs.Save();
                        Application.LoadLevel("MainBonsai");
                    }
                    else if (UIButton.current.name.Equals("Btn_DebugLevelHigh"))
                    {
                        for (var i = 1; i <= 4; i++)
                        {
                            if (i == 1)
                            {
                                for (var a = 0; a < tapItemLv.Length; a++)
                                {
                                    ItemsDataSet(i, a, 200);
                                }
                            }
                            else if (i == 2)
                            {
                                for (var a = 0; a < autoItemLv.Length; a++)
                                {
                                    ItemsDataSet(i, a, 200);
                                }
                            }
                            else if (i == 3)
                            {
                                for (var a = 0; a < pickupItemLv.Length; a++)
                                {
                                    ItemsDataSet(i, a, 200);
                                }
                            }
                            else if (i == 4)
                            {
                                for (var a = 0; a < collectionItemLv.Length; a++)
                                {
                                    ItemsDataSet(i, a, 200);
                                }
                            }
                        }
                        heartPoint = 100;
                        PlayerPrefs.SetString(Constant.PREF_NAME_HEART_POINT, heartPoint.ToString());
                        PlayerPrefs.Save();
                        Application.LoadLevel("MainBonsai");
                    }
                    else if (UIButton.current.name.Equals("Btn_Stop"))
                    {
                        // Opens popup 3 with its second flag 0. Cloud-restore's Left button
                        // returns to this same call.
                        Popups(true, 3, 0);

                    }
                }
                else if (popupMode >= 1)
                {
                    // Type 1 and 2 buttons share a pattern: Left just closes the popup, and Right
                    // closes it and then starts video reward 0 or 1.
                    if (UIButton.current.name.IndexOf("Btn_PopupMenuType_") != -1)
                    {
                        if (UIButton.current.name == "Btn_PopupMenuType_1_Left")
                        {
                            Popups(false);

                        }
                        else if (UIButton.current.name == "Btn_PopupMenuType_1_Right")
                        {
                            Popups(false);

                            videoRewardStart(0);
                        }
                        else if (UIButton.current.name == "Btn_PopupMenuType_2_Left")
                        {
                            Popups(false);

                        }
                        else if (UIButton.current.name == "Btn_PopupMenuType_2_Right")
                        {
                            Popups(false);

                            videoRewardStart(1);
                        }

                        else if (UIButton.current.name.Equals("Btn_PopupMenuType_3_BgmSwitch"))
                        {
                            // BgmMute defaults to 0 (playing). Muting stores 1 and stops the
                            // music; unmuting stores 0 and restarts bgm_main. The label text is
                            // set to one of two fixed strings: the first for muted and the second
                            // for playing.
                            if (PlayerPrefs.GetInt("BgmMute", 0) == 0)
                            {
                                var labelObj = UIButton.current.transform.Find("Label").gameObject;
                                labelObj.GetComponent<UILabel>().text = "\uF204";
                                PlayerPrefs.SetInt("BgmMute", 1);
                                PlayerPrefs.Save();
                                Sound.StopBgm();
                            }
                            else
                            {
                                PlayerPrefs.SetInt("BgmMute", 0);
                                PlayerPrefs.Save();
                                var labelObj = UIButton.current.transform.Find("Label").gameObject;
                                labelObj.GetComponent<UILabel>().text = "\uF205";
                                Sound.PlayBgm("bgm_main", true);

                            }
                        }
                        else if (UIButton.current.name.Equals("Btn_PopupMenuType_3_SeSwitch"))
                        {

                            // Only the pref and label change here; no sound is stopped. The SE
                            // toggle uses the same two label strings as the BGM toggle.
                            if (PlayerPrefs.GetInt("SeMute", 0) == 0)
                            {
                                PlayerPrefs.SetInt("SeMute", 1);
                                PlayerPrefs.Save();
                                var labelObj = UIButton.current.transform.Find("Label").gameObject;
                                labelObj.GetComponent<UILabel>().text = "\uF204";
                            }
                            else
                            {
                                PlayerPrefs.SetInt("SeMute", 0);
                                PlayerPrefs.Save();
                                var labelObj = UIButton.current.transform.Find("Label").gameObject;
                                labelObj.GetComponent<UILabel>().text = "\uF205";


                            }
                        }
                        else if (UIButton.current.name.Equals("Btn_PopupMenuType_3_EcoSwitch"))
                        {

                            // The label mapping is the reverse of the sound toggles: EcoQuality 1
                            // gets the string the sound toggles show when on. EcoMode runs after
                            // the pref is saved in both branches.
                            if (PlayerPrefs.GetInt("EcoQuality", 0) == 0)
                            {
                                PlayerPrefs.SetInt("EcoQuality", 1);
                                PlayerPrefs.Save();
                                var labelObj = UIButton.current.transform.Find("Label").gameObject;
                                labelObj.GetComponent<UILabel>().text = "\uF205";

                                EcoMode();
                            }
                            else
                            {
                                PlayerPrefs.SetInt("EcoQuality", 0);
                                PlayerPrefs.Save();
                                var labelObj = UIButton.current.transform.Find("Label").gameObject;
                                labelObj.GetComponent<UILabel>().text = "\uF204";
                                EcoMode();
                            }
                        }
                        else if (UIButton.current.name == "Btn_PopupMenuType_3_Privacy")
                        {
                            Application.OpenURL(Constant.PRIVACYPOLICY_URL);
                        }
                        else if (UIButton.current.name == "Btn_PopupMenuType_3_Notification")
                        {
                            // Opens the app's notification settings and restores timeScale to 1.
                            UniLocalNotification.OpenAppSetting();
                            Time.timeScale = 1.0f;
                        }


                        else if (UIButton.current.name == "Btn_PopupMenuType_3_CloudSave")
                        {
                            // Runs the local IntervalSave before CloudSave, both with 0.
                            IntervalSave(0);
                            CloudSave(0);

                        }
                        else if (UIButton.current.name == "Btn_PopupMenuType_3_CloudRestore")
                        {
                            // Restore does not run directly. It opens confirmation popup 7, whose
                            // answer arrives as the type-7 Left and Right buttons below with
                            // popupMode 7.
                            Popups(true, 7, 1, LocalizationManager.Get("POPUP_CLOUD_LOAD_CONFIRM_MSG"));
                        }
                        else if (UIButton.current.name == "Btn_PopupMenuType_3_UserTag")
                        {
                            UserTagPush();
                        }

                        else if (UIButton.current.name == "Btn_PopupMenuType_7_Left")
                        {
                            // The type-7 buttons serve modes 7 and 8. In mode 7, Left goes back to
                            // popup 3 and Right runs CloudRestore. In mode 8, Left closes the
                            // popup and Right quits the app. Any other mode ignores them.
                            if (popupMode == 7)
                            {
                                Popups(true, 3, 0);

                            }
                            else if (popupMode == 8)
                            {
                                Popups(false);
                            }

                        }
                        else if (UIButton.current.name == "Btn_PopupMenuType_7_Right")
                        {
                            if (popupMode == 7)
                            {
                                CloudRestore();
                            }
                            else if (popupMode == 8)
                            {
                                Application.Quit();

                            }
                        }
                    }
                    else if (UIButton.current.name.Equals("Btn_PopupMenu_Close"))
                    {
                        Popups(false);
                    }
                    else if (UIButton.current.name.Equals("Btn_Start"))
                    {
                        // With a popup open, Btn_Start here switches panels in place. The
                        // Btn_Start on 1_Top loads a scene instead.
                        NguiMenuSwitch("2_Play");
                    }
                    else if (UIButton.current.name.Equals("Btn_Home"))
                    {
                        // timeScale is restored before saving and leaving, because a paused scale
                        // would otherwise carry into Title.
                        Time.timeScale = 1.0f;
                        IntervalSave(0);
                        Application.LoadLevel("Title");
                    }
                    else if (UIButton.current.name.Equals("Btn_MesNext"))
                    {

                        // Below page 3 each press advances one page and shows it. From page 3 up
                        // the popup closes, time resumes, and on pages 3 to 6 a per-page counter
                        // is incremented. Page 3 uses the base key, and pages 4 to 6 use the base
                        // key plus _4, _5 or _6. For example, page 1 goes to 2, 2 goes to 3, and
                        // on 3 the base counter goes from 0 to 1.
                        if (tutorialSelectPageNum >= 3)
                        {
                            TutorialPopup(false);
                            Time.timeScale = 1.0f;

                            if (tutorialSelectPageNum == 3)
                            {
                                var statusTutoLimit = PlayerPrefs.GetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG, 0);
                                PlayerPrefs.SetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG, statusTutoLimit + 1);
                                PlayerPrefs.Save();
                            }
                            else if (tutorialSelectPageNum == 4)
                            {
                                var statusTutoLimit4 = PlayerPrefs.GetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG + "_4", 0);
                                PlayerPrefs.SetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG + "_4", statusTutoLimit4 + 1);
                                PlayerPrefs.Save();

                            }
                            else if (tutorialSelectPageNum == 5)
                            {
                                var statusTutoLimit5 = PlayerPrefs.GetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG + "_5", 0);
                                PlayerPrefs.SetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG + "_5", statusTutoLimit5 + 1);
                                PlayerPrefs.Save();

                            }
                            else if (tutorialSelectPageNum == 6)
                            {
                                var statusTutoLimit6 = PlayerPrefs.GetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG + "_6", 0);
                                PlayerPrefs.SetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG + "_6", statusTutoLimit6 + 1);
                                PlayerPrefs.Save();

                            }
                        }
                        else
                        {
                            tutorialSelectPageNum = tutorialSelectPageNum + 1;
                            TutorialPopup(true);

                        }


                    }
                    else if (UIButton.current.name.Equals("Btn_Skip"))
                    {
                        TutorialPopup(false);
                        Time.timeScale = 1.0f;

                        // Skip stores exactly 1 rather than incrementing like Btn_MesNext does.
                        PlayerPrefs.SetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG, 1);
                        PlayerPrefs.Save();
                    }

                    // Runs after the popup chain, so it sees every popup press. The row is again
                    // the grandparent, but here the number is the third '_' segment. For example,
                    // a row named A_B_5 gives 5.
                    if (UIButton.current.name.Equals("Btn_Mission_RewardGet"))
                    {
                        UITweener[] tweens = UIButton.current.GetComponents<UITweener>();
                        foreach (var tween in tweens)
                        {
                            if (tween.tweenGroup == 10)  
                            {
                                tween.ResetToBeginning();

                                tween.PlayForward();
                            }
                        }

                        var rowObj = UIButton.current.gameObject.transform.parent.gameObject.transform.parent.gameObject;
                        var rowNoStr = rowObj.transform.name.Split('_')[2];
                        var itemNo = int.Parse(rowNoStr);

                        UiMissionUpdate(rowObj, 0, itemNo, true);

                    }


                }


                break;

            case "1_Top":
                // Switches from the event camera to cam3D and sets game status 0 before MainBonsai
                // loads. Any other 1_Top button does nothing.
                if (UIButton.current.name.Equals("Btn_Start"))
                {
                    camEvent3D.GetComponent<Camera>().enabled = false;
                    cam3D.GetComponent<Camera>().enabled = true;


                    GameSceneSingleton.Instance.setGameStatus(0);
                    Application.LoadLevel("MainBonsai");

                }
                break;

            default:
                break;
        }


        // Checked after the switch for every panel, including default ones, so popup_review closes
        // from anywhere.
        if (UIButton.current.name.Equals("popup_review"))
        {
            ReviewPopup(false);
        }


    }
}
