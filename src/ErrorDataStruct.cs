/// <summary>
/// Error details sent as extraInfo of an ERROR data event.
/// </summary>
public class ErrorDataStruct
{
	public string FunctionName;
	public string ActionNumber;
	public string ErrorDetail;
	public string Subgroup = string.Empty;
}
