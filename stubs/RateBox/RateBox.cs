// Stand-in of Rate Box (PaperPlaneTools): no dialog opens; Show says so in the log and counts the requests.
namespace PaperPlaneTools
{
    public class RateBox
    {
        public static RateBox Instance { get; } = new RateBox();

        public int ShowCount { get; private set; }

        public void Show()
        {
            ShowCount++;
            UnityEngine.Debug.Log("RateBox: the rating box is shown");
        }
    }
}
