using UnityEngine;

/// <summary>
/// A rope hook point: SwingAbility pools these and connects its DistanceJoint2D to the anchor's
/// Rigidbody2D.
/// </summary>
public class Anchor : MonoBehaviour
{
    private Transform _transform;
    private Rigidbody2D _rigidbody;

    public void Init()
    {
        _transform = transform;
        _rigidbody = GetComponent<Rigidbody2D>();
    }

    public Transform GetTransform()
    {
        return _transform;
    }

    public Rigidbody2D GetRigidbody()
    {
        return _rigidbody;
    }

    public Vector3 GetPosition()
    {
        return _transform.position;
    }

    public void SetPosition(Vector3 position)
    {
        _transform.position = position;
    }
}
