using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses inactive thunder objects; each strike takes one out of the pool and returns it after its
/// effect time.
/// </summary>
public class LightningCloudView : MonoBehaviour
{
    public GameObject ThunderPrefab;
    public Transform ThunderObjectStartPosition;

    List<GameObject> _thunderPool;

    public void Init()
    {
        // Replaces the list, so objects pooled before this call are no longer reused.
        _thunderPool = new List<GameObject>();
    }

    void SetLightningObjectPosition(GameObject thunder, float posX)
    {
        // Only x changes; height and depth stay at the spawn position.
        thunder.transform.position = new Vector3(posX, thunder.transform.position.y, thunder.transform.position.z);
    }

    public void ExecuteThunderEffect(float effectTime, float posX)
    {
        GameObject thunderAtHand = GetThunderFromPool();
        SetLightningObjectPosition(thunderAtHand, posX);
        StartCoroutine(PlayThunderEffect(thunderAtHand, effectTime));
    }

    IEnumerator PlayThunderEffect(GameObject thunder, float effectTime)
    {
        thunder.SetActive(true);
        yield return new WaitForSeconds(effectTime);
        thunder.SetActive(false);
        _thunderPool.Add(thunder);
    }

    GameObject GenerateThunder()
    {
        GameObject thunder = Instantiate(ThunderPrefab);
        thunder.transform.parent = this.transform;
        thunder.transform.position = ThunderObjectStartPosition.position;
        thunder.SetActive(false);

        return thunder;
    }

    void AddThunderToThePool()
    {
        _thunderPool.Add(GenerateThunder());
    }

    void AddThunderToThePool(GameObject thunderGo)
    {
        _thunderPool.Add(thunderGo);
    }

    GameObject GetThunderFromPool()
    {
        // Lazy creation lets strikes work even if Init was never called.
        if (_thunderPool == null)
            _thunderPool = new List<GameObject>();

        if (_thunderPool.Count < 1)
            AddThunderToThePool();

        // Takes the most recently returned object; objects in use are out of the list, so
        // overlapping strikes each get their own.
        GameObject thunderGo = _thunderPool[_thunderPool.Count - 1];
        _thunderPool.Remove(thunderGo);

        return thunderGo;
    }
}
