/// <summary>
/// Ways a resource is harvested: mining, skinning, liquid containers, shearing or chopping.
/// </summary>
public enum HowIsTheResourceHarvestedId
{
  Mining,
  SkinDeadBody,
  UseLiquidContainer,
  UseShearingTools,
  WoodChopping
}
