/// <summary>
/// Unity does not call MyUpdate by itself, so whatever owns the object must call it.
/// </summary>
public interface IAIDecisions
{
    void MyUpdate();
    void ChangeMistakeFrequency(float value);
    void ChangeAILevel(int level);
}
