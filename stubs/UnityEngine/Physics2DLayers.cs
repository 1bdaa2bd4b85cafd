// Stand-in of the Unity engine's 2D layer collision matrix, holding the project's setting (as LayerMask's layer names
// hold the project's layers): racers, on layer Player, pass through one another, as the game places them (cars start
// closer together than a car is long; a teleport puts a racer on another's spot). Every other pair of layers meets.
// Not Unity's code.
namespace UnityEngine
{
    public static partial class Physics2D
    {
        /// <summary>Whether colliders on these two layers meet (push-out, collision and trigger messages).</summary>
        internal static bool LayersMeet(int a, int b) => LayerMask.LayerToName(a) != "Player" || LayerMask.LayerToName(b) != "Player";
    }
}
