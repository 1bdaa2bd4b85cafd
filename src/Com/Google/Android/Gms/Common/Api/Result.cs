namespace Com.Google.Android.Gms.Common.Api
{
    /// <summary>
    /// Base for results carrying a Status; ResultCallback and the stats result build on it.
    /// </summary>
    public interface Result
    {
        Status getStatus();
    }
}
