/*
 * Tells whether a position lies horizontally near the main camera. Init must run first, because it
 * caches the camera and its view size.
 */
using UnityEngine;

public class CameraRenderChecker : MonoBehaviour
{

    Camera _mainCamera;
    [HideInInspector]
    public Transform _cameraTransform;

    float _cameraHeight, _cameraWidth;

    public void Init()
    {
        _mainCamera = Camera.main;
        _cameraTransform = _mainCamera.transform;
        CalculateCameraSizes();
    }

    void CalculateCameraSizes()
    {
        _cameraHeight = 2f * _mainCamera.orthographicSize;
        _cameraWidth = _cameraHeight * _mainCamera.aspect;
    }

    public bool IsObjectRendering(Vector3 checkedObjectPosition)
    {
        bool isVisible = false;
        // Only x is tested, against a full view width on each side of the centre. With a view
        // 17.78 wide centred at 0, any x between -17.78 and 17.78 counts.
        if (checkedObjectPosition.x > _cameraTransform.position.x - _cameraWidth)
        {
            if (checkedObjectPosition.x < _cameraTransform.position.x + _cameraWidth)
            {
                isVisible = true;
            }

        }
        return isVisible;
    }
}
