/*
 * Spins the object about Y at rotationSpeed degrees per second while keeping fixed 45-degree X and
 * Z angles.
 */
using UnityEngine;

public class spiner : MonoBehaviour
{
    public float rotationSpeed;

    private Vector3 start;

    private void Start()
    {
        start = new Vector3(45f, 0f, 45f);
    }

    private void Update()
    {
        start.y += rotationSpeed * Time.deltaTime;
        transform.rotation = Quaternion.Euler(start);
    }
}
