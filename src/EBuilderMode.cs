/// <summary>
/// normal is 0, so a default-initialized field selects it.
/// </summary>
public enum EBuilderMode
{
    normal,
    aiTest
}
