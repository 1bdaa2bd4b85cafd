/*
 * Wraps a Rigidbody2D so other code can read and set mass, velocity, position, angular velocity,
 * rotation and gravity scale through one object. The body is fetched in ObjectStart after the base
 * start runs, so that call must come before any getter or setter.
 */
using UnityEngine;

public class MobilePhysicsObject2D : MobileGameObject2D
{
    public Rigidbody2D ObjectRigidbody;

    public override void ObjectStart()
    {
        base.ObjectStart();

        ObjectRigidbody = GetComponent<Rigidbody2D>();
    }

    public void SetMass(float mass)
    {
        ObjectRigidbody.mass = mass;
    }

    public float GetMass()
    {
        return ObjectRigidbody.mass;
    }

    public void SetVelocity(Vector2 velocity)
    {
        ObjectRigidbody.velocity = velocity;
    }

    public Vector2 GetVelocity()
    {
        return ObjectRigidbody.velocity;
    }

    public void SetPosition(Vector2 position)
    {
        ObjectRigidbody.position = position;
    }

    public Vector2 GetPosition()
    {
        return ObjectRigidbody.position;
    }


    public void SetAngularVelocity(float angularVelocity)
    {
        ObjectRigidbody.angularVelocity = angularVelocity;
    }

    public float GetAngularVelocity()
    {
        return ObjectRigidbody.angularVelocity;
    }

    /// <summary>
    /// The value is the body's angle in degrees, as Rigidbody2D stores it.
    /// </summary>
    public void SetRotation(float rotation)
    {
        ObjectRigidbody.rotation = rotation;
    }

    public float GetRotation()
    {
        return ObjectRigidbody.rotation;
    }

    public void SetGravityScale(float gravityScale)
    {
        ObjectRigidbody.gravityScale = gravityScale;
    }

    public float GetGravityScale()
    {
        return ObjectRigidbody.gravityScale;
    }
}
