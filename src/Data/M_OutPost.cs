/*
 * An outpost's id and slots as read from the config; GetSlot returns the first slot with that
 * name, or null when none has it.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// An outpost and its slots.
/// </summary>
[Serializable]
public class M_OutPost
{
    public int id;
    public List<M_Slot> slots;

    public List<M_Slot> GetListSlots()
    {
        return slots;
    }

    public M_Slot GetSlot(string slotName)
    {
        return slots.Find(slot => slot.slotName == slotName);
    }

    public int GetID()
    {
        return id;
    }
}
