using UnityEngine;
using TMPro;

public class SavedLevelButton : MonoBehaviour
{
    public TMP_Text Text;
    public string FileName;

    public void SetLevelName(string name)
    {
        FileName = name;
        // Split removes every '.', 't' and 'x', not just the extension, so "Run_test.txt" shows as
        // "Run_es".
        string[] splittedName = name.Split(new char[] { '.', 't', 'x', 't' });
        string result = string.Empty;
        foreach (var sname in splittedName)
        {
            result += sname;
        }
        Text.text = result;
    }
}
