/*
 * Keeps a cell's modificators as child objects in one list, made from a name, a prefab or an
 * existing component, and finds the first by name or by type. It also places objects on its top
 * face.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Cell : MonoBehaviour
{
    public Vector2Int mapPosition;
    public GameObject shineFX;
    private List<CellModificator> _modificators = new List<CellModificator>();

    public T AddModificator<T>(string name) where T : CellModificator
    {
        GameObject gO = new GameObject(name);
        T modificator = gO.AddComponent<T>();
        modificator.Name = name;
        AddModificator(modificator);
        return modificator;
    }

    public void AddModificator(CellModificator modificator)
    {
        modificator.transform.SetParent(transform);
        modificator.transform.localPosition = Vector3.zero;
        _modificators.Add(modificator);
        // Initialize comes after parenting so the modificator's GetComponentInParent can find this
        // cell.
        modificator.Initialize();
    }

    public T AddModificatorFromPrefab<T>(GameObject prefab) where T : CellModificator
    {
        T modificator = Instantiate(prefab).GetComponent<T>();
        AddModificator(modificator);
        return modificator;
    }

    public CellModificator GetModificator(string name)
    {
        // Gives null when none matches, which callers test as false.
        return _modificators.FirstOrDefault(i => i.Name == name);
    }

    public T GetModificator<T>() where T : CellModificator
    {
        return _modificators.OfType<T>().FirstOrDefault();
    }

    /// <summary>
    /// Where the object stands on top of the cell, centred.
    /// </summary>
    public Vector3 GetObjectPosition(GameObject gO)
    {
        // With unit scales the offset is (1 + 1) / 2 = 1, so a cell at (2, 0, 3) puts an object at
        // (2, 1, 3).
        return transform.position + new Vector3(0, (transform.localScale.y + gO.transform.localScale.y) / 2, 0);
    }

    public void EnableShineFX(bool enable)
    {
        if (shineFX)
        {
            shineFX.SetActive(enable);
        }
    }
}
