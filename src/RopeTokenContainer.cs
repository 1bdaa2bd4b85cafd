/// <summary>
/// Shows the hook token count on Init and follows OnSetHookCount until destroyed.
/// </summary>
public class RopeTokenContainer : TokenContainer
{
    public override void Init()
    {
        base.Init();

        SetValue(UserManager.Instance.GetHookTokenCount(), false);
        UserManager.Instance.OnSetHookCount += SetValue;
    }

    private void OnDestroy()
    {
        UserManager.Instance.OnSetHookCount -= SetValue;
    }
}
