/*
 * Destroys its own object lifetime seconds after Awake, which reads lifetime at once, so the value
 * must be set on the prefab.
 */
using UnityEngine;

public class Destroy : MonoBehaviour {

    public float lifetime;

    void Awake()
    {
        Destroy(gameObject, lifetime);
    }
}
