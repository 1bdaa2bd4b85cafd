using UnityEngine;
using TMPro;

public class SavedLevelButton : MonoBehaviour
{
    public TMP_Text Text;
    public string FileName;

    public void SetLevelName(string name)
    {
        FileName = name;
        // Only the ".txt" extension is removed, so "Run_test.txt" shows as "Run_test".
        string[] splittedName = { name.EndsWith(".txt", System.StringComparison.Ordinal) ? name.Substring(0, name.Length - 4) : name };
        string result = string.Empty;
        foreach (var sname in splittedName)
        {
            result += sname;
        }
        Text.text = result;
    }
}
