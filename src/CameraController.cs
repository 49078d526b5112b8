using UnityEngine;

/// <summary>
/// Orbits the camera around the board it looks at, so the board stays in view.
/// </summary>
public class CameraController : MonoBehaviour
{
    public Transform target;

    /// <summary>
    /// x turns about the camera's horizontal axis and y about the vertical axis, in degrees.
    /// </summary>
    public void Rotate(Vector2 angles)
    {
        transform.RotateAround(target.position, transform.right, angles.x);
        transform.RotateAround(target.position, Vector3.up, angles.y);
    }
}
