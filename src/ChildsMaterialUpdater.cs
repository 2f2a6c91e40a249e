/*
 * Applies one material to each Renderer in this object's hierarchy whose nearest
 * ChildsMaterialUpdater is this one. OnValidate reruns it whenever inspector values change. A null
 * material is applied only when setNullMaterial is true.
 */
using UnityEngine;

public class ChildsMaterialUpdater : MonoBehaviour {
    public Material material = null;
    public bool includeThisObject = true;
    public bool setNullMaterial = false;

    private void OnValidate()
    {
        UpdateChilds();
    }

    public void UpdateChilds()
    {
        if (material == null && !setNullMaterial) return;

        var renderersList = this.GetComponentsInChildren<Renderer>();

        foreach (var r in renderersList)
        {
            if (r.GetComponentInParent<ChildsMaterialUpdater>() == this) //защита от возникновения ошибки мвксимальной глубины рекурсии при двух ChildsMaterialUpdater
            {
                if (includeThisObject || r.gameObject != this.gameObject)
                {
                    // In play mode .material gives each renderer its own instance. In the editor
                    // sharedMaterial assigns the asset itself.
                    if (Application.isPlaying)
                        r.material = material;
                    else
                        r.sharedMaterial = material;
                }
            }
        }
    }
}
