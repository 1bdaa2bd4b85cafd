using UnityEngine;

/// <summary>
/// Arguments in call order: class name, method name, detail text, author tag.
/// </summary>
public static class ErrorPrinter  {
    public static void PrintError(string className, string functionName, string errorDetails = "", 
        string errorBy = "")
    {
    }
}
