/// <summary>
/// Achievement identifiers are referenced by name so each string is defined in one place.
/// </summary>
public static class GPGSIds
{
    public const string
    achievement_deneme_zorunluluk = "ACHIEVEMENT_ID_PLACEHOLDER";
}
