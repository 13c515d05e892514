// Stand-in for the Unity editor's menu prefabs: the world map's level marker, the massacre's mission item and the dialogs.
using UnityEngine;

public static class MenuPrefabs
{
    public static void Register()
    {
        Assets.AddPrefab("Misc/LevelChoose", () =>
        {
            var level = MenuScene.Btn(null, "LevelChoose", "").gameObject;
            level.AddComponent<CText>();
            level.AddComponent<LevelChoose>();
            return level;
        });
        Assets.AddPrefab("UI/MissionItem", () =>
        {
            Transform item = Node.Add(null, "MissionItem").transform;
            MenuScene.Btn(item, "btnGo", "Go");
            MenuScene.Label(item, "Mission");
            MenuScene.Label(item, "Title");
            MenuScene.Label(Node.Add(item, "PriceDollar").transform, "Amount");
            MenuScene.Label(Node.Add(item, "PriceGold").transform, "Amount");
            Transform skulls = Node.Add(item, "YelloSkullContainer").transform;
            for (int i = 0; i < 3; i++)
                Node.Add(skulls, "Skull").SetActive(false);
            return item.gameObject;
        });
        Dialog<DialogOK>("", "btnOK");
        Dialog<DialogYesNo>("", "btnYes", "btnNo");
        Dialog<DialogDailyLogin>("Daily login bonus", "btnClose", "Day", "Reward");
        Dialog<DialogSaleOff>("The Tesla at half price, for a short time", "btnBuy", "btnClose");
        Dialog<DialogFirstTimeCharge>("Double the dollars of your first purchase", "btnGo", "btnClose");
        Assets.AddPrefab("Dialogs/Waiting", () => Node.Text(null, "Waiting", "Please wait...").gameObject);
    }

    // A dialog: its Text (a CText), then its buttons (btn...) and other texts by name.
    public static void Dialog<T>(string text, params string[] children) where T : Component
    {
        Assets.AddPrefab("Dialogs/" + typeof(T).Name, () =>
        {
            Transform dialog = Node.Add<T>(null, typeof(T).Name).transform;
            MenuScene.Label(dialog, "Text", text);
            foreach (string child in children)
            {
                if (child.StartsWith("btn"))
                    MenuScene.Btn(dialog, child, child.Substring(3));
                else
                    MenuScene.Label(dialog, child);
            }
            return dialog.gameObject;
        });
    }
}
