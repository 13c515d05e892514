using System;
using System.Collections.Generic;

/// <summary>
/// An outpost and its slots.
/// </summary>
[Serializable]
public class M_OutPost
{
    public List<M_Slot> GetListSlots()
    {
        throw new NotImplementedException();
    }

    public M_Slot GetSlot(string slotName)
    {
        throw new NotImplementedException();
    }

    public int GetID()
    {
        throw new NotImplementedException();
    }
}
