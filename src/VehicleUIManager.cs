/// <summary>
/// Vehicle UI manager that adds nothing to the GameUIManager it inherits.
/// </summary>
public class VehicleUIManager : GameUIManager
{
}
