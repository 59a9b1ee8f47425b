/*
 * Adds _rotationSpeed as Euler degrees to the local rotation once per frame.
 */
using UnityEngine;

public class Rotator:MonoBehaviour
{
    [SerializeField]
    private Vector3 _rotationSpeed;
    void Update()
    {
        transform.Rotate(_rotationSpeed);
    }
}
