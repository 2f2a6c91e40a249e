using UnityEngine;

/// <summary>
/// The grid of a level; the default size fits the generator's default path lengths.
/// </summary>
[System.Serializable]
public class LevelSettings
{
    public int width = 8;
    public int height = 8;
    public Material cellMaterial;
    public GameObject stopperPrefab;
    public BackgroundSettings backgroundSettings;
}
