public enum PetFoodBonusId
{
}
