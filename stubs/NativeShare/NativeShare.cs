// Stand-in of NativeShare (global namespace): no share sheet opens; the setters chain and Share does nothing.
public class NativeShare
{
    public NativeShare SetSubject(string subject) => this;

    public NativeShare SetTitle(string title) => this;

    public NativeShare SetText(string text) => this;

    public void Share()
    {
    }
}
