using LinearAlgebraHelper;
using UnityEngine;

public class ShadowVisualComponent : MonoBehaviour
{

    private BasePlayer _playerReference;
    private Transform _shadownTransform;
    LayerMask lm;

    public void Init(BasePlayer player, LayerMask layerMask)
    {
        _playerReference = player;
        _shadownTransform = GetComponent<Transform>();

        this.lm = layerMask;
    }

    public void ShadowUpdate()
    {
        // The ray goes 100 units down against the given layers. With no hit, the shadow keeps its
        // last position and scale.
        var shadowInfo = Physics2D.Raycast(_playerReference.objectTransform.position, Vector2.down, 100f, lm);
        if (shadowInfo.collider != null)
        {
            _shadownTransform.position = shadowInfo.point;

            var angle = LinearAlgebraHelpers.GetAngle(Vector2.up, shadowInfo.normal);
            // Height of the collider's bottom above the ground.
            var distance = _playerReference.objectTransform.position.y - shadowInfo.point.y - _playerReference.colliderHeight / 2;
            var sign = shadowInfo.normal.x >= 0 ? -1 : 1;

            // Lerp clamps to 0..1: scale 0.6 on contact, 0.5 at 0.5 units, 0.4 from 1 unit up.
            _shadownTransform.localScale = Vector3.Lerp(new Vector3(.6f, .6f, 1), new Vector3(.4f, .4f, 1), distance);
        }
    }
}
