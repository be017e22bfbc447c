/*
 * Each frame, moves this object to the target's viewport position, taken from the main camera when
 * it exists and is enabled, otherwise from the game manager's current camera.
 */
using KingdomDefense;
using UnityEngine;

public class HealthBar2DTestScript : MonoBehaviour
{
    public Transform target;

    public HealthBar2DTestScript()
    {
    }

    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        Camera camera = FindCamera();
        // Viewport x and y run from 0 to 1 across the camera's view, and z holds the distance from
        // the camera.
        Vector3 position = camera.WorldToViewportPoint(target.position);
        transform.position = position;
    }

    Camera FindCamera()
    {
        if (Camera.main != null && Camera.main.enabled)
            return Camera.main;
        else
            return GameManager.S_CurrentCamera;
    }
}
