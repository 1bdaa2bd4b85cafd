/// <summary>
/// Holds one analytics record as a group, a subgroup and four property slots, each with a type, a
/// name and a value, all strings. Fields start null; ResetFields sets all fourteen to the empty
/// string, so a reused instance carries nothing over. DataCollector copies these slots into
/// outgoing records field by field.
/// </summary>
public class DataEventDataContainer
{
    public DataEventDataContainer()
    {
    }

    public string Group;
    public string SubGroup;
    public string Property1Type;
    public string Property1Name;
    public string Property1Value;
    public string Property2Type;
    public string Property2Name;
    public string Property2Value;
    public string Property3Type;
    public string Property3Name;
    public string Property3Value;
    public string Property4Type;
    public string Property4Name;
    public string Property4Value;

    public void ResetFields()
    {
        string emptyString = string.Empty;

        Group = emptyString;
        SubGroup = emptyString;
        Property1Type = emptyString;
        Property1Name = emptyString;
        Property1Value = emptyString;
        Property2Type = emptyString;
        Property2Name = emptyString;
        Property2Value = emptyString;
        Property3Type = emptyString;
        Property3Name = emptyString;
        Property3Value = emptyString;
        Property4Type = emptyString;
        Property4Name = emptyString;
        Property4Value = emptyString;
    }
}
