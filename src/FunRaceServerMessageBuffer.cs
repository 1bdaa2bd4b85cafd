/// <summary>
/// Basic server message buffer shared by all players.
/// </summary>
public class FunRaceServerMessageBuffer
{
    /// <summary>
    /// Sent as a single byte, so only the low 8 bits reach the wire.
    /// </summary>
    public int PlayerId;
    public byte PowerType;
    public byte EffectingPowerUpOwnerId;

    public float RigidBodyPosX;
    public float RigidBodyPosY;
    public float RigidBodyVelocityX;
    public float RigidBodyVelocityY;
    public float RigidBodyRotation;
    public float RigidBodyAngularVelocity;

    public FunRaceServerMessageBuffer()
    {
    }
}
