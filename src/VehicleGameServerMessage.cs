/// <summary>
/// Extends the server message with car state: pressed button state, body rotation and angular
/// velocity, front and rear wheel poses and spins, and two hubs' positions, rotations, velocities
/// and angular velocities.
/// </summary>
public class VehicleGameServerMessage : GameServerMessage
{
    public bool buttonDown;
    public float rotation;
    public float angularVelocity;

    public float posXFront;
    public float posYFront;
    public float velXFront;
    public float velYFront;
    public float rotationFront;
    public float angularVelocityFront;

    public float posXRear;
    public float posYRear;
    public float velXRear;
    public float velYRear;
    public float rotationRear;
    public float angularVelocityRear;

    public float hubX0;
    public float hubY0;
    public float hub0Rotation;

    public float hub0VelX;
    public float hub0VelY;
    public float hub0AngularVel;

    public float hubX1;
    public float hubY1;
    public float hub1Rotation;

    public float hub1VelX;
    public float hub1VelY;
    public float hub1AngularVel;
}
