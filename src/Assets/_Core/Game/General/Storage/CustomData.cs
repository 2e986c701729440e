/*
 * Defines identifier value types that the storage serializer can save, a lookup table that files
 * objects by the client or server part of their identifier, and the parameter classes for client
 * events. The identifier structs implement IAbstractStorageDataClass and mark their fields with
 * AbstractStorageField, which is how AbstractStorage.GetTypeForType treats them as nested storage
 * objects and picks up their fields. Each event class derives from ClientEventDataParams, adds
 * public fields for its arguments and reports one fixed ClientEventId.
 */
#region Basic Storage Structures
/// <summary>
/// Wraps one long. Two values are equal exactly when their Id values are equal, and GetHashCode
/// uses Id, so equal values hash alike and can serve as dictionary keys.
/// </summary>
[System.Serializable]
public struct AssetId : IAbstractStorageDataClass
{
    /// <summary>
    /// Nill holds Id 0, so comparing with == against it is the same as checking Id == 0.
    /// </summary>
    public static readonly AssetId Nill = new AssetId(0);

    /// <summary>
    /// Being public, instance and marked makes this the one field AbstractStorage stores for the
    /// struct, as 8 bytes.
    /// </summary>
    [AbstractStorageField]
    public long Id;

    public AssetId(long id)
    {
        this.Id = id;
    }

    /// <summary>
    /// Returns false for null and for any object that is not a boxed AssetId; otherwise it defers
    /// to the typed Equals.
    /// </summary>
    public override bool Equals(object obj)
    {
        bool isEqual = false;

        if (obj is AssetId)
        {
            isEqual = Equals((AssetId)obj);
        }

        return isEqual;
    }

    public override int GetHashCode()
    {
        return this.Id.GetHashCode();
    }

    public override string ToString()
    {
        return this.Id.ToString();
    }

    public bool Equals(AssetId other)
    {
        if (this.Id != other.Id)
        {
            return false;
        }

        return true;
    }

    public static bool operator ==(AssetId a, AssetId b)
    {
        if (a.Id == b.Id)
        {
            return true;
        }

        return false;
    }

    public static bool operator !=(AssetId a, AssetId b)
    {
        if (a.Id != b.Id)
        {
            return true;
        }

        return false;
    }

}

/// <summary>
/// Same pattern as AssetId but with a uint Id, so the stored value takes 4 bytes instead of 8.
/// </summary>
[System.Serializable]
public struct BigUniqueId : IAbstractStorageDataClass
{
    public static readonly BigUniqueId Nill = new BigUniqueId(0);

    [AbstractStorageField]
    public uint Id;

    public BigUniqueId(uint id)
    {
        this.Id = id;
    }

    public override bool Equals(object obj)
    {
        bool isEqual = false;

        if (obj is BigUniqueId)
        {
            isEqual = Equals((BigUniqueId)obj);
        }

        return isEqual;
    }

    public override int GetHashCode()
    {
        return this.Id.GetHashCode();
    }

    public override string ToString()
    {
        return this.Id.ToString();
    }

    public bool Equals(BigUniqueId other)
    {
        if (this.Id != other.Id)
        {
            return false;
        }

        return true;
    }

    public static bool operator ==(BigUniqueId a, BigUniqueId b)
    {
        if (a.Id == b.Id)
        {
            return true;
        }

        return false;
    }

    public static bool operator !=(BigUniqueId a, BigUniqueId b)
    {
        if (a.Id != b.Id)
        {
            return true;
        }

        return false;
    }

}

/// <summary>
/// Two ulong parts; values are equal only when both ClientId and ServerId match, so (3,7) and (3,8)
/// differ.
/// </summary>
[System.Serializable]
public struct ClientServerUniqueId : IAbstractStorageDataClass
{
    public static readonly ClientServerUniqueId Nill = new ClientServerUniqueId(0, 0);

    [AbstractStorageField]
    public ulong ClientId;

    [AbstractStorageField]
    public ulong ServerId;

    public ClientServerUniqueId(ulong clientId, ulong serverId) 
    {
        this.ClientId = clientId;
        this.ServerId = serverId;
    }

    public override bool Equals(object obj)
    {
        bool isEqual = false;

        if (obj is ClientServerUniqueId)
        {
            isEqual = Equals((ClientServerUniqueId)obj);
        }

        return isEqual;
    }

    /// <summary>
    /// Throws on every call, so this struct cannot be a key in a Dictionary or HashSet;
    /// ClientServerUniqueIdHashTable keys by the ulong parts instead.
    /// </summary>
    public override int GetHashCode()
    {
        throw new System.Exception("GetHashCode not supported");
    }

    /// <summary>
    /// ClientId 3 and ServerId 7 give "3|7".
    /// </summary>
    public override string ToString()
    {
        return this.ClientId.ToString() + "|" + this.ServerId.ToString(); 
    }

    public bool Equals(ClientServerUniqueId other) 
    { 
        if(this.ClientId != other.ClientId)
        {
            return false;
        }

        if(this.ServerId != other.ServerId)
        {
            return false;
        }


        return true;
    }


    public static bool operator ==(ClientServerUniqueId a, ClientServerUniqueId b)
    {
        if (a.ClientId == b.ClientId && a.ServerId == b.ServerId)
        {
            return true;
        }

        return false;
    }

    public static bool operator !=(ClientServerUniqueId a, ClientServerUniqueId b)
    {
        if (a.ClientId != b.ClientId || a.ServerId != b.ServerId)
        {
            return true;
        }

        return false;
    }


}
#endregion

#region Client Server Hash Table
/// <summary>
/// Files each object under one ulong part of its identifier. A nonzero ClientId wins and puts the
/// object in ClientObjects; otherwise a nonzero ServerId puts it in ServerObjects; an identifier
/// with both parts zero is not stored.
/// </summary>
[System.Serializable]
public class ClientServerUniqueIdHashTable<T> where T :  IClientServerUniqueId
{
    public System.Collections.Generic.Dictionary<ulong, T> ServerObjects = new System.Collections.Generic.Dictionary<ulong, T>();
    public System.Collections.Generic.Dictionary<ulong, T> ClientObjects = new System.Collections.Generic.Dictionary<ulong, T>();
    
    /// <summary>
    /// An identifier (3,7) is stored only as ClientObjects[3]. Dictionary.Add throws
    /// ArgumentException if that key is already present.
    /// </summary>
    public void Add(T dataObject)
    {
        if(dataObject.Identifier.ClientId != 0)
        {
            this.ClientObjects.Add(dataObject.Identifier.ClientId, dataObject);
            return;
        }

        if(dataObject.Identifier.ServerId != 0)
        {
            this.ServerObjects.Add(dataObject.Identifier.ServerId, dataObject);
        }
    }

    /// <summary>
    /// Applies the same ClientId-first rule as Add, so the entry is found only while the object's
    /// identifier still has the parts it had when added; a missing key is ignored.
    /// </summary>
    public void Remove(T dataObject)
    {
        if (dataObject.Identifier.ClientId != 0)
        {
            this.ClientObjects.Remove(dataObject.Identifier.ClientId);
            return;
        }

        if (dataObject.Identifier.ServerId != 0)
        {
            this.ServerObjects.Remove(dataObject.Identifier.ServerId);
        }
    }

    /// <summary>
    /// Looks in just one dictionary, chosen by the same rule: with (3,7) only ClientObjects is
    /// checked, so an object filed under ServerId 7 is not found. Returns default(T), which is null
    /// for reference types, when nothing matches or both parts are zero.
    /// </summary>
    public T Find(ClientServerUniqueId id)
    {
        T foundDataObject = default(T);
        if (id.ClientId != 0)
        {
            this.ClientObjects.TryGetValue(id.ClientId, out foundDataObject);
        }
        else if (id.ServerId != 0)
        {
            this.ServerObjects.TryGetValue(id.ServerId, out foundDataObject);
        }

        return foundDataObject;
    }


}

#endregion

#region Client Events
/// <summary>
/// Base for client event arguments; each subclass returns a constant Id, so the event kind can be
/// read from any instance through this property.
/// </summary>
public abstract class ClientEventDataParams
{
    public abstract ClientEventId Id { get; }

}

/// <summary>
/// Carries only the message text; nothing here checks Message for null or empty.
/// </summary>
public class ClientEvent_Chat_Data : ClientEventDataParams
{
    public string Message;

    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.Chat;
        }
    }
}

/// <summary>
/// Has no fields; the Id alone describes the event, as with the other field-less event classes
/// below.
/// </summary>
public class ClientEvent_StopMoving_Data : ClientEventDataParams
{
    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.StopMoving;
        }
    }
}

/// <summary>
/// Two floats, X and Y; nothing here limits their range.
/// </summary>
public class ClientEvent_Move_Data : ClientEventDataParams
{
    public float X;
    public float Y;
    

    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.Move;
        }
    }
}

public class ClientEvent_PerformForwardAttack_Data : ClientEventDataParams
{
    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.PerformForwardAttack;
        }
    }
}


/// <summary>
/// A grid cell as two ints plus an AssetId. Because AssetId is a value type, an unset field holds
/// Id 0, which equals AssetId.Nill.
/// </summary>
public class ClientEvent_Build_Data : ClientEventDataParams
{
    public int GridX;
    public int GridY;
    public AssetId AssetId;

    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.Build;
        }
    }
}

/// <summary>
/// A default ObjectId holds (0,0), which ClientServerUniqueIdHashTable.Find never matches;
/// MaterialSlotIndex is an int that is not range-checked here.
/// </summary>
public class ClientEvent_AdvanceConstruction_Data : ClientEventDataParams
{
    public ClientServerUniqueId ObjectId;
    public int MaterialSlotIndex;

    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.AdvanceConstruction;
        }
    }
}

public class ClientEvent_PickupItem_Data : ClientEventDataParams
{
    public ClientServerUniqueId ItemId;

    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.PickupItem;
        }
    }
}


public class ClientEvent_EnterBuilding_Data : ClientEventDataParams
{
    public ClientServerUniqueId TargetId;
    

    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.EnterBuilding;
        }
    }
}

public class ClientEvent_EquipItem_Data : ClientEventDataParams
{
    public ClientServerUniqueId ItemId;

    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.EquipItem;
        }
    }
}

public class ClientEvent_UnequipItem_Data : ClientEventDataParams
{
    public ClientServerUniqueId ItemId;

    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.UnequipItem;
        }
    }
}

public class ClientEvent_Craft_Data : ClientEventDataParams
{
    public AssetId AssetId;

    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.Craft;
        }
    }
}

public class ClientEvent_DropItem_Data : ClientEventDataParams
{
    public ClientServerUniqueId ItemId;

    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.DropItem;
        }
    }
}


public class ClientEvent_Attack_Data : ClientEventDataParams
{
    public ClientServerUniqueId CreatureId;

    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.Attack;
        }
    }
}

public class ClientEvent_Trade_Data : ClientEventDataParams
{
    public ClientServerUniqueId CreatureId;

    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.Trade;
        }
    }
}


public class ClientEvent_DefaultAction_Data : ClientEventDataParams
{
    public ClientServerUniqueId TargetId;
    public float TargetX;
    public float TargetY;

    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.DefaultAction;
        }
    }
}

/// <summary>
/// Carries both a position and a target object id; an unset TargetObjectId equals
/// ClientServerUniqueId.Nill.
/// </summary>
public class ClientEvent_UseItem_Data : ClientEventDataParams
{
    public ClientServerUniqueId ItemId;

    public float TargetX;
    public float TargetY;
    public ClientServerUniqueId TargetObjectId;

    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.UseItem;
        }
    }
}

/// <summary>
/// Like UseItem it has a position and an optional target id, plus an int AbilitySlotIndex that is
/// not range-checked here.
/// </summary>
public class ClientEvent_CastSpell_Data : ClientEventDataParams
{
    public float TargetX;
    public float TargetY;
    public ClientServerUniqueId TargetObjectId;
    public int AbilitySlotIndex;

    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.CastSpell;
        }
    }
}

/// <summary>
/// Carries one long id and nothing else.
/// </summary>
public class ClientEvent_Login_Data : ClientEventDataParams
{
    public long SteamId;
    

    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.Login;
        }
    }
}

/// <summary>
/// Reports RequestTravelAndEnterZone and carries the area instance id as a ulong.
/// </summary>
public class ClientEvent_RequestTravenAndEnterZone_Data : ClientEventDataParams
{
    public ulong WorldMapAreaInstanceId;


    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.RequestTravelAndEnterZone;
        }
    }
}

public class ClientEvent_FinishedTravellingToWorldMapArea_Data : ClientEventDataParams
{
    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.FinishedTravellingToWorldMapArea;
        }
    }
}


public class ClientEvent_ZoneLoaded_Data : ClientEventDataParams
{
    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.ZoneLoaded;
        }
    }
}


/// <summary>
/// Maps to AcceptWorldMapEncounter; like the decline event, it has no fields.
/// </summary>
public class ClientEvent_AcceptEncounter_Data : ClientEventDataParams
{
    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.AcceptWorldMapEncounter;
        }
    }
}


public class ClientEvent_DeclineEncounter_Data : ClientEventDataParams
{
    public override ClientEventId Id
    {
        get
        {
            return ClientEventId.DeclineWorldMapEncounter;
        }
    }
}

#endregion
