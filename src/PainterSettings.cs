/*
 * Settings the cell painters read: decal textures per place, decal material, thickness and paint
 * colours.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class PainterSettings
{
    public List<DecalData> decalsData = new List<DecalData>();
    public float decalThickness = 0.01f;
    public Material material;
    public List<Color> colors = new List<Color>();
}
