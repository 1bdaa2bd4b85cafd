using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Power-up icons shared by the icon containers of one screen. A container takes icons with
/// GetIconObject and gives them back when it rebuilds; a new icon is made from the prefab only
/// when the pool is empty.
/// </summary>
public class IconsPool : MonoBehaviour
{
    public GameObject IconPrefab;

    private Stack<SpecialPowerUIIcon> _pool = new Stack<SpecialPowerUIIcon>();

    public SpecialPowerUIIcon GetIconObject()
    {
        if (_pool.Count == 0)
        {
            _pool.Push(Instantiate(IconPrefab).GetComponent<SpecialPowerUIIcon>());
        }

        SpecialPowerUIIcon icon = _pool.Pop();
        icon.gameObject.SetActive(true);
        return icon;
    }

    /// <summary>
    /// Hidden under the pool until it is taken again.
    /// </summary>
    public void AddIconToPool(SpecialPowerUIIcon icon)
    {
        icon.gameObject.SetActive(false);
        icon.transform.SetParent(transform);
        _pool.Push(icon);
    }
}
