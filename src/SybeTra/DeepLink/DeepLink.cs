#if UNITY_IOS

using System.Runtime.InteropServices;

namespace SybeTra.DeepLink
{
    //! Deeplink wrapper class.
    public static class DeepLink
    {
        //! Returns the last received url trought DeepLink.
        [DllImport("__Internal")]
        private static extern string GetDeepLinkURL();

        //! Returns the last received url trought DeepLink
        public static string LastURL { get { return GetDeepLinkURL(); } }
    }
}
#endif
