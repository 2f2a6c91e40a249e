/*
 * Component placed on each decal cube. It records which place and side the decal belongs to and
 * caches its MeshRenderer. Initialize must run before UpdateTexture or SetColor, because both use
 * the cached renderer.
 */
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public class Decal : MonoBehaviour {
    [SerializeField]
    private MeshRenderer _meshRend;
    public CellPainter.DecalPlace place;
    public CellPainter.DecalPlaceSide placeSide;
    public Texture texture { get { return _meshRend.material.mainTexture; } }
    public MeshRenderer meshRenderer { get { return _meshRend; } }

    void Start () {
        Initialize();
    }

    public void Initialize()
    {
        _meshRend = this.GetComponent<MeshRenderer>();
    }

    public void UpdateTexture(Material material, Texture texture, Color color)
    {
        // The material and texture are replaced only in play mode, but the color is applied in
        // both modes.
        if (Application.isPlaying)
        {
            _meshRend.material = material;
            _meshRend.material.mainTexture = texture;
        }
        SetColor(color);
    }

    public void SetColor(Color color)
    {
        _meshRend.material.color = color;
    }

}
