/*
 * Keeps this GameObject alive across scene loads. On Awake it destroys the GameObject of every
 * other object that has the same type as one of the listed components.
 */
using System.Collections.Generic;
using UnityEngine;

public class DontDestroyOnLoad : MonoBehaviour {
    [SerializeField] private List<MonoBehaviour> instanceList = new List<MonoBehaviour>();
    public static MonoBehaviour Instance { get; private set; }

	private void Awake()
    {
        DontDestroyOnLoad(this.gameObject);

        CheckAll();
    }

    private void CheckAll()
    {
        foreach(var i in instanceList)
        {
            CheckComponent(i);
        }
    }

    private void CheckComponent(MonoBehaviour behaviour)
    {
        // FindObjectsOfType searches by the listed component's runtime type. Every instance other
        // than the listed one loses its whole GameObject.
        var objs = FindObjectsOfType(behaviour.GetType());

        foreach (var i in objs)
        {
            if(i != behaviour && i.GetType().IsSameOrSubclass(typeof(MonoBehaviour)))
            {
                var component = i as MonoBehaviour;
                if (component.gameObject != null)
                    Destroy(component.gameObject);
            }
        }
    }
}
