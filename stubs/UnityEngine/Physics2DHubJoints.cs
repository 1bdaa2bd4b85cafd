// Stand-in of the Unity engine's HingeJoint2D and SliderJoint2D.angle, which the car's suspension hub (Hub) sets up.
// The physics step carries the bodies they join (Physics2DWheels.cs). Not Unity's code.
namespace UnityEngine
{
    public partial class HingeJoint2D : AnchoredJoint2D { }

    public partial class SliderJoint2D
    {
        /// <summary>Direction of the slide in degrees, in the joint body's frame.</summary>
        public float angle { get; set; }
    }
}
