using UnityEngine;

/// <summary>
/// Keeps the combined mesh of its MeshFilter in a serialised field.
/// </summary>
public class SerializeMesh : MonoBehaviour
{
    [SerializeField] private Mesh mesh;

    public void Serialize()
    {
        mesh = GetComponent<MeshFilter>().sharedMesh;
    }
}
