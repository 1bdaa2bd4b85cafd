/*
 * Draws a red rectangle in the editor the size of the orthographic camera's view, centred 3 units
 * right and 2 units up from this object.
 */
using UnityEngine;

public class TestDrawGismosForCamera : MonoBehaviour
{
    public Camera MainCamera;

    void OnDrawGizmos()
    {
        // orthographicSize is half the view height, so size 5 with aspect 16/9 gives 10 tall by
        // about 17.78 wide.
        float screenHeight = 2 * MainCamera.orthographicSize;
        float screenWidth = screenHeight * MainCamera.aspect;
        Gizmos.color = Color.red;
        // The corners use z 0, so the rectangle lies on the z = 0 plane whatever this object's
        // depth.
        Vector3 _currentPosition = transform.position + new Vector3(3, 2, 0);
        Vector3 topLeft = new Vector3(_currentPosition.x - screenWidth / 2, _currentPosition.y + screenHeight / 2, 0);
        Vector3 topRight =
            new Vector3(_currentPosition.x + screenWidth / 2, _currentPosition.y + screenHeight / 2, 0);
        Vector3 bottomLeft = new Vector3(_currentPosition.x - screenWidth / 2, _currentPosition.y - screenHeight / 2, 0);
        Vector3 bottomRight = new Vector3(_currentPosition.x + screenWidth / 2, _currentPosition.y - screenHeight / 2, 0);

        Gizmos.DrawLine(topLeft, topRight);
        Gizmos.DrawLine(topRight, bottomRight);
        Gizmos.DrawLine(bottomRight, bottomLeft);
        Gizmos.DrawLine(bottomLeft, topLeft);
    }
}
