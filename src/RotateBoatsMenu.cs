/*
 * Spins this object about its local Y axis at rotationSpeed degrees per unit of
 * RealTime.deltaTime, caching the transform in Awake.
 */
using UnityEngine;

public class RotateBoatsMenu : MonoBehaviour {

    Transform _transform;
    public float rotationSpeed = 90;

    void Awake()
    {
        _transform = transform;
    }

    void Update()
    {
        _transform.localRotation *= Quaternion.Euler(0f, rotationSpeed * RealTime.deltaTime, 0f);
    }
}
