/*
 * MapDataParser holds serializable classes shaped for Unity's JsonUtility, plus static helpers
 * that turn JSON text into maps, a data config file entry, chest special cases and other config.
 * Public fields map to JSON keys. Private fields are not serialized and serve as caches filled on
 * first access, either by Enum.Parse on a string field or by wrapping an amount in an ACValue.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using PassingData;

public class MapDataParser {

    [Serializable]
    public class Reward : ICloneable {
        public int dollar;
        public int gold;
        public int exp;
        /// <summary>
        /// A shallow copy; Map.Clone copies its reward on top of this so a cloned map does not
        /// share it.
        /// </summary>
        public object Clone() {
            return this.MemberwiseClone();
        }
    }

    [Serializable]
    public class Wave {
        public string spawnTime;
        public int walker;
        public int skinner;
        public int boomer;
        public int swat;
        public int creeper;
        public int witcher;
        public int nemesis;
        public int bat;
    }

    [Serializable]
    public class SpawnData {
        public float hitPointMul;
        public List<Wave> waves;
    }

    [Serializable]
    public class Map : ICloneable {
        public int level;
        public string recommendWeapon;
        public Reward reward;
        public string mapName;
        public SpawnData spawnData;
        public string mapDesc;

        public object Clone() {
            Map m = this.MemberwiseClone() as Map;
            // Requires a non-null reward; spawnData and its waves stay shared between original and
            // clone.
            m.reward = reward.Clone() as Reward;
            return m;
        }
    }

    [Serializable]
    public class MapData {
        public List<Map> maps;
    }

    internal static List<Map> Parse(string jsonString) {
        MapData data = JsonUtility.FromJson<MapData>(jsonString);
        return data.maps;
    }


    [Serializable]
    public class DataConfigFile {
        public string path;
        public int version;
    }

    public static DataConfigFile ParseDataConfigFile(string jsonString) {
        return JsonUtility.FromJson<DataConfigFile>(jsonString);
    }

    [Serializable]
    public class OpenChest {
        public int mission;
        public int amount;
        public string rewardItem;
        private Constants.ItemID itemID;
        public Constants.ItemID GetItem() {
            // None marks "not parsed yet", so a rewardItem naming None is reparsed on every call.
            // Enum.Parse throws if the text is not an ItemID name.
            if(itemID == Constants.ItemID.None) {
                itemID = (Constants.ItemID)Enum.Parse(typeof(Constants.ItemID), rewardItem);
            }
            return itemID;
        }
    }

    [Serializable]
    public class SpecialCase {
        public List<OpenChest> listOpenChest;
        public SpecialCase() {
            // The constructor starts the list empty rather than null.
            listOpenChest = new List<OpenChest>();
        }
    }

    public static SpecialCase ParseSpecicalCase(string jsonString) {
        return JsonUtility.FromJson<SpecialCase>(jsonString);
    }

    [Serializable]
    public class OtherConfig {
        public List<ItemInChest> listChestItemconfig;
        public List<ItemInChest> listChestItemConfigRedo;
        public SpecialCase specialCase;
        /// <summary>
        /// Both chest lists must be present and non-empty and specialCase must exist; the contents
        /// of specialCase are not checked.
        /// </summary>
        public bool IsIntegrity() {
            return listChestItemconfig != null &&
                listChestItemconfig.Count > 0 &&
                listChestItemConfigRedo != null &&
                listChestItemConfigRedo.Count > 0 &&
                specialCase != null;
        }
    }

    [Serializable]
    public class ItemInChest {
        public string itemID;
        public int amount;
        public float chance;
        Constants.ItemID item;
        ACValue acvAmount;
        public Constants.ItemID GetItem() {
            if(item == Constants.ItemID.None) {
                item = (Constants.ItemID)Enum.Parse(typeof(Constants.ItemID), itemID);
            }
            return item;
        }
        public ACValue GetACVAmount_Int() {
            // The ACValue is built once from amount on first call; later changes to amount are not
            // reflected.
            if (acvAmount == null) {
                acvAmount = ACValue.Create(amount);
            }
            return acvAmount;
        }
    }

    /// <summary>
    /// Parse to OtherConfig
    /// </summary>
    internal static OtherConfig ParseOtherConfig(string jsonString) {
        return JsonUtility.FromJson<OtherConfig>(jsonString);
    }
}
