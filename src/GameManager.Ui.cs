/*
 * Draws and updates the game screen's item panels, point labels, popups, balloons, skill buttons,
 * daily missions and tutorial pages for GameManager. UiItemUpdate is the hub. It prices one item
 * from the level arrays and coefficient fields, asks ItemBuyCondition whether it can be bought and
 * recolors the buttons. In mode 2 it also deducts heartPoint or diaPoint and stores the new level
 * through ItemsDataSet before redrawing the labels. The two coroutines build or find item rows by
 * name and call it in mode 1 or 0, and the point-label updaters hand the open tab to
 * UiItemScrollViewUpdate after every change of points. Popups owns popupMode and Time.timeScale,
 * so every dialog here opens and closes through it, while mission status and tutorial pages are
 * saved through SaveData and PlayerPrefs as they change.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Numerics;
using System.Security.Cryptography;

public partial class GameManager : MonoBehaviour
{
    // ============================================
    // /// クリッカー系メソッド /// 
    // ============================================

    //アイテムのボタンに押下イベント登録
    private void UiItemButtonEventAdd(GameObject prefab)
    {
        // Every level-up button (single, 10 or 100) calls the same OnClick method by name, so
        // renaming that method breaks the binding without a compile error. Clearing first keeps
        // repeated refreshes from stacking handlers. The 10 and 100 buttons are optional.
        var lvUpBtn = prefab.transform.Find("Btn_Growth_LvUp").GetComponent<UIButton>();
        // A new delegate is made for each button, all with the same target and no arguments, so
        // nothing added here tells OnClick which of the three buttons fired.
        var lvUpEh = new EventDelegate();
        lvUpEh.Set(this, "OnClick");
        lvUpBtn.onClick.Clear();
        lvUpBtn.onClick.Add(lvUpEh);

        if (prefab.transform.Find("Btn_Growth_Jump10_LvUp"))
        {

            var lvUp10Btn = prefab.transform.Find("Btn_Growth_Jump10_LvUp").GetComponent<UIButton>();
            var lvUp10Eh = new EventDelegate();
            lvUp10Eh.Set(this, "OnClick");
            lvUp10Btn.onClick.Clear();
            lvUp10Btn.onClick.Add(lvUp10Eh);
        }
        if (prefab.transform.Find("Btn_Growth_Jump100_LvUp"))
        {

            var lvUp100Btn = prefab.transform.Find("Btn_Growth_Jump100_LvUp").GetComponent<UIButton>();
            var lvUp100Eh = new EventDelegate();
            lvUp100Eh.Set(this, "OnClick");
            lvUp100Btn.onClick.Clear();
            lvUp100Btn.onClick.Add(lvUp100Eh);
        }
    }

    // ============================================
    // /// UI系メソッド /// 
    // ============================================

    //アイテム成長表示パネル
    private void UiItemUpdate(
        GameObject ItemObj
        , int itemType = 0
        , int itemNum = 0
        , int addModeType = 0
        , int type = 0
        , bool costUpdateFlg = false)
    {

        // Refreshes one item panel, and when addModeType is 2 and the item is buyable, also pays
        // the cost and raises the level. addModeType 0 leaves early when the item cannot be
        // bought. costUpdateFlg skips payment, the level label, the level-up event and the span
        // meter. A missing panel does nothing.
        if (!ItemObj)
        {
            return;
        }

        GameObject modeMenu;
        int lv;
        int itemCnt;
        // cost is the amount ItemBuyCondition checks and a mode-2 purchase deducts; tarCost only
        // feeds the single-level button label at the end.
        BigInteger cost = new BigInteger("0", 10);
        BigInteger tarCost = new BigInteger("0", 10);

        // 10連、100連用の初期化
        BigInteger tenCaseCost = new BigInteger("0", 10);
        // Both totals stay 0 unless the item type is 1 to 3 and renzokuLvUpCnt is above 1.
        BigInteger hundredCaseCost = new BigInteger("0", 10);
        // A type of 0, 1 or 2 steps 1, 10 or 100 levels; any other value falls back to 1.
        int loopCnt = 1;
        // loopCnt is added to the stored level below and taken off again by the rollback unless a
        // purchase happens. On a buy from level 5 with a type of 1, the stored level becomes 15.
        if (type == 0)
        {
            loopCnt = 1;
        }
        else if (type == 1)
        {
            loopCnt = 10;
        }
        else if (type == 2)
        {
            loopCnt = 100;
        }

        // タイプ別のレベル情報とコスト計算
        if (itemType == 1)
        {
            //ゲージレベルアップ
            lv = this.tapItemLv[itemNum] + loopCnt;
            itemCnt = this.tapItemLv.Length;
            // The tap cost uses one shared coefficient cast to int, while the other types use a
            // per-item coefficient.
            cost = MyMathCoefficient((int)this.costTapItemLvCoefficient, lv, 0);
            // tarCost is always the single-level price at lv, and it is what the main button label
            // shows, so the 10 and 100 totals never appear on that button.
            tarCost = MyMathCoefficient((int)this.costTapItemLvCoefficient, lv, 0);
            // The 10 and 100 step totals are built only when renzokuLvUpCnt is above 1. Otherwise
            // cost stays the single-level price at lv, even for type 1 or 2.
            if (renzokuLvUpCnt > 1)
            {
                for (int j = 1; j <= 10; j++)
                {
                    // Adds the price of each of the next 10 levels one by one. For example, from
                    // stored level 5 it adds the prices of levels 6 through 15.
                    tenCaseCost = tenCaseCost + MyMathCoefficient((int)this.costTapItemLvCoefficient, this.tapItemLv[itemNum] + j, 0);
                }
                // The 100 total walks levels stored+1 through stored+100, so its first ten terms
                // are exactly the 10 total; each level is priced on its own, 110 price calls in
                // the two loops.
                for (int j = 1; j <= 100; j++)
                {
                    hundredCaseCost = hundredCaseCost + MyMathCoefficient((int)this.costTapItemLvCoefficient, this.tapItemLv[itemNum] + j, 0);
                }
                // A type of 0 keeps the single-level price even though both totals were built.
                if (type == 1)
                {
                    cost = tenCaseCost;
                }
                else if (type == 2)
                {
                    cost = hundredCaseCost;
                }
            }
        }
        else if (itemType == 2)
        {
            //オートクリック・レベルアップ
            lv = this.autoItemLv[itemNum] + loopCnt;
            itemCnt = this.autoItemLv.Length;
            // The last MyMathCoefficient argument is 0 wherever a price is computed and 1 for the
            // bonus values further down.
            cost = MyMathCoefficient(this.costAutoItemLvCoefficient[itemNum], lv, 0);
            tarCost = MyMathCoefficient(this.costAutoItemLvCoefficient[itemNum], lv, 0);
            // Auto items follow the tap pricing step for step but read a per-item coefficient from
            // costAutoItemLvCoefficient.
            if (renzokuLvUpCnt > 1)
            {
                for (int j = 1; j <= 10; j++)
                {
                    tenCaseCost = tenCaseCost + MyMathCoefficient(this.costAutoItemLvCoefficient[itemNum], this.autoItemLv[itemNum] + j, 0);
                }
                for (int j = 1; j <= 100; j++)
                {
                    hundredCaseCost = hundredCaseCost + MyMathCoefficient(this.costAutoItemLvCoefficient[itemNum], this.autoItemLv[itemNum] + j, 0);
                }
                if (type == 1)
                {
                    cost = tenCaseCost;
                }
                else if (type == 2)
                {
                    cost = hundredCaseCost;
                }
            }
        }
        else if (itemType == 3)
        {
            //ピックアップアイテムレベルアップ
            lv = this.pickupItemLv[itemNum] + loopCnt;
            itemCnt = this.pickupItemLv.Length;
            cost = MyMathCoefficient(this.costPickupItemLvCoefficient[itemNum], lv, 0);
            tarCost = MyMathCoefficient(this.costPickupItemLvCoefficient[itemNum], lv, 0);
            // Pickup items price the same way with costPickupItemLvCoefficient.
            if (renzokuLvUpCnt > 1)
            {
                for (int j = 1; j <= 10; j++)
                {
                    tenCaseCost = tenCaseCost + MyMathCoefficient(this.costPickupItemLvCoefficient[itemNum], this.pickupItemLv[itemNum] + j, 0);
                }
                for (int j = 1; j <= 100; j++)
                {
                    hundredCaseCost = hundredCaseCost + MyMathCoefficient(this.costPickupItemLvCoefficient[itemNum], this.pickupItemLv[itemNum] + j, 0);
                }
                if (type == 1)
                {
                    cost = tenCaseCost;
                }
                else if (type == 2)
                {
                    cost = hundredCaseCost;
                }
            }
        }
        else if (itemType == 4)
        {
            //収集アイテムレベルアップ
            lv = this.collectionItemLv[itemNum] + loopCnt;
            itemCnt = this.collectionItemLv.Length;
            // Collection items cost a flat per-item amount with no level scaling and no 10 or 100
            // totals, so tenCaseCost and hundredCaseCost stay 0 for them.
            cost = this.costCollectionItemLvCoefficient[itemNum];
            // The displayed price equals the charged price for collection items in every step
            // type.
            tarCost = this.costCollectionItemLvCoefficient[itemNum];
        }
        else
        {
            // レベル情報をセット
            lv = 0;
            // With no bonus branch below for this type, an unknown type only redraws the locked
            // menu.
            itemCnt = 0;
            // Unknown item types end up at level 0, so the panel shows the locked menu.
            cost = new BigInteger("0", 10);
        }

        // 購入条件判定
        bool buyFlg = false;
        // A result of 1 means buyable. On a purchase attempt, 2 brings up the unlock condition
        // popup, and 4 the not-enough-points popup while the item is still locked.
        int bc = ItemBuyCondition(itemType, itemNum, lv, cost.ToString());
        // Every result other than 1 leaves buyFlg false; bc itself is kept for the popups of a
        // failed purchase.
        if (bc == 1)
        {
            buyFlg = true;
        }

        // Unless the purchase is allowed and addModeType is 2 or more, lv drops back to the stored
        // level. From here on, lv is the new level only on a real purchase and the current level
        // otherwise.
        if (!buyFlg || addModeType <= 1)
        {
            // 同じ値でレベルを更新
            lv -= loopCnt;
        }

        // 解放状態
        if (lv > 0)
        {
            // Every later lookup goes through modeMenu, so LockMenu must also hold Btn_Growth_LvUp
            // and the name, level and info labels, since the locked path reaches them too.
            ItemObj.transform.Find("UnLockMenu").gameObject.SetActive(true);
            ItemObj.transform.Find("LockMenu").gameObject.SetActive(false);
            modeMenu = ItemObj.transform.Find("UnLockMenu").gameObject;

        }
        // 解放条件未達成状態
        else
        {
            ItemObj.transform.Find("UnLockMenu").gameObject.SetActive(false);
            ItemObj.transform.Find("LockMenu").gameObject.SetActive(true);
            modeMenu = ItemObj.transform.Find("LockMenu").gameObject;
        }

        // The thumbnail and button handlers are rebound in mode 1 or at level 1, the point where
        // the unlocked menu first becomes active.
        if (addModeType == 1 || lv == 1)
        {
            // 成長レベルイメージ更新
            UiItemThumbChange(modeMenu, itemType, itemNum + 1);

            // ボタン押下イベントを設定
            UiItemButtonEventAdd(modeMenu);

            // 購入可能の場合ボタンのスケール、カラー変更
            if (buyFlg)
            {
                // Buyable buttons get tween group 10 and this green tint; non-buyable ones get
                // group 11 and grey.
                modeMenu.transform.Find("Btn_Growth_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                modeMenu.transform.Find("Btn_Growth_LvUp/Background").GetComponent<UISprite>().color = new Color(0.1215f, 0.8392f, 0.5411f, 1f);
                if (modeMenu.transform.Find("Btn_Growth_Jump10_LvUp"))
                {
                    modeMenu.transform.Find("Btn_Growth_Jump10_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                    modeMenu.transform.Find("Btn_Growth_Jump10_LvUp/Background").GetComponent<UISprite>().color = new Color(0.1215f, 0.8392f, 0.5411f, 1f);
                }
                if (modeMenu.transform.Find("Btn_Growth_Jump100_LvUp"))
                {
                    modeMenu.transform.Find("Btn_Growth_Jump100_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                    modeMenu.transform.Find("Btn_Growth_Jump100_LvUp/Background").GetComponent<UISprite>().color = new Color(0.1215f, 0.8392f, 0.5411f, 1f);
                }
            }
            // 購入不可能の場合ボタンのスケール、カラー変更
            else
            {
                modeMenu.transform.Find("Btn_Growth_LvUp").GetComponent<TweenScale>().tweenGroup = 11;
                modeMenu.transform.Find("Btn_Growth_LvUp/Background").GetComponent<UISprite>().color = Color.gray;
                if (modeMenu.transform.Find("Btn_Growth_Jump10_LvUp"))
                {
                    modeMenu.transform.Find("Btn_Growth_Jump10_LvUp").GetComponent<TweenScale>().tweenGroup = 11;
                    modeMenu.transform.Find("Btn_Growth_Jump10_LvUp/Background").GetComponent<UISprite>().color = Color.gray;
                }
                if (modeMenu.transform.Find("Btn_Growth_Jump100_LvUp"))
                {
                    modeMenu.transform.Find("Btn_Growth_Jump100_LvUp").GetComponent<TweenScale>().tweenGroup = 11;
                    modeMenu.transform.Find("Btn_Growth_Jump100_LvUp/Background").GetComponent<UISprite>().color = Color.gray;
                }

                // In mode 0, a non-buyable item stops here and leaves the labels as they were.
                if (addModeType == 0)
                {
                    return;
                }
            }

        }

        // Outside mode 1, only the button for the chosen step is lit; a non-buyable item greys
        // just the single-level button.
        if (addModeType != 1)
        {
            // 購入可能の場合ボタンのスケール、カラー変更
            if (buyFlg)
            {
                // For type 2 the 100, 10 and single buttons turn green, but only the two jump
                // buttons get tween group 10.
                if (type == 2)
                {
                    if (modeMenu.transform.Find("Btn_Growth_Jump100_LvUp"))
                    {
                        modeMenu.transform.Find("Btn_Growth_Jump100_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                        modeMenu.transform.Find("Btn_Growth_Jump100_LvUp/Background").GetComponent<UISprite>().color = new Color(0.1215f, 0.8392f, 0.5411f, 1f);
                    }
                    if (modeMenu.transform.Find("Btn_Growth_Jump10_LvUp"))
                    {
                        modeMenu.transform.Find("Btn_Growth_Jump10_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                        modeMenu.transform.Find("Btn_Growth_Jump10_LvUp/Background").GetComponent<UISprite>().color = new Color(0.1215f, 0.8392f, 0.5411f, 1f);
                    }
                    modeMenu.transform.Find("Btn_Growth_LvUp/Background").GetComponent<UISprite>().color = new Color(0.1215f, 0.8392f, 0.5411f, 1f);
                }
                else if (type == 1)
                {
                    // Type 1 lights only the 10 button; the single and 100 buttons keep whatever
                    // state they had.
                    if (modeMenu.transform.Find("Btn_Growth_Jump10_LvUp"))
                    {
                        modeMenu.transform.Find("Btn_Growth_Jump10_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                        modeMenu.transform.Find("Btn_Growth_Jump10_LvUp/Background").GetComponent<UISprite>().color = new Color(0.1215f, 0.8392f, 0.5411f, 1f);
                    }

                }
                else if (type == 0)
                {
                    // Type 0 lights only the single button.
                    modeMenu.transform.Find("Btn_Growth_LvUp").GetComponent<TweenScale>().tweenGroup = 10;
                    modeMenu.transform.Find("Btn_Growth_LvUp/Background").GetComponent<UISprite>().color = new Color(0.1215f, 0.8392f, 0.5411f, 1f);

                }

            }
            // 購入不可能の場合ボタンのスケール、カラー変更
            else
            {
                modeMenu.transform.Find("Btn_Growth_LvUp").GetComponent<TweenScale>().tweenGroup = 11;
                modeMenu.transform.Find("Btn_Growth_LvUp/Background").GetComponent<UISprite>().color = Color.gray;
                if (addModeType == 0)
                {
                    return;
                }
            }
        }

        BigInteger prePoint = new BigInteger("1", 10);
        BigInteger beforePoint = new BigInteger("0", 10);
        BigInteger nextPoint = new BigInteger("0", 10);
        // The bonus values read the level arrays, which still hold the pre-purchase level here
        // because the new lv is written only further down. prePoint starts at 1 as a base, so with
        // no owned levels the total stays 1.
        if (itemType == 1)
        {
            for (int l = 0; l < 1; l++)
            {
                if (this.tapItemLv[l] > 0)
                {
                    BigInteger preTap = MyMathCoefficient((int)this.tapItemLvCoefficient, this.tapItemLv[itemNum], 1);
                    prePoint = prePoint + preTap;
                }
            }

            // 現在の獲得ポイントのボーナスポイントを取得します
            beforePoint = prePoint;

            // 次の獲得ポイントのボーナスポイントを取得します
            BigInteger targetFreeTap = MyMathCoefficient((int)this.tapItemLvCoefficient, this.tapItemLv[itemNum] + 1, 1);
            // nextPoint adds the same base 1 as prePoint, so the "+" label (next minus before)
            // shows only the bonus gain. For example, a bonus of 40 now and 46 at the next level
            // gives 47 - 41 = +6.
            nextPoint = targetFreeTap + 1;

            // plusTapPoint is the base 1 plus the tap bonus, the same value the info label shows
            // as per-tap points.
            this.plusTapPoint = beforePoint;
        }
        else if (itemType == 2)
        {
            for (int l = 0; l < itemCnt; l++)
            {
                if (this.autoItemLv[l] > 0)
                {
                    BigInteger preAuto = MyMathCoefficient(this.autoItemLvCoefficient[l], this.autoItemLv[l], 1);
                    prePoint = prePoint + preAuto;
                }
            }

            // 現在の獲得ポイントのボーナスポイントを取得します
            beforePoint = MyMathCoefficient(this.autoItemLvCoefficient[itemNum], this.autoItemLv[itemNum], 1);

            // 次の獲得ポイントのボーナスポイントを取得します
            nextPoint = MyMathCoefficient(this.autoItemLvCoefficient[itemNum], this.autoItemLv[itemNum] + 1, 1);
            // plusAutoPoint gets the total over every auto item plus the base 1, while the label
            // below shows only this item's own bonus.
            this.plusAutoPoint = prePoint;
        }
        else if (itemType == 3)
        {
            // This is reset before counting so repeated refreshes do not add up. animalCnt ends as
            // the number of pickup items with a level above 0.
            this.animalCnt = 0;
            for (int l = 0; l < itemCnt; l++)
            {
                if (this.pickupItemLv[l] > 0)
                {
                    // Each owned pickup item adds its own bonus at its own level, unlike
                    // beforePoint below, which is itemNum's alone.
                    BigInteger prePickup = MyMathCoefficient(this.pickupItemLvCoefficient[l], this.pickupItemLv[l], 1);
                    prePoint = prePoint + prePickup;
                    animalCnt++;
                }
            }

            // 現在の獲得ポイントのボーナスポイントを取得します
            beforePoint = MyMathCoefficient(this.pickupItemLvCoefficient[itemNum], this.pickupItemLv[itemNum], 1);

            // 次の獲得ポイントのボーナスポイントを取得します
            nextPoint = MyMathCoefficient(this.pickupItemLvCoefficient[itemNum], this.pickupItemLv[itemNum] + 1, 1);
            // Like plusAutoPoint, pickItemPlusPoint is rewritten with the full total on every
            // refresh of any pickup row.
            this.pickItemPlusPoint = prePoint;
        }
        else if (itemType == 4)
        {
            // Collection items give no bonus, so the plus label at the end shows a difference of
            // 0.
            beforePoint = new BigInteger("0", 10);
            nextPoint = new BigInteger("0", 10);
        }

        // ポイント支払いとレベル更新
        if (addModeType == 2)
        {
            // The costUpdateFlg path never pays or writes a level, even when buyFlg is true. It
            // falls into the else branch, raises no popup for a result of 1, and goes on to
            // refresh the labels.
            if (buyFlg && !costUpdateFlg)
            {
                // Types 1 to 3 pay in heart points and type 4 in dia points.
                if (itemType == 1 || itemType == 2 || itemType == 3)
                {
                    // ハートポイント更新
                    if (buyFlg)
                    {
                        // The amount deducted is the one checked by ItemBuyCondition above: the 10
                        // or 100 total when those were built, otherwise the single-level price.
                        this.heartPoint = this.heartPoint - cost;
                        // The heart label and the open tab are refreshed before the new level is
                        // stored below, so anything that refresh reads from the level arrays is
                        // still the old level.
                        UiHeartPointUpdate();
                    }
                }
                else if (itemType == 4 && buyFlg)
                {
                    // ダイヤポイント更新
                    this.diaPoint = this.diaPoint - cost;
                    // The dia label refresh runs at the same point, before the level is stored.
                    UiDiaPointUpdate();
                }

                if (itemType == 1)
                {
                    // The array is written first because ItemsDataSet is passed the element just
                    // written.
                    this.tapItemLv[itemNum] = lv;
                    ItemsDataSet(itemType, itemNum, tapItemLv[itemNum]);
                }
                else if (itemType == 2)
                {
                    this.autoItemLv[itemNum] = lv;
                    ItemsDataSet(itemType, itemNum, autoItemLv[itemNum]);
                }
                else if (itemType == 3)
                {
                    this.pickupItemLv[itemNum] = lv;
                    ItemsDataSet(itemType, itemNum, pickupItemLv[itemNum]);
                }
                else if (itemType == 4)
                {
                    this.collectionItemLv[itemNum] = lv;
                    ItemsDataSet(itemType, itemNum, collectionItemLv[itemNum]);
                }
            }
            else
            {
                // message starts empty and is built up per case; when no case matches, no popup is
                // shown.
                string message = string.Empty;
                if (bc == 2)
                {
                    // Text and sprite keys number items from 1, hence itemNum + 1; the
                    // ITEM_CONDITION_NAME_ key holds the unlock condition shown in the popup.
                    message += LocalizationManager.Get("ITEM_CONDITION_NAME_" + itemType.ToString() + "_" + (itemNum + 1).ToString());
                    // The point sound plays only with the unlock-condition popup, not with the
                    // not-enough-points one.
                    Sound.PlaySe("se_dialog_get_point", -1, 0.7f);
                    Popups(true, 4, 1, message);
                }
                else if (bc == 4 && lv < 1)
                {
                    // lv was rolled back to the stored level, so this popup only comes up for an
                    // item not yet owned; an owned item the player cannot afford gets no message.
                    if (itemType == 4)
                    {
                        // MES_ITEM_BUY_COST_NG is a format with two slots: the item name in corner
                        // brackets and the currency name, dia points for collection items and
                        // heart points otherwise.
                        message += string.Format(LocalizationManager.Get("MES_ITEM_BUY_COST_NG") + "\n", "「" + LocalizationManager.Get("ITEM_NAME_" + itemType.ToString() + "_" + (itemNum + 1).ToString()) + "」", LocalizationManager.Get("UI_DIA_POINT_NAME"));
                    }
                    else
                    {
                        message += string.Format(LocalizationManager.Get("MES_ITEM_BUY_COST_NG") + "\n", "「" + LocalizationManager.Get("ITEM_NAME_" + itemType.ToString() + "_" + (itemNum + 1).ToString()) + "」", LocalizationManager.Get("UI_HEART_POINT_NAME"));
                    }
                    // Both failure messages share panel 4; only the body text differs.
                    Popups(true, 4, 1, message);
                }
                // A failed purchase returns here so the panel keeps its old state; costUpdateFlg
                // still goes on to redraw the labels.
                if (!costUpdateFlg)
                {
                    return;
                }
            }
        }

        if (!costUpdateFlg)
        {
            // Mode 1 is the call that builds a row in AddUiItemUpdateCoroutine; mode 0 refreshes
            // raise no level-up event.
            if (addModeType == 1)
            {
                LevelUpObjEvent(itemType, itemNum, true, 1);
            }
            else if (addModeType == 2)
            {
                // Only reached in mode 2 after a real purchase, since the failure path returned
                // above.
                LevelUpObjEvent(itemType, itemNum, false, 0);
            }
        }

        // アイテム名
        modeMenu.transform.Find("Label_Growth_1_ItemName").gameObject.GetComponent<UILabel>().text = LocalizationManager.Get("ITEM_NAME_" + itemType.ToString() + "_" + (itemNum + 1).ToString());

        // 成長レベル
        if (!costUpdateFlg)
        {
            // Collection items show no level number; their level still decides locked or unlocked.
            if (itemType == 4)
            {
                modeMenu.transform.Find("Label_Growth_1_Lv").gameObject.GetComponent<UILabel>().text = string.Empty;
            }
            else
            {
                modeMenu.transform.Find("Label_Growth_1_Lv").gameObject.GetComponent<UILabel>().text = "Level " + lv.ToString();
            }
        }

        // From here on, lv above 0 means owned and the info label shows the item's effect, while a
        // locked item shows its unlock condition instead.
        if (lv > 0)
        {
            // lv情報
            if (itemType == 1)
            {
                // 盆栽ランク
                modeMenu.transform.Find("Label_Growth_Rank").gameObject.GetComponent<UILabel>().text = LocalizationManager.Get("BONSAI_GROWTH_RANK_NAME_" + GetBonsaiRank().ToString());

                // ポイント                
                modeMenu.transform.Find("Label_Growth_Info").gameObject.GetComponent<UILabel>().text = this.IntUnitization(beforePoint.ToString()) + " / Tap";
            }
            else if (itemType == 2)
            {
                // Auto items show this item's own bonus per second, and pickup items show it per
                // heart point; both units come from localization.
                modeMenu.transform.Find("Label_Growth_Info").gameObject.GetComponent<UILabel>().text = this.IntUnitization(beforePoint.ToString()) + " / " + LocalizationManager.Get("UI_MES_SECOND");
            }
            else if (itemType == 3)
            {
                modeMenu.transform.Find("Label_Growth_Info").gameObject.GetComponent<UILabel>().text = this.IntUnitization(beforePoint.ToString()) + " / " + LocalizationManager.Get("UI_HEART_POINT_NAME");
            }
            else
            {
                // Collection items and any other type show no effect text once owned.
                modeMenu.transform.Find("Label_Growth_Info").gameObject.GetComponent<UILabel>().text = string.Empty;
            }

            // 連続レベルアップボタン更新
            if (addModeType == 2)
            {
                // The jump buttons are re-evaluated only in mode 2. Their costs come from the
                // totals built above, which are 0 when renzokuLvUpCnt is 1 or less; that case
                // hides both buttons.
                int bcTen = ItemBuyCondition(itemType, itemNum, lv, tenCaseCost.ToString());
                // Both checks run even when renzokuLvUpCnt is 1 or less; their results are then
                // not used and both buttons are hidden below.
                int bcHundred = ItemBuyCondition(itemType, itemNum, lv, hundredCaseCost.ToString());
                if (this.renzokuLvUpCnt > 1)
                {
                    // 10倍ポイント購入
                    if (bcTen == 1)
                    {
                        // A shown jump button gets its total as its cost label; a hidden one keeps
                        // whatever label it had.
                        if (modeMenu.transform.Find("Btn_Growth_Jump10_LvUp"))
                        {
                            modeMenu.transform.Find("Btn_Growth_Jump10_LvUp").gameObject.SetActive(true);
                            modeMenu.transform.Find("Btn_Growth_Jump10_LvUp/Background").GetComponent<UISprite>().color = new Color(0.1215f, 0.8392f, 0.5411f, 1f);
                            modeMenu.transform.Find("Btn_Growth_Jump10_LvUp/Label_BtnGrowthCost").gameObject.GetComponent<UILabel>().text = this.IntUnitization(tenCaseCost.ToString());
                        }
                    }
                    else
                    {
                        if (modeMenu.transform.Find("Btn_Growth_Jump10_LvUp"))
                        {
                            modeMenu.transform.Find("Btn_Growth_Jump10_LvUp").gameObject.SetActive(false);
                        }
                    }

                    // 100倍ポイント購入                               
                    if (bcHundred == 1)
                    {
                        if (modeMenu.transform.Find("Btn_Growth_Jump100_LvUp"))
                        {
                            modeMenu.transform.Find("Btn_Growth_Jump100_LvUp").gameObject.SetActive(true);
                            modeMenu.transform.Find("Btn_Growth_Jump100_LvUp/Background").GetComponent<UISprite>().color = new Color(0.1215f, 0.8392f, 0.5411f, 1f);
                            modeMenu.transform.Find("Btn_Growth_Jump100_LvUp/Label_BtnGrowthCost").gameObject.GetComponent<UILabel>().text = this.IntUnitization(hundredCaseCost.ToString());

                        }
                    }
                    else
                    {
                        if (modeMenu.transform.Find("Btn_Growth_Jump100_LvUp"))
                        {
                            modeMenu.transform.Find("Btn_Growth_Jump100_LvUp").gameObject.SetActive(false);
                        }
                    }
                }
                else
                {
                    if (modeMenu.transform.Find("Btn_Growth_Jump10_LvUp"))
                    {
                        modeMenu.transform.Find("Btn_Growth_Jump10_LvUp").gameObject.SetActive(false);
                    }
                    if (modeMenu.transform.Find("Btn_Growth_Jump100_LvUp"))
                    {
                        modeMenu.transform.Find("Btn_Growth_Jump100_LvUp").gameObject.SetActive(false);
                    }
                }
            }

            // Collection rows have no span meter, so they skip the meter and the span effect
            // entirely.
            if (itemType == 1 || itemType == 2 || itemType == 3)
            {
                // スパンメーター更新
                if (!costUpdateFlg)
                {
                    // MATH_DOUBLE_SPAN_LV_FLOAT keeps this a float division; with an integer
                    // divisor the fill would truncate to 0. For a span of 25, level 60 fills 10 /
                    // 25 = 0.4.
                    float fillAmountData = lv % Constant.MATH_DOUBLE_SPAN_LV / Constant.MATH_DOUBLE_SPAN_LV_FLOAT;
                    // The fill drops to 0 at every multiple of 25, so the meter empties as each
                    // span completes.
                    modeMenu.transform.Find("Sprite_SpanMeter").gameObject.GetComponent<UISprite>().fillAmount = fillAmountData;

                    // spanFlg chooses between playing the span effect and freezing it at its
                    // start; only a real purchase can set it.
                    bool spanFlg = false;
                    if (addModeType == 2 && buyFlg)
                    {
                        // レベルが100上がった時演出

                        if (loopCnt == 100)
                        {
                            // A 100-level jump always crosses at least one 25-level span.
                            spanFlg = true;
                        }
                        // レベルが2桁上がった時演出

                        else if (loopCnt == 10 && (lv % Constant.MATH_DOUBLE_SPAN_LV) <= 9)
                        {
                            // A 10-level jump crossed a boundary when the new level is 0 to 9 past
                            // a multiple of 25. From 20 to 30, 30 % 25 = 5 fires it, while from 30
                            // to 40 the remainder is 15 and it does not.
                            spanFlg = true;
                        }
                        // 10の倍数到達
                        else if (lv >= Constant.MATH_DOUBLE_SPAN_LV && (lv % Constant.MATH_DOUBLE_SPAN_LV) == 0)
                        {
                            // A single step fires only when it lands on 25, 50, 75 and so on.
                            spanFlg = true;
                        }
                    }

                    if (spanFlg)
                    {
                        // スパン演出
                        var uiEffect = modeMenu.transform.Find("SpanLvUpEffect").gameObject;
                        // Only tweeners in group 1 on SpanLvUpEffect are driven; others on the
                        // same object are left alone.
                        var tweens = uiEffect.GetComponents<UITweener>();
                        foreach (var tween in tweens)
                        {
                            // グループごとの設定。
                            if (tween.tweenGroup == 1)
                            {
                                //一旦最初の状態で止める
                                tween.ResetToBeginning();

                                // Play()だと初期状態へ移行。PlayForward()で正順再生。PlayReverse()で逆順再生。
                                tween.PlayForward();
                            }
                        }
                    }
                    else
                    {
                        // スパン演出
                        var uiEffect = modeMenu.transform.Find("SpanLvUpEffect").gameObject;
                        // This path also runs on plain refreshes, so any group 1 tweener still
                        // playing from a purchase is put back to its start.
                        var tweens = uiEffect.GetComponents<UITweener>();
                        foreach (var tween in tweens)
                        {
                            // グループごとの設定。
                            if (tween.tweenGroup == 1)
                            {
                                //一旦最初の状態で止める
                                tween.ResetToBeginning();

                                // Play()だと初期状態へ移行。PlayForward()で正順再生。PlayReverse()で逆順再生。
                                tween.PlayForward();
                                // PlayForward re-enables the tweener, so disabling it right after
                                // leaves the effect stopped at its starting pose.
                                tween.enabled = false;
                            }
                        }
                    }
                }
            }

        }
        else
        {
            // lv情報
            modeMenu.transform.Find("Label_Growth_Info").gameObject.GetComponent<UILabel>().text = LocalizationManager.Get("ITEM_CONDITION_NAME_" + itemType.ToString() + "_" + (itemNum + 1).ToString());
        }

        // 成長レベルアップ条件
        modeMenu.transform.Find("Btn_Growth_LvUp/Label_BtnGrowthCost").gameObject.GetComponent<UILabel>().text = this.IntUnitization(tarCost.ToString());

        // 次の成長でボーナスコイン取得ポイント更新
        modeMenu.transform.Find("Btn_Growth_LvUp/Label_BtnGrowthPlusPoint").gameObject.GetComponent<UILabel>().text = "+" + this.IntUnitization((nextPoint - beforePoint).ToString());



    }



    //吹き出しロード
    private void BallonAdd(int type = 0, int num = 0, string freeMessage = "")
    {
        // Text is written onto the loaded prefab asset itself, so the copy made by AddChild
        // carries it. Type 0 and unknown types keep whatever text was last written to that prefab.
        // Each balloon is destroyed after 6 seconds.
        string modelName = "BtnBalloonSlide";
        if (type == 4)
        {
            // Type 4, the free message, uses the large balloon prefab.
            modelName = "BtnBalloonBig";
        }
        GameObject balloon = (GameObject)Resources.Load("Prefabs/UI/Balloons/" + modelName);

        switch (type)
        {
            case 0:
                break;

            case 1:
                // num picks the message within type 1 through the BALLOON_MESSAGE_1_<num> key.
                balloon.transform.Find("Label").gameObject.GetComponent<UILabel>().text = LocalizationManager.Get("BALLOON_MESSAGE_1_" + num.ToString());
                break;

            case 4:
                balloon.transform.Find("Label").gameObject.GetComponent<UILabel>().text = freeMessage;

                break;

            default:
                break;
        }

        // Only the copy goes under BalloonParentObj; the timed destroy removes that copy, not the
        // prefab.
        GameObject balloonObj = NGUITools.AddChild(BalloonParentObj, balloon);
        // The delayed destroy lets the method return at once, so several balloons can be on screen
        // together.
        Destroy(balloonObj, 6f);
    }

    //ステータス画面の吹き出しロード        
    private void StatusBallonAdd(int type = 0, string freeMessage = "", int mode = 0)
    {
        // Does nothing without a status parent. Types 1 to 3 show a skill standby message; any
        // other type shows freeMessage.
        if (StatusUIParentObj)
        {

            // mode 1 first removes a balloon of the same type, found by the name given to new
            // balloons below, so the new one replaces it.
            if (mode == 1)
            {
                if (StatusUIParentObj.transform.Find("BtnStatusBalloon_Id_" + type.ToString()))
                {
                    GameObject targetObj = StatusUIParentObj.transform.Find("BtnStatusBalloon_Id_" + type.ToString()).gameObject;
                    // Destroy takes effect at the end of the frame, so for that frame the old and
                    // new balloons share the name.
                    Destroy(targetObj);
                }

            }

            // Unlike BallonAdd, the text here is set on the copy after AddChild, so the loaded
            // prefab itself is not changed.
            string modelName = "BtnStatusBalloon";
            GameObject balloonPrefab = (GameObject)Resources.Load("Prefabs/UI/Balloons/" + modelName);
            string viewMessage = string.Empty;
            switch (type)
            {
                case 1:
                    // Types 1 to 3 fill a per-skill template with that skill's localized name; the
                    // type number is also the 1-based skill number in the balloon's name.
                    viewMessage = string.Format(LocalizationManager.Get("STATUS_MES_STANDBY_SKILL_1"), LocalizationManager.Get("SKILL_NAME_1"));
                    break;

                case 2:
                    viewMessage = string.Format(LocalizationManager.Get("STATUS_MES_STANDBY_SKILL_2"), LocalizationManager.Get("SKILL_NAME_2"));
                    break;

                case 3:
                    viewMessage = string.Format(LocalizationManager.Get("STATUS_MES_STANDBY_SKILL_3"), LocalizationManager.Get("SKILL_NAME_3"));
                    break;

                default:
                    viewMessage = freeMessage;
                    break;
            }

            GameObject balloonObj = NGUITools.AddChild(StatusUIParentObj, balloonPrefab);

            // 種類ごとの名称（mode 1で古い吹き出しを置き換える）
            balloonObj.name = "BtnStatusBalloon_Id_" + type.ToString();

            balloonObj.transform.Find("Label").gameObject.GetComponent<UILabel>().text = viewMessage;
            // Each balloon sits 32 units below the previous one: the first at y 1114, the third at
            // 1114 - 64 = 1050. Nothing in this method lowers statusBalloonCnt, so removed
            // balloons leave their slot empty.
            balloonObj.transform.localPosition = new UnityEngine.Vector2(-280f, 1114f - (this.statusBalloonCnt * 32f));

            this.statusBalloonCnt += 1;


        }
    }


    //ポップアップ表示
    private void Popups(bool active, int menuType = 0, int argType = 0, string mesBody = "")
    {
        // Shows or hides the Popup_Switch child of popupMenu. Closing always sets popupMode to 0
        // and timeScale back to 1, whatever opened it.
        if (popupMenu)
        {
            // Only the child named Popup_Switch is shown or hidden; other children of popupMenu
            // are left alone, and a missing popupMenu makes the call do nothing.
            foreach (Transform child in popupMenu.transform)
            {
                if (child.gameObject.name == "Popup_Switch")
                {
                    child.gameObject.SetActive(active);

                    if (active)
                    {
                        // popupMode keeps the requested type, so type 8 is recorded as 8 but shows
                        // panel 7.
                        this.popupMode = menuType;

                        if (menuType == 8)
                        {
                            menuType = 7;
                        }

                        // argType 1 opens without pausing; item purchase messages use it so the
                        // game keeps running.
                        if (argType != 1)
                        {
                            //ポーズ処理
                            Time.timeScale = 0;
                        }


                        // Exactly one of panels 1 to 7 is shown and missing panels are skipped. An
                        // empty mesBody keeps the panel's own text.
                        for (int i = 1; i <= 7; i++)
                        {
                            // Each existing panel is set every time, shown if it matches and
                            // hidden otherwise, so a panel left open by an earlier call is closed.
                            if (child.Find("MenuType_" + i.ToString()))
                            {

                                // Only panels 1 to 7 exist here, so a type outside 1 to 8 hides
                                // every panel while Popup_Switch itself stays shown and the pause
                                // still applies.
                                if (menuType == i)
                                {
                                    child.Find("MenuType_" + i.ToString()).gameObject.SetActive(true);

                                    // メッセージボディを上書きする
                                    if (mesBody != string.Empty && child.Find("MenuType_" + i.ToString() + "/Label_Body"))
                                    {
                                        GameObject labelBody = child.Find("MenuType_" + i.ToString() + "/Label_Body").gameObject;
                                        // The body is overwritten only when the panel has a
                                        // Label_Body carrying a UILabel; otherwise mesBody is
                                        // dropped.
                                        if (labelBody.gameObject.GetComponent<UILabel>())
                                        {
                                            labelBody.GetComponent<UILabel>().text = mesBody;
                                        }
                                    }

                                    if (menuType == 1)
                                    {
                                        // The right buttons are looked up under SelectDialog by
                                        // exact name, so both dialogs must keep that layout.
                                        GameObject btnRightObj = child.Find("MenuType_" + i.ToString() + "/SelectDialog/Btn_PopupMenuType_1_Right").gameObject;

                                        // The right button of dialog 1 is usable only while
                                        // madiationIsLoaded() returns true; dialog 2 follows the
                                        // same rule.
                                        if (GameSceneSingleton.Instance.madiationIsLoaded())
                                        {
                                            btnRightObj.GetComponent<UIButton>().isEnabled = true;
                                        }
                                        else
                                        {
                                            btnRightObj.GetComponent<UIButton>().isEnabled = false;
                                        }

                                    }
                                    else if (menuType == 2)
                                    {
                                        GameObject btnRightObj = child.Find("MenuType_" + i.ToString() + "/SelectDialog/Btn_PopupMenuType_2_Right").gameObject;

                                        if (GameSceneSingleton.Instance.madiationIsLoaded())
                                        {
                                            btnRightObj.GetComponent<UIButton>().isEnabled = true;
                                        }
                                        else
                                        {
                                            btnRightObj.GetComponent<UIButton>().isEnabled = false;
                                        }
                                    }
                                    else if (menuType == 3)
                                    {
                                        // Panel 3 mirrors the saved BgmMute, SeMute and EcoQuality
                                        // values into its switch labels. A mute value of 0 and an
                                        // eco value of 1 get the same glyph, so the eco switch
                                        // reads the opposite way to the mute ones.
                                        if (PlayerPrefs.GetInt("BgmMute", 0) == 0)
                                        {

                                            GameObject labelBgmSwitch = child.Find("MenuType_" + i.ToString() + "/Btn_PopupMenuType_3_BgmSwitch/Label").gameObject;
                                            labelBgmSwitch.GetComponent<UILabel>().text = "\uF205";
                                        }
                                        else
                                        {
                                            GameObject labelBgmSwitch = child.Find("MenuType_" + i.ToString() + "/Btn_PopupMenuType_3_BgmSwitch/Label").gameObject;
                                            labelBgmSwitch.GetComponent<UILabel>().text = "\uF204";
                                        }

                                        if (PlayerPrefs.GetInt("SeMute", 0) == 0)
                                        {

                                            GameObject labelSeSwitch = child.Find("MenuType_" + i.ToString() + "/Btn_PopupMenuType_3_SeSwitch/Label").gameObject;
                                            labelSeSwitch.GetComponent<UILabel>().text = "\uF205";
                                        }
                                        else
                                        {
                                            GameObject labelSeSwitch = child.Find("MenuType_" + i.ToString() + "/Btn_PopupMenuType_3_SeSwitch/Label").gameObject;
                                            labelSeSwitch.GetComponent<UILabel>().text = "\uF204";
                                        }
                                        if (PlayerPrefs.GetInt("EcoQuality", 0) == 1)
                                        {
                                            // 省エネモード
                                            GameObject labelEcoSwitch = child.Find("MenuType_" + i.ToString() + "/Btn_PopupMenuType_3_EcoSwitch/Label").gameObject;
                                            labelEcoSwitch.GetComponent<UILabel>().text = "\uF205";
                                        }
                                        else
                                        {
                                            GameObject labelEcoSwitch = child.Find("MenuType_" + i.ToString() + "/Btn_PopupMenuType_3_EcoSwitch/Label").gameObject;
                                            labelEcoSwitch.GetComponent<UILabel>().text = "\uF204";
                                        }
                                    }
                                    else if (menuType == 6)
                                    {
                                        // The board is refreshed first. The five daily entries are
                                        // redrawn only when the daily list is active, then the
                                        // grid is repositioned before the scroll view is reset, so
                                        // the reset uses the new layout.
                                        UiMissionBoardUpdate();

                                        // The daily list is looked up by path, so the panel must
                                        // contain ScrollView_Mission_Daily even when it is
                                        // inactive.
                                        GameObject scrollViewParent = child.Find("MenuType_" + i.ToString() + "/ScrollView_Mission_Daily").gameObject;

                                        if (scrollViewParent.active)
                                        {
                                            GameObject missionBoard = scrollViewParent.transform.Find("UIGrid").gameObject;
                                            // rewardGet is false, so opening the board can move
                                            // missions to achieved and save them, but never pays a
                                            // reward.
                                            for (int j = 1; j <= 5; j++)
                                            {
                                                GameObject targetObj = missionBoard.transform.Find("Mission_Daily_" + j.ToString()).gameObject;
                                                UiMissionUpdate(targetObj, 0, j, false);
                                            }
                                            missionBoard.GetComponent<UIGrid>().Reposition();
                                            scrollViewParent.GetComponentInChildren<UIScrollView>().ResetPosition();
                                        }
                                    }

                                }
                                else
                                {
                                    child.Find("MenuType_" + i.ToString()).gameObject.SetActive(false);
                                }
                            }
                        }

                    }
                    else
                    {
                        this.popupMode = 0;
                        //ポーズ解除
                        Time.timeScale = 1;
                    }
                }
            }
        }
    }

    //ハートポイント表示
    private void UiHeartPointUpdate()
    {
        if (heartPointLabel)
        {
            // The label is optional; the total is still pushed to the open tab when it is missing.
            heartPointLabel.text = this.IntUnitization(this.heartPoint.ToString());
        }
        // 開いているアイテムリストを新しい合計に合わせる
        if (ScrollViewTypeObjs[selectTab - 1])
        {
            // The index is selectTab - 1 because tabs count from 1; selectTab must be at least 1
            // or the lookup above throws.
            UiItemScrollViewUpdate(selectTab - 1);
        }
    }

    //ダイヤポイント表示
    private void UiDiaPointUpdate()
    {
        if (diaPointLabel)
        {
            diaPointLabel.text = this.IntUnitization(this.diaPoint.ToString());
        }
        if (ScrollViewTypeObjs[selectTab - 1])
        {
            // Dia changes trigger the same open-tab refresh as heart changes.
            UiItemScrollViewUpdate(selectTab - 1);
        }
    }

    //ハートメーター横の加算表示
    private void UiPlusHeartPointUpdate(string plusText)
    {
        // plusText is a bare decimal number, and the + sign is added here; heartPointParentObj
        // must hold Label_PlusHeartPoint.
        heartPointParentObj.transform.Find("Label_PlusHeartPoint").gameObject.GetComponent<UILabel>().text = "+" + this.IntUnitization(plusText);
    }

    //アイテム行を一度だけ生成して表示
    private IEnumerator AddUiItemUpdateCoroutine(GameObject grid, int itemType, int itemNum, int kind)
    {
        // Rows are found by the name Item_<itemNum>, the same name UiItemUpdateCoroutine looks
        // for, so calling this again reuses the row.
        Transform itemTrans = grid.transform.Find("Item_" + itemNum.ToString());
        GameObject itemObj;
        if (itemTrans)
        {
            itemObj = itemTrans.gameObject;
        }
        else
        {
            // kind 1:TAP 4:コレクション それ以外:オート・ピックアップ
            string prefabName = "Item_Default";
            if (kind == 1)
            {
                prefabName = "Item_Tap";
            }
            else if (kind == 4)
            {
                prefabName = "Item_Collection";
            }
            GameObject prefab = (GameObject)Resources.Load("Prefabs/UI/Items/" + prefabName);
            itemObj = NGUITools.AddChild(grid, prefab);
            // The name must be set right after AddChild, since both coroutines find rows only by
            // it.
            itemObj.name = "Item_" + itemNum.ToString();
        }
        // Mode 1 binds the buttons and thumbnail and raises the level-up event with its mode-1
        // arguments, but never pays.
        UiItemUpdate(itemObj, itemType, itemNum, 1);
        // All work is done before the single yield, so the row is ready on the frame the coroutine
        // starts.
        yield return null;
    }

    //アイテム行の再表示
    private IEnumerator UiItemUpdateCoroutine(GameObject grid, int itemType, int itemNum)
    {
        Transform itemTrans = grid.transform.Find("Item_" + itemNum.ToString());
        // A missing row is skipped; this coroutine never builds one.
        if (itemTrans)
        {
            // Mode 0 recolors and relabels, returning early for an item that cannot be bought.
            UiItemUpdate(itemTrans.gameObject, itemType, itemNum, 0);
        }
        yield return null;
    }

    //盆栽ランク（成長に合わせる）
    private void UiBonsaiRankUpdate()
    {
        // The tap item is row Item_0 of the first tab; the whole path must exist or the lookup
        // throws, so the row must be built first.
        ScrollViewTypeObjs[0].transform.Find("UIGrid/Item_0/UnLockMenu/Label_Growth_Rank").GetComponent<UILabel>().text = LocalizationManager.Get("BONSAI_GROWTH_RANK_NAME_" + GetBonsaiRank().ToString());
    }

    //アイテムのサムネイル
    private void UiItemThumbChange(GameObject modeMenu, int itemType, int itemNo)
    {
        if (modeMenu.transform.Find("Sprite_Thumb"))
        {
            // itemNo arrives 1-based from UiItemUpdate, so item 0 of type 2 uses the sprite
            // item_2_1.
            modeMenu.transform.Find("Sprite_Thumb").GetComponent<UISprite>().spriteName = "item_" + itemType.ToString() + "_" + itemNo.ToString();
        }
    }

    //エフェクト生成（0:装飾 1:動物 2:成長）
    private void GenerateEffect(Transform target, int type)
    {
        // type indexes this array directly, so only 0, 1 and 2 are valid; any other value throws
        // IndexOutOfRangeException.
        string[] effectNames = { "Generate_Deco", "Generate_Animal", "Generate_Growth" };
        GameObject effectPrefab = (GameObject)Resources.Load("Prefabs/Effects/Vendor/" + effectNames[type]);
        GameObject effectObj = Instantiate(effectPrefab, target.position, Quaternion.identity);
        // Each effect is spawned at the target's position, not parented to it, and removed after 2
        // seconds.
        Destroy(effectObj, 2f);
    }

    //スキルボタン（useFlgの時は使用可能なスキルを発動）
    private void UiSkillUpdate(GameObject skillBtn, bool useFlg = true)
    {
        UILabel label = skillBtn.transform.Find("Label").GetComponent<UILabel>();
        // The charge button only reports its state and returns; useFlg has no effect on it.
        if (skillBtn.name == "Btn_Skill_Charge")
        {
            if (skillChargeStatus == 1)
            {
                label.text = LocalizationManager.Get("SKILL_CHARGE_FULL");
            }
            else
            {
                // Cooldown shows as a whole percent: 30 of 120 seconds gives (int)(30 * 100 / 120)
                // = 25.
                label.text = string.Format(LocalizationManager.Get("SKILL_STATUS_COOLDOWN"), (int)(skillChargeCoolDownTime * 100 / skillChargeCoolDownTimeLimit));
            }
            return;
        }

        // Btn_Skill_1〜3 がスキル0〜2
        int skillNo = int.Parse(skillBtn.name.Split('_')[2]) - 1;
        // With useFlg, a ready skill (status 1) becomes active (2) with its timer at 0; otherwise
        // the call only redraws the label.
        if (useFlg && skillStatus[skillNo] == 1)
        {
            skillStatus[skillNo] = 2;
            skillActiveTime[skillNo] = 0;
            // skillSpawnEvent runs for every skill as it becomes active, before the per-skill
            // steps.
            skillSpawnEvent();
            //使用可能の吹き出しを消す
            if (StatusUIParentObj.transform.Find("BtnStatusBalloon_Id_" + (skillNo + 1).ToString()))
            {
                // The standby balloon for this skill is named BtnStatusBalloon_Id_<skillNo + 1>,
                // the name StatusBallonAdd gives to type skillNo + 1.
                Destroy(StatusUIParentObj.transform.Find("BtnStatusBalloon_Id_" + (skillNo + 1).ToString()).gameObject);
            }
            //ホタル：剪定する枝に印をつけて見る
            if (skillNo == 0)
            {
                // Skill index 0 also marks branches and turns the view to the parent of the
                // scissors object when that object exists; index 1 has no extra step here.
                SenteiMarkGen();
                GameObject scissorsObj = GameObject.Find("ScissorsObj");
                if (scissorsObj)
                {
                    LookAtEvent(scissorsObj.transform.parent.gameObject);
                }
            }
            //オーロラ：葉っぱ2倍
            else if (skillNo == 2)
            {
                Skill3LeafPowerUp();
            }
        }

        if (skillStatus[skillNo] == 2)
        {
            // Active time left is truncated: a limit of 30 with 12.7 elapsed shows 17.
            label.text = string.Format(LocalizationManager.Get("SKILL_STATUS_ACTIVE"), (int)(skillActiveTimeLimit - skillActiveTime[skillNo]));
        }
        else if (skillStatus[skillNo] == 1)
        {
            label.text = LocalizationManager.Get("SKILL_STATUS_READY");
        }
        else
        {
            // Every status other than 1 and 2 shows the cooldown percent.
            label.text = string.Format(LocalizationManager.Get("SKILL_STATUS_COOLDOWN"), (int)(skillCoolDownTime[skillNo] * 100 / skillCoolDownTimeLimit[skillNo]));
        }
    }

    //ミッションボードのヘッダー
    private void UiMissionBoardUpdate()
    {
        // popupMenu must hold Popup_Switch/MenuType_6; Popups calls this each time panel 6 opens.
        Transform board = popupMenu.transform.Find("Popup_Switch/MenuType_6");
        board.Find("Label_Body").GetComponent<UILabel>().text = LocalizationManager.Get("MISSION_BOARD_TITLE");
        // DailyLimitTime's result fills the first slot of the MISSION_BOARD_LIMIT template.
        board.Find("Label_LimitTime").GetComponent<UILabel>().text = string.Format(LocalizationManager.Get("MISSION_BOARD_LIMIT"), DailyLimitTime());
    }

    //デイリーミッション（状態 0:未達成 1:達成 2:受取済）
    private void UiMissionUpdate(GameObject missionObj, int type, int no, bool rewardGet)
    {
        int index = no - 1;
        // progress starts at 1, so mission 1 is achieved on sight whenever its target is 1 or
        // less; missions 2 and 5 both read the daily tap count.
        long progress = 1;
        if (no == 2 || no == 5)
        {
            progress = SaveData.Instance.jsonUtility_DAILY_TAP_COUNT;
        }
        else if (no == 3)
        {
            progress = SaveData.Instance.jsonUtility_DAILY_SKILL_USE_COUNT;
        }
        else if (no == 4)
        {
            // Play time is stored as text and parsed here; a non-numeric value throws.
            progress = long.Parse(SaveData.Instance.jsonUtility_DAILY_PLAY_TIME);
        }

        int status = SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS[index];
        // Status only moves forward here, 0 to 1 when progress reaches the target and 1 to 2 when
        // the reward is taken, and both steps can happen in one call.
        if (status == 0 && progress >= missionTarget[index])
        {
            status = 1;
        }
        if (rewardGet && status == 1)
        {
            status = 2;
            // The new dia total is saved to PlayerPrefs straight away, separately from the mission
            // status saved below.
            this.diaPoint = this.diaPoint + missionRewardDia[index];
            PlayerPrefs.SetString(Constant.PREF_NAME_DIA_POINT, this.diaPoint.ToString());
            PlayerPrefs.Save();
            // UiDiaPointUpdate also refreshes the open item tab against the new total.
            UiDiaPointUpdate();
            Sound.PlaySe("se_dialog_get_point", -1, 0.7f);
            // ログインボーナス受取で翌日のリセットを有効にする
            if (no == 1)
            {
                SaveData.Instance.jsonUtility_DAILY_LOGIN_BONUS = 0;
            }
        }
        // SaveData is written only when the status changed, so redrawing the board without
        // progress saves nothing.
        if (status != SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS[index])
        {
            SaveData.Instance.jsonUtility_DAILY_MISSION_STATUS[index] = status;
            SaveData.Instance.Save();
        }

        // missionObj may be null to update the status without drawing.
        if (missionObj)
        {
            // Title, reward and status texts come from keys numbered by the 1-based mission number
            // or by the status.
            missionObj.transform.Find("Label_Title").GetComponent<UILabel>().text = LocalizationManager.Get("MISSION_TITLE_" + no.ToString());
            // The shown progress is capped at the target: 57 taps against a target of 50 reads 50
            // / 50.
            missionObj.transform.Find("Label_Progress").GetComponent<UILabel>().text = System.Math.Min(progress, missionTarget[index]).ToString() + " / " + missionTarget[index].ToString();
            missionObj.transform.Find("Label_Reward").GetComponent<UILabel>().text = "+" + missionRewardDia[index].ToString() + " " + LocalizationManager.Get("UI_DIA_POINT_NAME");
            missionObj.transform.Find("Label_Status").GetComponent<UILabel>().text = LocalizationManager.Get("MISSION_STATUS_" + status.ToString());
            // The reward button shows only in status 1, achieved but not yet claimed.
            missionObj.transform.Find("RewardMenu/Btn_Mission_RewardGet").gameObject.SetActive(status == 1);
        }
    }

    //チュートリアルを次のページへ
    private void TutorialEventCheck()
    {
        // The page moves forward before the checks, so the tests below see the page being entered.
        tutorialSelectPageNum++;

        // 12ページ（スキップ時は20）を過ぎたら終了
        if (tutorialSelectPageNum >= 12)
        {
            // Entering page 12 still shows its popup; any later page ends without one.
            if (tutorialSelectPageNum == 12)
            {
                TutorialPopup(true);
            }
            tutorialLimitBtnName = string.Empty;
            // Pages past the last are saved as at least 13 with the button limit cleared; a larger
            // value, such as one set by skipping, is kept as is.
            tutorialSelectPageNum = System.Math.Max(tutorialSelectPageNum, 13);
            PlayerPrefs.SetInt(Constant.PREF_NAME_TUTORIAL_PAGE_NUM, tutorialSelectPageNum);
            PlayerPrefs.Save();
            return;
        }
        TutorialPopup(true);
    }

    //チュートリアルのポップアップ（開く時はページの操作できるボタンも設定）
    private void TutorialPopup(bool active)
    {
        if (!active)
        {
            // Closing only calls Popups(false), which hides the popup, resets popupMode and
            // resumes time; the page number is left alone.
            Popups(false);
            return;
        }

        // Each page sets tutorialLimitBtnName to one button name, and pages without a case clear
        // it; this runs before any seen check, so a suppressed popup still sets it.
        switch (tutorialSelectPageNum)
        {
            case 3:
            case 5:
            case 7:
            case 9:
                tutorialLimitBtnName = "Btn_Growth_LvUp";
                break;
            case 4:
                tutorialLimitBtnName = "BtnItemTab_2";
                break;
            case 6:
                tutorialLimitBtnName = "BtnItemTab_4";
                break;
            case 8:
                tutorialLimitBtnName = "BtnItemTab_3";
                break;
            case 10:
                tutorialLimitBtnName = "BtnItemTab_1";
                break;
            case 11:
                tutorialLimitBtnName = "Btn_Skill_2";
                break;
            default:
                tutorialLimitBtnName = string.Empty;
                break;
        }
        // The page is saved before the seen check, so a page whose popup is suppressed still
        // counts as reached.
        PlayerPrefs.SetInt(Constant.PREF_NAME_TUTORIAL_PAGE_NUM, tutorialSelectPageNum);
        PlayerPrefs.Save();

        // 0〜3ページは共通の既読数（スキップも含む）、4〜6ページはページ別の既読数
        int statusTutoLimit = 0;
        // Pages 0 to 3 share one counter, so a single nonzero value suppresses all four.
        if (tutorialSelectPageNum <= 3)
        {
            statusTutoLimit = PlayerPrefs.GetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG, 0);
        }
        else if (tutorialSelectPageNum <= 6)
        {
            statusTutoLimit = PlayerPrefs.GetInt(Constant.PREF_NAME_STATUS_TUTORIAL_FLG + "_" + tutorialSelectPageNum.ToString(), 0);
        }
        // A count above 0 suppresses the popup; pages 7 and up read no count and always show.
        if (statusTutoLimit > 0)
        {
            return;
        }
        // Panel 5 opens with argType 0, so the game pauses while the tutorial text is up.
        Popups(true, 5, 0, LocalizationManager.Get("TUTORIAL_MES_" + tutorialSelectPageNum.ToString()));
    }

    //レビューのお願い
    private void ReviewPopup(bool active)
    {
        // This toggles only the review object under 0_Common; unlike Popups it leaves popupMode
        // and Time.timeScale unchanged.
        popupMenu.transform.Find("0_Common/popup_review").gameObject.SetActive(active);
    }
}
