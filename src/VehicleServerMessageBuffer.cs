/// <summary>
/// Vehicle server message buffer.
/// </summary>
public class VehicleServerMessageBuffer : FunRaceServerMessageBuffer
{
    /// <summary>
    /// Front wheel position and spin, copied from the owner's front wheel rigidbody.
    /// </summary>
    public float FrontWheelRigidBodyPosX;
    public float FrontWheelRigidBodyPosY;
    public float FrontWheelRigidBodyAngularVelocity;



    /// <summary>
    /// Rear wheel position and spin, copied from the owner's rear wheel rigidbody.
    /// </summary>
    public float RearWheelRigidBodyPosX;
    public float RearWheelRigidBodyPosY;
    public float RearWheelRigidBodyAngularVelocity;

    /// <summary>
    /// State of hub 0: position, velocity, angular velocity and rotation.
    /// </summary>
    public float Hub0RigidBodyPosX;
    public float Hub0RigidBodyPosY;
    public float Hub0RigidBodyVelocityX;
    public float Hub0RigidBodyVelocityY;
    public float Hub0RigidBodyAngularVelocity;
    public float Hub0RigidBodyRotation;

    /// <summary>
    /// State of hub 1, with the same six values as hub 0.
    /// </summary>
    public float Hub1RigidBodyPosX;
    public float Hub1RigidBodyPosY;
    public float Hub1RigidBodyVelocityX;
    public float Hub1RigidBodyVelocityY;
    public float Hub1RigidBodyAngularVelocity;
    public float Hub1RigidBodyRotation;
}
