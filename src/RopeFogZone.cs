/*
 * Scales a fog mask around a target. Focus shrinks the x/y scale from 10 to 1.67 at 5 units per
 * second, UnFocus grows it from 1.67 back to 10 and then disables the object, and Update keeps it
 * positioned on the target. Init must run first to cache the transform.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class RopeFogZone : MonoBehaviour {

    Transform _cameraTransform;
    Transform _transform;
    public Transform _playerZone;

    Vector3 _defaultScale;

    float changeSizeSpeed = 0.2f;

    Transform _target;

    public void Init() {
        _cameraTransform = Camera.main.transform;
        _transform = GetComponent<Transform>();
        // _transform and _playerZone both refer to this object's own transform, and the default
        // scale is read from it.
        _playerZone = GetComponent<Transform>();
        _defaultScale = _playerZone.localScale;
    }

    public void Scale(Vector3 scale) {
        StartCoroutine("ScaleDown", scale);
    }

    public void FocusDefault() {
        StartCoroutine("UnFocus");
    }

    IEnumerator UnFocus() {
        // At 5 units per second, growing from 1.67 to 10 takes about 8.33 / 5 ≈ 1.67 seconds.
        float scale = 1.67f;
        _transform.localScale = new Vector3(scale, scale, 1f);

        while (true) {
            scale += 5 * Time.deltaTime;
            _transform.localScale = new Vector3(scale, scale, 1f);

            // The last frame is clamped so the scale ends at exactly 10.
            if (scale >= 10f) {
                scale = 10f;
                _transform.localScale = new Vector3(scale, scale, 1f);
                break;
            }
            yield return null;
        }
        // Disabling the object stops Update from following the target.
        gameObject.SetActive(false);
    }

    public void StartFocus() {
        StartCoroutine("Focus");
    }

    IEnumerator Focus() {
        float scale = 10f;
        _transform.localScale = new Vector3(scale, scale, 1f);

        while (true) {
            scale -= 5 * Time.deltaTime;
            _transform.localScale = new Vector3(scale, scale, 1f);

            // Clamped so the focus ends at exactly 1.67, the value UnFocus starts from.
            if (scale <= 1.67f) {
                scale = 1.67f;
                _transform.localScale = new Vector3(scale, scale, 1f);
                break;
            }
            yield return null;
        }

    }

    public void SetTarget(Transform target) {
        _target = target;
    }

    void Update() {
        if (_target != null) {
            _transform.position = _target.position;
        }
    }
}
