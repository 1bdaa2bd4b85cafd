/*
 * On Start, shows one randomly chosen car sprite on the assigned renderer.
 */
using DG.Tweening;
using UnityEngine;

public class CarModeIdle : MonoBehaviour
{
    public Transform[] Wheels;
    public Transform Idle;
    public Sprite[] CarSprites;
    public Sprite[] IdleSprites;
    Transform _transform;
    Vector3 _wheelSpeed;
    public SpriteRenderer _spriteRenderer;
    float _speed, _maxSpeed, _minSpeed;


    float _leftMovementLimit, _rightMovementLimit;
    int _direction;


    void Start()
    {
        _transform = GetComponent<Transform>();

        // Random.Range with ints excludes the upper bound, so any index from 0 to Length-1 can be
        // picked.
        _spriteRenderer.sprite = CarSprites[Random.Range(0, CarSprites.Length)];
    }
}
