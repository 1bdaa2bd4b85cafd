/// <summary>
/// NotDefined is 0, the value of an unassigned field.
/// </summary>
public enum ButtonTypes
{
    NotDefined,
    Previous,
    Next
}
