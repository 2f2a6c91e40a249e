/*
 * Builds and tracks thin cube decals on the faces of the cell this modifier belongs to. Paint
 * disables the cell's shine effect, destroys the old decals, then creates one floor decal and four
 * side decals. Each decal is placed with GetDecalLocalPosition, rotated with GetDecalAngles, given
 * a random texture for its place from settings, and tinted with decalColor. _decals is the only
 * record of what was created: the lookup and removal methods filter it by place and side, and
 * Clean swaps it for an empty list. Objects are destroyed with Destroy in play mode and
 * DestroyImmediate in the editor, so painting also works outside play mode.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class CellPainter : CellModificator
{
    public PainterSettings settings;
    public Color decalColor;
    /// <summary>
    /// True after Clean and false after Paint, so it tells whether the decal set is currently empty
    /// because of a clean.
    /// </summary>
    public bool isCleaned { get; private set; }

    private List<Decal> _decals = new List<Decal>();
    public List<Decal> decals { get { return _decals; } }

    public enum DecalPlace
    {
        Floor, Side, NearRoof, NearWall, NearRoofSplash
    }

    public enum DecalPlaceSide
    {
        Centr, Front, Back, Left, Right
    }

    public List<Decal> GetDecals(DecalPlace place, DecalPlaceSide side)
    {
        // ToList returns a snapshot copy, so callers can remove entries from _decals while looping
        // over the result.
        return decals.Where(i => i.place == place && i.placeSide == side).ToList();
    }

    public Decal GetDecal(DecalPlace place, DecalPlaceSide side)
    {
        var decalsList = GetDecals(place, side);
        return decalsList.Count > 0 ? decalsList[0] : null;
    }

    public Texture GetRandomDecalTexData(DecalPlace place)
    {
        // Takes the first DecalData whose place matches. Random.Range with ints excludes the upper
        // bound, so the index falls in 0..Count-1. A matched entry needs at least one texture for
        // the indexing to succeed.
        var decalData = settings.decalsData.FirstOrDefault(i => i.decalPlace == place);

        if (decalData != null)
            return decalData.textures[Random.Range(0, decalData.textures.Count)];
        else
            return null;
    }

    /// <summary>
    /// Returns Euler angles per place and side. Side faces use x=-90 and z=180, and the y value
    /// turns the decal toward its face. Back falls to the default y=0, while Front uses 180. Floor
    /// is always (0,0,0). NearRoof and NearRoofSplash take the default branch.
    /// </summary>
    public Vector3 GetDecalAngles(DecalPlace place, DecalPlaceSide placeSide)
    {
        float x = 0, y = 0, z = 0;

        switch (place)
        {
            case DecalPlace.Side:
                x = -90; z = 180;
                switch (placeSide)
                {
                    case DecalPlaceSide.Left: y = 90; break;
                    case DecalPlaceSide.Right: y = -90; break;
                    case DecalPlaceSide.Front: y = 180; break;
                    default: y = 0; break;
                }
                break;
            case DecalPlace.NearWall:
                x = -90;
                switch (placeSide)
                {
                    case DecalPlaceSide.Left: y = -90; break;
                    case DecalPlaceSide.Right: y = 90; break;
                    case DecalPlaceSide.Back: y = 180; break;
                    default: y = 0; break;
                }
                break;
            case DecalPlace.Floor:
                x = 0; y = 0; break;
            default: x = 0;
                switch (placeSide)
                {
                    case DecalPlaceSide.Left: y = -90; break;
                    case DecalPlaceSide.Right: y = 90; break;
                    case DecalPlaceSide.Back: y = 180; break;
                    default: y = 0; break;
                }
                break;
        }

        return new Vector3(x, y, z);
    }

    public Vector3 GetDecalLocalPosition(Transform relative, DecalPlace place, DecalPlaceSide placeSide)
    {
        // The offset is half the cell scale plus one decal thickness on every axis, which lifts
        // each decal just off the cell surface. Example: scale (2,1,2) and thickness 0.1 give
        // halfSize (1.1,0.6,1.1).
        var halfSize = relative.localScale / 2 + new Vector3(settings.decalThickness, settings.decalThickness, settings.decalThickness);

        float x = 0, y = 0, z = 0;

        switch (place)
        {
            case DecalPlace.Side:
                switch (placeSide)
                {
                    case DecalPlaceSide.Left: x = -halfSize.x; break;
                    case DecalPlaceSide.Right: x = halfSize.x; break;
                    case DecalPlaceSide.Front: z = halfSize.z; break;
                    case DecalPlaceSide.Back: z = -halfSize.z; break;
                }
                break;
            case DecalPlace.NearWall:
                // With halfSize.y 0.6 this gives y=1.2, and the side adds an x or z offset of 1.1.
                y = halfSize.y * 2;
                switch (placeSide)
                {
                    case DecalPlaceSide.Left: x = -halfSize.x; break;
                    case DecalPlaceSide.Right: x = halfSize.x; break;
                    case DecalPlaceSide.Front: z = halfSize.z; break;
                    case DecalPlaceSide.Back: z = -halfSize.z; break;
                }
                break;
            // Floor sits at y=0.6. The default branch, used by NearRoof and NearRoofSplash, sits
            // at y=1.8. A Side decal with Centr gets no offset at all.
            case DecalPlace.Floor: y = halfSize.y; break;
            default: y = halfSize.y * 3; break;
        }

        return new Vector3(x, y, z);
    }

    public override void Initialize()
    {
        base.Initialize();
    }

    public void UpdateDecals()
    {
        // Reapplies the current decalColor to every existing decal, so the color can change
        // without rebuilding the decals.
        foreach (var i in decals)
        {
            i.SetColor(decalColor);
        }
    }

    public void Paint()
    {
        GetCell().EnableShineFX(false);
        // Clean runs first and sets isCleaned to true, so isCleaned has to be reset to false after
        // it.
        Clean();
        isCleaned = false;

        CreateDecal(DecalPlace.Floor, DecalPlaceSide.Centr);
        CreateDecal(DecalPlace.Side, DecalPlaceSide.Front);
        CreateDecal(DecalPlace.Side, DecalPlaceSide.Back);
        CreateDecal(DecalPlace.Side, DecalPlaceSide.Left);
        CreateDecal(DecalPlace.Side, DecalPlaceSide.Right);

        UpdateDecals();
    }

    public void Clean()
    {
        foreach (var i in decals)
        {
            // Skips entries that Unity already reports as destroyed, for example a decal removed
            // together with its object elsewhere.
            if (i != null)
            {
                if (Application.isPlaying)
                {
                    Destroy(i.gameObject);
                }
                else
                {
                    DestroyImmediate(i.gameObject);
                }
            }
        }
        // A new list is assigned after the loop so that the collection being iterated is not
        // changed during the loop.
        _decals = new List<Decal>();
        isCleaned = true;
    }

    private Decal CreateDecal(DecalPlace place, DecalPlaceSide side = DecalPlaceSide.Centr)
    {
        var go = GameObject.CreatePrimitive(PrimitiveType.Cube);
        var cell = GetCell();
        var cellSize = cell.transform.localScale;
        // The cube keeps the cell's width and depth and takes the decal thickness as its height.
        go.transform.localScale = new Vector3(cellSize.x, settings.decalThickness, cellSize.z);
        // The position is computed in world space from the cell position. SetParent below keeps
        // that world pose, because by default it preserves world position.
        go.transform.position = cell.transform.position + GetDecalLocalPosition(cell.transform, place, side);
        go.transform.eulerAngles = GetDecalAngles(place, side);
        go.transform.SetParent(cell.transform);

        // The collider that CreatePrimitive adds is removed, so the decal does not take part in
        // collisions.
        var col = go.GetComponent<BoxCollider>();

        if (Application.isPlaying)
        {
            Destroy(col);
        }
        else
        {
            DestroyImmediate(col);
        }

        var decal = go.AddComponent<Decal>();
        decal.place = place;
        decal.placeSide = side;
        // Initialize caches the MeshRenderer. It must run before UpdateTexture, which uses that
        // renderer, and Start has not run yet at this point.
        decal.Initialize();

        decal.UpdateTexture(settings.material, GetRandomDecalTexData(place), decalColor);

        _decals.Add(decal);
        return decal;
    }

    public void RemoveDecals(DecalPlace place, DecalPlaceSide side)
    {
        var decalsList = GetDecals(place, side);

        // decalsList is a copy from GetDecals, so removing from _decals inside this loop is
        // allowed.
        foreach (var i in decalsList)
        {
            _decals.Remove(i);
            if (Application.isPlaying)
            {
                Destroy(i.gameObject);
            }
            else
            {
                DestroyImmediate(i.gameObject);
            }
        }
    }

    public void RemoveDecal(DecalPlace place, DecalPlaceSide side)
    {
        // Only the first match is removed. Use RemoveDecals to remove every decal at that place
        // and side.
        var decal = GetDecal(place, side);

        if (decal != null)
        {
            decals.Remove(decal);
            if (Application.isPlaying)
            {
                Destroy(decal.gameObject);
            }
            else
            {
                DestroyImmediate(decal.gameObject);
            }
        }
    }
}
