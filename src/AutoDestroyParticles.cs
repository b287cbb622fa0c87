/*
 * Destroys its GameObject duration seconds after Start, using a delayed Invoke.
 */
using UnityEngine;

public class AutoDestroyParticles : MonoBehaviour
{
    public int duration = 1;
    private void Start()
    {
        Invoke("AutoDestroy", duration);
    }

    private void AutoDestroy()
    {
        Destroy(gameObject);
    }
}
