/*
 * Destroys its own GameObject whenever DestroyObject is called.
 */
using UnityEngine;

public class AnimationDestroyer : MonoBehaviour
{
    public void DestroyObject()
    {
        Destroy(gameObject);
    }
}
