/// <summary>
/// Shield material, wood or metal; creature attributes default to wood.
/// </summary>
public enum ShieldMaterialId
{
    Wood,
    Metal
}
