// Stand-in of Rate Box (PaperPlaneTools): no dialog opens; Show only counts the requests.
namespace PaperPlaneTools
{
    public class RateBox
    {
        public static RateBox Instance { get; } = new RateBox();

        public int ShowCount { get; private set; }

        public void Show() => ShowCount++;
    }
}
