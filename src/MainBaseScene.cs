/*
 * Drives the main-base upgrade screen. Start builds one horizontal button per outpost slot,
 * renders each slot's active upgrade in 3D, and precomputes the turret and wall stat maxima that
 * scale the stat bars. Clicking a slot rebuilds the vertical list with that slot's upgrade
 * configs, flies the camera to the slot and, by default, selects the first item. Selecting an item
 * fills the top layer with name, level, description, bars and Equip/Upgrade/Unlock buttons, and
 * swaps the preview model. Equip, upgrade and unlock change PlayerSave records, schedule a save
 * and redraw through those same two click handlers. An upgrade theme plays while the screen is
 * enabled.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MainBaseScene : MonoBehaviour
{
    public Camera flyingCam;
    public Transform camTarget;
    public Transform models;
    public Transform mainBaseTopLayer;

    private Transform verticalBarContent;
    /// <summary>
    /// Becomes true once an item has been shown and is never cleared here, so ShowTopLayerUI cannot
    /// reveal an empty top layer before the first selection.
    /// </summary>
    private bool topLayerOn;

    /// <summary>
    /// Ceilings filled in Start: each is the largest base value times (1 + last level's percent)
    /// across the configs. The stat bars divide by these, so they must be positive for a bar to
    /// mean anything.
    /// </summary>
    private float maxTurrelDmg;
    private float maxTurrelFireRate;
    private float maxWallHP;
    /// <summary>
    /// After any slot click both fields refer to that slot. preSelectedSlot exists so that clicking
    /// the same slot again skips the camera flight.
    /// </summary>
    private M_Slot preSelectedSlot;
    private M_Slot selectedSlot;

    /// <summary>
    /// Clip that was playing when the screen was enabled; OnDisable transitions back to it.
    /// </summary>
    private AudioClip preMusic;
    /// <summary>
    /// Per-slot camera positions, spawn point and attached model, rebuilt from models in Start.
    /// Entries are matched to slots by reference.
    /// </summary>
    private List<MainBaseHandler.SlotLocationInfo> listMainBaseSlotLocation = new List<MainBaseHandler.SlotLocationInfo>();

    void OnEnable()
    {
        AudioClip newMusic = ResourceLoader.Ins.Load<AudioClip>("Sounds/Misc/UpgradeBaseTheme", false);
        preMusic = SoundPlayer.Ins.GetCurrentMusic();
        // The theme is used only if its audio data is already loaded; otherwise the current music
        // keeps playing, but preMusic is still recorded.
        if (newMusic.loadState == AudioDataLoadState.Loaded)
        {
            SoundPlayer.Ins.TransitionToMusic(newMusic, 0.5f);
        }
    }

    void OnDisable()
    {
        // When no previous clip was captured, whatever is playing is left as it is.
        if (preMusic != null)
        {
            SoundPlayer.Ins.TransitionToMusic(preMusic, 1.0f);
        }
    }

    void Start()
    {
        Transform hBar = Utils.FindDeepChild(transform, "HorizontalBar");
        Transform hBarContent = Utils.FindDeepChild(hBar, "Content");

        M_OutPost playerOutpost = Configurator.Ins.GetPlayerMainOutPost();
        List<M_Slot> slots = playerOutpost.GetListSlots();
        // This must be filled before the loop, which looks up each slot's location to render its
        // active upgrade.
        listMainBaseSlotLocation = MainBaseHandler.GetMainBaseSlotInfo(models);

        foreach (M_Slot slot in slots)
        {
            GameObject item = Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("UI/MainBaseUpgradeSlot")) as GameObject;
            item.transform.SetParent(hBarContent);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;

            Utils.FindDeepChild(item.transform, "Caption").GetComponent<CText>().SetText(Utils.InsertSpaceBeettweenUpperOrNumber(slot.slotName));

            Button button = item.GetComponent<Button>();
            // A foreach variable is fresh per iteration in C#, so each button's lambda opens its
            // own slot.
            button.onClick.AddListener(() =>
            {
                OnClickUpgradeSlot(slot);
            });

            // Only slots holding an activated player upgrade get a model rendered here.
            PlayerOutPostUpgrade playerActiveUpgrade = MainBaseHandler.GetActivePlayerOutPostUpgradeFrom(slot);
            if (playerActiveUpgrade != null)
            {
                MainBaseHandler.RenderUpgradeAtSlotAndDestroyOldOne(playerActiveUpgrade, MainBaseHandler.GetSlotInfoFrom(slot, listMainBaseSlotLocation));
            }
        }

        Transform verticalBar = Utils.FindDeepChild(transform, "VerticalBar");
        verticalBarContent = Utils.FindDeepChild(verticalBar, "Content");

        // The turret maxima come only from the slot named Turrel1, and the HP maximum from the
        // slot named Wall. Each config needs at least one level entry, because the last index is
        // read. Example: dmg 10 with last dmgPercent 1.5 gives a candidate of 25. The fields start
        // at 0, so the first positive candidate always wins.
        List<BaseUpgradeCfg.OutPostUpgradeCfg> outPostUpgradeCfgTrurrel = Configurator.Ins.GetListOutPostUpgradeCfgFromSlot(playerOutpost.GetSlot("Turrel1").upgradeType, Constants.OutPostUpgradeID.None);
        foreach (BaseUpgradeCfg.OutPostUpgradeCfg outPostCfg in outPostUpgradeCfgTrurrel)
        {
            float maxTurrelDmgCandidate = outPostCfg.basicInfo.dmg * (1 + outPostCfg.listUpgradeInfo[outPostCfg.listUpgradeInfo.Count - 1].dmgPercent);
            float maxTurrelFireRateCandidate = outPostCfg.basicInfo.fireRate * (1 + outPostCfg.listUpgradeInfo[outPostCfg.listUpgradeInfo.Count - 1].fireRatePercent);

            if (maxTurrelDmg < maxTurrelDmgCandidate)
            {
                maxTurrelDmg = maxTurrelDmgCandidate;
            }
            if (maxTurrelFireRate < maxTurrelFireRateCandidate)
            {
                maxTurrelFireRate = maxTurrelFireRateCandidate;
            }
        }

        List<BaseUpgradeCfg.OutPostUpgradeCfg> outPostUpgradeCfgWall = Configurator.Ins.GetListOutPostUpgradeCfgFromSlot(playerOutpost.GetSlot("Wall").upgradeType, Constants.OutPostUpgradeID.None);
        foreach (BaseUpgradeCfg.OutPostUpgradeCfg outPostCfg in outPostUpgradeCfgWall)
        {
            float maxWallHPCandidate = outPostCfg.basicInfo.hp * (1 + outPostCfg.listUpgradeInfo[outPostCfg.listUpgradeInfo.Count - 1].hpPercent);

            if (maxWallHP < maxWallHPCandidate)
            {
                maxWallHP = maxWallHPCandidate;
            }
        }
    }

    /// <summary>
    /// Hides every child of btn, then shows only the child matching func. value becomes the price
    /// text for Upgrade and Unlock (the BuyNow child) and is ignored otherwise. An unknown func
    /// leaves every child hidden.
    /// </summary>
    void SetFunctionButton(Transform btn, string func, int value)
    {
        foreach (Transform child in btn)
        {
            child.gameObject.SetActive(false);
        }
        if (func == "Equip")
        {
            Utils.FindDeepChild(btn, "Equip").gameObject.SetActive(true);
        }
        else if (func == "Equiped")
        {
            Utils.FindDeepChild(btn, "Equiped").gameObject.SetActive(true);
        }
        else if (func == "Max")
        {
            Utils.FindDeepChild(btn, "Max").gameObject.SetActive(true);
        }
        else if (func == "Upgrade")
        {
            Transform trans = Utils.FindDeepChild(btn, "Upgrade");
            trans.gameObject.SetActive(true);
            Utils.FindDeepChild(trans, "UpgradePrice").GetComponent<CText>().SetText(value + "");
        }
        else if (func == "Unlock")
        {
            Transform trans = Utils.FindDeepChild(btn, "BuyNow");
            trans.gameObject.SetActive(true);
            Utils.FindDeepChild(trans, "Price").GetComponent<CText>().SetText(value + "");
        }
    }

    /// <summary>
    /// Rebuilds the vertical list for slot, one item per config of the slot's upgrade type. Each
    /// item is marked owned and active by matching the player's upgrades in this slot by upgradeID.
    /// </summary>
    void OnClickUpgradeSlot(M_Slot slot, bool autoSelectFirstItem = true)
    {
        selectedSlot = slot;
        bool isEquiped = false;
        bool isOwned = false;
        //Clear all
        foreach (Transform child in verticalBarContent)
        {
            // Unity defers Destroy to the end of the frame, so the old items still sit under the
            // content while the new ones are added.
            Destroy(child.gameObject);
        }

        List<BaseUpgradeCfg.OutPostUpgradeCfg> outPostUpgradeCfgs = Configurator.Ins.GetListOutPostUpgradeCfgFromSlot(slot.upgradeType, Constants.OutPostUpgradeID.None);
        List<PlayerOutPostUpgrade> playerUpgradeFromSlot = MainBaseHandler.GetPlayerOutPostUpgradeFrom(slot);
        for (int i = 0; i < outPostUpgradeCfgs.Count; ++i)
        {
            BaseUpgradeCfg.OutPostUpgradeCfg outPostUpgradeCfg = outPostUpgradeCfgs[i];
            GameObject item = Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>("UI/MainBaseUpgradeItem")) as GameObject;
            item.transform.SetParent(verticalBarContent);
            item.transform.localPosition = Vector3.zero;
            item.transform.localScale = Vector3.one;

            bool owned = false;
            bool active = false;
            foreach (PlayerOutPostUpgrade playerUpgrade in playerUpgradeFromSlot)
            {
                // If several player records share an ID, the last match decides owned and active.
                if (outPostUpgradeCfg.upgradeID == playerUpgrade.upgradeID)
                {
                    owned = true;
                    active = playerUpgrade.activated;

                    // Only the first config's state is kept, because the auto-selection below
                    // always opens index 0.
                    if (i == 0)
                    {
                        isOwned = true;
                        isEquiped = playerUpgrade.activated;
                    }
                }
            }

            SetUpgradeItem(item, outPostUpgradeCfg.upgradeID, owned, active);

            Button button = item.GetComponent<Button>();
            button.onClick.RemoveAllListeners();
            // The lambda captures this iteration's config and flags as they were at build time.
            // Equip, upgrade and unlock all rebuild the list, so the flags stay current.
            button.onClick.AddListener(() =>
            {
                OnClickUpgradeItem(outPostUpgradeCfg, owned, active);
            });
        }

        //Fly the cam to the selected slot
        MainBaseHandler.SlotLocationInfo slotLocation = null;
        // The camera moves only when the slot differs from the last one. A slot with no location
        // record gets no flight, but it still becomes preSelectedSlot.
        if (preSelectedSlot != slot)
        {
            preSelectedSlot = slot;

            foreach (MainBaseHandler.SlotLocationInfo info in listMainBaseSlotLocation)
            {
                if (info.slot == preSelectedSlot)
                {
                    slotLocation = info;
                    break;
                }
            }
            if (slotLocation != null)
            {
                FlyToSlot(slotLocation);
            }
        }

        if (autoSelectFirstItem)
        {
            //Next click automatically
            // Needs at least one config for the slot, because index 0 is read directly.
            OnClickUpgradeItem(outPostUpgradeCfgs[0], isOwned, isEquiped);
        }
    }

    /// <summary>
    /// Fills the shared top layer for one config. The same two buttons are reused for every
    /// selection, so their old listeners are cleared before new ones are added. owned must mean
    /// that a player record with this ID exists in selectedSlot, because that record is
    /// dereferenced below without a check.
    /// </summary>
    void OnClickUpgradeItem(
          BaseUpgradeCfg.OutPostUpgradeCfg upgradeOutPostCfg,
          bool owned, bool equiped)
    {
        mainBaseTopLayer.gameObject.SetActive(true);
        topLayerOn = true;

        Transform btnBlue = Utils.FindDeepChild(mainBaseTopLayer, "btnBlue");
        Transform btnRed = Utils.FindDeepChild(mainBaseTopLayer, "btnRed");

        btnBlue.gameObject.SetActive(true);
        btnRed.gameObject.SetActive(true);

        Button btnBlueBtn = btnBlue.GetComponent<Button>();
        Button btnRedBtn = btnRed.GetComponent<Button>();
        btnBlueBtn.onClick.RemoveAllListeners();
        btnRedBtn.onClick.RemoveAllListeners();

        Render3DModel(upgradeOutPostCfg, selectedSlot, owned);
        if (owned)
        {
            if (equiped)
            {
                SetFunctionButton(btnBlue, "Equiped", 0);
            }
            else
            {
                SetFunctionButton(btnBlue, "Equip", 0);
                btnBlueBtn.onClick.AddListener(() =>
                {
                    OnClickEquip(upgradeOutPostCfg);
                });
            }

            int count = upgradeOutPostCfg.listUpgradeInfo.Count;

            // Level comes from the player's own upgrade with the clicked ID in this slot.
            PlayerOutPostUpgrade playerOutPostUpgrade = MainBaseHandler.GetPlayerOutPostUpgradeFrom(selectedSlot).Find(u => u.upgradeID == upgradeOutPostCfg.upgradeID);
            int idx = playerOutPostUpgrade.startIdx;
            // startIdx counts the levels bought: it indexes the next level's cost, and reaching
            // the level count means maxed. Example: with 3 levels, startIdx 2 charges
            // listUpgradeInfo[2].upgradeDollarCost, and startIdx 3 shows Max.
            if (idx >= count)
            {
                //U MAX
                SetFunctionButton(btnRed, "Max", 0);
            }
            else
            {
                int dollarCost = upgradeOutPostCfg.listUpgradeInfo[idx].upgradeDollarCost;
                SetFunctionButton(btnRed, "Upgrade", dollarCost);
                // The cost is captured now; a successful upgrade reopens this panel, which reads
                // the next cost.
                btnRedBtn.onClick.AddListener(() =>
                {
                    OnClickUpgrade(upgradeOutPostCfg, dollarCost);
                });
            }
        }
        else
        {
            // An unowned item offers only the red unlock button, priced in gold.
            btnBlue.gameObject.SetActive(false);
            int goldCost = upgradeOutPostCfg.unlockByGoldCost;
            SetFunctionButton(btnRed, "Unlock", goldCost);
            btnRedBtn.onClick.AddListener(() =>
            {
                OnClickUnlock(upgradeOutPostCfg);
            });
        }

        CText upgradeName = Utils.FindDeepChild(mainBaseTopLayer, "Name").GetComponent<CText>();
        CText upgradeStarNum = Utils.FindDeepChild(mainBaseTopLayer, "StarNum").GetComponent<CText>();
        CText descText = Utils.FindDeepChild(mainBaseTopLayer, "Desc").GetComponent<CText>();
        Transform upgradeStar = Utils.FindDeepChild(mainBaseTopLayer, "Star");
        Transform propertiesContainer = Utils.FindDeepChild(mainBaseTopLayer, "PropContainer");
        upgradeStarNum.gameObject.SetActive(owned);
        upgradeStar.gameObject.SetActive(owned);
        foreach (Transform trans in propertiesContainer)
        {
            Destroy(trans.gameObject);
        }
        UnityEngine.Object barPropertiesPf = ResourceLoader.Ins.Load<UnityEngine.Object>("UI/PropertiesBar");

        upgradeName.SetText(Utils.InsertSpaceBeettweenUpperOrNumber(upgradeOutPostCfg.upgradeID.ToString()));
        PlayerOutPostUpgrade playerUpgradeAtSlot = MainBaseHandler.GetPlayerOutPostUpgradeFrom(selectedSlot).Find(u => u.upgradeID == upgradeOutPostCfg.upgradeID);
        if (owned)
        {
            // The star count shows the number of levels bought, for example "x 2".
            upgradeStarNum.SetText("x " + playerUpgradeAtSlot.startIdx);
        }
        descText.SetText(upgradeOutPostCfg.desc);


        // Only Turrel and Wall slot types get stat bars; for any other type the container stays
        // empty after the clear above.
        if (selectedSlot.upgradeType == Constants.M_SlotUpgradeType.Turrel)
        {
            //the curent properties one level = n - 1
            float turrel_dmg = upgradeOutPostCfg.basicInfo.dmg;
            float turrel_fireRate = upgradeOutPostCfg.basicInfo.fireRate;

            // Stats come from the last bought level, index startIdx - 1. Unowned items, or
            // startIdx 0, show base values. Example: dmg 20 with dmgPercent 0.5 gives 30, and with
            // maxTurrelDmg 40 the bar is 0.75.
            if (playerUpgradeAtSlot != null && playerUpgradeAtSlot.startIdx > 0)
            {
                turrel_dmg = turrel_dmg + (turrel_dmg * upgradeOutPostCfg.listUpgradeInfo[playerUpgradeAtSlot.startIdx - 1].dmgPercent);
                turrel_fireRate = turrel_fireRate + (turrel_fireRate * upgradeOutPostCfg.listUpgradeInfo[playerUpgradeAtSlot.startIdx - 1].fireRatePercent);
            }

            Transform barTrans = (Instantiate(barPropertiesPf) as GameObject).GetComponent<Transform>();
            barTrans.SetParent(propertiesContainer);
            barTrans.localPosition = Vector2.zero;
            barTrans.localScale = Vector3.one;
            SetBarProp(barTrans, "Damage", ((turrel_dmg / maxTurrelDmg)));

            Transform barTrans2 = (Instantiate(barPropertiesPf) as GameObject).GetComponent<Transform>();
            barTrans2.SetParent(propertiesContainer);
            barTrans2.localPosition = Vector2.zero;
            barTrans2.localScale = Vector3.one;
            SetBarProp(barTrans2, "Fire Rate", ((turrel_fireRate / maxTurrelFireRate)));
        }
        else if (selectedSlot.upgradeType == Constants.M_SlotUpgradeType.Wall)
        {
            float wall_hp = upgradeOutPostCfg.basicInfo.hp;

            if (playerUpgradeAtSlot != null && playerUpgradeAtSlot.startIdx > 0)
            {
                // The same rule applies to HP: for example, base 100 with hpPercent 0.2 at the
                // last bought level gives 120, divided by maxWallHP.
                wall_hp = wall_hp + (wall_hp * upgradeOutPostCfg.listUpgradeInfo[playerUpgradeAtSlot.startIdx - 1].hpPercent);
            }

            Transform barTrans = (Instantiate(barPropertiesPf) as GameObject).GetComponent<Transform>();
            barTrans.SetParent(propertiesContainer);
            barTrans.localPosition = Vector2.zero;
            barTrans.localScale = Vector3.one;
            SetBarProp(barTrans, "HP", ((wall_hp / maxWallHP)));
        }
    }

    /// <summary>
    /// Lets callers hide the top layer and restore it. With show true, it reappears only if an item
    /// has already been selected.
    /// </summary>
    public void ShowTopLayerUI(bool show = true)
    {
        mainBaseTopLayer.gameObject.SetActive(show & topLayerOn);
    }

    /// <summary>
    /// Swaps the preview only when the slot holds a different upgrade ID, so reselecting the shown
    /// upgrade keeps the current instance. A slot without a location record gets no preview.
    /// </summary>
    void Render3DModel(
        BaseUpgradeCfg.OutPostUpgradeCfg upgradeItemCfg,
        M_Slot selectedSlot,
        bool owned)
    {
        MainBaseHandler.SlotLocationInfo currentSlot = null;
        foreach (MainBaseHandler.SlotLocationInfo loc in listMainBaseSlotLocation)
        {
            if (loc.slot == selectedSlot)
            {
                currentSlot = loc;
                break;
            }
        }

        if (currentSlot != null && currentSlot.containUpgradeID != upgradeItemCfg.upgradeID)
        {
            Destroy(currentSlot.attacheGO);

            string resPath = Mapping.GetUpgradeResPathFrom(upgradeItemCfg.upgradeID);
            GameObject go = Instantiate(ResourceLoader.Ins.Load<UnityEngine.Object>(resPath)) as GameObject;
            // The prefab's own position and scale are read before parenting and reapplied as local
            // values, so its authored offset becomes relative to the spawn point.
            Vector3 pos = go.transform.position;
            Vector3 localScale = go.transform.localScale;

            go.transform.SetParent(currentSlot.spawnLocation);
            go.transform.localScale = localScale;
            go.transform.localPosition = pos;
            go.transform.localRotation = Quaternion.Euler(Vector3.zero);

            // Recording the instance and ID lets the next call destroy it, or skip the swap when
            // the ID matches.
            currentSlot.attacheGO = go;
            currentSlot.containUpgradeID = upgradeItemCfg.upgradeID;

            //Not owned yet, use the wireframe shader
            if (!owned)
            {
                // Unowned previews replace the material of every child MeshRenderer with the
                // wireframe material, except objects named MuzzleFlash.
                MeshRenderer[] meshRnds = go.GetComponentsInChildren<MeshRenderer>();
                Material meshMate = ResourceLoader.Ins.Load<Material>(Constants.ResPath_WireframeMaterial);
                foreach (MeshRenderer meshRnd in meshRnds)
                {
                    if (meshRnd.gameObject.name == "MuzzleFlash") continue;
                    meshRnd.material = meshMate;
                }
            }
        }
    }

    void OnClickEquip(BaseUpgradeCfg.OutPostUpgradeCfg upgradeOutpostCfg)
    {
        //New scenario here, make sure there only have one upgradeID ative at a time at a slot
        List<PlayerOutPostUpgrade> playerUpgradeFromSlot = MainBaseHandler.GetPlayerOutPostUpgradeFrom(selectedSlot);
        foreach (PlayerOutPostUpgrade playeUpgrade in playerUpgradeFromSlot)
        {
            if (playeUpgrade.upgradeID != upgradeOutpostCfg.upgradeID)
            {
                playeUpgrade.activated = false;
            }
            else
            {
                playeUpgrade.activated = true;
            }
        }

        // After saving, the list is rebuilt without auto-select so its ribbons reflect the new
        // active upgrade. The item is then reopened as owned and equipped.
        Controller.Ins.SchedulePlayerSave();
        OnClickUpgradeSlot(preSelectedSlot, false);
        OnClickUpgradeItem(upgradeOutpostCfg, true, true);
    }

    /// <summary>
    /// Opens a yes/no dialog; the dollar balance is checked only when Yes is pressed.
    /// </summary>
    void OnClickUpgrade(
          BaseUpgradeCfg.OutPostUpgradeCfg upgradeItemCfg,
          int dollarCost)
    {

        string upgradeString = Utils.InsertSpaceBeettweenUpperOrNumber(upgradeItemCfg.upgradeID.ToString());
        DialogYesNo dialog = DialogMan.Ins.CreateDialogYesNo();
        dialog.SetText(new LanString("Are you sure want to upgrade " + upgradeString + " with {0} dollar ?", new string[] { dollarCost.ToString() }));
        dialog.SetYesAction(() =>
        {
            if (PlayerSave.Ins.AffordableDollar(dollarCost))
            {
                PlayerOutPostUpgrade playerUpgradeAtSlot = MainBaseHandler.GetPlayerOutPostUpgradeFrom(selectedSlot).Find(u => u.upgradeID == upgradeItemCfg.upgradeID);
                PlayerSave.Ins.SubDollar(dollarCost);
                // One more level bought: the displayed stats move to the next entry and the next
                // cost index advances by one. Reaching the level count shows Max.
                playerUpgradeAtSlot.startIdx++;
                TopMenu.Ins.UpdateView();
                Controller.Ins.SchedulePlayerSave();
                OnClickUpgradeItem(upgradeItemCfg, true, playerUpgradeAtSlot.activated);
            }
            else
            {
                GameUtils.Ins.ShowDialogInsufficientMoney();
            }

            // Only the Yes action is wired here. It closes the dialog and fires NextPopup whether
            // or not the purchase went through.
            Destroy(dialog.gameObject);
            EventManager.fire(Constants.ZCEvent.NextPopup.ToString());
        });
    }

    void OnClickUnlock(BaseUpgradeCfg.OutPostUpgradeCfg upgradeItemCfg)
    {
        string upgradeString = Utils.InsertSpaceBeettweenUpperOrNumber(upgradeItemCfg.upgradeID.ToString());

        DialogYesNo dialog = DialogMan.Ins.CreateDialogYesNo();
        dialog.SetText(new LanString("Are you sure want to unlock " + upgradeString + " with {0} gold ?", new string[] { upgradeItemCfg.unlockByGoldCost.ToString() }));
        dialog.SetYesAction(() =>
        {
            if (PlayerSave.Ins.AffordableGold(upgradeItemCfg.unlockByGoldCost))
            {
                PlayerSave.Ins.SubGold(upgradeItemCfg.unlockByGoldCost);
                TopMenu.Ins.UpdateView();

                //A slot can only activate 1 upgrade at a time
                PlayerOutPostUpgrade activeUpgrade = MainBaseHandler.GetActivePlayerOutPostUpgradeFrom(selectedSlot);
                if (activeUpgrade != null)
                {
                    activeUpgrade.activated = false;
                }

                // The new record is created activated; because the previous active upgrade was
                // turned off above, the slot keeps a single active upgrade.
                PlayerOutPostUpgrade newPlayerUpgrade = new PlayerOutPostUpgrade(Configurator.Ins.GetPlayerMainOutPost().GetID(), selectedSlot.uniqueID, upgradeItemCfg.upgradeID, true);
                PlayerSave.Ins.ListPlayerOutPostUpgrade.Add(newPlayerUpgrade);
                Controller.Ins.SchedulePlayerSave();
                //Replace old one by new one
                MainBaseHandler.RenderUpgradeAtSlotAndDestroyOldOne(newPlayerUpgrade, MainBaseHandler.GetSlotInfoFrom(selectedSlot, listMainBaseSlotLocation));
                // The list is rebuilt so the new item shows as owned and equipped, then its panel
                // opens with Equiped and its upgrade button.
                OnClickUpgradeSlot(preSelectedSlot, false);
                OnClickUpgradeItem(upgradeItemCfg, true, true);
            }
            else
            {
                GameUtils.Ins.ShowDialogInsufficientMoney(false);
            }

            EventManager.fire(Constants.ZCEvent.NextPopup.ToString());
            Destroy(dialog.gameObject);
        });
    }

    /// <summary>
    /// value is the ratio of the current stat to the maximum computed in Start.
    /// </summary>
    void SetBarProp(Transform barTrans, string propName, float value)
    {
        Utils.FindDeepChild(barTrans, "PropName").GetComponent<CText>().SetText(propName);
        Utils.FindDeepChild(barTrans, "Slider").GetComponent<Slider>().value = value;
    }

    Sprite GetSpriteFrom(Constants.OutPostUpgradeID upgradeID)
    {
        // The path is built from the enum name, so each upgrade ID needs a matching Icon sprite in
        // this folder.
        string strPath = "UI/GiaoDienMainBase/Icon" + upgradeID.ToString();
        return ResourceLoader.Ins.Load<Sprite>(strPath);
    }

    void SetUpgradeItem(GameObject objToSet, Constants.OutPostUpgradeID upgradeID, bool owned, bool equiped)
    {
        string upgradeString = Utils.InsertSpaceBeettweenUpperOrNumber(upgradeID.ToString());
        Utils.FindDeepChild(objToSet.transform, "Name").GetComponent<CText>().SetText(upgradeString);
        Utils.FindDeepChild(objToSet.transform, "Icon").GetComponent<Image>().sprite = GetSpriteFrom(upgradeID);

        // The ribbon is hidden for unowned items. For owned items, exactly one of its Equip and
        // NotEquip children is shown, chosen by equiped.
        Transform ruyBang = Utils.FindDeepChild(objToSet.transform, "RuyBang");
        if (owned)
        {
            ruyBang.gameObject.SetActive(true);
            Transform equip = Utils.FindDeepChild(ruyBang, "Equip");
            Transform notEquip = Utils.FindDeepChild(ruyBang, "NotEquip");
            equip.gameObject.SetActive(equiped);
            notEquip.gameObject.SetActive(!equiped);
        }
        else
        {
            ruyBang.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Cancelling the camera's running tweens first keeps rapid slot clicks from stacking moves.
    /// The camera eases to the slot in 0.75 s while the look target moves in 0.5 s. On arrival, the
    /// jingle component resumes around camTarget.
    /// </summary>
    void FlyToSlot(MainBaseHandler.SlotLocationInfo slotLocation)
    {
        //Stop the rotate camera
        CameraJingleHintJoin cameraHintJoin = flyingCam.GetComponent<CameraJingleHintJoin>();
        cameraHintJoin.Stop();
        //Start fly cam
        LeanTween.cancel(flyingCam.gameObject);
        LeanTween.move(flyingCam.gameObject, slotLocation.camPosition, 0.75f)
            .setEaseInQuart()
            .setOnComplete(() =>
            {
                //Continue jingle camera to look target
                cameraHintJoin.target = camTarget;
                cameraHintJoin.Begin();
            });

        LeanTween.move(camTarget.gameObject, slotLocation.camLookPosition, 0.5f);
    }

    void Update()
    {
        if (camTarget != null)
        {
            // Aiming every frame makes the view follow the moving look target during both tweens.
            flyingCam.transform.LookAt(camTarget, Vector3.up);
        }
    }
}
