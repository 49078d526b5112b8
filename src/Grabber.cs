/*
 * On each left click, raycasts up to 50 units from the mouse through the main camera and logs the
 * name of whatever it hits; Update discards the returned transform.
 */
using UnityEngine;

public class Grabber : MonoBehaviour
{
    public delegate void OnObjectCatch(Transform objct);

    private Camera maincam;

    private void Start()
    {
        maincam = Camera.main;
    }

    private void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            TryToCatch(Input.mousePosition);
        }
    }

    public static Transform TryToCatch(Vector2 screenPos)
    {
        Physics.Raycast(Camera.main.ScreenPointToRay(screenPos), out var hitInfo, 50f);
        if (hitInfo.transform)
        {
            Debug.Log("Hitted :" + hitInfo.transform.name);
            return hitInfo.transform;
        }

        return null;
    }
}
