/// <summary>
/// Ability data holding the owner's skite speed and distance, both printed in the tooltip as plus
/// values.
/// </summary>
public class PushbackAttackScriptData : BaseScriptData {
    public float OwnerSkiteSpeed = 3f;
    public float OwnerSkiteDistance = 1;

    public override string GetTooltipDescription()
    {
        return
            string.Empty +
            "\nSpeed: +" + this.OwnerSkiteSpeed.ToString() +
            "\nDistance: +" + this.OwnerSkiteDistance.ToString();
    }
}
