/// <summary>
/// NotDetermined is 0, so an unset value reads as undetermined.
/// </summary>
public enum OSNotificationPermission
{
    NotDetermined,
    Denied,
    Authorized
}
