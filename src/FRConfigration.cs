using UnityEngine;

/// <summary>
/// Which backend to use; selected per scene through FRConfigration.
/// </summary>
public enum ServerType
    {
    LIVE,
    STAGING,
    QA,
    AWSDEMO
}

/// <summary>
/// Holds the server choice set in the inspector.
/// </summary>
public class FRConfigration : MonoBehaviour
{
    public ServerType serverType;

}
