using System.Collections;
using UnityEngine;

public class Bazooka : PowerUpItem
{
    public ParticleSystem particleSystem;

    private Transform _transform;
    private const float _lifeTime = 3;
    private const float _activateTime = 0.5f;
    private float _time = 0;

    private float _speed = 30;
    private float _explosionAreaRadious = 1;

    private float _tempSpeed;
    private Vector2 _startPosition;
    private bool _exploding = false;

    public override void Init()
    {
        _transform = GetComponent<Transform>();
        _tempSpeed = _speed;
    }

    public override void Execute(int id, float reactionTime)
    {
        base.Execute(id, reactionTime);



    }

    public void SetPosition(Vector3 position)
    {
        _transform.position = position;
    }

    public override void PowerUpItemUpdate()
    {
        _transform.Translate(Vector2.up * _speed * Time.deltaTime);
        _time += Time.deltaTime;
        // This adds 0.01 per frame, not per second, so the acceleration depends on the frame rate.
        _speed += 0.01f;
        if (_time > _lifeTime)
        {
            Explode();
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        Explode();
    }

    void Explode()
    {
        if (_exploding)
        {
            return;
        }
        _exploding = true;
        // Taking the rocket off the moving list first stops PowerUpItemUpdate from moving it or
        // exploding it again while the effect plays; time and speed are reset so a reused rocket
        // starts fresh.
        PowerUpEventManager.Instance.RemoveMoveAblePowerUpItem(this);

        _time = 0;
        _speed = _tempSpeed;
        StartCoroutine("Explosion");
    }

    IEnumerator Explosion()
    {
              particleSystem.Play();
        yield return new WaitForSeconds(particleSystem.main.duration);

        _exploding = false;
        OwnerPowerup.Deactivate(this.gameObject);
    }

    bool IsColliding(BasePlayer player)
    {
        var isCollide = false;
        // Distances are 2D. With colliderWidth 0.5 and radius 1, a player within 1.5 units is hit.
        if (Mathf.Sqrt((player.objectTransform.position.x - _transform.position.x)* (player.objectTransform.position.x - _transform.position.x) +
            (player.objectTransform.position.y - _transform.position.y)* (player.objectTransform.position.y - _transform.position.y))
            < player.colliderWidth + _explosionAreaRadious)
        {
            isCollide = true;
        }
        return isCollide;
    }
        public void SetSpeed(float speed)
    {
        _speed = speed;
        _tempSpeed = speed;
    }


}
