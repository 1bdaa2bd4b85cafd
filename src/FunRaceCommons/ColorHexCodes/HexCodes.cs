namespace FunRaceCommons.ColorHexCodes
{
    public static class HexCodes
    {
        /// <summary>
        /// Keeps the leading #, the form that Unity's ColorUtility.TryParseHtmlString and rich-text
        /// color tags accept.
        /// </summary>
        public const string OnlineTextColorHex = "#33c92e";
    }
}
