using UnityEngine;
using ProtoBuf;
using System.IO;

/// <summary>
/// Holds protobuf encode and decode helpers for GMessage; Start only logs a vector rotation check.
/// </summary>
public class GServer : MonoBehaviour {

    /*
     * Gserver and Client protocol file
     * these file contains message structure of a game
     * it reads binary data as a GMessage object using processing protocol buffers
     * */

    private GMessage gm;

    /// <summary>
    /// Pi / 180, so degrees times this gives radians, e.g. 90 * 0.017453292 is about 1.5708.
    /// </summary>
    const float DegToRad = 0.017453292f;

    // Use this for initialization
    void Start () {

        Vector2 v = new Vector2(5,0);
        Vector2 norm = new Vector2(4,3);
        Vector2 normNeg = new Vector2(4,-3);
        Vector2 vNorm = new Vector2(2,0);
        Vector2 reflectedVector = Vector2.Reflect(v, vNorm);
         float angle = Vector2.Angle(normNeg, vNorm);
        Debug.Log(angle);
        // Vector2.Angle is unsigned, about 36.87 degrees here, so rotating (2, 0) by its negative
        // gives about (1.6, -1.2).
        Vector2 rotatedVector = Rotate(vNorm, -angle);
        Debug.Log(rotatedVector);

        
        Debug.Log(normNeg.magnitude);
        Debug.Log((normNeg + rotatedVector).magnitude);
        Debug.Log((normNeg + vNorm).magnitude);

    }

    public Vector2 Rotate(Vector2 v, float degrees)
    {
        return RotateRadians(v, degrees * DegToRad);
    }

    /// <summary>
    /// Positive radians rotate counterclockwise.
    /// </summary>
    public Vector2 RotateRadians(Vector2 v, float radians)
    {
        var ca = Mathf.Cos(radians);
        var sa = Mathf.Sin(radians);
        return new Vector2(ca * v.x - sa * v.y, sa * v.x + ca * v.y);
    }

    // message serializer. Serializes a message using system internal tools and return it as a binary
    private byte[] MessageSerializer<T>(T gm)
    {
        using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
        {
            Serializer.Serialize<T>(ms, gm);
            byte[] returnVal = new byte[ms.Length];
            // Serialize leaves the position at the end, so it must be rewound before the bytes are
            // read back.
            ms.Position = 0;
            ms.Read(returnVal, 0, returnVal.Length);
            return returnVal;
        }
    }

    // message deserializer. Deserialize a message to a protocol's way message object
    private GMessage OnRecMsg(byte[] msg)
    {
        using (MemoryStream ms2 = new MemoryStream())
        {
            ms2.Write(msg, 0, msg.Length);
            // Without rewinding, Deserialize would start after the written data and read no
            // fields.
            ms2.Position = 0;
            GMessage gm = Serializer.Deserialize<GMessage>(ms2);
            return gm;
        }
    }
}

/// <summary>
/// The ProtoMember numbers are the wire tags; changing or reusing one breaks messages exchanged
/// with code that uses the old numbers.
/// </summary>
[ProtoContract()]
public class GMessage
{
    // GMessage protocol message structure

    [ProtoMember(1)]
    public int type { get; set;}

    [ProtoMember(2)]
    public float posX { get; set; }

    [ProtoMember(3)]
    public float posY { get; set; }

    [ProtoMember(4)]
    public string desc { get; set;}

    public override string ToString()
    {
        return string.Format("[GMessage: type={0}, posX={1}, posY={2}, desc={3}]", type, posX, posY, desc);
    }
}
