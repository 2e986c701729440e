/// <summary>
/// Item families: axes, knives, liquid containers, pickaxes and shearing tools.
/// </summary>
public enum ItemFamilyId
{
  Axes,
  Knifes,
  LiquidContainer,
  Pickaxes,
  ShearingTools
}
