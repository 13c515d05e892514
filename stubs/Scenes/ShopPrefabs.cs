// Stand-in for the Unity editor's shop prefabs: the gun cards and shop models, the base upgrade items and models (a turret's with its reach), and the shop dialogs.
using System;
using UnityEngine;
using UnityEngine.UI;
using static Constants;

public static class ShopPrefabs
{
    public static void Register()
    {
        Assets.AddPrefab("Misc/GunInShop", () =>
        {
            Transform card = Node.Button(null, "GunInShop").transform;
            card.gameObject.AddComponent<GunInShop>();
            Node.Add<Image>(card, "Icon");
            MenuScene.Label(card, "Name");
            Node.Text(card, "Selected", ">");
            Node.Text(card, "Lock", "Locked");
            Node.Text(card, "Equipped", "Equipped");
            return card.gameObject;
        });
        foreach (ZCWeapon weapon in Enum.GetValues(typeof(ZCWeapon)))
            if (weapon != ZCWeapon.None)
                Assets.AddPrefab("WeaponInShop/" + weapon, () => ShopModel(weapon));
        Assets.AddPrefab("UI/MainBaseUpgradeSlot", () =>
        {
            Transform slot = Node.Button(null, "MainBaseUpgradeSlot").transform;
            MenuScene.Label(slot, "Caption");
            return slot.gameObject;
        });
        Assets.AddPrefab("UI/MainBaseUpgradeItem", () =>
        {
            Transform item = Node.Button(null, "MainBaseUpgradeItem").transform;
            MenuScene.Label(item, "Name");
            Node.Add<Image>(item, "Icon");
            Transform ribbon = Node.Add(item, "RuyBang").transform;
            Node.Text(ribbon, "Equip", "Equipped");
            Node.Text(ribbon, "NotEquip", "Owned");
            return item.gameObject;
        });
        Assets.AddPrefab("UI/PropertiesBar", () =>
        {
            Transform bar = Node.Add(null, "PropertiesBar").transform;
            MenuScene.Label(bar, "PropName");
            Node.Add<Slider>(bar, "Slider");
            return bar.gameObject;
        });
        foreach (OutPostUpgradeID id in Enum.GetValues(typeof(OutPostUpgradeID)))
            if (id != OutPostUpgradeID.None)
                Assets.AddPrefab(Mapping.GetUpgradeResPathFrom(id), () =>
                {
                    GameObject model = Node.Add(null, id.ToString());
                    Node.Add<MeshRenderer>(model.transform, "Model");
                    if (id.ToString().StartsWith("Turrel"))
                    {
                        Node.Add<MeshRenderer>(model.transform, "MuzzleFlash");
                        model.AddComponent<Turrel>().reach = 20;
                    }
                    return model;
                });
        MenuPrefabs.Dialog<DialogConfirmBuy>("", "btnYes", "btnNo");
        MenuPrefabs.Dialog<DialogEquipWeapon>("", "btnGun1", "btnGun2", "btnClose");
        MenuPrefabs.Dialog<DialogPreviewGun>("", "Desc", "btnClose");
    }

    // A gun's model in the shop; the Tesla's glows through its material.
    static GameObject ShopModel(ZCWeapon weapon)
    {
        GameObject gun = Node.Add(null, weapon.ToString());
        MeshRenderer model = Node.Add<MeshRenderer>(gun.transform, "Model");
        if (weapon == ZCWeapon.Tesla)
        {
            TeslaInShop tesla = gun.AddComponent<TeslaInShop>();
            tesla.containGlow = model.transform;
            tesla.materialTesla = model.material;
            tesla.glowColor = new Color(0.4f, 0.8f, 1f);
            tesla.noGlowColor = Color.white;
        }
        return gun;
    }
}
