/*
 * Mirrors the camera image horizontally by negating the projection's x axis.
 */
using UnityEngine;

public class ReverseDisplay : MonoBehaviour {
	public Camera m_camera;
	public void Start ()
	{
		m_camera = transform.GetComponent<Camera>();
	}
 
	void OnPreCull() {
		// Resetting first keeps the flip from compounding across frames.
		m_camera.ResetWorldToCameraMatrix();
		m_camera.ResetProjectionMatrix();
		m_camera.projectionMatrix = m_camera.projectionMatrix * Matrix4x4.Scale(
			new Vector3(-1, 1, 1));
	}
 
	void OnPreRender() {
		// Mirroring reverses triangle winding, so culling is inverted during this camera's render
		// and restored after it.
		GL.SetRevertBackfacing(true);
	}
 
	void OnPostRender() {
		GL.SetRevertBackfacing(false);
	}
}
