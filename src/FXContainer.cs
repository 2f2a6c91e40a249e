/*
 * A scene-wide lookup of effect prefabs by name: the container that woke last is Instance, and
 * GetFXPrefab gives null with no container or no match.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds the effect prefabs of the scene, found by name.
/// </summary>
public class FXContainer : MonoBehaviour
{
    public List<GameObject> prefabs = new List<GameObject>();
    public static FXContainer Instance { get; private set; }

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        // An older container's destruction leaves a newer Instance in place.
        if (Instance == this)
        {
            Instance = null;
        }
    }

    public static GameObject GetFXPrefab(string name)
    {
        if (Instance == null)
            return null;
        return Instance.prefabs.FirstOrDefault(i => i.name == name);
    }
}
