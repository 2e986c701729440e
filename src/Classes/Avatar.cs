/*
 * A creature linked to a server player, with hair and facial hair types.
 */
namespace AlsaRa.Server
{
    public class Avatar : Creature
    {
        public ServerPlayer PlayerRef;
        public AvatarHairId HairType;
        public AvatarFaciaHairId FacialHairType;
    }
}
