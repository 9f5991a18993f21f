using UnityEngine;

// Marks the backend object, which holds the request manager and the analytics dispatcher, and
// keeps it across scene loads.
public class BackendServiceConfig : MonoBehaviour
{
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }
}
