// Stand-in of NativeShare (global namespace): no share sheet opens; the setters chain and Share writes the text it
// would share to the log.
public class NativeShare
{
    private string text;

    public NativeShare SetSubject(string subject) => this;

    public NativeShare SetTitle(string title) => this;

    public NativeShare SetText(string text)
    {
        this.text = text;
        return this;
    }

    public void Share()
    {
        UnityEngine.Debug.Log("NativeShare: " + text);
    }
}
