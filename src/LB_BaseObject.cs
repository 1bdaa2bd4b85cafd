/*
 * Gives each object a name ("noname" when none is given) and an id from the shared LB_IdManager,
 * which hands out returned ids before new ones. Both stay settable afterwards.
 */
using UnityEngine;

public class LB_BaseObject
{
    private const string DEFAULT_NAME = "noname";

    private int systemId;
    private string objectName;

    public LB_BaseObject()
    {
        objectName = DEFAULT_NAME;
        systemId = LB_IdManager.Instance.getNextId();
    }

    public LB_BaseObject(string name)
    {
        objectName = name;
        systemId = LB_IdManager.Instance.getNextId();
    }

    public int SystemId
    {
        get { return systemId; }
        set { systemId = value; }
    }

    public string ObjectName
    {
        get { return objectName; }
        set { objectName = value; }
    }
}
