using UnityEngine;

#if FRCONFIGRATION_SERVER_TYPE // second copy of ServerType, left out of the build: the one in SharedTypes.cs builds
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
#endif

/// <summary>
/// Holds the server choice set in the inspector.
/// </summary>
public class FRConfigration : MonoBehaviour
{
    public ServerType serverType;

}
