/// <summary>
/// Shows the shoe token count on Init and follows OnSetShoeCount until destroyed.
/// </summary>
public class RunTokenContainer : TokenContainer
{
    public override void Init()
    {
        base.Init();
        SetValue(UserManager.Instance.GetShoeTokenCount(), false);
        UserManager.Instance.OnSetShoeCount += SetValue;
    }

    private void OnDestroy()
    {
        UserManager.Instance.OnSetShoeCount -= SetValue;
    }
}
