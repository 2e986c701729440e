/*
 * Event payload types, each a plain class deriving from AreaEventDataParams whose Id property
 * returns one fixed ServerEventId. A receiver can switch on Id to learn which subclass it holds
 * and then read its public fields. Creatures, items and buildings are referenced by
 * ClientServerUniqueId, except in the speak payload, which holds a GameObject. The building and
 * recipe spawn payloads derive from InstanceSpawn_Data, so they report the Spawn id as well.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for every payload; it holds no data, only the abstract event id that each subclass fixes.
/// </summary>
public abstract class AreaEventDataParams {
    /// <summary>
    /// Each override returns a constant, so a payload's id never changes during its life.
    /// </summary>
    public abstract ServerEventId Id { get; }
}
public class AreaEvent_CreatureSpeakData : AreaEventDataParams {

    public override ServerEventId Id { get { return ServerEventId.CreatureSpeak; } }

    public string Message;
    /// <summary>
    /// Unlike the other payloads, this one references the speaker as a Unity GameObject rather than
    /// a ClientServerUniqueId.
    /// </summary>
    public GameObject CreatureRef;
}

public class AreaEvent_InstantPosition_Data : AreaEventDataParams {

    public override ServerEventId Id { get { return ServerEventId.InstantPosition; } }

    /// <summary>
    /// The position is sent as two floats, X and Y, with no third coordinate.
    /// </summary>
    public float X;
    public float Y;
    public ClientServerUniqueId CreatureRef;
}

 public class AreaEvent_DestroyObject_Data : AreaEventDataParams {
        public override ServerEventId Id { get { return ServerEventId.DestroyObject; } }

        public ClientServerUniqueId ObjectId;
    }

public class AreaEvent_MemorizeAbilityData : AreaEventDataParams {
     public override ServerEventId Id { get { return ServerEventId.CreateMemorizedAbility; } }
    /// <summary>
    /// The ability is named by a string path, while the spawn payloads use an AssetId.
    /// </summary>
    public string AbilityPath;
    public int SlotIndex;
    public ClientServerUniqueId CreatureRef;
    public int ChargesUsed;
    public int MaxCharges;
}

public class AreaEvent_CreateAvatar_Data : AreaEventDataParams {
    
    public override ServerEventId Id { get { return ServerEventId.CreateMyAvatar; } }

    public string PrefabPath;
    public ClientServerUniqueId CreatureId;
    /// <summary>
    /// The event id is CreateMyAvatar whether or not the avatar is this client's own; IsMyAvatar is
    /// the only thing that tells the two apart.
    /// </summary>
    public bool IsMyAvatar;
}

public class AreaEvent_MyAvatarShouldLoadNewZoneToEnter_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.MyAvatarShouldLoadNewZoneToEnter; } }
    /// <summary>
    /// World map area instances use 64-bit ulong ids, not the ClientServerUniqueId used for
    /// creatures.
    /// </summary>
    public ulong WorldMapAreaInstanceId;
}

public class AreaEvent_CompleteAvatarState_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.CompleteAvatarState; } }
    /// <summary>
    /// Nested pair of asset id and instance id for each equipped item.
    /// </summary>
    public class Item_Data {
        public AssetId AssetId;
        public ClientServerUniqueId IdentifierId;
    }
    public AssetId AssetId;
    public ClientServerUniqueId CreatureId;
    /// <summary>
    /// Initialized empty, so a sender can add items without creating the list first.
    /// </summary>
    public List<Item_Data> Equipment = new List<Item_Data>();
    public AvatarHairColorId HairColor;
    public AvatarHairId HairType;
    public AvatarFaciaHairId FacialHairType;
    public AvatarHairColorId FacialHairColor;
    public float X;
    public float Y;
    /// <summary>
    /// The primary and secondary state use the same StateId and CreatureSubStateId types as the
    /// ChangeState payload.
    /// </summary>
    public StateId PrimaryState;
    public CreatureSubStateId SecondaryState;
    public int MemorySlots;
}

public class AreaEvent_BeginTravelOnMapToWorldArea_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.BeginTravelOnMapToWorldArea; } }
    public ulong FromWorldMapAreaInstanceId;
    public ulong ToWorldMapAreaInstanceId;
    public ClientServerUniqueId AvatarId;
    public float MovementSpeed;
    public float PercentTravelled;
}

public class AreaEvent_WorldMapEncounter_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.WorldMapEncounter; } }
    public ClientServerUniqueId AvatarToMeetId;
}
public class AreaEvent_AvatarLeftWorldMap_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.AvatarLeftWorldMap; } }
    public ClientServerUniqueId AvatarId;
}
public class AreaEvent_AvatarEnterWorldMap_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.AvatarEnterWorldMap; } }
    public ulong WorldMapAreaInstanceId;
    public ClientServerUniqueId AvatarId;
}

public class AreaEvent_CreatureEnterZone_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.CreatureEnterZone; } }

    public ClientServerUniqueId CreatureId;
    public float X;
    public float Y;
}
/// <summary>
/// Carries no fields; the event id alone is the message.
/// </summary>
public class AreaEvent_PlayZone_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.MyAvatarHasFinishedAllLoadingAndShouldPlayZone; } }
}

public class AreaEvent_AvatarExitedZone_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.AvatarExitedZone; } }
    public ClientServerUniqueId CreatureRef;
}
public class AreaEvent_UseMemorizedAbility_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.UseMemorizedAbility; } }
    public ClientServerUniqueId CreatureRef;
    public int SlotIndex;
    public int ChargesUsed;
    /// <summary>
    /// LastTimeUsed is a float time value, unlike the DateTime array in the belly payload.
    /// </summary>
    public float LastTimeUsed;
}
public class AreaEvent_DestroyMemorizedAbilityData : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.DestroyMemorizedAbility; } }
    public int SlotIndex;
    public ClientServerUniqueId CreatureRef;
}
public class AreaEvent_UpdateHealth_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.UpdateHealth; } }
    public ClientServerUniqueId CreatureRef;
    /// <summary>
    /// Current and max health travel together, so a fraction needs no other state: 30 of 120 is
    /// 25%.
    /// </summary>
    public float NewHealth;
    public float MaxHealth;
}
public class AreaEvent_PlayEffect_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.PlayEffect; } }
    public ClientServerUniqueId TargetWorldObject;
    public float X;
    public float Y;
    public string PrefabPath;
}

public class AreaEvent_WorldObjectMovementUpdate_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.WorldObjectMovementUpdate; } }
    public ClientServerUniqueId WorldObjectRef;
    public float X;
    public float Y;

}
#region spawning
/// <summary>
/// Declared before its base class, which C# allows; it inherits Id, so it reports Spawn.
/// </summary>
public class InstanceBuilding_Data : InstanceSpawn_Data {
    public bool IsConstructionCompleted;
    /// <summary>
    /// One deposit count per material index, the same shape as ResourcePerMaterialDeposited in the
    /// construction payloads.
    /// </summary>
    public int[] DepositPerMaterial;
}

/// <summary>
/// Also a spawn payload with the Spawn id, adding the ability asset and a charge count.
/// </summary>
public class InstanceAbilityRecipe_Data : InstanceSpawn_Data {
    public AssetId AbilityAssetId;
    public int Charges;
}


/// <summary>
/// Shared base for spawn payloads; X and Y give the position and InstanceId the spawned instance.
/// </summary>
public class InstanceSpawn_Data : AreaEventDataParams {
    //if its in my avatar, its inventory
    // else if its in the zone its a zone spawn
    public enum SpawnTypeId : byte {
        Zone,
        MyAvatarInventory
    }
    public SpawnTypeId SpawnType;

    public override ServerEventId Id { get { return ServerEventId.Spawn; } }
    public AssetId AssetId;
    public ClientServerUniqueId InstanceId;
    public float X;
    public float Y;

}
public class UpdateInventoryItemQuantity_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.UpdateInventoryItemQuantity; } }
    /// <summary>
    /// Quantity for the item named by ItemId, held by the creature named by CreatureId.
    /// </summary>
    public int Quantity;
    public ClientServerUniqueId ItemId;
    public ClientServerUniqueId CreatureId;
}
public class RemoveItemFromInventory_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.RemoveItemFromInventory; } }
    public ClientServerUniqueId ItemId;
    public ClientServerUniqueId CreatureId;

}
public class AreaEvent_ItemEquipedUpByCreature_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.ItemEquipedUpByCreature; } }
    /// <summary>
    /// Among the item events, only the equip payload carries a prefab path.
    /// </summary>
    public string PrefabPath;
    public ClientServerUniqueId ItemId;
    public ClientServerUniqueId CreatureId;
}
public class AreaEvent_ItemUnequipedUpByCreature_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.ItemUnequipedUpByCreature; } }
    public ClientServerUniqueId ItemId;
    public ClientServerUniqueId CreatureId;
}
public class AreaEvent_ItemDropedGroundByCreature_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.ItemDropedGroundByCreature; } }
    public ClientServerUniqueId ItemId;
    public ClientServerUniqueId CreatureId;
}

public class AreaEvent_ItemPickedUpByCreature_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.ItemPickedUpByCreature; } }
    public ClientServerUniqueId ItemId;
    public ClientServerUniqueId CreatureId;
}
#endregion spawning
/// <summary>
/// This class and the next use the prefix AreaEven_, and references must use that exact spelling.
/// </summary>
public class AreaEven_UpdateConstructionProgress_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.UpdateConstructionProgress; } }
    public ClientServerUniqueId BuildingId;
    /// <summary>
    /// Indexed by material, like DepositPerMaterial in InstanceBuilding_Data.
    /// </summary>
    public int[] ResourcePerMaterialDeposited;
}

public class AreaEven_CompleteConstruction_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.CompleteConstruction; } }
    public ClientServerUniqueId BuildingId;
}
public class AreaEvent_ViewBuildingProgress_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.ViewBuildingProgress; } }
    public ClientServerUniqueId BuildingId;
    /// <summary>
    /// The progress array and the completion flag arrive together in one view payload.
    /// </summary>
    public int[] ResourcePerMaterialDeposited;
    public bool IsConstructionCompleted;
}

public class AreaEvent_EnterInsideBuilding_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.EnterInsideBuilding; } }
    public ClientServerUniqueId CreatureId;
    public ClientServerUniqueId BuildingId;
}
public class AreaEvent_ExitInsideOfBuilding_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.ExitInsideOfBuilding; } }
    public ClientServerUniqueId CreatureId;
    public ClientServerUniqueId BuildingId;
}
public class AreaEvent_ChangeState_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.ChangeState; } }
    public ClientServerUniqueId CreatureId;
    public StateId NewState;
    public CreatureSubStateId SubState;
    /// <summary>
    /// Defaults to 1 when the sender does not set it.
    /// </summary>
    public float AnimationSpeed = 1;
}
public class AreaEvent_CreatureBelly_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.CreatureBelly; } }
    public ClientServerUniqueId CreatureId;
    public AssetId[] ConsumedFood;
    /// <summary>
    /// Read alongside ConsumedFood by index, so entry i times food i and both arrays need the same
    /// length.
    /// </summary>
    public DateTime[] TimeConsumed;
}

/// <summary>
/// Has no fields, so the event id alone reports the connection result, with no success flag.
/// </summary>
public class ServerEvent_ConnectionResult_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.ConnectionResult; } }
}
public class ServerEvent_AccountInformation_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.AccountInformation; } }
    public bool ClaimedLand;
    public int StoreCreditsBalance;
}

public class ReportToClientMessage_Data : AreaEventDataParams {
    public override ServerEventId Id { get { return ServerEventId.ReportToClientMessage; } }
    /// <summary>
    /// The values are explicit, so adding a member does not shift the others; UnknownError is 0 and
    /// is also the default.
    /// </summary>
    public enum MessageId {
        UnknownError = 0,
        NoMoreResourcesOnObject = 1,
        CraftingSuccesfull = 2,
        AlreadyMemorized = 3,
        NoBellySpace = 4,
        NoFoundationMaterialsInInventory = 5,
        MissingCraftingMaterials = 6,
        NotPossibleWhenInsideBuilding = 7,
    }
    public MessageId Message;
}
