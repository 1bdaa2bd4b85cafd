// Stand-in of StandaloneFileBrowser (SFB): no dialog opens; every panel answers as a cancel would, with no paths.
namespace SFB
{
    public class StandaloneFileBrowser
    {
        public static string[] OpenFolderPanel(string title, string directory, bool multiselect) => new string[0];

        public static string[] OpenFilePanel(string title, string directory, string extension, bool multiselect) => new string[0];
    }
}
