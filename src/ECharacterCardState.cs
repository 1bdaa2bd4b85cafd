/// <summary>
/// selected is 0, the default value of a field of this type.
/// </summary>
public enum ECharacterCardState
{
    selected,
    locked,
    unlocked
}
