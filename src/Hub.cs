using UnityEngine;

/// <summary>
/// A car wheel's suspension hub: a body that slides up and down against the car body (SliderJoint2D,
/// limited by the suspension) and carries the wheel on a hinge, so the wheel spins freely.
/// </summary>
public class Hub : MonoBehaviour
{
    private SliderJoint2D _sliderJoint;
    private HingeJoint2D _hingeJoint;

    public void Init()
    {
        gameObject.AddComponent<Rigidbody2D>();
        _sliderJoint = gameObject.AddComponent<SliderJoint2D>();
        _hingeJoint = gameObject.AddComponent<HingeJoint2D>();
    }

    /// <summary>
    /// Puts the hub at the wheel's centre under the car body, slides it along the body's vertical
    /// axis and hinges the wheel to it.
    /// </summary>
    public void SetupHub(Transform body, Rigidbody2D wheel)
    {
        transform.SetParent(body);
        transform.position = wheel.position;
        transform.rotation = body.rotation;

        _sliderJoint.connectedBody = body.GetComponentInParent<Rigidbody2D>();
        _sliderJoint.angle = 90;
        _sliderJoint.useLimits = true;

        _hingeJoint.connectedBody = wheel;
    }

    public void SetSliderJointLimits(JointTranslationLimits2D limits)
    {
        _sliderJoint.limits = limits;
    }
}
