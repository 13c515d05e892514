/*
 * Carries one hit from a weapon to its target: damage, raycast result and ray, weapon, slash
 * direction, and a string-keyed bag created only when a value is first added.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Data transfer from gun to target
/// </summary>
public class HitInfo {
    public enum MeleeSlashType {
        None = 0,
        RightToLeft = 1,
        LeftToRight = 2,
    }
    #region Public Fields
    public float damage;
    public RaycastHit rayCastInfo;
    public Dictionary<string, object> tagData;
    public Ray ray;
    public Constants.ZCWeapon hitGun;
    public MeleeSlashType slashType;
    #endregion

    /// <summary>
    /// The first value stored for a key wins; later adds with the same key are ignored.
    /// </summary>
    public void AddTagData(string key, object data) {
        if (tagData == null) {
            tagData = new Dictionary<string, object>();
        }
        if (!tagData.ContainsKey(key)) {
            tagData.Add(key, data);
        }
    }

    /// <summary>
    /// These are key names for tagData.
    /// </summary>
    public static string bulletForce = "bulletForce";
    public static string hitZombie = "hitZombie";
}
