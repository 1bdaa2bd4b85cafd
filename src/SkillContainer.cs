/// <summary>
/// Base panel tied to one GameType. ResizeWidth and UpdateUI are empty hooks for subclasses.
/// GetModeName turns Type into the header label Run, Rope or Car, and gives an empty string for any
/// other value. Init reads the RectTransform again after the base setup.
/// </summary>
public class SkillContainer : UIObject
{
    public GameType Type;

    public override void Init()
    {
        base.Init();
        _rectTransform = GetComponent<UnityEngine.RectTransform>();
    }

    public virtual void ResizeWidth(float width)
    {

    }

    public virtual void UpdateUI(CharacterInfo card)
    {

    }

    protected string GetModeName()
    {
        string result = string.Empty;

        switch (Type)
        {
            case GameType.Run:
                result = "Run";
                break;

            case GameType.Rope:
                result = "Rope";
                break;

            case GameType.Car:
                result = "Car";
                break;
        }

        return result;
    }
}
