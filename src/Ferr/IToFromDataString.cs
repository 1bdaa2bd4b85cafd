namespace Ferr
{
    /// <summary>
    /// FromDataString returns void, so it fills the existing object instead of creating one.
    /// </summary>
    public interface IToFromDataString
    {
        string ToDataString();
        void FromDataString(string aData);
    }
}
