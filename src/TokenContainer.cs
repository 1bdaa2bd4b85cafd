/// <summary>
/// Counter of one kind of upgrade token. It works as the gold and diamond counters do, so it is
/// CurrencyUIObject under the name its subclasses use; SetValue also fits UserManager's
/// CurrencySettedDelegate.
/// </summary>
public class TokenContainer : CurrencyUIObject
{
}
