using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// After-images of the car: while the ghost effect is on, a copy of the car's sprite is left at the
/// car's pose every SpawnInterval seconds, older copies fainter. At the end they are taken away one
/// by one.
/// </summary>
public class GhostSprites : MonoBehaviour
{
    public SpriteRenderer SourceRenderer;
    public int GhostCount = 5;
    public float SpawnInterval = 0.05f;
    public float RemoveInterval = 0.05f;
    public float StartAlpha = 0.5f;

    // Oldest first.
    private List<SpriteRenderer> _ghosts;
    private float _spawnTimer;
    private float _scale = 1f;

    public void Init()
    {
        _ghosts = new List<SpriteRenderer>();
        for (int i = 0; i < GhostCount; i++)
        {
            SpriteRenderer ghost = new GameObject("Ghost").AddComponent<SpriteRenderer>();
            ghost.gameObject.SetActive(false);
            _ghosts.Add(ghost);
        }
    }

    public void ChangeVisibilityGhosts(bool visible)
    {
        if (visible)
        {
            StopCoroutine("RemoveGhosts");
        }

        foreach (SpriteRenderer ghost in _ghosts)
        {
            ghost.enabled = visible;
        }
    }

    public void GhostSpriteUpdate()
    {
        _spawnTimer += Time.deltaTime;
        if (_spawnTimer < SpawnInterval)
        {
            return;
        }
        _spawnTimer = 0;

        // The oldest ghost moves to the car's current pose and becomes the newest.
        SpriteRenderer ghost = _ghosts[0];
        _ghosts.RemoveAt(0);
        _ghosts.Add(ghost);
        ghost.sprite = SourceRenderer.sprite;
        ghost.sortingOrder = SourceRenderer.sortingOrder - 1;
        ghost.transform.position = SourceRenderer.transform.position;
        ghost.transform.rotation = SourceRenderer.transform.rotation;
        ghost.transform.localScale = Vector3.one * _scale;
        ghost.gameObject.SetActive(true);

        for (int i = 0; i < _ghosts.Count; i++)
        {
            Color color = SourceRenderer.color;
            color.a = StartAlpha * (i + 1) / _ghosts.Count;
            _ghosts[i].color = color;
        }
    }

    public void RemoveGhostsFromSceneStepByStep()
    {
        StopCoroutine("RemoveGhosts");
        StartCoroutine("RemoveGhosts");
    }

    private IEnumerator RemoveGhosts()
    {
        WaitForSeconds wait = new WaitForSeconds(RemoveInterval);
        // Turning the ghosts off hides them at once; those still on the scene show again here, to go one by one.
        foreach (SpriteRenderer ghost in _ghosts)
        {
            ghost.enabled = true;
        }
        for (int i = 0; i < _ghosts.Count; i++)
        {
            _ghosts[i].gameObject.SetActive(false);
            yield return wait;
        }
    }

    /// <summary>
    /// Ghosts take the car's scale, which the minimising power-up changes.
    /// </summary>
    public void SetScaleToGhosts(float scale)
    {
        _scale = scale;
        foreach (SpriteRenderer ghost in _ghosts)
        {
            ghost.transform.localScale = Vector3.one * scale;
        }
    }
}
