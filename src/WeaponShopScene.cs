/*
 * Runs a weapon shop screen. It builds one bottom card per configured gun. When a gun is selected,
 * it fills the stat sliders, texts and buttons from the gun's config and the player's save, and
 * swaps in a rotating 3D model. Start must run first: it creates listGunInShop and builds the
 * cards before reading listGunInShop[selectedGunIdx], and it computes maxGunProp, which every
 * panel refresh divides by. Card clicks arrive as an event carrying the card index, which also
 * indexes the gun config list. Buying, upgrading and buying ammo change PlayerSave, save it, and
 * then call OnClickGun again so the panel shows the new state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using static Constants;
using UnityEngine.UI;

public class WeaponShopScene : MonoBehaviour
{
    /// <summary>
    /// Kept in step with selectedGunIdx: OnClickGunInShop sets both together, while at start the
    /// index is 0 and the weapon is Glock.
    /// </summary>
    Constants.ZCWeapon selectedWeapon = Constants.ZCWeapon.Glock;
    int selectedGunIdx;
    List<GunInShop> listGunInShop;

    public Transform scanningLight;
    List<Slider> listSlider = new List<Slider>();
    CText txtGunName, txtGunAmmo, txtGunDesc, txtStarNum;
    /// <summary>
    /// Holds the largest value of each stat across all guns at full upgrade; it is the denominator
    /// for the slider ratios.
    /// </summary>
    GunTechnicalProperties maxGunProp;

    Button btnBuyAmmo, btnPreview;
    BtnEquip btnEquip, btnUpgrade;
    GameObject curViewGun;
    public Transform viewingWeaponContainer;
    /// <summary>
    /// Id of the looping auto-spin tween, kept so a drag can cancel it.
    /// </summary>
    int gunRotationAnimID;
    Light directionalLight;
    
    void Start()
    {
        listGunInShop = new List<GunInShop>();
        directionalLight = Utils.FindDeepChild(transform,"Directional light").GetComponent<Light>();
        // The list must already exist here, because UpdateViewForBottomGun clears it and fills it.
        UpdateViewForBottomGun();
        listGunInShop[selectedGunIdx].SetSelected(true);
        
        listSlider = new List<Slider>();
        // Child order under GunTech matters: OnClickGun writes sliders 0 to 4 as damage, accuracy,
        // fire rate, recoil and reload time.
        foreach(Transform child in Utils.FindDeepChild(transform,"GunTech")){
            listSlider.Add(child.GetComponent<Slider>());
        }
        maxGunProp = GetMaxGunProp(Configurator.Ins.GetListGunConfig());

        txtGunName = Utils.FindDeepChild(transform,"GunName").GetComponent<CText>();
        txtStarNum = Utils.FindDeepChild(transform,"StarNum").GetComponent<CText>();
        txtGunDesc = Utils.FindDeepChild(transform,"GunDesc").GetComponent<CText>();
        txtGunAmmo = Utils.FindDeepChild(transform,"GunAmmo").GetComponent<CText>();
                
        btnBuyAmmo = Utils.FindDeepChild(transform,"btnBuyAmmo").GetComponent<Button>();
        btnBuyAmmo.onClick.AddListener(OnClickBuyAmmo);

        btnPreview = Utils.FindDeepChild(transform,"btnPreview").GetComponent<Button>();
        btnPreview.onClick.AddListener(OnClickPreView);

        btnEquip = Utils.FindDeepChild(transform,"btnEquip").GetComponent<BtnEquip>();
        btnUpgrade = Utils.FindDeepChild(transform,"btnUpgrade").GetComponent<BtnEquip>();
        // Paired with the removeListener in OnDestroy.
        EventManager.registerIfNotRegister(Constants.ZCEvent.UI_Click_GunInShop.ToString(), OnClickGunInShop);
        // Must come after the lookups above, since OnClickGun uses every text, button and slider
        // and maxGunProp.
        OnClickGun(selectedWeapon);

        AutoRotationViewingWeapon();
        // Each drag cancels the spin tween and any pending restart, then rotates by the negative
        // horizontal offset and schedules auto-spin 1 second later, so continuous dragging keeps
        // pushing the restart back.
        Utils.FindDeepChild(transform,"GunRotationInput").GetComponent<Dragable>().SetActionOnDrag(offset => {
            LeanTween.cancel(gunRotationAnimID);
            CancelInvoke("AutoRotationViewingWeapon");
            viewingWeaponContainer.Rotate(Vector3.up, -offset.x);
            Invoke("AutoRotationViewingWeapon",1);
        });
        // The light slides to local x -2400 over 8 seconds and loops forever (count -1).
        LeanTween.moveLocalX(scanningLight.gameObject, -2400, 8).setLoopCount(-1);

    }


    void UpdateViewForBottomGun(){
        var listGunCfg = Configurator.Ins.GetListGunConfig();
        
            
        var bottomGunHolder = Utils.FindDeepChild(transform,"BottomGunContent");
        
        // Destroy is deferred to the end of the frame, so old cards stay under the holder for now,
        // but the list then holds only the new ones.
        listGunInShop.Clear();
        // destroy all
        foreach(Transform child in bottomGunHolder){ 
            Destroy(child.gameObject); 
        }    

        // Card i receives index i through SetInfo; that index comes back in the click event and
        // selects listGunCfg[i].
        for (int i = 0; i < listGunCfg.Count; i++)
        {
            var gunInShop  = Instantiate(ResourceLoader.Ins.GetMiscResource(Constants.ZCResName.GunInShop.ToString()) as GameObject).GetComponent<GunInShop>();
            var ownGuns = PlayerSave.Ins.GetPlayerWeapon(listGunCfg[i].weaponName);
            var spWeapon = ResourceLoader.Ins.Load<Sprite>("UI/WeaponInShop/"+Mapping.GetWeaponSprite(listGunCfg[i].weaponName));
            // A gun counts as owned when a save exists, and as equipped only when it is owned and
            // its save is flagged equipped.
            gunInShop.SetInfo(Mapping.GetGunName(listGunCfg[i].weaponName), spWeapon,i, ownGuns != null, ownGuns!=null && ownGuns.equipped);
            gunInShop.transform.SetParent(bottomGunHolder);
            gunInShop.transform.localPosition = Vector3.zero;
            gunInShop.transform.localScale = Vector3.one;
            listGunInShop.Add(gunInShop);
        }
        
    }


    void OnClickPreView(){
        var previewDialog = DialogMan.Ins.CreateDialogPreviewGun();
        previewDialog.SetGun(selectedWeapon);
    }
    void OnDestroy(){
        EventManager.removeListener(Constants.ZCEvent.UI_Click_GunInShop.ToString(), OnClickGunInShop);

    }
    void OnClickGunInShop(object gunIdx){
        var listGunCfg = Configurator.Ins.GetListGunConfig();

        // The old card is deselected before the index changes, so only one card stays highlighted.
        listGunInShop[selectedGunIdx].SetSelected(false);
        selectedGunIdx = (int)gunIdx;
        listGunInShop[selectedGunIdx].SetSelected(true);

        selectedWeapon = listGunCfg[(int)gunIdx].weaponName;
        OnClickGun(selectedWeapon);


        SoundPlayer.Ins.playSound(Constants.ZCSound.ChooseWeapon.ToString(), false, false);
    }

    void AutoRotationViewingWeapon(){
        // One full turn every 10 seconds, looped; the id is stored for the drag handler.
        gunRotationAnimID =  LeanTween.rotateAroundLocal(viewingWeaponContainer.gameObject, Vector3.up, 360, 10).setLoopCount(-1).id;
    }
    /// <summary>
    /// The button is visible only for an owned range gun, as set in OnClickGun, so gunSave is
    /// present here. Example: with 30 bullets and a pack of 60, the ammo text becomes clipSize/90.
    /// </summary>
    void OnClickBuyAmmo(){
       
        var gunCfg = Configurator.Ins.GetWeaponConfig(selectedWeapon);
        var gunSave = PlayerSave.Ins.GetPlayerWeapon(selectedWeapon );
        if (!PlayerSave.Ins.AffordableDollar(gunCfg.bulletPrice)) return;
        PlayerSave.Ins.SubDollar(gunCfg.bulletPrice);
        gunSave.currentBullet += gunCfg.bulletPack;
        PlayerSave.Ins.Save();

        txtGunAmmo.SetText(gunCfg.clipSize + "/"+ gunSave.currentBullet, false);

        TopMenu.Ins.UpdateView();
    }
    

    void OnClickGun(ZCWeapon gunName){
        var gunCfg = Configurator.Ins.GetWeaponConfig(gunName);
        var gunSave = PlayerSave.Ins.GetPlayerWeapon(gunName);
        var buyed = gunSave != null;
        var equipped = gunSave != null && gunSave.equipped;
        // Matches the card by display name and stops at the first hit.
        foreach (var gunInShop in listGunInShop)
        {
            if(gunInShop.GetGunName() == Mapping.GetGunName(gunName)){
                gunInShop.SetStatus(buyed,equipped);
                break;
            }
        }
        
        var gunNameStr = gunName.ToString();
        var clipSize = gunCfg.clipSize;
        // An unowned gun shows the config's maxBullet; an owned gun shows its saved currentBullet
        // below.
        var bulletStatus = gunCfg.maxBullet;
        var bulletPrice = gunCfg.bulletPrice;
        
        GunTechnicalProperties gunParams;
        // An unowned gun previews its star-0 stats.
        if(gunSave!=null){
            bulletStatus = gunSave.currentBullet;
            gunParams = GetGunPercent(gunName, gunSave.currentStarIdx, maxGunProp);
        }
        else{
            gunParams = GetGunPercent(gunName, 0, maxGunProp);
        }
        

        listSlider[0].value = gunParams.dmg;
        listSlider[1].value = gunParams.acc;
        listSlider[2].value = gunParams.fRate;
        listSlider[3].value = gunParams.reCoil;
        listSlider[4].value = gunParams.reloadTime;

        txtGunName.SetText(gunNameStr, false);
        if(gunSave == null) txtStarNum.SetText("x 0", false);
        else txtStarNum.SetText("x "+gunSave.currentStarIdx, false);
        
        
        
        txtGunDesc.SetText(gunCfg.description, true);
        if(Mapping.GetWeaponType(gunName) == Constants.WeaponType.Range){
            txtGunAmmo.SetText(""+clipSize+"/"+bulletStatus, false);
            if(gunSave == null){
                btnBuyAmmo.gameObject.SetActive(false);
                btnPreview.gameObject.SetActive(true);
            }
            else{
                btnPreview.gameObject.SetActive(false);
                btnBuyAmmo.gameObject.SetActive(true);
                btnBuyAmmo.transform.Find("CText").GetComponent<CText>().SetText("" +bulletPrice, false);
            }
        }
        else{
            btnPreview.gameObject.SetActive(false);
            txtGunAmmo.SetText("", true);
            btnBuyAmmo.gameObject.SetActive(false);
        }

        // Destroy is deferred, so the old model lingers until the end of the frame while the new
        // one is added.
        if(viewingWeaponContainer.childCount>0){
                Destroy(curViewGun);
                
        }
            // Loads by selectedWeapon, not gunName; every call shown here passes selectedWeapon,
            // so they match.
            var viewGun =Instantiate(ResourceLoader.Ins.Load<GameObject>("WeaponInShop/"+Mapping.GetWeaponSprite(selectedWeapon)));
            // The prefab's own rotation is read before SetParent and restored after it, so the
            // model keeps its authored angle under the container.
            var prevRot = viewGun.transform.localRotation.eulerAngles;
            viewGun.transform.SetParent(viewingWeaponContainer);
            viewGun.transform.localPosition = Vector3.zero;
            viewGun.transform.localScale = Vector3.one;
            viewGun.transform.localRotation = Quaternion.Euler(prevRot);

            viewGun.GetComponentInChildren<Renderer>().sortingLayerName = "Default";
            viewGun.GetComponentInChildren<Renderer>().sortingOrder = 1;

            curViewGun = viewGun;

            if(gunName == ZCWeapon.Tesla){
                directionalLight.intensity = .35f;
            }
            else{
                directionalLight.intensity = 1;
            }

        // Each refresh resets visibility and clears both actions, so callbacks from the previous
        // gun do not carry over.
        btnUpgrade.gameObject.SetActive(true);
        btnEquip.SetAction(null);
        btnUpgrade.SetAction(null);
        // There are three states. Below the required rank, Equip shows a lock and Upgrade offers a
        // gold buy-now. At or above it but unowned, Equip buys with dollars and Upgrade is hidden.
        // When owned, Equip shows its equip state and Upgrade shows a price or max.
        if(gunSave == null){
            if(PlayerSave.Ins.GetRank()<gunCfg.rankRequire){
                btnEquip.SetLock(gunCfg.rankRequire);
                btnUpgrade.SetBuyNow(gunCfg.buyNowGold);
                btnUpgrade.SetAction(()=>OnClickBuy(false, gunCfg));
            }
            else{
                btnEquip.SetBuy(gunCfg.buyDollar);
                btnEquip.SetAction(()=>OnClickBuy(true, gunCfg));
                btnUpgrade.gameObject.SetActive(false);
            }
        }
        else{
            if(gunSave.equipped){
                btnEquip.SetEquipped();
            }
            else{
                btnEquip.SetEquip();
                btnEquip.SetAction(()=>{
                    DialogEquipWeapon dialog = DialogMan.Ins.CreateDialogEquipWeapon();
                    dialog.SetAboutToEquipGunName(selectedWeapon);
                    // After equipping, the bottom cards are rebuilt so the equipped marks update, and the
                    // gun's card and panel are shown again.
                    dialog.SetOkAction((_,_,_,_)=>{
                        UpdateViewForBottomGun();
                        listGunInShop[selectedGunIdx].SetSelected(true);
                        OnClickGun(selectedWeapon);
                    });
                });
            }

            // Example: at star 2 with a maximum of 3, the cost comes from GetUpgrade(2); at star 3
            // the button shows max.
            if(gunSave.currentStarIdx >= gunCfg.GetMaxStarNum()){
                btnUpgrade.SetMax();
            }
            else{
                // The cost is captured now, and the lambda passes this value to OnClickUpgrade.
                var upgradeDollarCost = gunCfg.GetUpgrade(gunSave.currentStarIdx).upgradeDollar;
                btnUpgrade.SetUpgrade(upgradeDollarCost);
                btnUpgrade.SetAction(()=>OnClickUpgrade(upgradeDollarCost));
            }

        }

        
        

    }

    /// <summary>
    /// Charges dollars or gold, returning with nothing changed when the player can't afford it. It
    /// then adds a save that is unequipped, at star 0, with bullets equal to the clip size, and
    /// refreshes the panel, which now takes the owned branch.
    /// </summary>
    void OnClickBuy(bool useDollar,GunConfigurator gunCfg){
        if(useDollar){
            if(PlayerSave.Ins.AffordableDollar(gunCfg.buyDollar)){
                PlayerSave.Ins.SubDollar(gunCfg.buyDollar);
            }
            else return;
        }
        else{
            if(PlayerSave.Ins.AffordableGold(gunCfg.buyNowGold)){
                PlayerSave.Ins.SubGold(gunCfg.buyNowGold);
            }
            else return;
        }
        // The save uses selectedWeapon, which is the weapon gunCfg was built from in OnClickGun.
        PlayerSave.Ins.GetListGuns().Add(new GunSave(selectedWeapon, false, 0, gunCfg.clipSize, 1));
        PlayerSave.Ins.Save();
        TopMenu.Ins.UpdateView();
        OnClickGun(selectedWeapon);
    }

    /// <summary>
    /// Reloads the save, charges the cost captured at render time, raises the star by one, saves,
    /// refreshes, and then reports the upgrade to MissionHandler.
    /// </summary>
    void OnClickUpgrade(long upgradeDollar){
        var gunSave = PlayerSave.Ins.GetPlayerWeapon(selectedWeapon);
        if (!PlayerSave.Ins.AffordableDollar(upgradeDollar)) return;
            PlayerSave.Ins.SubDollar(upgradeDollar);
            gunSave.currentStarIdx++;
            PlayerSave.Ins.Save();
            TopMenu.Ins.UpdateView();
            OnClickGun(selectedWeapon);
            
            MissionHandler.Ins.UpgradeWeapon();
        
    }
   

    /// <summary>
    /// Turns raw stats into slider fractions of the cross-gun maximum. Damage, recoil and reload
    /// scale directly, e.g. damage 40 against a max of 80 gives 0.5. Accuracy and fire rate are
    /// inverted as 1 minus the ratio, so a fire rate of 0.1 against a max of 0.4 gives 0.75.
    /// </summary>
    GunTechnicalProperties GetGunPercent(ZCWeapon gun, int star, GunTechnicalProperties maxGunProp){
        GunTechnicalProperties prop = Configurator.Ins.GetWeaponConfig(gun).GetWeaponProperties(star);
        GunTechnicalProperties r = new GunTechnicalProperties();
        r.dmg = prop.dmg/maxGunProp.dmg;
        r.acc = 1 - prop.acc/maxGunProp.acc;
        r.fRate = 1- prop.fRate/maxGunProp.fRate;
        r.reCoil = prop.reCoil/maxGunProp.reCoil;
        r.reloadTime = prop.reloadTime/maxGunProp.reloadTime;
        return r;
    }
    /// <summary>
    /// Starts from the first gun's fully upgraded stats, then takes the per-field maximum over the
    /// rest; it needs at least one gun config, since index 0 is read unconditionally.
    /// </summary>
    GunTechnicalProperties GetMaxGunProp(List<GunConfigurator> listGun){
        GunTechnicalProperties r = new GunTechnicalProperties(listGun[0].GetMaxUpgrade());

        for(int i=1;i<listGun.Count; i++)
        {
            GunTechnicalProperties prop = listGun[i].GetMaxUpgrade();
            if(r.dmg<prop.dmg)r.dmg=prop.dmg;
            if(r.acc<prop.acc)r.acc=prop.acc;
            if(r.fRate<prop.fRate)r.fRate=prop.fRate;
            if(r.reCoil<prop.reCoil)r.reCoil=prop.reCoil;
            if(r.reloadTime<prop.reloadTime)r.reloadTime=prop.reloadTime;
        }

        return r;
    }
}
