/*
 * Serializable pairing of a decal place with the texture pool that CellPainter picks from at
 * random.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class DecalData
{
    public CellPainter.DecalPlace decalPlace;
    public List<Texture> textures = new List<Texture>();

    public DecalData(CellPainter.DecalPlace decalPlace)
    {
        this.decalPlace = decalPlace;
        this.textures = new List<Texture>();
    }
}
