/*
 * Adds avatar hair and facial hair types and colors to CreatureClientObject, kept out of Unity
 * serialization.
 */
using System;

public class AvatarClientObject : CreatureClientObject
{
    [NonSerialized]
    public AvatarHairColorId HairColor;
    [NonSerialized]
    public AvatarHairId HairType;
    [NonSerialized]
    public AvatarFaciaHairId FacialHairType;
    [NonSerialized]
    public AvatarHairColorId FacialHairColor;
}
