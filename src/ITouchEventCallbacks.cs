/// <summary>
/// Touch down and touch up arrive as separate calls.
/// </summary>
public interface ITouchEventCallbacks
{
    void OnTouchDown(ObbetecTouchEvent touchEvent);
    void OnTouchUp(ObbetecTouchEvent touchEvent);
}
