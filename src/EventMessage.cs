/*
 * Wraps an event's sender and payload, and gives the sender checks that gun parts use to ignore
 * events meant for other objects. The parent, sibling and child tests compare direct parents only.
 * IsComeFromSameWeapon compares the nearest ancestors tagged weapon. Each helper expects an
 * EventMessage and uses it without a null check.
 */
using UnityEngine;

public class EventMessage
{
    public Transform sender;
    public object data;

    internal static bool IsEventComeFromParent(Transform child, object obj)
    {
        EventMessage msg = obj as EventMessage;
        if (msg.sender == child.parent)
        {
            return true;
        }
        return false;
    }

    internal static bool IsEventComeFromSibling(Transform child, object obj)
    {
        EventMessage msg = obj as EventMessage;
        // An object counts as its own sibling here.
        if (msg.sender.parent == child.parent)
        {
            return true;
        }
        return false;
    }

    internal static bool IsEventComeFromChild(Transform parent, object obj)
    {
        EventMessage msg = obj as EventMessage;
        if (msg.sender.parent == parent)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Walks up from child, itself included, and returns the first transform tagged with tag, or
    /// null on reaching the root.
    /// </summary>
    private static GameObject FindMasterGameObjectTag(Transform child, string tag)
    {
        if (child.tag == tag)
        {
            return child.gameObject;
        }
        if (child.parent == null)
        {
            return null;
        }
        if (child.parent.tag == tag)
        {
            return child.parent.gameObject;
        }
        return FindMasterGameObjectTag(child.parent, tag);
    }

    public static bool IsComeFromSameWeapon(Transform currentTrans, object data)
    {
        EventMessage msg = data as EventMessage;
        string weapon = "weapon";
        GameObject currentGO = FindMasterGameObjectTag(currentTrans, weapon);
        GameObject fireGO = FindMasterGameObjectTag(msg.sender, weapon);
        // When neither transform has a weapon-tagged ancestor, both lookups give null and the two
        // count as the same weapon.
        return currentGO == fireGO;
    }

    public static EventMessage Create(Transform sender, object data = null)
    {
        EventMessage msg = new EventMessage();
        msg.sender = sender;
        msg.data = data;
        return msg;
    }

    public static GunProperties GetGunProp(object data)
    {
        return (GunProperties)((data as EventMessage).data);
    }
}
