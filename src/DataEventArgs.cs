/*
 * Carries one event's payload: a string, an integer and an untyped extra object.
 */
using UnityEngine;

public class DataEventArgs
{
    public DataEventArgs()
    {
    }

    public string StringValue;
    public int IntegerValue;
    public object extraInfo;
}
